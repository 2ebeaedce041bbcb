// Sustituto del marco de trabajo: enumeraciones de LibCyretra.Aos.Base que usan las partes.
// Las distintas versiones del código escriben un mismo miembro con nombres distintos; aquí los
// nombres de un mismo concepto comparten valor.
namespace LibCyretra.Aos.Base {
    public enum eAccionSR {
        Insertar = 1, Insert = 1, INSERTAR = 1,
        Modificar = 2, Update = 2, Actualizar = 2,
        Consultar = 6, Select = 6, Despliegue = 6, ReadingForShow = 6, GetData = 6,
        Eliminar = 11, Delete = 11, Borrar = 11, Borrado = 11,
        Buscar = 20, BuscarTipoCaracter, ConsultarForEdit, FijarValoresPorDefecto, ImportBussinesClass,
        ImportarXML, Imprimir, InsertarAlImportar, ValidarTodo,
        Instalar = 40, Install = 40, InstallDefaultData = 40,
        ReInstalar = 41, ReInstall = 41, ReEstablecer = 41,
        RestartRecordConsecutive = 42,
        Importar = 43,
        DUPLICAR = 44, NAVEGAR = 45,
        Editar = 2, Abrir = 46, Copiar = 47, CambiarCodigo = 48, Custom = 49, Anular = 50, Cancelar = 51, Cerrar = 52, DuplicarRegistro = 44,
        Cancel = 51, Close = 52, Salir = 52,
        Asociar = 53, ControlarMaestroDetalle, ModificarRegistro, HandShakingLeftCatalog, ImprimirMaestro, ExportarOdt, ExportarXls,
        NoDefinida = 0, Print = Imprimir, ImprimirConPlantillaEditable = Imprimir,
        ReadingDetail = 70, ReplaceUniqueKey = 71, ClearTableTest = 72
    }

    public enum eProcessMessageType {
        SpName, Query, QueryAd, Message, SpQuery, QueryOrFunct, QueryString, QueryEnum, QueryInfo, SqlQuery,
        QueryStored, CustomMessage, SPInfo, QueryLibCyretra, QueryCollection, QueryNext, QuestionForReport, SilentMsg
    }

    public enum eXmlResultType {
        Error, Warning, Information, Level0, DetailFromSection
    }

    public enum eInsertSource {
        User = 0,
        Instalacion = 1, Installation = 1, fldInstalacion = 1, rgCreadoPorInstalacion = 1, Setup = 1, Config = 1, SystemInsert = 1,
        bdOfflineInsert = 2
    }

    public enum eActionImpExp {
        Insert, BulkInsert
    }
}

namespace LibCyretra.Aos.Base {
    /// <summary>Cómo se asignan los consecutivos de un período; los informes de cuentas sólo convierten a él el valor guardado.</summary>
    public enum eTypeOfConsecutiveAsigment {
    }
}
