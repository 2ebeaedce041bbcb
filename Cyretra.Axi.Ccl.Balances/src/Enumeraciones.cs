// Enumeraciones de los balances. Los archivos de 005 son de varias versiones y nombran un mismo
// miembro de varias formas: los nombres que dicen lo mismo comparten valor.
namespace Cyretra.Axi.Ccl.Balances {
    /// <summary>Las acciones que el programa anfitrión pide a clsWrpBalance.Execute.</summary>
    public enum eAccionBalances {
        /// <summary>
        /// clsEAccionBalances.ToAccionSR and FromAccionSR convert to and from eAccionSR by casting
        /// the integer value. Changing one of these numbers makes it convert to a different
        /// eAccionSR member.
        /// </summary>
        Insertar = 1, Actualizar = 2, Consultar = 6, Eliminar = 11, Copiar = 47, Anular = 50,
        /// <summary>
        /// Reactivar is 100, and the members after it have no initializer, so each one takes the
        /// next integer: Configurar is 101, CrearTablasEsquemaDeBalances is 102, and so on up to
        /// EjecutarInformesFiscales at 106. Inserting a member here shifts every value after it.
        /// </summary>
        Reactivar = 100, Configurar, CrearTablasEsquemaDeBalances, AbrirMensajeNIIFs,
        EjecutarInformesFinancieros, EjecutarInformesContables, EjecutarInformesFiscales
    }

    /// <summary>Clase de esquema.</summary>
    public enum eTipoEsquemaDeBalance {
        /// <summary>
        /// Names that share a value are one value to the helpers. clsEAyuda.EnumItemsArray applies
        /// Distinct over the values, so the list shows one name for each group. ToEnum returns
        /// default(T), which is 0 (BalanceGeneral), for text that matches nothing.
        /// </summary>
        BalanceGeneral = 0, Balance = 0,
        EstadoDeResultado = 1, EstadoResultado = 1, Resultado = 1,
        Mixto = 2,
        ConsInvalido = 3, Ninguno = 3,
        /// <summary>
        /// Actual, Anterior and Original are 4, 5 and 6.
        /// </summary>
        Actual = 4, Anterior = 5, Original = 6
    }

    /// <summary>Tipo de línea de un esquema. De ActivoCorriente a Resultados, los encabezados de primer nivel.</summary>
    public enum eTipoEsquemaDeBalanceMov {
        /// <summary>
        /// The four names for a detail line are all 0. The members after them have no initializer
        /// and count on from 0: ActivoCorriente is 1, Activo is 2, and so on to Resultados at 6,
        /// then Titulo at 7.
        /// </summary>
        Detalle = 0, CuentaContable = 0, Cuentas = 0, Linea = 0,
        ActivoCorriente, Activo, Pasivo, Patrimonio, Ingresos, Resultados,
        Titulo, TextoEtiqueta, Seccion, EncabezadoDeSeccion, SubSeccion,
        /// <summary>
        /// SubTotal = Subtotal gives both spellings the value 12, which is 0 plus the twelve
        /// members between them. SubTotalDelTitulo then continues at 13 and SeccionTotal at 14.
        /// Adding a member anywhere above shifts all of these values.
        /// </summary>
        Subtotal, SubTotal = Subtotal, SubTotalDelTitulo, SeccionTotal,
        Total, TotalSinDobleRaya, TotalConDobleRaya, TotalGeneral, SubTotalGeneral,
        SubActivo, SubPasivo, SubPatrimonio, PasivoMasPatrimonio, SubPasivoMasPatrimonio, TotalPasivoMasPatrimonio,
        CalculaPasivoMasPatrimonio, TotaliazaActivo,
        IngresosOpe, OtrosIngresos, GastosOpe, CtasOrdenContract, CtasOrdenFiscalCredit,
        SubtotalDesdeHasta, TotalDesdeHasta, Indicador, ResultadoDelEjercicio, CapYPatrimonio, ManejaCodigo,
        CuentaAdicional, TitulosNoSubtotalizables, LineaEnBlanco, LineaDeTraza,
        AsientoDeCierre, AsientoDeReserva, GastosFinancierosDelPeriodo, IngresosNetosDelPeriodo,
        ResultadoAntesDeImpuestos, ResultadoCostoDeVentaDelPeriodo, UtilidadBruta, UtilidadNeta,
        TituloActivos, TituloPasivos, TituloPatrimonio, TituloIngresos, TituloGastosDeAdministracion, TituloCostoventas,
        TituloCuentasDeOrdenDeudoras, TituloCuentasDeOrdenAcreedoras, TituloUtilidadDocenteDeHaber, TituloEfectoContable,
        TituloImpuesto, TituloResultadoNeto, TituloUtilidadBruta,
        msgESQUEMA_RECONVERSIN
    }

    /// <summary>Definición (grupo) de las cuentas de una sección.</summary>
    public enum eDescripcionDefCuenta {
        /// <summary>
        /// Names that differ only in case share a value, so the case-insensitive parse in
        /// clsEAyuda.ToEnum gives the same number whichever of them it matches.
        /// </summary>
        Activo = 0, ACTIVO = 0,
        Pasivo = 1, PASIVO = 1,
        Patrimonio = 2, PATRIMONIO = 2, Capital = 2,
        Ingreso = 3, Ingresos = 3, INGRESO = 3,
        Gastos = 4, EGRESO = 4, GastosDeAdministracion = 4,
        CostoDeVentas = 5,
        OtrosIngresos = 6,
        /// <summary>
        /// Four names mean value 7, and two of the names on the next line mean value 8.
        /// </summary>
        CuentasDeOrden = 7, ORDEN = 7, CtasOrdenativaDeudorasDelDeudor = 7, Deudores = 7,
        ORDEN_CONTRA = 8, CtasOrdenativasAcreedorasDelAcreedor = 8,
        CuentasDeOrdenFiscales = 9,
        PATRIMONIO_OPCIONAL = 10
    }

    public enum eNivelDeDetalle {
        Detalle = 0, Todos = 0,
        Subtotal = 1, EnResumen = 2, Bajo = 3,
        Encabezado = 4, EncabezadoCompletado = 5, HayDetalles = 6,
        TituloNoSubtotalizable = 7, TituloSubtotalizable = 8
    }

    public enum eNaturaleza {
        Deudora = 0, Acreedora = 1, Todas = 2, NoAplica = 3
    }

    public enum eTipoInforme {
        /// <summary>
        /// Básico, with an accent, is a valid identifier and shares 0 with Basico and the other
        /// unadjusted names.
        /// </summary>
        Basico = 0, Básico = 0, Normal = 0, Nominal = 0, BalanceHistorico = 0,
        ReExpresado = 1, Reajustado = 1, Ajustado = 1, BalanceReexpresado = 1,
        Actualizado = 2, ActualizadoMixto = 3, Contable = 4, CuentasContables = 4,
        EntiendeElUsuario = 5, BalanceFinanciero = 6, BalanceFiscal = 7,
        BalanceGeneralComparado = 8, BalanceGeneralReportabilidadPorDiferencia = 9,
        Reemplazo = 10, Variacion = 11
    }

    public enum eMetodoDeReexpresionDPC10 {
        Simple = 0, Integral = 1, Directo = 2, Indirecto = 3
    }

    public enum eAmbiente {
        EnReportesFinancieros = 0, EnReportesFiscales = 1
    }

    public enum eTipoInformeComponenteBalance {
        Contable = 0, FinancieroHistorico = 1, FinancieroPPC = 2, FinancieroESPA = 3, Fiscal = 4
    }

    public enum eMetodoCalculoCostoDeVenta {
        InventarioIntermitente = 0
    }

    /// <summary>La raya bajo una línea del informe.</summary>
    public enum eInformeTipoLinea {
        /// <summary>
        /// Singuna is 0, the default value of this enum, so a zero-initialized field of this type
        /// reads as Singuna.
        /// </summary>
        Singuna = 0, Punteada = 1, Doble = 2
    }
}
