/*
 * Declares the serializable records of the accounting module: auxiliares, cost centres, periods,
 * general and reconciliation parameters, asset groups and vouchers. They only carry data; the
 * navigators fill and store them, and clsAuxiliarNav reads Auxiliar fields such as
 * ConsecutivoPeriodo, Codigo and TipodeAuxiliarAsDB to build its filters. Each text property for a
 * flag or enum has no storage of its own: it reads and writes its AsBool or AsEnum twin through
 * LibConvert, so the two forms always agree. Most records also carry NombreOperador,
 * FechaUltimaModificacion and fldTimeStamp.
 */
using System;
using System.Xml;
using LibCyretra.Aos.Base;

// Los registros de Contabilidad. Un valor lógico o enumerado se guarda en la base de datos como texto: la
// propiedad sin sufijo da y recibe ese texto ("S"/"N", o el valor del enumerado), la que termina en AsBool o
// AsEnum es la que usan las pantallas.
namespace Cyretra.Contab.Ccl.WinCont {
    /// <summary>
    /// An auxiliar of a period. clsAuxiliarNav identifies it by ConsecutivoPeriodo plus
    /// Consecutivo, the latter assigned in AsignarClave, while Codigo is kept unique only within
    /// the same period and TipodeAuxiliar group.
    /// </summary>
    [Serializable]
    public class Auxiliar {
        #region Propiedades
        /// <summary>
        /// ConsecutivoPeriodo and Consecutivo are the values clsAuxiliarNav puts in its update
        /// filter and in the DEL call.
        /// </summary>
        public int ConsecutivoPeriodo { get; set; }
        public int Consecutivo { get; set; }
        /// <summary>
        /// Codigo is what Asiento rows store in CodigoAuxiliar, so changing it goes through
        /// SustituirElCodigo, which moves those rows as well.
        /// </summary>
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// The group enum is the only stored form; the three string properties below are views of
        /// it.
        /// </summary>
        public eGrupoAuxiliar TipodeAuxiliarAsEnum { get; set; }

        /// <summary>
        /// This is the text form exchanged with the database. Getting it returns
        /// TipodeAuxiliarAsDB, and setting it parses the text back into TipodeAuxiliarAsEnum, so a
        /// value read from a row and read again yields the same database value.
        /// </summary>
        public string TipodeAuxiliar {
            get { return TipodeAuxiliarAsDB; }
            set { TipodeAuxiliarAsEnum = (eGrupoAuxiliar)LibConvert.DbValueToEnum(value); }
        }

        /// <summary>
        /// Read-only; built from the enum's int value by LibConvert.EnumToDbValue. clsAuxiliarNav
        /// uses it in the filters it builds from a record in Validate and ValidateFK.
        /// </summary>
        public string TipodeAuxiliarAsDB {
            get { return LibConvert.EnumToDbValue((int)TipodeAuxiliarAsEnum); }
        }

        /// <summary>
        /// Gives the enum member name from ToString, not the database value; for an int with no
        /// named member, ToString gives the number.
        /// </summary>
        public string TipodeAuxiliarAsString {
            get { return TipodeAuxiliarAsEnum.ToString(); }
        }

        /// <summary>
        /// GenerarAuxiliares fills these from the NumeroRIF and NumeroNIT columns of the client or
        /// supplier row.
        /// </summary>
        public string NoRif { get; set; }
        public string NoNit { get; set; }
        public string numeroPasaporte { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    /// <summary>
    /// A cost centre of a company and period. Consecutivo is counted within company and period,
    /// while clsCentroDeCostosNav checks Codigo for duplicates across the whole company on insert.
    /// </summary>
    [Serializable]
    public class CentroDeCostos {
        #region Propiedades
        /// <summary>
        /// Company, period and Consecutivo together locate the stored row in
        /// clsCentroDeCostosNav.SustituirElCodigo.
        /// </summary>
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        public int Consecutivo { get; set; }
        /// <summary>
        /// In SustituirElCodigo this field already holds the new code; the old one is read from the
        /// stored row, and Asiento rows reference it through CodigoCentroDeCostos.
        /// </summary>
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        /// <summary>Código y descripción del registro, para quien lo escoge desde otra pantalla.</summary>
        public XmlDocument Datos { get; set; }
        #endregion //Propiedades
    }

    /// <summary>
    /// Un período contable de una compañía: sus fechas, sus meses abiertos o cerrados, la estructura de niveles de
    /// sus códigos de cuenta y las cuentas de sus informes (clsPeriodoNav). Las opciones Copiar* son las de su
    /// creación a partir del catálogo de otra empresa, y no se guardan.
    /// </summary>
    [Serializable]
    public class Periodo {
        #region Propiedades
        /// <summary>
        /// The company and period numbers identify the period; records such as Auxiliar and
        /// Comprobante refer to it by ConsecutivoPeriodo alone.
        /// </summary>
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        public DateTime FechaDeApertura { get; set; }
        public DateTime FechaDeCierre { get; set; }
        public bool PeriodoCerradoAsBool { get; set; }
        /// <summary>
        /// Like every S/N pair here, the text property stores nothing itself: assigning it sets
        /// PeriodoCerradoAsBool, and reading it returns BoolToSN of that flag.
        /// </summary>
        public string PeriodoCerrado { get { return PeriodoCerradoAsBool.BoolToSN(); } set { PeriodoCerradoAsBool = LibConvert.SNToBool(value); } }
        public eTipoNumeracionComprobante TipoDeNumeracionAsEnum { get; set; }
        /// <summary>
        /// The numbering type is stored as the enum; the text property converts to and from its
        /// database value, and setting it replaces TipoDeNumeracionAsEnum.
        /// </summary>
        public string TipoDeNumeracion { get { return LibConvert.EnumToDbValue((int)TipoDeNumeracionAsEnum); } set { TipoDeNumeracionAsEnum = (eTipoNumeracionComprobante)LibConvert.DbValueToEnum(value); } }
        public bool CopiarCatalogoExistenteAsBool { get; set; }
        public int ConsecutivoEmpresaParaCopiarCatalogo { get; set; }
        public bool CopiarAuxiliaresAsBool { get; set; }
        public bool CopiarCentrosDeCostosAsBool { get; set; }
        public bool CopiarGrupoDeInventariosAsBool { get; set; }
        public bool CopiarGrupoDeActivoFijoAsBool { get; set; }
        public bool CopiarEstructuraDeCostoAsBool { get; set; }
        public int NumeroNivelParaAsientos { get; set; }
        public int NumeroNivelParaImpresion { get; set; }
        /// <summary>
        /// A flag with an S/N text twin, following the same pattern as PeriodoCerrado.
        /// </summary>
        public bool CuentaConCerosALaDerechaAsBool { get; set; }
        public string CuentaConCerosALaDerecha { get { return CuentaConCerosALaDerechaAsBool.BoolToSN(); } set { CuentaConCerosALaDerechaAsBool = LibConvert.SNToBool(value); } }
        /// <summary>
        /// Mes1 to Mes12 are twelve independent flag pairs. Setting Mes3CerradoAsBool to true, for
        /// example, makes Mes3Cerrado read "S", and assigning "N" to Mes3Cerrado clears that flag
        /// again.
        /// </summary>
        public bool Mes1CerradoAsBool { get; set; }
        public string Mes1Cerrado { get { return Mes1CerradoAsBool.BoolToSN(); } set { Mes1CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes2CerradoAsBool { get; set; }
        public string Mes2Cerrado { get { return Mes2CerradoAsBool.BoolToSN(); } set { Mes2CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes3CerradoAsBool { get; set; }
        public string Mes3Cerrado { get { return Mes3CerradoAsBool.BoolToSN(); } set { Mes3CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes4CerradoAsBool { get; set; }
        public string Mes4Cerrado { get { return Mes4CerradoAsBool.BoolToSN(); } set { Mes4CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes5CerradoAsBool { get; set; }
        public string Mes5Cerrado { get { return Mes5CerradoAsBool.BoolToSN(); } set { Mes5CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes6CerradoAsBool { get; set; }
        public string Mes6Cerrado { get { return Mes6CerradoAsBool.BoolToSN(); } set { Mes6CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes7CerradoAsBool { get; set; }
        public string Mes7Cerrado { get { return Mes7CerradoAsBool.BoolToSN(); } set { Mes7CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes8CerradoAsBool { get; set; }
        public string Mes8Cerrado { get { return Mes8CerradoAsBool.BoolToSN(); } set { Mes8CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes9CerradoAsBool { get; set; }
        public string Mes9Cerrado { get { return Mes9CerradoAsBool.BoolToSN(); } set { Mes9CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes10CerradoAsBool { get; set; }
        public string Mes10Cerrado { get { return Mes10CerradoAsBool.BoolToSN(); } set { Mes10CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes11CerradoAsBool { get; set; }
        public string Mes11Cerrado { get { return Mes11CerradoAsBool.BoolToSN(); } set { Mes11CerradoAsBool = LibConvert.SNToBool(value); } }
        public bool Mes12CerradoAsBool { get; set; }
        public string Mes12Cerrado { get { return Mes12CerradoAsBool.BoolToSN(); } set { Mes12CerradoAsBool = LibConvert.SNToBool(value); } }
        /// <summary>
        /// Nivel1 to Nivel10 are ten pairs of an int and the NombreNivel string with the same
        /// number; each pair is set on its own, and nothing here ties one level to another.
        /// </summary>
        public int Nivel1 { get; set; }
        public string NombreNivel1 { get; set; }
        public int Nivel2 { get; set; }
        public string NombreNivel2 { get; set; }
        public int Nivel3 { get; set; }
        public string NombreNivel3 { get; set; }
        public int Nivel4 { get; set; }
        public string NombreNivel4 { get; set; }
        public int Nivel5 { get; set; }
        public string NombreNivel5 { get; set; }
        public int Nivel6 { get; set; }
        public string NombreNivel6 { get; set; }
        public int Nivel7 { get; set; }
        public string NombreNivel7 { get; set; }
        public int Nivel8 { get; set; }
        public string NombreNivel8 { get; set; }
        public int Nivel9 { get; set; }
        public string NombreNivel9 { get; set; }
        public int Nivel10 { get; set; }
        public string NombreNivel10 { get; set; }
        /// <summary>
        /// Each report account is kept twice, by Consecutivo and by Codigo. The two are separate
        /// properties, and setting one does not update the other.
        /// </summary>
        public int ConsecutivoCuentaCapitalSocial { get; set; }
        public string CodigoCuentaCapitalSocial { get; set; }
        public int ConsecutivoCuentaCierreDeEjerciciosAnteriores { get; set; }
        public string CodigoCuentaCierreDeEjerciciosAnteriores { get; set; }
        public int ConsecutivoCuentaCierreDelEjercicio { get; set; }
        public string CodigoCuentaCierreDelEjercicio { get; set; }
        public int ConsecutivoCuentaDiferenciaEnCalculosReconversionMonetaria { get; set; }
        public string CodigoCuentaDiferenciaEnCalculosReconversionMonetaria { get; set; }
        public int ConsecutivoCuentaSuperavitDeRevaluaciones { get; set; }
        public string CodigoCuentaSuperavitDeRevaluaciones { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        /// <summary>
        /// An XmlDocument with no conversion, like CentroDeCostos.Datos.
        /// </summary>
        public XmlDocument Datos { get; set; }
        #endregion //Propiedades
    }

    /// <summary>Los parámetros generales de Contabilidad: un solo registro (Secuencial 1).</summary>
    [Serializable]
    public class ParametrosGen {
        #region Propiedades
        /// <summary>
        /// Secuencial identifies the single row; a new instance holds 0 until it is assigned.
        /// </summary>
        public int Secuencial { get; set; }
        /// <summary>
        /// All the flags of this record follow the AsBool plus S/N text pattern; the text setter is
        /// the one a database value fills.
        /// </summary>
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
        /// <summary>
        /// The only enum here; its text twin carries the database value of
        /// eFormaDeValidarCentroDeCostos, and setting that text replaces the enum.
        /// </summary>
        public eFormaDeValidarCentroDeCostos FormaDeValidarCentroDeCostosAsEnum { get; set; }
        public string FormaDeValidarCentroDeCostos { get { return LibConvert.EnumToDbValue((int)FormaDeValidarCentroDeCostosAsEnum); } set { FormaDeValidarCentroDeCostosAsEnum = (eFormaDeValidarCentroDeCostos)LibConvert.DbValueToEnum(value); } }
        /// <summary>
        /// These are plain strings stored as they are, with no AsBool or AsEnum twin.
        /// </summary>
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
        /// <summary>
        /// One row per company, identified by ConsecutivoCompania.
        /// </summary>
        public int ConsecutivoCompania { get; set; }
        public bool UsaFechaInicioConciliacionAsBool { get; set; }
        public string UsaFechaInicioConciliacion { get { return UsaFechaInicioConciliacionAsBool.BoolToSN(); } set { UsaFechaInicioConciliacionAsBool = LibConvert.SNToBool(value); } }
        /// <summary>
        /// Unlike the other DateTime fields in this file, this one has an initializer, so a new
        /// instance starts at 1 January 1900 instead of DateTime.MinValue.
        /// </summary>
        public DateTime FechaDeInicioConciliacion { get; set; } = new DateTime(1900, 1, 1);
        public bool UsaLeyCostoAsBool { get; set; }
        public string UsaLeyCosto { get { return UsaLeyCostoAsBool.BoolToSN(); } set { UsaLeyCostoAsBool = LibConvert.SNToBool(value); } }
        /// <summary>
        /// Two decimals with no text twin, set and read directly.
        /// </summary>
        public decimal PorcentajeGastoAdmisible { get; set; }
        public decimal PorcentajeGananciaMaxima { get; set; }
        public bool DetallarCostoPorElementodelCostoAsBool { get; set; }
        public string DetallarCostoPorElementodelCosto { get { return DetallarCostoPorElementodelCostoAsBool.BoolToSN(); } set { DetallarCostoPorElementodelCostoAsBool = LibConvert.SNToBool(value); } }
        public bool CalcularSaldoInicialDesdeElPrimerPeriodoAsBool { get; set; }
        public string CalcularSaldoInicialDesdeElPrimerPeriodo { get { return CalcularSaldoInicialDesdeElPrimerPeriodoAsBool.BoolToSN(); } set { CalcularSaldoInicialDesdeElPrimerPeriodoAsBool = LibConvert.SNToBool(value); } }
        /// <summary>
        /// The property name and the enum type name differ. The text twin
        /// ExpresarBalancesEnDiferentesMonedas converts the enum through LibConvert like the other
        /// enums.
        /// </summary>
        public eExpresarBalancesEnMonedaExtrangera ExpresarBalancesEnDiferentesMonedasAsEnum { get; set; }
        public string ExpresarBalancesEnDiferentesMonedas { get { return LibConvert.EnumToDbValue((int)ExpresarBalancesEnDiferentesMonedasAsEnum); } set { ExpresarBalancesEnDiferentesMonedasAsEnum = (eExpresarBalancesEnMonedaExtrangera)LibConvert.DbValueToEnum(value); } }
        public string DiferenciaPorReexpresionEnOtraMoneda { get; set; }
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    /// <summary>
    /// An asset group of a period, with its two depreciation accounts held as strings. Codigo is an
    /// int here, unlike the text codes of Auxiliar and CentroDeCostos.
    /// </summary>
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

        /// <summary>
        /// Resets the record for reuse: Codigo and fldTimeStamp go to 0, and the strings go to
        /// empty text rather than null. ConsecutivoPeriodo is kept, so a cleared record stays in
        /// the same period.
        /// </summary>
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
        /// <summary>
        /// Numero is text, like the NumeroComprobante column that clsAuxiliarNav reads from Asiento
        /// rows and uses in its update filters.
        /// </summary>
        public int ConsecutivoPeriodo { get; set; }
        public string Numero { get; set; }
        public DateTime Fecha { get; set; }
        public string Descripcion { get; set; }
        public eStatusComprobante StatusAsEnum { get; set; }
        /// <summary>
        /// StatusAsEnum is the stored form; Status converts it to and from the database value.
        /// </summary>
        public string Status { get { return LibConvert.EnumToDbValue((int)StatusAsEnum); } set { StatusAsEnum = (eStatusComprobante)LibConvert.DbValueToEnum(value); } }
        public bool EsDeAperturaAsBool { get; set; }
        /// <summary>
        /// Same S/N pattern; a new Comprobante has EsDeAperturaAsBool false until it is set, so
        /// EsDeApertura reads as "N".
        /// </summary>
        public string EsDeApertura { get { return EsDeAperturaAsBool.BoolToSN(); } set { EsDeAperturaAsBool = LibConvert.SNToBool(value); } }
        #endregion //Propiedades
    }
}
