/*
 * Exposes the balance module's actions through one entry point: Execute turns an action string
 * into eAccionBalances and routes it to a modal form, a non-modal search list or table creation.
 * Most routes take the current multi-file value and an XML parameters string.
 * InicializarInformeConfiguracion turns that string into a report configuration with its company
 * and Periodo, takes the date range from the period, and sets the shared
 * clsLibBalances.ConsecutivoMultiArchivo. For financial and fiscal reports, the configuration's
 * two calculation events are forwarded to this class's events, so a host subscribed here can
 * answer requests raised from inside those report forms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Navigator;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Axi.Uil.Balances {
    public class clsWrpBalance {
        /// <summary>
        /// Raised when a configuration built by the financial or fiscal report action raises its
        /// event of the same name. With no subscriber, nothing is forwarded.
        /// </summary>
        public event ObtenerCuentasCalculadasEventHandler ObtenerCuentasCalculadasEvent;
        public event ObtenerFactorDeInflacionEventHandler ObtenerFactorDeInflacionEvent;
        #region Private methods
        /// <summary>
        /// Returns null for empty parameters, so callers check first. The configuration and the
        /// company are each parsed from the whole string. The period comes from the Periodo child,
        /// and a missing Periodo yields a default period through clsPeriodo.ParseToEntity(null).
        /// </summary>
        private static clsInformeConfiguracion InicializarInformeConfiguracion(string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentParameters)) {
                return null;
            }
            XElement xElement = XElement.Parse(valCurrentParameters);
            clsInformeConfiguracion result = clsInformeConfiguracion.ParseToEntity(valCurrentParameters);
            result.CompaniaActual = clsCompania.ParseToEntity(valCurrentParameters);
            result.PeriodoActual = clsPeriodo.ParseToEntity(xElement.Element("Periodo"));
            // The company key of the parsed company replaces any ConsecutivoCompania inside
            // Periodo.
            result.PeriodoActual.ConsecutivoCompania = result.CompaniaActual.ConsecutivoCompania;
            // FechaDesde and FechaHasta span the whole period, and FechaCorte is its closing date.
            result.FechaDesde = result.PeriodoActual.FechaApertura;
            result.FechaHasta = result.PeriodoActual.FechaCierre;
            result.FechaCorte = result.PeriodoActual.FechaCierre;
            result.ConsecutivoPeriodo = result.PeriodoActual.ConsecutivoPeriodo;
            // A company parsed without periods receives the current one, so its period list has at
            // least this entry afterwards.
            if (result.CompaniaActual.Periodos.Count == 0) {
                result.CompaniaActual.Periodos.Add(result.PeriodoActual);
            }
            // For example, company 7 with period 3 stores 7 under Axi and 3 in other products.
            // ExecuteSearch chooses its filter key the same way.
            if (LibDefGen.IsProduct(LibProduct.GetInitialsWinAxi())) {
                clsLibBalances.ConsecutivoMultiArchivo = result.CompaniaActual.ConsecutivoCompania;
            } else {
                clsLibBalances.ConsecutivoMultiArchivo = result.ConsecutivoPeriodo;
            }
            return result;
        }

        /// <summary>
        /// Relays the configuration's event to this wrapper's subscribers with the same sender and
        /// arguments.
        /// </summary>
        private void OnObtenerCuentasCalculadasEvent(object sender, InformesDeBalanceEventArgs e) {
            if (ObtenerCuentasCalculadasEvent != null) {
                ObtenerCuentasCalculadasEvent(sender, e);
            }
        }

        private void OnObtenerFactorDeInflacionEvent(object sender, InformesDeBalanceEventArgs e) {
            if (ObtenerFactorDeInflacionEvent != null) {
                ObtenerFactorDeInflacionEvent(sender, e);
            }
        }

        /// <summary>
        /// The search is restricted to rows whose ConsecutivoMultiArchivo is the multi-file key: the
        /// company key from valCurrentMfc, or outside Axi the ConsecutivoPeriodo of the parameters.
        /// </summary>
        private bool ExecuteSearch(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentParameters)) {
                return false;
            }
            // The key starts as the numeric form of valCurrentMfc. Outside Axi it is replaced
            // below when the parameters carry ConsecutivoPeriodo.
            int consecutivoMultiArchivo = LibConvert.ToInt(valCurrentMfc);
            string recordUserName = string.Empty;
            XElement xElement = XElement.Parse(valCurrentParameters);
            if (!object.Equals(xElement.Element("ConsecutivoPeriodo"), null) && !LibDefGen.IsProduct(LibProduct.GetInitialsWinAxi())) {
                // Outside Axi the multi-file key is the period, as InicializarInformeConfiguracion sets it.
                consecutivoMultiArchivo = LibConvert.ToInt(xElement.Element("ConsecutivoPeriodo").Value);
            }
            if (!object.Equals(xElement.Element("RecordUserName"), null)) {
                recordUserName = xElement.Element("RecordUserName").Value;
            }
            // Builds the SQL condition ConsecutivoMultiArchivo = key that limits the list.
            string restriction = LibDb.Sql.SqlIntValueWithOperators(string.Empty, "ConsecutivoMultiArchivo", consecutivoMultiArchivo, true, "AND", "=");
            var tmpNav = new clsEsquemaDeBalanceNav();
            // The search form opens with Show rather than ShowDialog, so this method returns true
            // as soon as the list appears. It receives the raw parameters, the action converted to
            // its search form, the user name and the schema table name.
            LibFrmSearch frm = new LibFrmSearch();
            frm.MdiParent = LibCyretra.DefGen.LibDefGen.MainForm;
            frm.ExtendedParameters = valCurrentParameters;
            frm.InitLookAndFeelForListWithFixedSqlWhereClause(clsEAccionBalances.ToAccionSR(valAction), recordUserName, tmpNav.GetTableName(), tmpNav, restriction);
            frm.Show();
            return true;
        }

        private bool CrearTablasComponenteEsquema() {            
            // Creates the header table before the movement table. The method returns true after
            // both calls, so a failure can only surface as an exception.
            new clsEsquemaDeBalanceNav().CreateTableIfNotExist(false);
            new clsEsquemaDeBalanceMovNav().CreateTableIfNotExist(false);
            return true;
        }
        #endregion Private methods

        #region Internal methods
        /// <summary>
        /// Needs both values. The company key comes from valCurrentMfc and the period key from
        /// ConsecutivoPeriodo under Periodo, so the Periodo element is required here. The scheme
        /// key and user name come from top-level elements and default to 0 or empty when absent.
        /// </summary>
        internal bool EditarEsquema(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentMfc) || LibString.IsNullOrEmpty(valCurrentParameters)) {
                return false;
            }
            int consecutivoCompania = LibConvert.ToInt(valCurrentMfc);
			int consecutivoPeriodo = 0;
            int consecutivoEsquema = 0;
            string recordUserName = string.Empty;
            XElement xElement = XElement.Parse(valCurrentParameters);
            XElement xPeriodo = xElement.Element("Periodo");
            if (!object.Equals(xPeriodo.Element("ConsecutivoPeriodo"), null)) {
                consecutivoPeriodo = LibConvert.ToInt(xPeriodo.Element("ConsecutivoPeriodo").Value);
            }
            if (!object.Equals(xElement.Element("ConsecutivoEsquema"), null)) {
                consecutivoEsquema = LibConvert.ToInt(xElement.Element("ConsecutivoEsquema").Value);
            }
            if (!object.Equals(xElement.Element("RecordUserName"), null)) {
                recordUserName = xElement.Element("RecordUserName").Value;
            }
            // The action string is turned into an int through LibEAccionSR and cast to eAccionSR
            // for the form.
            return EditarEsquema(consecutivoCompania, consecutivoEsquema, consecutivoPeriodo, recordUserName, (eAccionSR)new LibEAccionSR().ToInt(valAction), valCurrentParameters);
        }

        /// <summary>
        /// A period key of 0 is replaced by the period read from the parameters. ShowDialog blocks
        /// until the form closes, and its nullable result is read through Value.
        /// </summary>
        internal bool EditarEsquema(int iniConsecutivoCompania, int iniConsecutivoEsquema, int valConsecutivoPeriodo, string initRecordUserName, eAccionSR initAction, string valCurrentParameters) {
            clsInformeConfiguracion tmpConfig = InicializarInformeConfiguracion(valCurrentParameters);
            if (valConsecutivoPeriodo == 0) {
                valConsecutivoPeriodo = tmpConfig.ConsecutivoPeriodo;
            }
            var tmpForm = new frmEsquemaDeBalanceInput(iniConsecutivoCompania, iniConsecutivoEsquema, valConsecutivoPeriodo, initRecordUserName, initAction);
            tmpForm.Configuracion = tmpConfig;
            bool tmpResult = tmpForm.ShowDialog().Value;
            return tmpResult;
        }

        /// <summary>
        /// The source is the current company from valCurrentMfc. The destination and the name come
        /// from ConsecutivoCompaniaDestino and NombreCompania and fall back to 0 and an empty
        /// string.
        /// </summary>
        internal bool CopiarEsquema(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentMfc) || LibString.IsNullOrEmpty(valCurrentParameters)) {
                return false;
            }
            int consecutivoCompaniaOrigen = LibConvert.ToInt(valCurrentMfc);
            int consecutivoCompaniaDestino = 0;
            string nombreCompania = string.Empty;
            XElement xElement = XElement.Parse(valCurrentParameters);
            if (!object.Equals(xElement.Element("ConsecutivoCompaniaDestino"), null)) {
                consecutivoCompaniaDestino = LibConvert.ToInt(xElement.Element("ConsecutivoCompaniaDestino").Value);
            }
            if (!object.Equals(xElement.Element("NombreCompania"), null)) {
                nombreCompania = xElement.Element("NombreCompania").Value;
            }
            return CopiarEsquema(consecutivoCompaniaOrigen, consecutivoCompaniaDestino, nombreCompania);
        }

        internal bool CopiarEsquema(int valConsecutivoCompaniaOrigen, int valConsecutivoCompaniaDestino, string valNombre) {
            var tmpForm = new frmEsquemaDeBalanceCopiador(valConsecutivoCompaniaOrigen, valConsecutivoCompaniaDestino, valNombre);
            bool tmpResult = tmpForm.ShowDialog().Value;
            return tmpResult;
        }

        /// <summary>
        /// Each call builds a fresh configuration, marks its accounts for financial reports and
        /// hooks both events to this wrapper before the form opens. Requests raised while the form
        /// runs therefore reach this wrapper's subscribers.
        /// </summary>
        internal bool EjecutarInformesFinancieros(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentMfc) || LibString.IsNullOrEmpty(valCurrentParameters)) {
                return false;
            }
            clsInformeConfiguracion tmpInformeConfiguracion = InicializarInformeConfiguracion(valCurrentParameters);
            tmpInformeConfiguracion.CuentaUsadaPara = eAmbiente.EnReportesFinancieros;
            tmpInformeConfiguracion.ObtenerCuentasCalculadasEvent += OnObtenerCuentasCalculadasEvent;
            tmpInformeConfiguracion.ObtenerFactorDeInflacionEvent += OnObtenerFactorDeInflacionEvent;
            var tmpForm = new frmCuentaBalanceInformesFinancieros();
            tmpForm.InformeDeBalanceInfo = tmpInformeConfiguracion;
            bool tmpResult = tmpForm.ShowDialog().Value;
            return tmpResult;
        }

        /// <summary>
        /// Uses no parameters and only returns the result of the message form.
        /// </summary>
        internal bool EjecutaVentanaMensajeNIIF() {            
            var tmpForm = new frmMensajeNIIF();            
            bool tmpResult = tmpForm.ShowDialog().Value;
            return tmpResult;
        }

        /// <summary>
        /// Matches the financial path, except that accounts are marked for fiscal reports and the
        /// fiscal form is shown.
        /// </summary>
        internal bool EjecutarInformesFiscales(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentMfc) || LibString.IsNullOrEmpty(valCurrentParameters)) {
                return false;
            }
            clsInformeConfiguracion tmpInformeConfiguracion = InicializarInformeConfiguracion(valCurrentParameters);
            tmpInformeConfiguracion.CuentaUsadaPara = eAmbiente.EnReportesFiscales;
            tmpInformeConfiguracion.ObtenerCuentasCalculadasEvent += OnObtenerCuentasCalculadasEvent;
            tmpInformeConfiguracion.ObtenerFactorDeInflacionEvent += OnObtenerFactorDeInflacionEvent;
            var tmpForm = new frmCuentaBalanceInformesFiscal();
            tmpForm.InformeDeBalanceInfo = tmpInformeConfiguracion;
            bool tmpResult = tmpForm.ShowDialog().Value;
            return tmpResult;
        }

        /// <summary>
        /// Sets no account usage and wires neither event, so this wrapper's subscribers receive
        /// nothing from this form.
        /// </summary>
        internal bool EjecutarInformesContables(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valCurrentMfc) || LibString.IsNullOrEmpty(valCurrentParameters)) {
                return false;
            }
            var tmpForm = new frmCuentaBalanceInformesContables();
            tmpForm.InformeDeBalanceInfo = InicializarInformeConfiguracion(valCurrentParameters);
            bool tmpResult = tmpForm.ShowDialog().Value;
            return tmpResult;
        }
        #endregion Internal Methods

        #region Public methods
        /// <summary>
        /// An empty or unhandled action returns false. Most branches return the dialog result, and
        /// ExecuteSearch returns true unless its parameters are empty.
        /// </summary>
        public bool Execute(string valAction, string valCurrentMfc, string valCurrentParameters) {
            if (LibString.IsNullOrEmpty(valAction)) {
                return false;
            }
            // Any enum value without a case here ends at the return false after the switch.
            switch (clsEAccionBalances.ToEnum(valAction)) {
                case eAccionBalances.AbrirMensajeNIIFs: {
                    // This action and table creation ignore valCurrentMfc and
                    // valCurrentParameters.
                    return EjecutaVentanaMensajeNIIF();                 
                    }
                case eAccionBalances.Configurar: {
                        return EditarEsquema(valAction, valCurrentMfc, valCurrentParameters);
                    }
                case eAccionBalances.Consultar:
                case eAccionBalances.Actualizar:
                case eAccionBalances.Anular:
                case eAccionBalances.Reactivar: {
                        // The four list actions share one search form, which tells them apart by
                        // the action passed on.
                        return ExecuteSearch(valAction, valCurrentMfc, valCurrentParameters);
                    }
                case eAccionBalances.Copiar: {
                        return CopiarEsquema(valAction, valCurrentMfc, valCurrentParameters);
                    }
                case eAccionBalances.EjecutarInformesFinancieros: {
                        return EjecutarInformesFinancieros(valAction, valCurrentMfc, valCurrentParameters);
                    }
                case eAccionBalances.EjecutarInformesFiscales: {
                        return EjecutarInformesFiscales(valAction, valCurrentMfc, valCurrentParameters);
                    }
                case eAccionBalances.EjecutarInformesContables: {
                        return EjecutarInformesContables(valAction, valCurrentMfc, valCurrentParameters);
                    }
                case eAccionBalances.CrearTablasEsquemaDeBalances: {
                        return CrearTablasComponenteEsquema();
                    }
            }
            return false;
        }
        
		/// <summary>
		/// Returns the same configuration the report actions use, but with no event forwarding. It
		/// still overwrites clsLibBalances.ConsecutivoMultiArchivo and returns null for empty
		/// parameters.
		/// </summary>
		public clsInformeConfiguracion CreateInformeConfiguracion(string valCurrentParameters) {
			return InicializarInformeConfiguracion(valCurrentParameters);
		}
        #endregion //Public methods
    }
}
