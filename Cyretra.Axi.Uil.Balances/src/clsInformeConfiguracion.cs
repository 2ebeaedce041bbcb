/*
 * Holds the settings for one balance report: which report, report type, restatement method, dates,
 * level, flags, company, period, schema and output target. Every setter calls OnPropertyChanged
 * when the value changes, except CalcularResultadoDelEjercicio and EsInformeComparativo. Settings
 * go out to XML through ParseToXml and come back through ParseToEntity. ObtenerCuentasCalculadas
 * and ObtenerFactorDeInflacion hand the current settings to event subscribers, which fill in the
 * accounts table or the inflation factor. ParametroMostrarInforme sorts InformeBalance into a
 * financial, fiscal or accounting group, and that decides the component type those subscribers
 * receive.
 */
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.Reportes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Cyretra.Axi.Uil.Balances {
    /// <summary>
    /// Change notification comes from clsModelBase through OnPropertyChanged. Reference-typed
    /// settings are compared by reference, so setting the same object again raises nothing.
    /// </summary>
    public class clsInformeConfiguracion : clsModelBase {
        #region Variables
        private int _consecutivoPeriodo;
        private clsInformeRpt.eInformeBalance _informeBalance;
        private eTipoInforme _tipoInforme;
        private eMetodoDeReexpresionDPC10 _metodoDeReexpresion;
        private eAmbiente _cuentaUsadaPara;
        private DateTime _fechaDesde;
        private DateTime _fechaHasta;
        private DateTime _fechaCorte;
        private int _nivel;
        /// <summary>
        /// Starts as true, so a new or parsed configuration includes account codes unless the XML
        /// says otherwise.
        /// </summary>
        private bool _incluirCodigoCuenta = true;
        private bool _incluirCuentaSaldoCero;
        /// <summary>
        /// Starts as true. Afterwards only the InformeBalance setter recomputes it, and only when
        /// the report actually changes.
        /// </summary>
        private bool _informeActualUsaEsquema = true;
        /// <summary>
        /// Overwritten by whichever of the two event-raising methods ran last, using the value the
        /// handler left in the event args.
        /// </summary>
        private bool _calcularResultadoDelEjercicio;
        private bool _redondearDecIPC;
        private ePrintingDevice _printingDevice;
        private eExportFileFormat _exportFileFormat;
        private clsCompania _companiaActual;
        private clsPeriodo _periodoActual;
        private clsEsquemaDeBalanceNav _esquemaDeBalance;
        private int _nroDecimalesFactor;
        private clsDatosRepresentanteLegal _representante;
        private clsDatosContador _contador;
        private bool _EsInformeComparativo;
        #endregion Variables

        #region Propiedades

        /// <summary>
        /// ObtenerCuentasCalculadas raises this event; handlers are expected to put the result
        /// table in e.Cuentas.
        /// </summary>
        public event ObtenerCuentasCalculadasEventHandler ObtenerCuentasCalculadasEvent;

        /// <summary>
        /// ObtenerFactorDeInflacion raises this event; handlers are expected to put the factor in
        /// e.FactorDeInflacion.
        /// </summary>
        public event ObtenerFactorDeInflacionEventHandler ObtenerFactorDeInflacionEvent;

        public clsInformeRpt.eInformeBalance InformeBalance {
            get { return _informeBalance; }
            set {
                if (_informeBalance != value) {
                    _informeBalance = value;
                    OnPropertyChanged("InformeBalance");
                    // Runs after the InformeBalance notification and may raise a second one for
                    // InformeActualUsaEsquema. For example, switching to EdoDeMovCtasDePatrimonio
                    // sets it to false, and switching to any other report sets it back to true.
                    InformeActualUsaEsquema = (_informeBalance != clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio);
                }
            }
        }

        /// <summary>
        /// Like the other notifying setters here, it stores the value and notifies only when the
        /// new value differs, so assigning an equal value has no side effects.
        /// </summary>
        public eTipoInforme TipoInforme {
            get { return _tipoInforme; }
            set {
                if (_tipoInforme != value) {
                    _tipoInforme = value;
                    OnPropertyChanged("TipoInforme");
                }
            }
        }

        public eMetodoDeReexpresionDPC10 MetodoDeReexpresion {
            get { return _metodoDeReexpresion; }
            set {
                if (_metodoDeReexpresion != value) {
                    _metodoDeReexpresion = value;
                    OnPropertyChanged("MetodoDeReexpresion");
                }
            }
        }

        public eAmbiente CuentaUsadaPara {
            get { return _cuentaUsadaPara; }
            set {
                if (_cuentaUsadaPara != value) {
                    _cuentaUsadaPara = value;
                    OnPropertyChanged("CuentaUsadaPara");
                }
            }
        }

        public int ConsecutivoPeriodo {
            get { return _consecutivoPeriodo; }
            set {
                if (_consecutivoPeriodo != value) {
                    _consecutivoPeriodo = value;
                    OnPropertyChanged("ConsecutivoPeriodo");
                }
            }
        }

        public DateTime FechaDesde {
            get { return _fechaDesde; }
            set {
                if (_fechaDesde != value) {
                    _fechaDesde = value;
                    OnPropertyChanged("FechaDesde");
                }
            }
        }

        public DateTime FechaHasta {
            get { return _fechaHasta; }
            set {
                if (_fechaHasta != value) {
                    _fechaHasta = value;
                    OnPropertyChanged("FechaHasta");
                }
            }
        }

        public DateTime FechaCorte {
            get { return _fechaCorte; }
            set {
                if (_fechaCorte != value) {
                    _fechaCorte = value;
                    OnPropertyChanged("FechaCorte");
                }
            }
        }

        public int Nivel {
            get { return _nivel; }
            set {
                if (_nivel != value) {
                    _nivel = value;
                    OnPropertyChanged("Nivel");
                }
            }
        }

        public bool IncluirCodigoCuenta {
            get { return _incluirCodigoCuenta; }
            set {
                if (_incluirCodigoCuenta != value) {
                    _incluirCodigoCuenta = value;
                    OnPropertyChanged("IncluirCodigoCuenta");
                }
            }
        }

        public bool IncluirCuentaSaldoCero {
            get { return _incluirCuentaSaldoCero; }
            set {
                if (_incluirCuentaSaldoCero != value) {
                    _incluirCuentaSaldoCero = value;
                    OnPropertyChanged("IncluirCuentaSaldoCero");
                }
            }
        }

        public bool RedondearDecIPC {
            get { return _redondearDecIPC; }
            set {
                if (_redondearDecIPC != value) {
                    _redondearDecIPC = value;
                    OnPropertyChanged("RedondearDecIPC");
                }
            }
        }

        public bool InformeActualUsaEsquema {
            get { return _informeActualUsaEsquema; }
            set {
                if (_informeActualUsaEsquema != value) {
                    _informeActualUsaEsquema = value;
                    OnPropertyChanged("InformeActualUsaEsquema");
                }
            }
        }

        public ePrintingDevice PrintingDevice {
            get { return _printingDevice; }
            set {
                if (_printingDevice != value) {
                    _printingDevice = value;
                    OnPropertyChanged("PrintingDevice");
                }
            }
        }

        public eExportFileFormat ExportFileFormat {
            get { return _exportFileFormat; }
            set {
                if (_exportFileFormat != value) {
                    _exportFileFormat = value;
                    OnPropertyChanged("ExportFileFormat");
                }
            }
        }

        /// <summary>
        /// ParseToXml and CodigoCuentaSql dereference this without a null check, so it must be set
        /// before either runs. GetPeriodosEntreDosFechas does tolerate null.
        /// </summary>
        public clsCompania CompaniaActual {
            get { return _companiaActual; }
            set {
                if (_companiaActual != value) {
                    _companiaActual = value;
                    OnPropertyChanged("CompaniaActual");
                }
            }
        }

        public clsPeriodo PeriodoActual {
            get { return _periodoActual; }
            set {
                if (_periodoActual != value) {
                    _periodoActual = value;
                    OnPropertyChanged("PeriodoActual");
                }
            }
        }

        public clsEsquemaDeBalanceNav EsquemaDeBalance {
            get { return _esquemaDeBalance; }
            set {
                if (_esquemaDeBalance != value) {
                    _esquemaDeBalance = value;
                    OnPropertyChanged("EsquemaDeBalance");
                }
            }
        }
        public int NroDecimalesFactor {
            get { return _nroDecimalesFactor; }
            set {
                if (_nroDecimalesFactor != value) {
                    _nroDecimalesFactor = value;
                    OnPropertyChanged("NroDecimalesFactor");
                }
            }
        }

        /// <summary>
        /// Free slot for callers; ParseToXml does not write it and Clone does not copy it.
        /// </summary>
        public object Tag {
            get;
            set;
        }

        /// <summary>
        /// Plain setter with no notification. The event-raising methods write this property rather
        /// than the user.
        /// </summary>
        public bool CalcularResultadoDelEjercicio {
            get {
                return _calcularResultadoDelEjercicio;
            }
            set {
                _calcularResultadoDelEjercicio = value;
            }
        }

        /// <summary>
        /// Notifies under the name "RepresentanteActual", not "Representante", so listeners must
        /// watch that name.
        /// </summary>
        public clsDatosRepresentanteLegal Representante {
            get {
                return _representante;
            }
            set {
                if (_representante != value) {
                    _representante = value;
                    OnPropertyChanged("RepresentanteActual");
                }
            }
        }

        /// <summary>
        /// Notifies under the name "ContadorActual", not "Contador".
        /// </summary>
        public clsDatosContador Contador {
            get {
                return _contador;
            }
            set {
                if (_contador != value) {
                    _contador = value;
                    OnPropertyChanged("ContadorActual");
                }
            }
        }

        /// <summary>
        /// Raises no change notification, so bound views are not told when it changes. ParseToXml
        /// writes it and ParseToEntity reads it.
        /// </summary>
        public bool EsInformeComparativo {
            get {
                return _EsInformeComparativo;
            }

            set {
                _EsInformeComparativo = value;
            }
        }

        #endregion Propiedades

        #region Metodos Generados
        /// <summary>
        /// Writes a GpData root with a GpResult child, which is the shape ParseToEntity steps into.
        /// Enums are written by member name so Enum.Parse can read them back. Booleans go through
        /// BoolToSN, which ParseToEntity reverses with SNToBool. Dates use ToShortDateString and
        /// therefore depend on the current culture. CuentaUsadaPara, RedondearDecIPC,
        /// PeriodoActual, EsquemaDeBalance, NroDecimalesFactor, Contador and Representante are not
        /// written. If CompaniaActual is null, the last element throws.
        /// </summary>
        public XElement ParseToXml() {
            return new XElement("GpData",
                                   new XElement("GpResult",
                                    new XElement("InformeBalance", InformeBalance),
                                    new XElement("TipoInforme", TipoInforme),
                                    new XElement("MetodoDeReexpresion", MetodoDeReexpresion),
                                    new XElement("ConsecutivoPeriodo", ConsecutivoPeriodo),
                                    new XElement("FechaDesde", FechaDesde.ToShortDateString()),
                                    new XElement("FechaHasta", FechaHasta.ToShortDateString()),
                                    new XElement("FechaCorte", FechaCorte.ToShortDateString()),
                                    new XElement("Nivel", Nivel),
                                    new XElement("IncluirCodigoCuenta", IncluirCodigoCuenta.BoolToSN()),
                                    new XElement("IncluirCuentaSaldoCero", IncluirCuentaSaldoCero.BoolToSN()),
                                    new XElement("EsInformeComparativo", EsInformeComparativo.BoolToSN()),
                                    new XElement("PrintingDevice", PrintingDevice),
                                    new XElement("ExportFileFormat", ExportFileFormat),
                                    CompaniaActual.ParseToXml()));
        }

        /// <summary>
        /// Reads settings written by ParseToXml, looking up elements under GpResult when present,
        /// else under the parsed root. The missing-element checks leave defaults in place, so a partial or older XML
        /// still loads. CompaniaActual, PrintingDevice and ExportFileFormat are not restored here.
        /// </summary>
        public static clsInformeConfiguracion ParseToEntity(string valCurrentParameters) {
            clsInformeConfiguracion result = new clsInformeConfiguracion();
            // XElement.Parse throws an XmlException on malformed text, so an invalid string never
            // yields a partial object.
            XElement xCurrentConfigurationParameters = XElement.Parse(valCurrentParameters);
            // Accepts either the full GpData document or a bare GpResult-style element. When there
            // is no GpResult child, the root itself is searched.
            if (xCurrentConfigurationParameters.Element("GpResult") != null) {
                xCurrentConfigurationParameters = xCurrentConfigurationParameters.Element("GpResult");
            }
            if (xCurrentConfigurationParameters != null) {
                if (xCurrentConfigurationParameters.Element("InformeBalance") != null) {
                    // Enum.Parse is case-sensitive and throws ArgumentException on a name it does
                    // not know. Setting InformeBalance here also recomputes
                    // InformeActualUsaEsquema.
                    result.InformeBalance = (clsInformeRpt.eInformeBalance)Enum.Parse(typeof(clsInformeRpt.eInformeBalance), xCurrentConfigurationParameters.Element("InformeBalance").Value);
                }
                if (xCurrentConfigurationParameters.Element("TipoInforme") != null) {
                    result.TipoInforme = (eTipoInforme)Enum.Parse(typeof(eTipoInforme), xCurrentConfigurationParameters.Element("TipoInforme").Value);
                }
                if (xCurrentConfigurationParameters.Element("MetodoDeReexpresion") != null) {
                    result.MetodoDeReexpresion = (eMetodoDeReexpresionDPC10)Enum.Parse(typeof(eMetodoDeReexpresionDPC10), xCurrentConfigurationParameters.Element("MetodoDeReexpresion").Value);
                }
                if (xCurrentConfigurationParameters.Element("ConsecutivoPeriodo") != null) {
                    result.ConsecutivoPeriodo = LibConvert.ToInt(xCurrentConfigurationParameters.Element("ConsecutivoPeriodo").Value);
                }
                if (xCurrentConfigurationParameters.Element("FechaDesde") != null) {
                    result.FechaDesde = LibConvert.ToDate(xCurrentConfigurationParameters.Element("FechaDesde").Value);
                }
                if (xCurrentConfigurationParameters.Element("FechaHasta") != null) {
                    result.FechaHasta = LibConvert.ToDate(xCurrentConfigurationParameters.Element("FechaHasta").Value);
                }
                if (xCurrentConfigurationParameters.Element("FechaCorte") != null) {
                    result.FechaCorte = LibConvert.ToDate(xCurrentConfigurationParameters.Element("FechaCorte").Value);
                }
                if (xCurrentConfigurationParameters.Element("Nivel") != null) {
                    result.Nivel = LibConvert.ToInt(xCurrentConfigurationParameters.Element("Nivel").Value);
                }
                if (xCurrentConfigurationParameters.Element("IncluirCodigoCuenta") != null) {
                    result.IncluirCodigoCuenta = LibConvert.SNToBool(xCurrentConfigurationParameters.Element("IncluirCodigoCuenta").Value);
                }
                if (xCurrentConfigurationParameters.Element("IncluirCuentaSaldoCero") != null) {
                    result.IncluirCuentaSaldoCero = LibConvert.SNToBool(xCurrentConfigurationParameters.Element("IncluirCuentaSaldoCero").Value);
                }
                if (xCurrentConfigurationParameters.Element("EsInformeComparativo") != null) {
                    result.EsInformeComparativo = LibConvert.SNToBool(xCurrentConfigurationParameters.Element("EsInformeComparativo").Value);
                }
            }
            return result;
        }

        #endregion Metodos Generados  

        /// <summary>
        /// Returns null when nobody is subscribed. With several subscribers, all of them share one
        /// args object, so the values left by the last one are the ones read back.
        /// </summary>
        internal virtual DataTable ObtenerCuentasCalculadas() {
            DataTable Result = null;
            if (ObtenerCuentasCalculadasEvent != null) {
                // The args carry the current dates, type, method, comparative flag and the
                // component type chosen by ParametroMostrarInforme, so every setting must be in
                // place before this call.
                InformesDeBalanceEventArgs e = new InformesDeBalanceEventArgs(this.ConsecutivoPeriodo, this.FechaDesde, this.FechaHasta, this.FechaCorte, this.TipoInforme, ParametroMostrarInforme(), this.MetodoDeReexpresion, EsInformeComparativo);
                ObtenerCuentasCalculadasEvent(this, e);
                Result = e.Cuentas;
                // This also replaces CalcularResultadoDelEjercicio, so after both event-raising
                // methods run, the value comes from whichever ran last.
                CalcularResultadoDelEjercicio = e.CalcularResultadoDelEjercicio;
            }
            return Result;
        }

        /// <summary>
        /// Falls back to a factor of 1 when nobody is subscribed, so multiplying amounts by the
        /// result leaves them unchanged.
        /// </summary>
        internal decimal ObtenerFactorDeInflacion() {
            decimal Result = 1;
            if (ObtenerFactorDeInflacionEvent != null) {
                InformesDeBalanceEventArgs e = new InformesDeBalanceEventArgs(this.ConsecutivoPeriodo, this.FechaDesde, this.FechaHasta, this.FechaCorte, this.TipoInforme, ParametroMostrarInforme(), this.MetodoDeReexpresion, EsInformeComparativo);
                ObtenerFactorDeInflacionEvent(this, e);
                Result = e.FactorDeInflacion;
                CalcularResultadoDelEjercicio = e.CalcularResultadoDelEjercicio;
            }
            return Result;
        }

        /// <summary>
        /// Builds the date caption from TipoInforme. Basico gives "Desde el &lt;desde&gt; hasta el
        /// &lt;hasta&gt;". Reemplazo adds " -  Actualizado al &lt;corte&gt;". Any other type gives
        /// an empty string unless the report is EdoDeMovCtasDePatrimonio, in which case it gives
        /// "Período del &lt;desde&gt; al &lt;hasta&gt;".
        /// </summary>
        internal string FechaInicialYFinal() {
            string wResult = string.Empty;
            switch (TipoInforme) {
                case eTipoInforme.Basico:
                    wResult = "Desde el " + FechaDesde.ToShortDateString() + " hasta el " + FechaHasta.ToShortDateString();                
                    break;
                case eTipoInforme.Reemplazo:
                    wResult = "Desde el " + FechaDesde.ToShortDateString() + " hasta el " + FechaHasta.ToShortDateString() + " -  Actualizado al " + FechaCorte.ToShortDateString(); 
                    break;                
                default:
                    if(InformeBalance == clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio) {
                        // This branch formats with ToStr rather than ToShortDateString, so its
                        // date format can differ from the other two captions.
                        wResult = "Período del " + _fechaDesde.ToStr() + " al " + this._fechaHasta.ToStr();
                    }
                    break;
            }           
            return wResult;
        }

        /// <summary>
        /// Shallow copy: company, period, schema, accountant and representative are the same
        /// objects as in the source. Only the ObtenerCuentasCalculadasEvent subscribers carry over.
        /// ObtenerFactorDeInflacionEvent, Tag and CalcularResultadoDelEjercicio are not copied.
        /// InformeActualUsaEsquema is not assigned directly; it is recomputed when InformeBalance
        /// is set.
        /// </summary>
        internal clsInformeConfiguracion Clone() {
            return new clsInformeConfiguracion() {
                InformeBalance = this.InformeBalance,
                TipoInforme = this.TipoInforme,
                MetodoDeReexpresion = this.MetodoDeReexpresion,
                CuentaUsadaPara = this.CuentaUsadaPara,
                ConsecutivoPeriodo = this.ConsecutivoPeriodo,
                FechaDesde = this.FechaDesde,
                FechaHasta = this.FechaHasta,
                FechaCorte = this.FechaCorte,
                Nivel = this.Nivel,
                IncluirCodigoCuenta = this.IncluirCodigoCuenta,
                IncluirCuentaSaldoCero = this.IncluirCuentaSaldoCero,
                RedondearDecIPC = this.RedondearDecIPC,
                PrintingDevice = this.PrintingDevice,
                ExportFileFormat = this.ExportFileFormat,
                CompaniaActual = this.CompaniaActual,
                PeriodoActual = this.PeriodoActual,
                EsquemaDeBalance = this.EsquemaDeBalance,
                NroDecimalesFactor = this.NroDecimalesFactor,
                EsInformeComparativo = this.EsInformeComparativo,
                ObtenerCuentasCalculadasEvent = this.ObtenerCuentasCalculadasEvent,
                Contador = this.Contador,
                Representante = this.Representante
            };
        }
        /// <summary>
        /// Keeps only the company's periods that lie wholly inside the range, inclusive at both
        /// ends, in the order Periodos lists them. A period that opens before valFechaApertura is
        /// dropped even when it overlaps the range. A null company or a null Periodos list gives an
        /// empty array.
        /// </summary>
        internal clsPeriodo [] GetPeriodosEntreDosFechas(DateTime valFechaApertura, DateTime valFechaCierre) {
            List<clsPeriodo> wResult = new List<clsPeriodo>();
            if(CompaniaActual!=null && CompaniaActual.Periodos!=null) {
                foreach(clsPeriodo wPeriodo in CompaniaActual.Periodos) {
                    if(LibDate.F1IsGreaterOrEqualThanF2(wPeriodo.FechaApertura, valFechaApertura) && LibDate.F1IsLessOrEqualThanF2(wPeriodo.FechaCierre, valFechaCierre))  {
                        wResult.Add(wPeriodo);
                    }
                }
            }            
            return wResult.ToArray();
        }
        /// <summary>
        /// Tests the financial group first, then fiscal, then accounting. The three lists share no
        /// report, so the order never changes the result. A report in none of the groups falls back
        /// to Contable.
        /// </summary>
        public eTipoInformeComponenteBalance ParametroMostrarInforme() {
            eTipoInformeComponenteBalance wResult = eTipoInformeComponenteBalance.Contable;
            if(InformebalanceEsFinanciero()) {
                wResult = InformeFinancieroAMostrar();
            } else if(InformebalanceEsFiscal()) {
                wResult = InformeFiscalAMostrar();
            } else if(InformebalanceEsContable()) {
                wResult = InformeContableAMostrar();
            }
            return wResult;
        }

        private bool InformebalanceEsContable() {
            bool wResult = false;
            if(InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoContable || InformeBalance == clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoContable) {
                wResult = true;
            }
            return wResult;
        }

        /// <summary>
        /// Eight reports count as financial, including EdoDeMovCtasDePatrimonio, which is why the
        /// patrimony filter below applies to it.
        /// </summary>
        private bool InformebalanceEsFinanciero() {
            bool wResult = false;
            if(InformeBalance==clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero || InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos
               || InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado || InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias
               || InformeBalance == clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio || InformeBalance == clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero
               || InformeBalance == clsInformeRpt.eInformeBalance.EstadoResultadoHistoricoVsReexpresado || InformeBalance == clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos) {
                wResult = true;
            }
            return wResult;
        }

        private bool InformebalanceEsFiscal() {
            bool wResult = false;
            if(InformeBalance==clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFiscal || InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado
               || InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste || InformeBalance == clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal) {
                wResult = true;
            }
            return wResult;
        }
        
        /// <summary>
        /// Historical values are the default. Only the Variacion and Reemplazo types look at the
        /// method: Simple gives FinancieroPPC and Integral gives FinancieroESPA. For example,
        /// Reemplazo with Integral gives FinancieroESPA, while Basico with Integral stays
        /// FinancieroHistorico. Under Variacion, any other method also stays historical.
        /// </summary>
        private eTipoInformeComponenteBalance InformeFinancieroAMostrar() {
            eTipoInformeComponenteBalance wResult = eTipoInformeComponenteBalance.FinancieroHistorico;
            if(TipoInforme == eTipoInforme.Variacion || TipoInforme == eTipoInforme.Reemplazo) {
                if(MetodoDeReexpresion == eMetodoDeReexpresionDPC10.Simple) {
                    wResult = eTipoInformeComponenteBalance.FinancieroPPC;
                } else if(MetodoDeReexpresion == eMetodoDeReexpresionDPC10.Integral) {
                    wResult = eTipoInformeComponenteBalance.FinancieroESPA;
                }
            } 
            return wResult;
        }

        private eTipoInformeComponenteBalance InformeFiscalAMostrar() {
            return eTipoInformeComponenteBalance.Fiscal;
        }
        private eTipoInformeComponenteBalance InformeContableAMostrar() {
            return eTipoInformeComponenteBalance.Contable;
        }
        /// <summary>
        /// Always returns an empty string, so whatever appends it gets no extra condition.
        /// </summary>
        public string ParametroWhereExtra() {
            return string.Empty;
        }
     
        /// <summary>
        /// Non-empty only for financial reports. The text starts with "AND", so it must be appended
        /// after an existing condition in a WHERE clause.
        /// </summary>
        public string ParametroWhereExtraPatrimonio() {
            string wResult = string.Empty;
            if(InformebalanceEsFinanciero()) {
                wResult = WhereExraFinancieroHistoricoSeccionPatrimonio();
            }
            return wResult;
        }       
        /// <summary>
        /// Produces one parenthesised group that excludes five accounts, each looked up by key in
        /// the company's account definitions. The result looks like "AND (Codigo &lt;&gt; '…' AND
        /// Codigo &lt;&gt; '…' … )".
        /// </summary>
        private string WhereExraFinancieroHistoricoSeccionPatrimonio() {
            StringBuilder wWhere = new StringBuilder();
            wWhere.Append("AND (Codigo <> " + CodigoCuentaSql("ActualizacionDePatrimonio"));
            wWhere.Append(" AND Codigo <> " + CodigoCuentaSql("RPI"));
            wWhere.Append(" AND Codigo <> " + CodigoCuentaSql("ExclusionesDelPatrimonio"));
            wWhere.Append(" AND Codigo <> " + CodigoCuentaSql("CierreDelEjercicio"));
            wWhere.Append(" AND Codigo <> " + CodigoCuentaSql("CierreEjerciciosAnteriores") + " )");
            return wWhere.ToString();
        }

        private string CodigoCuentaSql(string valClave) {
            // Convert.ToString of a null entry gives an empty string, so an undefined key compares
            // against ''. Any single quote is doubled so the code sits safely inside the SQL
            // literal; for example, a code 1'2 becomes '1''2'.
            string wCodigo = Convert.ToString(CompaniaActual.DefinicionCuentas[valClave]) ?? string.Empty;
            return "'" + wCodigo.Replace("'", "''") + "'";
        }
    }
}
