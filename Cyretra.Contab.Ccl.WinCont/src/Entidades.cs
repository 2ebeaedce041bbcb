using System;
using System.Xml;
using LibCyretra.Aos.Base;

// Los registros de Contabilidad. Un valor lógico o enumerado se guarda en la base de datos como texto: la
// propiedad sin sufijo da y recibe ese texto ("S"/"N", o el valor del enumerado), la que termina en AsBool o
// AsEnum es la que usan las pantallas.
namespace Cyretra.Contab.Ccl.WinCont {
    [Serializable]
    public class Auxiliar {
        #region Propiedades
        public int ConsecutivoPeriodo { get; set; }
        public int Consecutivo { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public eGrupoAuxiliar TipodeAuxiliarAsEnum { get; set; }

        public string TipodeAuxiliar {
            get { return TipodeAuxiliarAsDB; }
            set { TipodeAuxiliarAsEnum = (eGrupoAuxiliar)LibConvert.DbValueToEnum(value); }
        }

        public string TipodeAuxiliarAsDB {
            get { return LibConvert.EnumToDbValue((int)TipodeAuxiliarAsEnum); }
        }

        public string TipodeAuxiliarAsString {
            get { return TipodeAuxiliarAsEnum.ToString(); }
        }

        public string NoRif { get; set; }
        public string NoNit { get; set; }
        public string numeroPasaporte { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    [Serializable]
    public class CentroDeCostos {
        #region Propiedades
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        public int Consecutivo { get; set; }
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        /// <summary>Código y descripción del registro, para quien lo escoge desde otra pantalla.</summary>
        public XmlDocument Datos { get; set; }
        #endregion //Propiedades
    }

    /// <summary>Un período contable de una compañía; sus meses, niveles y cuentas están en su tabla (clsPeriodoNav).</summary>
    [Serializable]
    public class Periodo {
        #region Propiedades
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        #endregion //Propiedades
    }

    /// <summary>Los parámetros generales de Contabilidad: un solo registro (Secuencial 1).</summary>
    [Serializable]
    public class ParametrosGen {
        #region Propiedades
        public int Secuencial { get; set; }
        public bool MostrarCuentasTituloYMovimientoAsBool { get; set; }
        public string MostrarCuentasTituloYMovimiento { get { return MostrarCuentasTituloYMovimientoAsBool.BoolToSN(); } set { MostrarCuentasTituloYMovimientoAsBool = LibConvert.SNToBool(value); } }
        public bool RepetirFechaDocumentoAnteriorInsertandoComprobanteAsBool { get; set; }
        public string RepetirFechaDocumentoAnteriorInsertandoComprobante { get { return RepetirFechaDocumentoAnteriorInsertandoComprobanteAsBool.BoolToSN(); } set { RepetirFechaDocumentoAnteriorInsertandoComprobanteAsBool = LibConvert.SNToBool(value); } }
        public bool PermitirComprobantesDescuadradosAsBool { get; set; }
        public string PermitirComprobantesDescuadrados { get { return PermitirComprobantesDescuadradosAsBool.BoolToSN(); } set { PermitirComprobantesDescuadradosAsBool = LibConvert.SNToBool(value); } }
        public bool ImprimirComprobanteDespuesDeInsertarAsBool { get; set; }
        public string ImprimirComprobanteDespuesDeInsertar { get { return ImprimirComprobanteDespuesDeInsertarAsBool.BoolToSN(); } set { ImprimirComprobanteDespuesDeInsertarAsBool = LibConvert.SNToBool(value); } }
        public bool VerAuditoriaDeComprobanteAsBool { get; set; }
        public string VerAuditoriaDeComprobante { get { return VerAuditoriaDeComprobanteAsBool.BoolToSN(); } set { VerAuditoriaDeComprobanteAsBool = LibConvert.SNToBool(value); } }
        public bool PermitirAsientosEnCeroAsBool { get; set; }
        public string PermitirAsientosEnCero { get { return PermitirAsientosEnCeroAsBool.BoolToSN(); } set { PermitirAsientosEnCeroAsBool = LibConvert.SNToBool(value); } }
        public bool RepetirDescripcionComprobanteEnElAsientoAsBool { get; set; }
        public string RepetirDescripcionComprobanteEnElAsiento { get { return RepetirDescripcionComprobanteEnElAsientoAsBool.BoolToSN(); } set { RepetirDescripcionComprobanteEnElAsientoAsBool = LibConvert.SNToBool(value); } }
        public bool RepetirDescripcionUltimoAsientoAsBool { get; set; }
        public string RepetirDescripcionUltimoAsiento { get { return RepetirDescripcionUltimoAsientoAsBool.BoolToSN(); } set { RepetirDescripcionUltimoAsientoAsBool = LibConvert.SNToBool(value); } }
        public bool RepetirNumReferenciaUltimoAsientoAsBool { get; set; }
        public string RepetirNumReferenciaUltimoAsiento { get { return RepetirNumReferenciaUltimoAsientoAsBool.BoolToSN(); } set { RepetirNumReferenciaUltimoAsientoAsBool = LibConvert.SNToBool(value); } }
        public bool RepetirFechaDeReferenciaDelUltimoAsientoAsBool { get; set; }
        public string RepetirFechaDeReferenciaDelUltimoAsiento { get { return RepetirFechaDeReferenciaDelUltimoAsientoAsBool.BoolToSN(); } set { RepetirFechaDeReferenciaDelUltimoAsientoAsBool = LibConvert.SNToBool(value); } }
        public bool ImprimirDatosDeAuxiliaresYCentrosAsBool { get; set; }
        public string ImprimirDatosDeAuxiliaresYCentros { get { return ImprimirDatosDeAuxiliaresYCentrosAsBool.BoolToSN(); } set { ImprimirDatosDeAuxiliaresYCentrosAsBool = LibConvert.SNToBool(value); } }
        public bool ImprimirSignoMenosConNumerosNegativosAsBool { get; set; }
        public string ImprimirSignoMenosConNumerosNegativos { get { return ImprimirSignoMenosConNumerosNegativosAsBool.BoolToSN(); } set { ImprimirSignoMenosConNumerosNegativosAsBool = LibConvert.SNToBool(value); } }
        public bool AgregarDatosParaFirmaEnInformeAsBool { get; set; }
        public string AgregarDatosParaFirmaEnInforme { get { return AgregarDatosParaFirmaEnInformeAsBool.BoolToSN(); } set { AgregarDatosParaFirmaEnInformeAsBool = LibConvert.SNToBool(value); } }
        public eFormaDeValidarCentroDeCostos FormaDeValidarCentroDeCostosAsEnum { get; set; }
        public string FormaDeValidarCentroDeCostos { get { return LibConvert.EnumToDbValue((int)FormaDeValidarCentroDeCostosAsEnum); } set { FormaDeValidarCentroDeCostosAsEnum = (eFormaDeValidarCentroDeCostos)LibConvert.DbValueToEnum(value); } }
        public string NombreDiarioDeComprobante { get; set; }
        public string NombreBalanceDeComprobacion { get; set; }
        public string NombreMovimientoDeUnaCuenta { get; set; }
        public string NombreMayorAnaliticoDetallado { get; set; }
        public string NombreBalanceGeneral { get; set; }
        public string NombreEstadoDeResultado { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    /// <summary>Los parámetros de conciliación y de la ley de costos: un registro por compañía.</summary>
    [Serializable]
    public class ParametrosConciliacion {
        #region Propiedades
        public int ConsecutivoCompania { get; set; }
        public bool UsaFechaInicioConciliacionAsBool { get; set; }
        public string UsaFechaInicioConciliacion { get { return UsaFechaInicioConciliacionAsBool.BoolToSN(); } set { UsaFechaInicioConciliacionAsBool = LibConvert.SNToBool(value); } }
        public DateTime FechaDeInicioConciliacion { get; set; } = new DateTime(1900, 1, 1);
        public bool UsaLeyCostoAsBool { get; set; }
        public string UsaLeyCosto { get { return UsaLeyCostoAsBool.BoolToSN(); } set { UsaLeyCostoAsBool = LibConvert.SNToBool(value); } }
        public decimal PorcentajeGastoAdmisible { get; set; }
        public decimal PorcentajeGananciaMaxima { get; set; }
        public bool DetallarCostoPorElementodelCostoAsBool { get; set; }
        public string DetallarCostoPorElementodelCosto { get { return DetallarCostoPorElementodelCostoAsBool.BoolToSN(); } set { DetallarCostoPorElementodelCostoAsBool = LibConvert.SNToBool(value); } }
        public bool CalcularSaldoInicialDesdeElPrimerPeriodoAsBool { get; set; }
        public string CalcularSaldoInicialDesdeElPrimerPeriodo { get { return CalcularSaldoInicialDesdeElPrimerPeriodoAsBool.BoolToSN(); } set { CalcularSaldoInicialDesdeElPrimerPeriodoAsBool = LibConvert.SNToBool(value); } }
        public eExpresarBalancesEnMonedaExtrangera ExpresarBalancesEnDiferentesMonedasAsEnum { get; set; }
        public string ExpresarBalancesEnDiferentesMonedas { get { return LibConvert.EnumToDbValue((int)ExpresarBalancesEnDiferentesMonedasAsEnum); } set { ExpresarBalancesEnDiferentesMonedasAsEnum = (eExpresarBalancesEnMonedaExtrangera)LibConvert.DbValueToEnum(value); } }
        public string DiferenciaPorReexpresionEnOtraMoneda { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    [Serializable]
    public class GrupoDeActivos {
        #region Propiedades
        public int ConsecutivoPeriodo { get; set; }
        public int Codigo { get; set; }
        public string Nombre { get; set; }
        public string CasillaIAE { get; set; }
        public string CuentaDepreciacionAcumulada { get; set; }
        public string CuentaGastosDepreciacion { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades

        public void Clear() {
            Codigo = 0;
            Nombre = "";
            CasillaIAE = "";
            CuentaDepreciacionAcumulada = "";
            CuentaGastosDepreciacion = "";
            fldTimeStamp = 0;
        }
    }

    /// <summary>Un comprobante contable de un período; sus asientos están en la tabla Asiento.</summary>
    [Serializable]
    public class Comprobante {
        #region Propiedades
        public int ConsecutivoPeriodo { get; set; }
        public string Numero { get; set; }
        public DateTime Fecha { get; set; }
        public string Descripcion { get; set; }
        public eStatusComprobante StatusAsEnum { get; set; }
        public string Status { get { return LibConvert.EnumToDbValue((int)StatusAsEnum); } set { StatusAsEnum = (eStatusComprobante)LibConvert.DbValueToEnum(value); } }
        public bool EsDeAperturaAsBool { get; set; }
        public string EsDeApertura { get { return EsDeAperturaAsBool.BoolToSN(); } set { EsDeAperturaAsBool = LibConvert.SNToBool(value); } }
        #endregion //Propiedades
    }
}
