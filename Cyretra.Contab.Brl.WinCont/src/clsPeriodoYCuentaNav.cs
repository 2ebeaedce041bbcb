using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace Cyretra.Contab.Brl.WinCont {
    /// <summary>
    /// Los períodos de cada compañía: sus meses abiertos o cerrados, sus niveles para asientos e impresión y las cuentas
    /// de sus informes, que se buscan en el catálogo de cuentas. El consecutivo de un período nuevo es el siguiente de todos.
    /// </summary>
    public class clsPeriodoNav : clsTablaNav<Periodo>, IPeriodoPdn, ILibBusinessMasterComponentWithSearch<IList<Periodo>, IList<Periodo>> {
        public clsPeriodoNav() : base(new clsPeriodoED()) {
        }

        /// <summary>Un período nuevo toma el consecutivo siguiente y es regular: cierra un año después de su apertura, menos un día.</summary>
        protected override void AsignarClave(Periodo refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                refRecord.ConsecutivoPeriodo = vDb.NextLngConsecutive(DbSchema + "." + Tabla, "ConsecutivoPeriodo", new LibGpParams().Get());
            }
            refRecord.FechaDeCierre = refRecord.FechaDeApertura.AddYears(1).AddDays(-1);
        }

        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            return LibString.S1IsEqualToS2(valModule, "Cuenta") ? new clsCuentaNav() : null;
        }

        #region ILibBusinessMasterComponentWithSearch
        /// <summary>El período no tiene detalles: se lee y se graba solo.</summary>
        public IList<Periodo> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters, bool valUseDetail) {
            return GetData(valType, valProcessMessage, valParameters);
        }

        public LibResponse DoAction(IList<Periodo> refRecord, eAccionSR valAction, System.Xml.XmlReader valExtended, bool valUseDetail) {
            return DoAction(refRecord, valAction, valExtended);
        }
        #endregion //ILibBusinessMasterComponentWithSearch

        private XElement Buscar(int valConsecutivoCompania, int valConsecutivoPeriodo) {
            return Filas(Tabla, clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania, "ConsecutivoPeriodo", valConsecutivoPeriodo)).FirstOrDefault();
        }

        /// <summary>Cambia una columna del período; falso si el período no existe.</summary>
        private bool Cambiar(int valConsecutivoCompania, int valConsecutivoPeriodo, string valColumna, object valValor) {
            return Buscar(valConsecutivoCompania, valConsecutivoPeriodo) != null
                && ActualizarFila(Tabla, clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania, "ConsecutivoPeriodo", valConsecutivoPeriodo, valColumna, valValor));
        }

        /// <summary>Un nivel de 1 a 10 que el período tiene definido con ese nombre.</summary>
        private bool EsNivelDefinido(int valConsecutivoCompania, int valConsecutivoPeriodo, int valNumeroNivel, string valNombreNivel) {
            XElement vPeriodo = Buscar(valConsecutivoCompania, valConsecutivoPeriodo);
            return vPeriodo != null && valNumeroNivel >= 1 && valNumeroNivel <= 10 && LibConvert.ToInt(vPeriodo.GetPropertyString("Nivel" + valNumeroNivel)) > 0
                && LibString.S1IsEqualToS2(vPeriodo.GetPropertyString("NombreNivel" + valNumeroNivel), valNombreNivel);
        }

        #region IPeriodoPdn
        /// <summary>Falso si la columna no es la de un mes (Mes1Cerrado..Mes12Cerrado), o si el período no existe o está cerrado.</summary>
        public bool AbrirCerrarMes(int valConsecutivoCompania, int valConsecutivoPeriodo, string valCampoMes, bool valCerrar) {
            XElement vPeriodo = Buscar(valConsecutivoCompania, valConsecutivoPeriodo);
            if (vPeriodo == null || LibConvert.SNToBool(vPeriodo.GetPropertyString("PeriodoCerrado"))
                    || !Enumerable.Range(1, 12).Any(vMes => valCampoMes == "Mes" + vMes + "Cerrado")) {
                return false;
            }
            return Cambiar(valConsecutivoCompania, valConsecutivoPeriodo, valCampoMes, valCerrar.BoolToSN());
        }

        public bool BuscarSiExistenMesesAbiertosOCerrados(int valConsecutivoCompania, int valConsecutivoPeriodo, bool valAbiertos) {
            XElement vPeriodo = Buscar(valConsecutivoCompania, valConsecutivoPeriodo);
            return vPeriodo != null && Enumerable.Range(1, 12).Any(vMes => LibConvert.SNToBool(vPeriodo.GetPropertyString("Mes" + vMes + "Cerrado")) != valAbiertos);
        }

        public bool CambiarNivelParaImpresion(int valConsecutivoCompania, int valConsecutivoPeriodo, int valNumeroNivel, string valNombreNivel) {
            return EsNivelDefinido(valConsecutivoCompania, valConsecutivoPeriodo, valNumeroNivel, valNombreNivel)
                && Cambiar(valConsecutivoCompania, valConsecutivoPeriodo, "NumeroNivelParaImpresion", valNumeroNivel);
        }

        public bool CambiarPrimerNivelAsiento(int valConsecutivoCompania, int valConsecutivoPeriodo, int valNumeroNivel, string valNombreNivel) {
            return EsNivelDefinido(valConsecutivoCompania, valConsecutivoPeriodo, valNumeroNivel, valNombreNivel)
                && Cambiar(valConsecutivoCompania, valConsecutivoPeriodo, "NumeroNivelParaAsientos", valNumeroNivel);
        }

        /// <summary>Un período regular dura un año exacto: cierra el día antes del aniversario de su apertura.</summary>
        public bool EsUnPeriodoRegular(DateTime valFechaApertura, DateTime valFechaCierre) {
            return valFechaCierre.Date == valFechaApertura.Date.AddYears(1).AddDays(-1);
        }

        public bool IsValidLongitudDelCodigo(int valNivel1, int valNivel2, int valNivel3, int valNivel4, int valNivel5, int valNivel6, int valNivel7, int valNivel8, int valNivel9, int valNivel10, int valMaxLength) {
            return valNivel1 + valNivel2 + valNivel3 + valNivel4 + valNivel5 + valNivel6 + valNivel7 + valNivel8 + valNivel9 + valNivel10 <= valMaxLength;
        }

        public bool HayNombresDeNivelesRepetidos(string valNombreAProbar, string valNombre1, string valNombre2, string valNombre3, string valNombre4, string valNombre5, string valNombre6, string valNombre7, string valNombre8, string valNombre9) {
            return new[] { valNombre1, valNombre2, valNombre3, valNombre4, valNombre5, valNombre6, valNombre7, valNombre8, valNombre9 }
                .Any(vNombre => !LibString.IsNullOrEmpty(vNombre, true) && LibString.S1IsEqualToS2(vNombre, valNombreAProbar));
        }
        #endregion //IPeriodoPdn
    }

    /// <summary>El catálogo de cuentas de cada período: búsqueda, estructura de costo y exportación.</summary>
    public class clsCuentaNav : ILibBusinessSearch, ICuentaPdn {
        #region Variables
        private readonly clsFilasDeTabla _Nav = new clsFilasDeTabla(new clsCuentaED());
        #endregion //Variables

        public bool GetDataFromModule(string valModule, ref System.Xml.XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            return _Nav.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
        }

        #region ICuentaPdn
        /// <summary>
        /// Guarda en la cuenta, en cada período de la compañía, cómo se asigna su costo: directo, por el criterio de
        /// distribución o por el elemento del costo. Falso si la compañía no tiene esa cuenta.
        /// </summary>
        public bool AsignarEstructuraDeCosto(int valConsecutivoCompania, int valConsecutivoCriterioDeDistribucion, int valConsecutivoElementoDelCosto, eTipoCosto valTipoCosto, string valCodigoCuenta) {
            bool vResult = false;
            foreach (XElement vCuenta in _Nav.Leer(clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania, "Codigo", valCodigoCuenta))) {
                vResult = _Nav.Actualizar(clsFiltro.Crear("ConsecutivoPeriodo", LibConvert.ToInt(vCuenta.GetPropertyString("ConsecutivoPeriodo")), "Codigo", valCodigoCuenta,
                    "TipoCosto", LibConvert.EnumToDbValue((int)valTipoCosto),
                    "ConsecutivoCriterioDeDistribucion", valTipoCosto == eTipoCosto.INDIRECTO ? valConsecutivoCriterioDeDistribucion : 0,
                    "ConsecutivoElementoDelCosto", valTipoCosto == eTipoCosto.ELEMENTOCOSTO ? valConsecutivoElementoDelCosto : 0));
            }
            return vResult;
        }

        /// <summary>Escribe las cuentas del período, una por línea: código, descripción, tipo, naturaleza, si es de título y si tiene auxiliar.</summary>
        public bool ExportarCatalogoDeCuentas(int valConsecutivoPeriodo, string valArchivo, eExportDelimiterType valSeparador) {
            return clsArchivoDeExportacion.Escribir(valArchivo, valSeparador, _Nav.Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo))
                .OrderBy(vC => vC.GetPropertyString("Codigo"), StringComparer.Ordinal)
                .Select(vC => new[] { "Codigo", "Descripcion", "TipoCuenta", "NaturalezaDeLaCuenta", "TieneSubCuentas", "TieneAuxiliar" }.Select(vC.GetPropertyString).ToArray()));
        }

        /// <summary>La cuenta del período con ese código, como GpData/GpResult; sin filas si no existe.</summary>
        public XElement BuscarCuenta(int valConsecutivoCompania, int valConsecutivoPeriodo, string valCodigo) {
            return new XElement("GpData", _Nav.Leer(clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania, "ConsecutivoPeriodo", valConsecutivoPeriodo, "Codigo", valCodigo)));
        }
        #endregion //ICuentaPdn
    }

    /// <summary>Las filas de una tabla que no tiene registro propio en las pantallas: para búsquedas y procesos.</summary>
    internal class clsFilasDeTabla : clsTablaNav<object> {
        internal clsFilasDeTabla(clsTablaED initED) : base(initED) {
        }

        internal System.Collections.Generic.List<XElement> Leer(StringBuilder valFiltro) {
            return Filas(Tabla, valFiltro);
        }

        internal bool Actualizar(StringBuilder valParametros) {
            return ActualizarFila(Tabla, valParametros);
        }
    }

    /// <summary>El archivo de una exportación: un registro por línea, los campos separados como se pidió.</summary>
    internal static class clsArchivoDeExportacion {
        /// <summary>Falso, sin escribir, si la carpeta del archivo no existe.</summary>
        internal static bool Escribir(string valArchivo, eExportDelimiterType valSeparador, System.Collections.Generic.IEnumerable<string[]> valRegistros) {
            string vCarpeta = Path.GetDirectoryName(Path.GetFullPath(valArchivo));
            if (!Directory.Exists(vCarpeta)) {
                return false;
            }
            string vSeparador = LibEExportDelimiterType.ToDelimiter(valSeparador);
            File.WriteAllLines(valArchivo, valRegistros.Select(vCampos => string.Join(vSeparador.Length == 0 ? Environment.NewLine : vSeparador, vCampos)), Encoding.UTF8);
            return true;
        }
    }
}
