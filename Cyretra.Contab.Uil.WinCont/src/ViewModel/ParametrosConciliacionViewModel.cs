/*
 * Edits one company's parameters for reconciliation, the cost law and expressing balances in other
 * currencies, including the account used for restatement differences. Every bound property reads
 * and writes straight through to Model; its setter marks IsDirty and raises change notifications
 * for itself and for the enabled flags that depend on it. The constructor takes the company from
 * Mfc, and FindCurrentRecord uses that company to load the record through the business component
 * that GetBusinessComponent returns. Choosing the account goes through a search command, then
 * SePuedeEscoger's rules, then ConexionDiferenciaPorReexpresionEnOtraMoneda, whose setter copies
 * the code and description into the bound properties. The validation methods are bound by name
 * through LibCustomValidation attributes, and most of them return success while the action is
 * Eliminar or Anular.
 */
#region Using Directives

using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

#endregion

namespace Cyretra.Contab.Uil.WinCont.ViewModel {

    /// <summary>
    /// Input view model over a ParametrosConciliacion model. The base class receives the global app
    /// memory and Mfc info, which the constructor and the lookups below read.
    /// </summary>
    public class ParametrosConciliacionViewModel : LibInputViewModelMfc<Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion> {
        /// <summary>
        /// Fixed module label that the base view model uses for this screen.
        /// </summary>
        public override string ModuleName
        {
            get
            {
                return "Parámetros Contabilidad";
            }
        }


        #region Propiedades

        /// <summary>
        /// Identifies the company whose record is loaded and queried. Unlike the other properties,
        /// its setter neither sets IsDirty nor raises a change notification.
        /// </summary>
        public int ConsecutivoCompania {
            get { return Model.ConsecutivoCompania; }
            set {
                if (Model.ConsecutivoCompania != value) {
                    Model.ConsecutivoCompania = value;
                }
            }
        }
        
        public const string UsaFechaInicioConciliacionPropertyName = "UsaFechaInicioConciliacion";
        [LibGridColum("Usa Fecha de Inicio Conciliación", eGridColumType.RelationalOperator)]
        public bool UsaFechaInicioConciliacion 
        {
            get { return Model.UsaFechaInicioConciliacionAsBool; }
            set {
                if (Model.UsaFechaInicioConciliacionAsBool != value) {
                    Model.UsaFechaInicioConciliacionAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(UsaFechaInicioConciliacionPropertyName);
                    // IsEnableDatosCociliacion reads this flag, so the view must refresh it
                    // whenever the flag flips.
                    RaisePropertyChanged("IsEnableDatosCociliacion");
                }
            }
        }

        public const string FechaDeInicioConciliacionPropertyName = "FechaDeInicioConciliacion";

        /// <summary>
        /// The string names the private validation method below and is resolved by name, so
        /// renaming that method breaks the link.
        /// </summary>
        [LibCustomValidation("FechaDeInicioConciliacionValidating")]
        [LibGridColum("Fecha de inicio Conciliación", eGridColumType.Date)]
        public DateTime FechaDeInicioConciliacion 
        {
            get { return Model.FechaDeInicioConciliacion; }
            set {
                if (Model.FechaDeInicioConciliacion != value) {
                    Model.FechaDeInicioConciliacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaDeInicioConciliacionPropertyName);
                }
            }
        }

        public const string UsaLeyCostoPropertyName = "UsaLeyCosto";
        public bool UsaLeyCosto 
        {
            get { return Model.UsaLeyCostoAsBool; }
            set {
                if (Model.UsaLeyCostoAsBool != value) {
                    Model.UsaLeyCostoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(UsaLeyCostoPropertyName);
                    // IsEnabledCamposAdicionalesLeyCostos depends on UsaLeyCosto, so it is
                    // refreshed here.
                    RaisePropertyChanged("IsEnabledCamposAdicionalesLeyCostos");
                    // Turning the cost law off also forces the detail flag off through its own
                    // setter, so that change is marked dirty and notified too.
                    if (!value) {
                        this.DetallarCostoPorElementodelCosto = false;
                    }
                }
            }
        }

        public const string PorcentajeGastoAdmisiblePropertyName = "PorcentajeGastoAdmisible";

        /// <summary>
        /// Checked by PorcentajeGastoAdmisibleValidating, and only while UsaLeyCosto is on.
        /// </summary>
        [LibCustomValidation("PorcentajeGastoAdmisibleValidating")]
        public decimal PorcentajeGastoAdmisible 
        {
            get { return Model.PorcentajeGastoAdmisible; }
            set {
                if (Model.PorcentajeGastoAdmisible != value) {
                    Model.PorcentajeGastoAdmisible = value;
                    IsDirty = true;
                    RaisePropertyChanged(PorcentajeGastoAdmisiblePropertyName);
                }
            }
        }

        public const string PorcentajeGananciaMaximaPropertyName = "PorcentajeGananciaMaxima";

        /// <summary>
        /// Checked by PorcentajeGananciaMaximaValidating, with the same rules as the
        /// admissible-expense percentage.
        /// </summary>
        [LibCustomValidation("PorcentajeGananciaMaximaValidating")]
        public decimal PorcentajeGananciaMaxima 
        {
            get { return Model.PorcentajeGananciaMaxima; }
            set {
                if (Model.PorcentajeGananciaMaxima != value) {
                    Model.PorcentajeGananciaMaxima = value;
                    IsDirty = true;
                    RaisePropertyChanged(PorcentajeGananciaMaximaPropertyName);
                }
            }
        }

        public const string DetallarCostoPorElementodelCostoPropertyName = "DetallarCostoPorElementodelCosto";
        public bool DetallarCostoPorElementodelCosto 
        {
            get { return Model.DetallarCostoPorElementodelCostoAsBool; }
            set {
                if (Model.DetallarCostoPorElementodelCostoAsBool != value) {
                    Model.DetallarCostoPorElementodelCostoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(DetallarCostoPorElementodelCostoPropertyName);
                }
            }
        }

        public const string NombreOperadorPropertyName = "NombreOperador";
        public string NombreOperador 
        {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        public DateTime FechaUltimaModificacion 
        {
            get { return Model.FechaUltimaModificacion; }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        /// <summary>
        /// Names passed to RaisePropertyChanged by setters that notify about properties other than
        /// their own.
        /// </summary>
        public const string ExpresarBalancesEnDiferentesMonedasPropertyName = "ExpresarBalancesEnDiferentesMonedas";
        public const string DescripcionCuentaPropertyName = "DescripcionCuenta";
        public const string CalcularSaldoInicialDesdeElPrimerPeriodoPropertyName = "CalcularSaldoInicialDesdeElPrimerPeriodo";

        /// <summary>
        /// True only when the form is editable and the cost law is in use. UsaLeyCosto's setter
        /// raises this name so dependent fields re-evaluate.
        /// </summary>
        public bool IsEnabledCamposAdicionalesLeyCostos {
            get {
                return IsEnabled && UsaLeyCosto;
            }
        }

        /// <summary>
        /// Hides the reconciliation tab for the Ecuador product, judged from the program initials
        /// and the installation country, and for any administrative product.
        /// </summary>
        public bool IsVisibleTabConciliacion {
            get {
                return (!LibProduct.IsEcuadorProduct(LibDefGen.ProgramInfo.ProgramInitials, LibInstallCountry.CountryAccordingSettings(LibDefGen.ProgramInfo.Country))
                        && (!EsProductoAdministrativo()));
            }
        }

        /// <summary>
        /// True when the running product matches any one of three product initials.
        /// </summary>
        private bool EsProductoAdministrativo()
        {
            return LibDefGen.IsProduct(LibProduct.GetInitialsAdmInterno()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsSaw()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador());
        }

        /// <summary>
        /// Hides the cost-law tab for the Ecuador product, and also when the global value EsIvaSas
        /// under Parametros is true.
        /// </summary>
        public bool IsVisibleTabLeyCosto {
            get {
                return (!LibProduct.IsEcuadorProduct(LibDefGen.ProgramInfo.ProgramInitials, LibInstallCountry.CountryAccordingSettings(LibDefGen.ProgramInfo.Country))
                         && (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "EsIvaSas")));
            }
        }

        /// <summary>
        /// Combines three conditions. The third one queries the business layer, so every read of
        /// this flag can reach the data source.
        /// </summary>
        public bool IsEnableDatosCociliacion {
            get {
                return IsEnabled && UsaFechaInicioConciliacion && IsEnabledUsaFechaInicioConciliacion;
            }
        }

        /// <summary>
        /// For products that are not administrative, this asks the business component whether the
        /// company's reconciliation data may still be changed. Administrative products skip the
        /// query and rely on IsEnabled alone.
        /// </summary>
        public bool IsEnabledUsaFechaInicioConciliacion
        {
            get
            {
                bool vCondition = true;
                if (!EsProductoAdministrativo())
                {
                    // GetBusinessComponent builds a new navigation object on each call, so each
                    // read of this property creates one and queries it.
                    vCondition = ((IParametrosConciliacionPdn)GetBusinessComponent()).SePuedeModificarDatosDeConciliacion(this.ConsecutivoCompania);
                }
                return IsEnabled
                   && vCondition;

            }
        }

        /// <summary>
        /// Selects how balances are expressed in a foreign currency. Changing it resets dependent
        /// data before notifying.
        /// </summary>
        public eExpresarBalancesEnMonedaExtrangera ExpresarBalancesEnDiferentesMonedas
        {
            get { return Model.ExpresarBalancesEnDiferentesMonedasAsEnum; }
            set
            {
                if (Model.ExpresarBalancesEnDiferentesMonedasAsEnum != value)
                {
                    Model.ExpresarBalancesEnDiferentesMonedasAsEnum = value;
                    IsDirty = true;
                    // Switching mode always clears the chosen account and the first-period flag.
                    // For example, going from BalancePrimerPeriodoEnMonedaExtrangera to
                    // ConBaseEnUnicaMonedaFuncional empties the account code and description and
                    // unchecks CalcularSaldoInicialDesdeElPrimerPeriodo.
                    DiferenciaPorReexpresionEnOtraMoneda = string.Empty;
                    CalcularSaldoInicialDesdeElPrimerPeriodo = false;
                    // Both enable flags are computed from this mode, so they must be re-raised
                    // after it changes.
                    RaisePropertyChanged(isEnableExpresarBalancesEnDiferentesMonedasPropertyName);
                    RaisePropertyChanged(isEnableCalcularSaldoInicialDesdePrimerPeriodoPropertyName);
                    RaisePropertyChanged(ExpresarBalancesEnDiferentesMonedasPropertyName);
                    RaisePropertyChanged(CalcularSaldoInicialDesdeElPrimerPeriodoPropertyName);
                }
            }
        }

        /// <summary>
        /// Editable only while the mode is BalancePrimerPeriodoEnMonedaExtrangera, as computed by
        /// isEnableCalcularSaldoInicialDesdePrimerPeriodo.
        /// </summary>
        public bool CalcularSaldoInicialDesdeElPrimerPeriodo
        {
            get { return Model.CalcularSaldoInicialDesdeElPrimerPeriodoAsBool; }
            set
            {
                if (Model.CalcularSaldoInicialDesdeElPrimerPeriodoAsBool != value)
                {
                    Model.CalcularSaldoInicialDesdeElPrimerPeriodoAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(CalcularSaldoInicialDesdeElPrimerPeriodoPropertyName);
                }
            }
        }

        /// <summary>
        /// Options offered for the currency mode. The array is rebuilt from the enum on every read.
        /// </summary>
        public eExpresarBalancesEnMonedaExtrangera[] ArrayExpresarBalancesEnDiferentesMonedas
        {
            get
            {
                // When the global value GetUsaMonedaExtranjera under Parametros is true, every
                // enum value is offered.
                if (LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "GetUsaMonedaExtranjera"))
                {               
                    return LibEnumHelper<eExpresarBalancesEnMonedaExtrangera>.GetValuesInArray();

                }
                else
                {
                    List<Cyretra.Contab.Ccl.WinCont.eExpresarBalancesEnMonedaExtrangera> vResult =
                        LibEnumHelper<eExpresarBalancesEnMonedaExtrangera>.GetValuesInArray().ToList();
                    // Otherwise ExpresadoEnUnicaMonedaFuncional is removed from the list and the
                    // other values are kept in enum order.
                    vResult.Remove(eExpresarBalancesEnMonedaExtrangera.ExpresadoEnUnicaMonedaFuncional);
                    return vResult.ToArray();
                }                
            }
        }
        public const string isEnableExpresarBalancesEnDiferentesMonedasPropertyName = "isEnableExpresarBalancesEnDiferentesMonedas";
        /// <summary>
        /// Enables the account selection for every mode except ConBaseEnUnicaMonedaFuncional, and
        /// only when the form is editable. For example, BalancePrimerPeriodoEnMonedaExtrangera with
        /// IsEnabled true gives true.
        /// </summary>
        public bool isEnableExpresarBalancesEnDiferentesMonedas
        {
            get
            {
                bool vResult = false;
                if (ExpresarBalancesEnDiferentesMonedas != eExpresarBalancesEnMonedaExtrangera.ConBaseEnUnicaMonedaFuncional)
                {
                    vResult = true;
                }
                return vResult && IsEnabled;
            }
        }

        public const string isEnableCalcularSaldoInicialDesdePrimerPeriodoPropertyName = "isEnableCalcularSaldoInicialDesdePrimerPeriodo";
        /// <summary>
        /// True only for BalancePrimerPeriodoEnMonedaExtrangera, and only while the form is
        /// editable.
        /// </summary>
        public bool isEnableCalcularSaldoInicialDesdePrimerPeriodo
        {
            get
            {
                bool vResult = false;
                if (ExpresarBalancesEnDiferentesMonedas == eExpresarBalancesEnMonedaExtrangera.BalancePrimerPeriodoEnMonedaExtrangera)
                {
                    vResult = true;
                }
                return vResult && IsEnabled;
            }
        }
        
        /// <summary>
        /// Shown only when the running product matches one of three product initials.
        /// </summary>
        public bool IsVisibleExpresarBalanceEnDiferentesMonedas
        {
            get
            {
                return (LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()) || LibDefGen.IsProduct(LibProduct.GetInitialsSaw())
                    || LibDefGen.IsProduct(LibProduct.GetInitialsWinIva())); 
            }
        }

        /// <summary>
        /// Receives the typed account code from the view. It is created in InitializeCommands.
        /// </summary>
        public RelayCommand<string> ChooseDiferenciaPorReexpresionEnOtraMonedaCommand { get; private set; }

        const char SeparadorDeCuentas = ',';

        public clsParametrosConciliacionNav ParametrosConciliacionNav { get; set; }

        /// <summary>
        /// A plain auto-property with no notification of its own, so the code that sets it raises
        /// DescripcionCuentaPropertyName explicitly.
        /// </summary>
        public string DescripcionCuenta { get; set; }

        public const string DiferenciaPorReexpresionEnOtraMonedaPropertyName = "DiferenciaPorReexpresionEnOtraMoneda";

        /// <summary>
        /// TipoCuentaValidating requires this code whenever the mode is not
        /// ConBaseEnUnicaMonedaFuncional.
        /// </summary>
        [LibCustomValidation("TipoCuentaValidating")]
        public string DiferenciaPorReexpresionEnOtraMoneda
        {
            get 
            {
                string vDescripcion = "";
                // Every read runs an account lookup and, when it finds the account, overwrites
                // DescripcionCuenta as a side effect. A binding that reads this often therefore
                // queries often.
                if (ExisteDescripcionCuenta(Model.DiferenciaPorReexpresionEnOtraMoneda, out vDescripcion))
                {
                    this.DescripcionCuenta = vDescripcion;
                }
                return Model.DiferenciaPorReexpresionEnOtraMoneda;
            }
            set
            {
                if (Model.DiferenciaPorReexpresionEnOtraMoneda != value)
                {
                    Model.DiferenciaPorReexpresionEnOtraMoneda = value;
                    IsDirty = true;
                    RaisePropertyChanged(DiferenciaPorReexpresionEnOtraMonedaPropertyName);
                    // Once the code is emptied, dropping the selected account makes its setter
                    // clear the description as well.
                    if (LibString.IsNullOrEmpty(DiferenciaPorReexpresionEnOtraMoneda,true))
                    { 
                        ConexionDiferenciaPorReexpresionEnOtraMoneda=null;
                    }
                }
            }
        }

        /// <summary>
        /// Account returned by the search dialog. It stays null until an account is chosen.
        /// </summary>
        private FkCuentaViewModel _ConexionDiferenciaPorReexpresionEnOtraMoneda;
        public FkCuentaViewModel ConexionDiferenciaPorReexpresionEnOtraMoneda
        {
            get { return _ConexionDiferenciaPorReexpresionEnOtraMoneda; }
            set
            {
                // When a new non-null account arrives, its code and description are copied into
                // the bound properties. The code goes through its setter, so it is marked dirty
                // and notified.
                if (_ConexionDiferenciaPorReexpresionEnOtraMoneda != value)
                {
                    _ConexionDiferenciaPorReexpresionEnOtraMoneda = value;
                    if (ConexionDiferenciaPorReexpresionEnOtraMoneda != null)
                    {
                        this.DiferenciaPorReexpresionEnOtraMoneda = ConexionDiferenciaPorReexpresionEnOtraMoneda.Codigo;
                        this.DescripcionCuenta = ConexionDiferenciaPorReexpresionEnOtraMoneda.Descripcion;
                    }
                    RaisePropertyChanged(DiferenciaPorReexpresionEnOtraMonedaPropertyName);
                    RaisePropertyChanged(DescripcionCuentaPropertyName);
                }
                // This branch runs even when the value did not change, so assigning null always
                // clears both the code and the description.
                if (ConexionDiferenciaPorReexpresionEnOtraMoneda == null)
                {
                    this.DiferenciaPorReexpresionEnOtraMoneda = string.Empty;
                    this.DescripcionCuenta = string.Empty;
                    RaisePropertyChanged(DescripcionCuentaPropertyName);
                }
            }
        }

        #endregion //Propiedades

        #region Constructores

        /// <summary>
        /// Default view opens an empty model in query mode.
        /// </summary>
        public ParametrosConciliacionViewModel()
            : this(new Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion(), eAccionSR.Consultar) {
        }

        /// <summary>
        /// Whatever company initModel carries, it is replaced by the current company taken from
        /// Mfc.
        /// </summary>
        public ParametrosConciliacionViewModel(Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            Model.ConsecutivoCompania = Mfc.GetInt("Compania");
        }
        #endregion //Constructores

        #region Metodos Generados

        protected override void InitializeLookAndFeel(Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// Returns the first row from stored procedure ParametrosConciliacionGET for the model's
        /// company. It returns null when the model is null or when the procedure returns no rows.
        /// </summary>
        protected override Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion FindCurrentRecord(Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion valModel) {
            if (valModel == null)
            {
                return null;
            }
            else
            {
                return BusinessComponent.GetData(eProcessMessageType.SpName, "ParametrosConciliacionGET", new LibGpParams().AddInInteger("ConsecutivoCompania", valModel.ConsecutivoCompania).Get()).FirstOrDefault();
            }
        }

        /// <summary>
        /// Builds a new navigation object on each call. This view model also casts it to
        /// IParametrosConciliacionPdn.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion>, IList<Cyretra.Contab.Ccl.WinCont.ParametrosConciliacion>> GetBusinessComponent() {
            return new clsParametrosConciliacionNav();
        }
        #endregion //Metodos Generados

        /// <summary>
        /// Fails only when the reconciliation start date is in use and LibDefGen reports the date
        /// beyond its limit for entering data under the current action. The message also comes from
        /// LibDefGen.
        /// </summary>
        private ValidationResult FechaDeInicioConciliacionValidating() {
            ValidationResult vResult = ValidationResult.Success;
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Anular)
            {
                return ValidationResult.Success;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(FechaDeInicioConciliacion, false, Action) && UsaFechaInicioConciliacion)
            {
                vResult = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha de inicio Conciliación"));
            }
            return vResult;
        }

        /// <summary>
        /// Base commands are set up first, then the account-selection command is added.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();
            ChooseDiferenciaPorReexpresionEnOtraMonedaCommand = new RelayCommand<string>(ExecuteDiferenciaPorReexpresionEnOtraMonedaCommand);
        }

        /// <summary>
        /// Applies only while the cost law is on. It rejects exactly two cases: a value of 0 and a
        /// value above 100. For example, 0 fails with the first message, 100 passes and 100.5 fails
        /// with the second message.
        /// </summary>
        private ValidationResult PorcentajeGastoAdmisibleValidating() {
            ValidationResult vResult = ValidationResult.Success;
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Anular)
            {
                return ValidationResult.Success;
            }
            if (this.UsaLeyCosto && this.PorcentajeGastoAdmisible == 0) {
                vResult = new ValidationResult("El porcentaje de Gastos Admisible no puede ser igual a 0");
            } else if (this.UsaLeyCosto && this.PorcentajeGastoAdmisible > 100) {
                vResult = new ValidationResult("El porcentaje de Gastos Admisible no puede ser mayor a 100");
            }
            return vResult;
        }

        /// <summary>
        /// Same rules as PorcentajeGastoAdmisibleValidating applied to the maximum-profit
        /// percentage. For example, 0 and 101 fail, while 25 passes.
        /// </summary>
        private ValidationResult PorcentajeGananciaMaximaValidating() {
            ValidationResult vResult = ValidationResult.Success;
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Anular)
            {
                return ValidationResult.Success;
            }
            if (this.UsaLeyCosto && this.PorcentajeGananciaMaxima == 0) {
                vResult = new ValidationResult("El porcentaje de Ganancia Máxima no puede ser igual a 0");
            } else if (this.UsaLeyCosto && this.PorcentajeGananciaMaxima > 100) {
                vResult = new ValidationResult("El porcentaje de Ganancia Máxima no puede ser mayor a 100");
            }
            return vResult;
        }
        /// <summary>
        /// Opens the account search, prefilled with the typed code. It applies the selection rules
        /// and stores the accepted account, or clears the selection when nothing acceptable is
        /// chosen.
        /// </summary>
        private void ExecuteDiferenciaPorReexpresionEnOtraMonedaCommand(string valCodigo)
        {
            XmlDocument vXmlData = new XmlDocument();
            List<LibSearchDefaultValues> vSearchDefautValues = new List<LibSearchDefaultValues>();
            List<LibSearchDefaultValues> vSearchDefaultStaticsValues = new List<LibSearchDefaultValues>();

            try
            {
                // An empty or null code is replaced by "*" before the search runs.
                if(valCodigo == null || valCodigo == string.Empty) {
                    valCodigo = "*";
                }

                vSearchDefautValues.Add(new LibSearchDefaultValues("Codigo", valCodigo, false, null));
                // Fixed search filters: the current period from the global ConsecutivoPeriodo,
                // TieneSubCuentas "N", and TipoCuenta as the integer of CuentaPrincipalGrupo.
                vSearchDefaultStaticsValues.Add(new LibSearchDefaultValues("ConsecutivoPeriodo", LibConvert.ToStr(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo")), false, typeof(int)));
                vSearchDefaultStaticsValues.Add(new LibSearchDefaultValues("TieneSubCuentas", "N", false, null));
                vSearchDefautValues.Add(new LibSearchDefaultValues("TipoCuenta", ((int)eTipoCuenta.CuentaPrincipalGrupo).ToString(), true, typeof(int)));
                // Because of short-circuit evaluation, SePuedeEscoger runs only after a record was
                // actually chosen, and it gets a null owner window for its messages.
                if (LibFKRetrievalHelper.ChooseRecord<FkCuentaViewModel>("Cuenta Reglas", ref vXmlData, vSearchDefautValues, vSearchDefaultStaticsValues, new clsCuentaNav(), "Codigo") &&
                  (SePuedeEscoger(null, vXmlData))
                  )
                {
                    // Only the first GpResult element of the returned XML is parsed into the
                    // account view model.
                    XElement vGpResult = LibXml.ToXElement(vXmlData).Descendants("GpResult").FirstOrDefault();
                    ConexionDiferenciaPorReexpresionEnOtraMoneda = LibParserHelper.ParseToItem<FkCuentaViewModel>(vGpResult);
                }
                else
                {
                    // A cancelled search or a rejected account both reset the connection, and its
                    // setter clears the code and description.
                    ConexionDiferenciaPorReexpresionEnOtraMoneda = null;
                }       
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex, Title);
            }
        }
        /// <summary>
        /// Checks the chosen account, in row 0 of the XML, against a series of rules. It does not
        /// stop at the first failure, so one account can trigger several messages before false is
        /// returned.
        /// </summary>
        private bool SePuedeEscoger(Window refOwner, XmlDocument refXmlDocument)
        {
            bool vCondition = true;
            // vUsaTipoCuenta and vEsActivoFijo are read here but are not used by the checks below.
            bool vUsaTipoCuenta = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "GetUsaAuxiliares");
            bool vEsActivoFijo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "GetUsaModuloDeActivoFijo");
            bool vValidarCuentaTitulo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "valValidarCuentaTitulo");
            LibXmlDataParse vResult = new LibXmlDataParse(refXmlDocument);
            if (vCondition)
            {
                // Title accounts, those with subaccounts, are rejected only while the global value
                // valValidarCuentaTitulo is true.
                if (vResult.GetBool(0, "TieneSubCuentas", true) && (vValidarCuentaTitulo))
                {
                    LibNotifier.Information(refOwner, "La Cuenta Seleccionada es de Título.", "Información");
                    vCondition = false;
                }
                if (vResult.GetBool(0, "EsActivoFijo", false))
                {
                    LibNotifier.Information(refOwner, "Esta es una Cuenta de Activo Fijo, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                    vCondition = false;
                }
                // Accounts with auxiliaries are rejected unless the global value
                // valEscogerAuxiliares allows choosing them.
                if (vResult.GetBool(0, "TieneAuxiliar", false) && !LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "valEscogerAuxiliares"))
                {
                    LibNotifier.Information(refOwner, "Esta Cuenta Usa Manejo de Auxiliar, por lo tanto no puede ser asignada en esta Definición.", "Información");
                    vCondition = false;
                }
                // A missing TipoCuenta defaults to Desconocido, which passes the
                // memorandum-account check.
                eTipoCuenta vTipoCuenta = (eTipoCuenta)vResult.GetEnum(0, "TipoCuenta", eTipoCuenta.Desconocido);
                if (vTipoCuenta == eTipoCuenta.CuentaDeOrden || vTipoCuenta == eTipoCuenta.CuentaDeOrden2)
                {
                    LibNotifier.Information(refOwner, "Esta es una Cuenta de Orden, por lo tanto no puede ser asignada en esta Definición.", "Información");
                    vCondition = false;
                }
                // The code is compared with three account codes held in global parameters:
                // year-end closing, accumulated surplus and share capital. A match with any of
                // them rejects the account.
                if (LibString.S1IsEqualToS2(vResult.GetString(0, "Codigo", ""), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros", "GetCierreDelEjercicio")))
                {
                    LibNotifier.Information(refOwner, "Esta es la Cuenta de Resultado del Ejercicio, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                    vCondition = false;
                }
                if (LibString.S1IsEqualToS2(vResult.GetString(0, "Codigo", ""), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros", "GetCuentaSuperavitAcumulado")))
                {
                    LibNotifier.Information(refOwner, "Esta es la Cuenta de Superavit De Acumulado, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                    vCondition = false;
                }
                if (LibString.S1IsEqualToS2(vResult.GetString(0, "Codigo", ""), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros", "GetCapitalSocial")))
                {
                    LibNotifier.Information(refOwner, "Esta es la Cuenta de Capital Social, por lo tanto no puede ser utilizada en esta Definición.", "Información");
                    vCondition = false;
                }
            }
            return vCondition;
        }

        /// <summary>
        /// Fails when a currency mode other than ConBaseEnUnicaMonedaFuncional is chosen but no
        /// account code is set. On failure it also assigns an empty string to the code through its
        /// setter.
        /// </summary>
        private ValidationResult TipoCuentaValidating()
        {
            ValidationResult vResult = ValidationResult.Success;
            if (ExpresarBalancesEnDiferentesMonedas != eExpresarBalancesEnMonedaExtrangera.ConBaseEnUnicaMonedaFuncional
                && string.IsNullOrEmpty(this.DiferenciaPorReexpresionEnOtraMoneda))
            {
                vResult = new ValidationResult("No se ha completado la selección de la cuenta para la expresión en otras monedas.");
                this.DiferenciaPorReexpresionEnOtraMoneda = string.Empty;

            }
            return vResult;
        }

        /// <summary>
        /// Looks up the account by company, the global current period and the code. The result is
        /// true whenever the query returns an element with children.
        /// </summary>
        private bool ExisteDescripcionCuenta(string valCodigo, out string valDescripcion)
        {
            bool vResult = false;
            int vConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
            // Keeps a single space when no GpResult row carries ConsecutivoPeriodo. The method can
            // then return true while the description is still that space.
            valDescripcion = " ";
            XElement vRecordResult = ((ICuentaPdn)new clsCuentaNav()).BuscarCuenta(this.Model.ConsecutivoCompania, vConsecutivoPeriodo, valCodigo);
            if (vRecordResult != null && vRecordResult.HasElements)
            {
                foreach (XElement vRecord in vRecordResult.Descendants("GpResult").Select(vRecord => vRecord))
                {
                    // The description comes from the first GpResult row that has a
                    // ConsecutivoPeriodo child, and the loop stops there.
                    if ((vRecord.Element("ConsecutivoPeriodo") != null))
                    {
                        valDescripcion = vRecord.Element("Descripcion").Value;
                        break;
                    }
                }
                vResult = true;
            }

            return vResult;
        }

    }
}
