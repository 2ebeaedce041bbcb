/*
 * Backs the input form for an exchange-rate record (Cambio). Each bound property reads and writes
 * the wrapped model and raises change notifications, and the validators named in the attributes
 * run per action. Currency selection goes from ChooseCodigoMonedaCommand through
 * ExecuteChooseCodigoMonedaCommand into ConexionCodigoMoneda, NombreMoneda and CodigoMoneda.
 * Rate-limit settings come from the four-argument constructor or, on the non-external path, from
 * global parameters. ValidarTasaDeCambioIngresada compares the entered rate with the last stored
 * one and leaves a flag and a direction word that ExecuteAction reads before deciding whether the
 * base save runs. Behavior also branches on country and on whether the program initials match
 * LibProduct.GetInitialsSaw().
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Help;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Printing;
using LibCyretra.Aos.UI.Mvvm.ReportDesigner;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class CambioViewModel : LibInputViewModel<Cambio> {
        /// <summary>
        /// Raised by RaiseCambioValueChanged with the changed property name as sender, not this
        /// view model, when a rate has more decimals than DecimalesDeCambio allows or is zero.
        /// </summary>
        public event EventHandler CambioValueChanged;

        #region Constantes
        private const string CodigoMonedaPropertyName = "CodigoMoneda";
        private const string FechaDeVigenciaPropertyName = "FechaDeVigencia";
        private const string CambioAMonedaLocalPropertyName = "CambioAMonedaLocal";
        private const string CambioAMonedaLocalVentaPropertyName = "CambioAMonedaLocalVenta";
        private const string NombreOperadorPropertyName = "NombreOperador";
        private const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        private const string NombreMonedaPropertyName = "NombreMoneda";
        private const string IsEnabledMonedaPropertyName = "IsEnabledMoneda";
        private const string IsEnabledFechaPropertyName = "IsEnabledFecha";
        private const string IsVisibleFechaPropertyName = "IsVisibleFecha";
        private const string IsVisibleCambioVentaPropertyName = "IsVisibleCambioVenta";
        private const string IsVisibleNotaSobreMonedaPropertyName = "IsVisibleNotaSobreMoneda";
        private const string DecimalesDeCambioPropertyName = "DecimalesDeCambio";
        private const string IsVisibleMantenerFechaFinDeSemanaPropertyName = "IsVisibleMantenerFechaFinDeSemana";
        private const string MantenerTasaFinDeSemanaPropertyName = "MantenerTasaFinDeSemana";
        #endregion //Constantes

        #region Variables
        /// <summary>
        /// Holds "mayor", "menor" or empty, written through the out parameter in
        /// ValidarTasaDeCambioIngresada and read again by ExecuteAction to build its confirmation
        /// text.
        /// </summary>
        string _MontoMayorOMenor = string.Empty;
        private bool _IsEnabledMoneda = false;
        private bool _IsEnabledFecha = false;
        private bool _IsVisibleFecha = false;
        /// <summary>
        /// Holds a Visibility name as text ("Visible" or "Collapsed") rather than a bool; it stays
        /// null until InitializeLookAndFeel assigns it.
        /// </summary>
        private string _IsVisibleCambioVenta;
        private bool _IsVisibleNotaSobreMoneda = false;
        private bool _IsInvokedFromExternalModule = false;
        /// <summary>
        /// Same "Visible"/"Collapsed" text convention, recomputed whenever FechaDeVigencia changes
        /// and in InitializeLookAndFeel.
        /// </summary>
        private string _IsVisibleMantenerFechaFinDeSemana;
        private FkMonedaViewModel _ConexionCodigoMoneda;
        /// <summary>
        /// Checked by ExecuteAction to decide whether extra weekend records are generated through
        /// ICambioPdn before saving.
        /// </summary>
        private bool _MantenerTasaFinDeSemana = false;
        private bool _UsarLimiteMaximoParaIngresoDeTasaDeCambio;
        private decimal _MaximoLimitePermitidoParaLaTasaDeCambio;
        private bool _EsModoAvanzado = false;
        /// <summary>
        /// Set by ValidarTasaDeCambioIngresada when advanced mode lets an over-limit rate pass
        /// validation; ExecuteAction then asks the user to confirm instead of blocking.
        /// </summary>
        private bool _EsModoAvanzadoYSuperoElLimite = false;
        /// <summary>
        /// Assigned only in the four-argument constructor and in the non-external branch of the
        /// main constructor; otherwise it stays null, so the local-currency comparisons in
        /// ExecuteChooseCodigoMonedaCommand and ValidarQueMonedaNoExistaParaElDia never match.
        /// </summary>
        string _MonedaLocal;
        #endregion //Variables

        #region Propiedades
        [LibRequired(ErrorMessage = "El campo Código Moneda es requerido.")]
        [LibCustomValidation("ValidarQueMonedaNoExistaParaElDia")]
        [LibGridColum("Codigo", eGridColumType.CodeField, ConnectionDisplayMemberPath = "Codigo", ConnectionModelPropertyName = "CodigoMoneda",
                      ConnectionSearchCommandName = "ChooseCodigoMonedaCommand", ColumnOrder = 1, MaxWidth = 120, WidthForPrinting = 15)]
        public string CodigoMoneda {
            get { return Model.CodigoMoneda; }
            set {
                // Clearing the code also clears ConexionCodigoMoneda, whose setter assigns an
                // empty code back; that second assignment finds equal values, so the mutual setter
                // calls stop there.
                if (Model.CodigoMoneda != value) {
                    Model.CodigoMoneda = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoMonedaPropertyName);
                    if (LibString.IsNullOrEmpty(this.CodigoMoneda, true)) {
                        ConexionCodigoMoneda = null;
                    }
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Fecha de Vigencia es requerido.")]
        [LibCustomValidation("FechaDeVigenciaValidating")]
        [LibGridColum("Fecha de Vigencia", eGridColumType.DateFieldType, ColumnOrder = 3, Width = 150, WidthForPrinting = 20)]
        public DateTime FechaDeVigencia {
            get { return Model.FechaDeVigencia; }
            set {
                if (Model.FechaDeVigencia != value) {
                    Model.FechaDeVigencia = value;
                    // Runs after the model is updated because DiaDeSemana reads FechaDeVigencia
                    // back from the model; doing it earlier would use the previous date.
                    IsVisibleMantenerFechaFinDeSemana = DiaDeSemana == 5 ? "Visible" : "Collapsed"; //5 = viernes
                    RaisePropertyChanged(FechaDeVigenciaPropertyName);
                }
            }
        }

        /// <summary>
        /// Second grid column over the same model date, shown with time and using separate database
        /// and printing member paths; it has no setter and raises no notifications of its own.
        /// </summary>
        [LibGridColum("Fecha de Vigencia", eGridColumType.DateFieldType, ColumnOrder = 4, Width = 150, WidthForPrinting = 20, DbMemberPath = "FechaDeVigenciaDate", DisplayMemberPath = "FechaDeVigencia", PrintingMemberPath = "FechaDeVigenciaStr", BindingStringFormat = "dd/MM/yyyy HH:mm:ss")]
        public DateTime FechaHoraDeVigencia {
            get { return Model.FechaDeVigencia; }
        }

        [LibGridColum("Nombre", eGridColumType.NameField, IsForSearch = false, ColumnOrder = 2, Width = 150, WidthForPrinting = 20)]
        public string NombreMoneda {
            get { return Model.NombreMoneda; }
            set {
                if (Model.NombreMoneda != value) {
                    Model.NombreMoneda = value;
                    RaisePropertyChanged(NombreMonedaPropertyName);
                }
            }
        }

        [LibCustomValidation("ValidarCambioCompraMayorQueCeroYDistintoDeUno")]
        [LibGridColum("Cambio para la Compra", eGridColumType.IdentificationField, ConditionalPropertyDecimalDigits = "DecimalesDeCambio",
            ColumnOrder = 5, Alignment = eTextAlignment.Right, IsForSearch = false, Width = 180, WidthForPrinting = 20)]
        public decimal CambioAMonedaLocal {
            get { return Model.CambioAMonedaLocal; }
            set {
                if (Model.CambioAMonedaLocal != value) {
                    Model.CambioAMonedaLocal = value;
                    // Writes the sale rate straight into the model, so no change notification or
                    // RaiseCambioValueChanged runs for CambioAMonedaLocalVenta; the view sees the
                    // copy only when it re-reads that property.
                    Model.CambioAMonedaLocalVenta = Model.CambioAMonedaLocal;
                    RaisePropertyChanged(CambioAMonedaLocalPropertyName);
                }
                // Called even when the value did not change, so re-entering the same rate still
                // re-checks its decimals.
                RaiseCambioValueChanged(CambioAMonedaLocalPropertyName);
            }
        }

        [LibGridColum("Cambio para la Venta", eGridColumType.IdentificationField, ConditionalPropertyDecimalDigits = "DecimalesDeCambio",
                      Alignment = eTextAlignment.Right, IsForSearch = false, ColumnOrder = 6, Width = 180, WidthForPrinting = 20)]
        public decimal CambioAMonedaLocalVenta {
            get { return Model.CambioAMonedaLocalVenta; }
            set {
                if (Model.CambioAMonedaLocalVenta != value) {
                    Model.CambioAMonedaLocalVenta = value;
                    RaisePropertyChanged(CambioAMonedaLocalVentaPropertyName);
                }
                RaiseCambioValueChanged(CambioAMonedaLocalVentaPropertyName);
            }
        }

        public override string ModuleName {
            get {
                return "Cambio";
            }
        }

        public string NombreOperador {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public DateTime FechaUltimaModificacion {
            get {
                return Model.FechaUltimaModificacion;
            }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        public int DecimalesDeCambio {
            get {
                // Three decimals for Peru, four elsewhere; it drives the grid's decimal digits and
                // the truncation in RaiseCambioValueChanged.
                return LibDefGen.ProgramInfo.IsCountryPeru()?3:4;
            }
        }

        public bool IsEnabledMoneda {
            get { return _IsEnabledMoneda; }
            set {
                if (_IsEnabledMoneda != value) {
                    _IsEnabledMoneda = value;
                    RaisePropertyChanged(IsEnabledMonedaPropertyName);
                }
            }
        }

        public bool IsEnabledFecha {
            get { return _IsEnabledFecha; }
            set {
                if (_IsEnabledFecha != value) {
                    _IsEnabledFecha = value;
                    RaisePropertyChanged(IsEnabledFechaPropertyName);
                }
            }
        }

        public bool IsVisibleFecha {
            get { return _IsVisibleFecha; }
            set {
                if (_IsVisibleFecha != value) {
                    _IsVisibleFecha = value;
                    RaisePropertyChanged(IsVisibleFechaPropertyName);
                }
            }
        }

        public string IsVisibleCambioVenta {
            get { return _IsVisibleCambioVenta; }
            set {
                if (_IsVisibleCambioVenta != value) {
                    _IsVisibleCambioVenta = value;
                    RaisePropertyChanged(IsVisibleCambioVentaPropertyName);
                }
            }
        }

        public bool IsVisibleNotaSobreMoneda {
            get { return _IsVisibleNotaSobreMoneda; }
            set {
                if (_IsVisibleNotaSobreMoneda != value) {
                    _IsVisibleNotaSobreMoneda = value;
                    RaisePropertyChanged(IsVisibleNotaSobreMonedaPropertyName);
                }
            }
        }

        public string IsVisibleMantenerFechaFinDeSemana {
            get { return _IsVisibleMantenerFechaFinDeSemana; }
            set {
                if (_IsVisibleMantenerFechaFinDeSemana != value) {
                    _IsVisibleMantenerFechaFinDeSemana = value;
                    RaisePropertyChanged(IsVisibleMantenerFechaFinDeSemanaPropertyName);
                }
            }
        }

        public Action<decimal> OnCambioAMonedaLocalChanged { get; set; }
        /// <summary>
        /// The setter raises the CodigoMoneda notification rather than one of its own, so bindings
        /// refresh the code field when the selected currency changes.
        /// </summary>
        public FkMonedaViewModel ConexionCodigoMoneda { // Referencia a la conexion CodigoMoneda

            get { return _ConexionCodigoMoneda; }
            set {
                if (_ConexionCodigoMoneda != value) {
                    _ConexionCodigoMoneda = value;
                    RaisePropertyChanged(CodigoMonedaPropertyName);
                }
                // Checked on every assignment, even an unchanged one, so assigning null always
                // leaves CodigoMoneda empty.
                if (_ConexionCodigoMoneda == null) {
                    CodigoMoneda = string.Empty;
                }
            }
        }

        public RelayCommand<string> ChooseCodigoMonedaCommand {
            get;
            private set;
        }

        /// <summary>
        /// Raises no change notification; the value only steers constructor setup and the
        /// post-insert branch in ExecuteAction.
        /// </summary>
        public bool IsInvokedFromExternalModule {
            get { return _IsInvokedFromExternalModule; }
            set {
                if (_IsInvokedFromExternalModule != value) {
                    _IsInvokedFromExternalModule = value;
                }
            }
        }

        public bool MantenerTasaFinDeSemana {
            get { return _MantenerTasaFinDeSemana; }
            set {
                if (_MantenerTasaFinDeSemana != value) {
                    _MantenerTasaFinDeSemana = value;
                    RaisePropertyChanged(MantenerTasaFinDeSemanaPropertyName);
                }
            }
        }

        public int DiaDeSemana {
            get {
                // Compared with 5 in the FechaDeVigencia setter and InitializeLookAndFeel to show
                // the weekend-rate option.
                return LibDate.DayOfWeek(this.FechaDeVigencia);
            }
        }
        #endregion //Propiedades

        #region Constructores

        public CambioViewModel(string valCodigoMoneda, bool valUsarLimiteMaximoParaIngresoDeTasaDeCambio, decimal valMaximoLimitePermitidoParaLaTasaDeCambio, bool valEsModoAvanzado)
            : this() {
            // Looks up and selects the given currency first, then locks the currency field so only
            // the rate and date can be edited.
            ExecuteChooseCodigoMonedaCommand(valCodigoMoneda);
            this.IsEnabledMoneda = false;
            this._UsarLimiteMaximoParaIngresoDeTasaDeCambio = valUsarLimiteMaximoParaIngresoDeTasaDeCambio;
            this._MaximoLimitePermitidoParaLaTasaDeCambio = valMaximoLimitePermitidoParaLaTasaDeCambio;
            this._EsModoAvanzado = valEsModoAvanzado;
            // Picks the local currency code by country so the local-currency checks can reject or
            // flag selecting it.
            if (LibDefGen.ProgramInfo.IsCountryEcuador()) {
                this._MonedaLocal = "USD";
            } else if (LibDefGen.ProgramInfo.IsCountryPeru()) {
                this._MonedaLocal = "PEN";
            } else {
                this._MonedaLocal = "VED";
            }
        }

        public CambioViewModel(string valCodigoMoneda)
            : this() {
            ExecuteChooseCodigoMonedaCommand(valCodigoMoneda);
            this.IsEnabledMoneda = false;
        }

        /// <summary>
        /// Chains to the private constructor with the framework's default input date, creating an
        /// insert-mode record flagged as externally invoked.
        /// </summary>
        public CambioViewModel()
            : this(LibDefGen.DateForInitializeInputValue()) {
        }

        /// <summary>
        /// Marks the record as invoked from an external module, so every constructor except the
        /// public three-argument one skips the global-parameter block in the main constructor.
        /// </summary>
        private CambioViewModel(DateTime initFecha)
            : this(new Cambio() { FechaDeVigencia = initFecha }, eAccionSR.Insertar, true) {
        }

        public CambioViewModel(Cambio initModel, eAccionSR initAction, bool initIsInvokedFromExternalModule)
            : base(initModel, initAction) {
            DefaultFocusedPropertyName = CambioAMonedaLocalPropertyName;
            Title = ModuleName;
            IsInvokedFromExternalModule = initIsInvokedFromExternalModule;
            // Resets the weekend option on each new instance, so it never carries over from an
            // earlier entry.
            MantenerTasaFinDeSemana = false;
            bool esPresDocSAW = LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3,LibProduct.GetInitialsSaw());
            // Only when opened from this module and the three-letter program initials match:
            // advanced mode and the rate limit are read from the global "Parametros" values, and
            // VED becomes the local currency.
            if (!initIsInvokedFromExternalModule && esPresDocSAW) {
                this._EsModoAvanzado = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "EsModoAvanzado");
                this._UsarLimiteMaximoParaIngresoDeTasaDeCambio = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Parametros", "UsarLimiteMaximoParaIngresoDeTasaDeCambio");
                this._MaximoLimitePermitidoParaLaTasaDeCambio = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDecimal("Parametros", "MaximoLimitePermitidoParaLaTasaDeCambio");
                this._MonedaLocal = "VED";
            }
        }
        #endregion Constructores

        #region Metodos Generados

        protected override void InitializeLookAndFeel(Cambio valModel) {
            base.InitializeLookAndFeel(valModel);
            // Insert enables currency and date; Consultar keeps the date read-only; Modificar and
            // Eliminar show the sale rate only for Peru. In countries other than Peru and
            // Venezuela, IsVisibleCambioVenta keeps its earlier value in those two actions.
            if (Action == eAccionSR.Insertar) {
                IsEnabledMoneda = true;
                IsEnabledFecha = true;
                IsVisibleFecha = true;
                IsVisibleCambioVenta = "Collapsed";
            } else if (Action == eAccionSR.Consultar) {
                IsVisibleFecha = true;
                IsEnabledFecha = false;
                IsVisibleCambioVenta = "Collapsed";
            } else if (Action == eAccionSR.Modificar) {
                IsVisibleFecha = true;
                if (LibDefGen.ProgramInfo.IsCountryPeru()) {
                    IsVisibleCambioVenta = "Visible";
                } else if (LibDefGen.ProgramInfo.IsCountryVenezuela()) {
                    IsVisibleCambioVenta = "Collapsed";
                }
            }
            else if (Action == eAccionSR.Eliminar) {
                IsVisibleFecha = true;
                if (LibDefGen.ProgramInfo.IsCountryPeru()) {
                    IsVisibleCambioVenta = "Visible";
                } else if (LibDefGen.ProgramInfo.IsCountryVenezuela()) {
                    IsVisibleCambioVenta = "Collapsed";
                }
            }
            // The weekend option is offered only when the date is a Friday and the action is
            // Insertar or Consultar, the same actions for which ExecuteAction generates the
            // weekend records.
            IsVisibleMantenerFechaFinDeSemana = DiaDeSemana == 5 && (Action == eAccionSR.Insertar || Action == eAccionSR.Consultar) ? "Visible" : "Collapsed"; //5 = viernes
            IsVisibleNotaSobreMoneda = false;
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ChooseCodigoMonedaCommand = new RelayCommand<string>(ExecuteChooseCodigoMonedaCommand);
        }

        protected override void ExecuteAction() {
            if (this.IsValid) {
                // Reached only after IsValid, which runs the validators that set the over-limit
                // flag and direction word; answering No leaves the form open without saving.
                if (this._EsModoAvanzadoYSuperoElLimite && !LibMessages.MessageBox.YesNo(this, "Está ingresando un monto " + this._MontoMayorOMenor + " al " + LibConvert.NumToString(this._MaximoLimitePermitidoParaLaTasaDeCambio, 2) + "  % permitido respecto a la última tasa registrada, está seguro?", ""))
                    return;
                // The callback receives the purchase rate before any save step, so it still runs
                // even if a later confirmation is declined.
                if (OnCambioAMonedaLocalChanged != null) {
                    OnCambioAMonedaLocalChanged(CambioAMonedaLocal);
                }
                // The weekend records are generated before the post-reexpression confirmation and
                // before base.ExecuteAction, so declining that confirmation does not undo this
                // call.
                if (this.MantenerTasaFinDeSemana) {
                    if (this.Action == eAccionSR.Insertar || this.Action == eAccionSR.Consultar) {    // Insertar o Consultar
                        (BusinessComponent as ICambioPdn).GenerarRegistrosAdicionalesParaFinDeSemana(Model);
                    }
                }
                if (this.Action == eAccionSR.Insertar || this.Action == eAccionSR.Consultar) {    // Insertar o Consultar? 
                    // Returning false here stops the save but keeps the form and its values, so
                    // the user can correct the rate.
                    if (!ValidacionDeTotalPostRM2021()) {
                        return;
                    }
                }
                base.ExecuteAction();
                // After an external insert the form closes; otherwise code, rate and weekend flag
                // are reset and focus moves to the date, ready for the next rate. Clearing the
                // code also clears the currency connection through the mutual setters.
                if (this.Action == eAccionSR.Insertar && IsInvokedFromExternalModule) {
                    ExecuteCancel();
                } else if (this.Action == eAccionSR.Insertar && !IsInvokedFromExternalModule) {
                    this.CodigoMoneda = string.Empty;
                    this.CambioAMonedaLocal = 0;
                    this.MantenerTasaFinDeSemana = false;
                    RaiseMoveFocus(FechaDeVigenciaPropertyName);
                }
            } else {
                // Shows the combined validation error text and saves nothing.
                LibMessages.MessageBox.Alert(this, this.Error, "Notificación");
            }
        }

        protected override bool DeleteRecord() {
            return base.DeleteRecord();
        }

        protected override bool UpdateRecord() {
            return base.UpdateRecord();
        }

        /// <summary>
        /// Searches currencies by the given code, limited to active ones. A null result leaves the
        /// current selection untouched. The connection is set before the code so the code setter,
        /// which only clears it on empty, keeps it.
        /// </summary>
        private void ExecuteChooseCodigoMonedaCommand(string valCodigo) {
            LibSearchCriteria filter = LibSearchCriteria.CreateCriteria("Codigo", valCodigo);
            LibSearchCriteria filter2 = LibSearchCriteria.CreateCriteria("Activa", LibConvert.BoolToSN(true));
            FkMonedaViewModel record = ChooseRecord<FkMonedaViewModel>("Moneda", filter, filter2);
            if (record != null) {
                this.ConexionCodigoMoneda = record;
                this.NombreMoneda = ConexionCodigoMoneda.Nombre;
                this.CodigoMoneda = ConexionCodigoMoneda.Codigo;
                // Outside the SAW product, picking the local currency shows an informational note
                // instead of being rejected as in ValidarQueMonedaNoExistaParaElDia.
                if (!LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials,LibProduct.GetInitialsSaw())) {
                    IsVisibleNotaSobreMoneda = LibString.S1IsEqualToS2(this._MonedaLocal, ConexionCodigoMoneda.Codigo);
                }
            }
        }

        protected override bool CanExecuteCancel() {
            return true;
        }

        protected override Cambio FindCurrentRecord(Cambio valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams param = new LibGpParams();
            LibSearchCriteria filter = LibSearchCriteria.CreateCriteria("Codigo", valModel.CodigoMoneda);
            LibSearchCriteria filter2 = LibSearchCriteria.CreateCriteria("Activa", LibConvert.BoolToSN(true));
            // Passes the currency code with length 4. The date's extra flag is true only when the
            // program initials match, and the same test picks between the TasaDeCambioGET and
            // CambioGET procedures.
            param.AddInString(CodigoMonedaPropertyName, valModel.CodigoMoneda, 4);
            param.AddInDateTime(FechaDeVigenciaPropertyName, valModel.FechaDeVigencia, LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials,LibProduct.GetInitialsSaw()));
            Cambio retCambio = BusinessComponent.GetData(eProcessMessageType.SpName, (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSaw()) ? "TasaDeCambioGET" : "CambioGET"), param.Get()).FirstOrDefault();
            // When a record is found, its main fields are also packed into an XML document with a
            // GpResult root and stored in Datos; a missing record returns null with no XML.
            if (retCambio != null) {
                retCambio.Datos = LibXml.CreateXmlDocument(new XElement(

                    new XElement("GpResult",
                    new XElement("Moneda", retCambio.CodigoMoneda),
                    new XElement(FechaDeVigenciaPropertyName, retCambio.FechaDeVigencia),
                    new XElement(CambioAMonedaLocalPropertyName, retCambio.CambioAMonedaLocal),
                        new XElement(CambioAMonedaLocalVentaPropertyName, retCambio.CambioAMonedaLocalVenta),
                        new XElement(NombreOperadorPropertyName, retCambio.NombreOperador))));
            }
            return retCambio;
        }

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>> GetBusinessComponent() {
            return new clsCambioNav();
        }

        #region Validaciones

        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            // Re-reads the currency connection for the current code; a null result clears
            // CodigoMoneda through the ConexionCodigoMoneda setter.
            ConexionCodigoMoneda = FirstConnectionRecordOrDefault<FkMonedaViewModel>("Moneda", LibSearchCriteria.CreateCriteria("Codigo", this.CodigoMoneda));
        }

        private void RaiseCambioValueChanged(string valPropertyName) {
            decimal resto = 0;
            decimal montoComparar = 0;
            // The threshold equals one unit in the last allowed decimal (0.001 for three decimals,
            // 0.0001 for four), so any nonzero remainder after truncation is below it.
            decimal limiteComparar = (LibDefGen.ProgramInfo.IsCountryPeru()) ? 0.001M : 0.0001M;

            switch (valPropertyName) {
                case CambioAMonedaLocalPropertyName:
                    montoComparar = this.CambioAMonedaLocal;
                    // Example with four decimals: 36.12345 truncates to 36.1234, leaving 0.00005,
                    // which is nonzero and below 0.0001, so the event fires. A value of exactly
                    // 36.1234 leaves 0 and fires only if the amount itself is zero.
                    resto = this.CambioAMonedaLocal - LibMath.TruncToNDecimals(this.CambioAMonedaLocal, DecimalesDeCambio);
                    break;
                case CambioAMonedaLocalVentaPropertyName:
                    montoComparar = this.CambioAMonedaLocalVenta;
                    resto = this.CambioAMonedaLocalVenta - LibMath.TruncToNDecimals(this.CambioAMonedaLocalVenta, DecimalesDeCambio);
                    break;
            }

            // Fires for over-precise or zero rates only when a handler is subscribed; an unknown
            // property name leaves both amounts at 0 and would also fire.
            if (this.CambioValueChanged != null && ((resto < limiteComparar && resto != 0) || montoComparar == 0)) {
                CambioValueChanged(valPropertyName, EventArgs.Empty);
            }
        }

        private ValidationResult FechaDeVigenciaValidating() {
            System.ComponentModel.DataAnnotations.ValidationResult vResult = System.ComponentModel.DataAnnotations.ValidationResult.Success;
            // Deletes and modifications skip date checks, because the date is not editable in
            // those actions.
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Modificar) {
                return ValidationResult.Success;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(FechaDeVigencia, false, Action)) {
                vResult = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha de Vigencia"));
            }
            // Runs after the demo-date check, so when both fail this message replaces the earlier
            // one. Users with the "Ingresar Cambio de Fechas Adelantadas" access may enter future
            // dates.
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3, LibProduct.GetInitialsSaw()) && !LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Ingresar Cambio de Fechas Adelantadas") && LibDate.DateIsGreaterThanToday(FechaDeVigencia, false, "")) {
                vResult = new ValidationResult("La Fecha debe ser menor o igual a la fecha actual");
            }
            return vResult;
        }

        private ValidationResult ValidarQueMonedaNoExistaParaElDia() {
            System.ComponentModel.DataAnnotations.ValidationResult vResult = System.ComponentModel.DataAnnotations.ValidationResult.Success;
            // Only inserts are checked; every other action passes.
            if (Action == eAccionSR.Consultar || Action == eAccionSR.Modificar || Action == eAccionSR.Eliminar) {
                return vResult;
            }
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials,LibProduct.GetInitialsSaw())) {
                // For this product the only insert check is that the currency is not the local
                // one. The duplicate-day lookup below is skipped, and a null connection is left
                // to the required-field check.
                if (ConexionCodigoMoneda != null && LibString.S1IsEqualToS2(this._MonedaLocal, ConexionCodigoMoneda.Codigo)) {
                    vResult = new ValidationResult("La moneda seleccionada no puede ser la misma moneda local.");
                }
                return vResult;
            }
            decimal tasaActual;
            // For other products, an existing rate for the same currency and date blocks the
            // insert; the returned current rate is not used here.
            if ((BusinessComponent as ICambioPdn).ExisteTasaDeCambioParaElDia(this.CodigoMoneda, this.FechaDeVigencia, out tasaActual)) {
                vResult = new ValidationResult("La Tasa de cambio para esta moneda ya fue ingresada el día de hoy.\r\nSi desea modificarla utilice la opción modificar.");
            }
            return vResult;
        }

        private ValidationResult ValidarCambioCompraMayorQueCeroYDistintoDeUno() {
            System.ComponentModel.DataAnnotations.ValidationResult vResult = System.ComponentModel.DataAnnotations.ValidationResult.Success;
            // Consultar is not skipped here, so the rate checks also run in that action.
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Modificar) {
                return vResult;
            }
            // Order matters: zero or negative fails first, then 1 is rejected only for the SAW
            // initials, and only a rate passing both reaches the limit comparison.
            if (CambioAMonedaLocal <= 0) {
                return new ValidationResult("La Tasa de Cambio debe ser mayor a cero.");
            } else if (CambioAMonedaLocal == 1 && LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3,LibProduct.GetInitialsSaw())) {
                return new ValidationResult("La Tasa de Cambio no puede ser igual a uno.");
            }
            vResult = ValidarTasaDeCambioIngresada();
            return vResult;
        }

        private ValidationResult ValidarTasaDeCambioIngresada() {
            System.ComponentModel.DataAnnotations.ValidationResult vResult = System.ComponentModel.DataAnnotations.ValidationResult.Success;
            decimal porcentajeDeCambio = 0;
            bool esPresDocSAW = LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3, LibProduct.GetInitialsSaw());
                // Writes the direction word straight into the field that ExecuteAction later uses
                // in its confirmation message.
                bool ultimoMontoValido = ObtenerPorcentajeDeCambio(out porcentajeDeCambio, out _MontoMayorOMenor);
            // Reset on every validation pass, so an earlier over-limit result does not linger once
            // the rate is corrected.
            this._EsModoAvanzadoYSuperoElLimite = false;
            // Suggests the opposite direction; an empty direction (rate equal to the last one)
            // yields "mayor".
            string siguiente = _MontoMayorOMenor == "mayor" ? "menor" : "mayor";
            // Example: last rate 40, entered 44, gives a change of 10; with a limit of 5 this is
            // over, and the direction is "mayor".
            bool superoElLimiteMaximoParaIngresoDeTasaDeCambio = porcentajeDeCambio > _MaximoLimitePermitidoParaLaTasaDeCambio;
            // Without advanced mode an over-limit rate is a validation error; with advanced mode
            // it passes but sets the flag so ExecuteAction asks for confirmation. Both need the
            // limit option on, a true lookup result and the SAW initials.
            if (this._UsarLimiteMaximoParaIngresoDeTasaDeCambio && !this._EsModoAvanzado && ultimoMontoValido && superoElLimiteMaximoParaIngresoDeTasaDeCambio && esPresDocSAW) {
                vResult = new ValidationResult("Está ingresando un monto " + this._MontoMayorOMenor + " al " + LibConvert.NumToString(this._MaximoLimitePermitidoParaLaTasaDeCambio, 2) + "  % permitido respecto a la última tasa registrada, debe ingresar un monto " + siguiente);
            } else if (this._UsarLimiteMaximoParaIngresoDeTasaDeCambio && this._EsModoAvanzado && ultimoMontoValido && superoElLimiteMaximoParaIngresoDeTasaDeCambio && esPresDocSAW) {
                vResult = ValidationResult.Success;
                this._EsModoAvanzadoYSuperoElLimite = true;
            }
            return vResult;
        }

        bool ObtenerPorcentajeDeCambio(out decimal refPorcentajeCambio, out string refMontoMayorOMenor) {
            decimal ultimoMontoDeCambio = 0;
            refPorcentajeCambio = 0;
            DateTime ultimaFechaValida = this.FechaDeVigencia;
            refMontoMayorOMenor = string.Empty;

            // The lookup fills the last date and rate through ref parameters; its bool result
            // decides whether a percentage is computed and is returned to the caller.
            var montoAnulado = (this.BusinessComponent as ICambioPdn).BuscarUltimoCambioDeMoneda(this.CodigoMoneda, ref ultimaFechaValida, ref ultimoMontoDeCambio);
            if (this.CambioAMonedaLocal > ultimoMontoDeCambio) {
                refMontoMayorOMenor = "mayor";
            } else if (this.CambioAMonedaLocal < ultimoMontoDeCambio) {
                refMontoMayorOMenor = "menor";
            }
            if (montoAnulado) {
                // Percentage distance from the last rate, rounded to four decimals: entered 38
                // against last 40 gives |95 - 100| = 5.0000, with direction "menor".
                refPorcentajeCambio = LibMath.Abs((this.CambioAMonedaLocal / ultimoMontoDeCambio) * 100 - 100);
                refPorcentajeCambio = LibMath.RoundToNDecimals(refPorcentajeCambio, 4);
            }
                return montoAnulado;
            }

        private bool ValidacionDeTotalPostRM2021() {
            try {
                bool procesar = true;
                DateTime inicioFechaEnReexpresion = new DateTime(2021, 10, 01);
                DateTime finFechaEnReexpresion = new DateTime(2021, 12, 31);
                decimal monto = 1000000;
                StringBuilder mensajeValidacion = new StringBuilder();
                // Asks for confirmation only when the date falls inside the fixed window in this
                // method and the rate is one million or more; any other case returns true.
                if (LibDate.DateIsBetweenF1AndF2(FechaDeVigencia, inicioFechaEnReexpresion, finFechaEnReexpresion) && CambioAMonedaLocal >= monto) {
                    mensajeValidacion.AppendLine("La Tasa de Cambio ingresada es superior a lo esperado después de la reexpresión del 2.021.");
                    mensajeValidacion.AppendLine("¿Está seguro de ingresar este valor?");
                    procesar = LibMessages.MessageBox.YesNo(this, mensajeValidacion.ToString(), ModuleName);
                }
                return procesar;
            } catch (Exception e) {
                // Rethrows whatever the date check or message box raised; nothing is handled here.
                throw e;
            }
        }
        #endregion Validaciones

        #endregion

        protected override void ExecuteProcessBeforeAction() {
            base.ExecuteProcessBeforeAction();
            // For the SAW product the form closes as soon as the action completes, whatever the
            // invocation path.
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSaw())) {
                this.CloseOnActionComplete = true;
            }
        }
    }
}
