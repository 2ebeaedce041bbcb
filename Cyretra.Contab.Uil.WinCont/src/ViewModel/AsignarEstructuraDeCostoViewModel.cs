/*
 * View model for a screen that assigns a cost structure to an accounting account. The user picks
 * an account, a cost type and, depending on that type, a distribution criterion and a cost
 * element, then runs the "Asignar" ribbon command. Each lookup command opens a search, parses the
 * first GpResult element into an Fk view model and stores it in a Conexion property. That setter
 * copies code, description and consecutive into the plain properties. The EsVisible getters blank
 * the fields they hide, and the validators read those getters. After a successful assignment the
 * form is reset to an empty account with cost type DIRECTO.
 */
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Comun.Ccl.LeyCosto;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AsignarEstructuraDeCostoViewModel : LibGenericViewModel {
        #region Constantes
        /// <summary>
        /// Property names passed to RaisePropertyChanged; each must match its property's name
        /// exactly, or bound views and validation will not see the change.
        /// </summary>
        public const string CodigoCuentaPropertyName = "CodigoCuenta";
        public const string DescripcionCuentaPropertyName = "DescripcionCuenta";
        public const string TipoCostoPropertyName = "TipoCosto";
        public const string CodigoCriterioDeDistribucionPropertyName = "CodigoCriterioDeDistribucion";
        public const string DescripcionCriterioDeDistribucionPropertyName = "DescripcionCriterioDeDistribucion";
        public const string ElementoDelCostoPropertyName = "ElementoDelCosto";
        public const string EsVisibleElementoDelCostoPropertyName = "EsVisibleElementoDelCosto";
        public const string TipoCuentaPropertyName = "TipoCuenta";
        public const string EsVisibleCriterioDeDistribucionPropertyName = "EsVisibleCriterioDeDistribucion";
        #endregion //Constantes
        #region Variables
        /// <summary>
        /// Selected account record; its setter fills CodigoCuenta, DescripcionCuenta and
        /// TipoCuenta.
        /// </summary>
        FkCuentaViewModel _ConexionCodigoCuenta;
        FkCriterioDeDistribucionViewModel _ConexionCodigoCriterioDeDistribucion;
        FkElementoDelCostoViewModel _ConexionElementoDelCosto;
        /// <summary>
        /// Backs TipoCosto; the validators read this field directly rather than the property.
        /// </summary>
        eTipoCosto _TipoCuentaParaCosto;
        string _CodigoCuenta;
        string _DescripcionCuenta;
        string _CodigoCriterioDeDistribucion;
        /// <summary>
        /// Consecutive of the chosen criterion, sent to the business call; 0 means none chosen.
        /// </summary>
        int _ConsecutivoCriterioDeDistribucion;
        string _DescripcionCriterioDeDistribucion;
        string _ElementoDelCosto;
        /// <summary>
        /// Consecutive of the chosen cost element, sent to the business call; a cleared connection
        /// sets it to 1, not 0.
        /// </summary>
        int _ConsecutivoElementoDelCosto;
        /// <summary>
        /// Type of the chosen account, copied from the lookup; clearing the account does not reset
        /// it.
        /// </summary>
        eTipoCuenta _TipoCuenta;
        #endregion //Variables
        #region Propiedades
        public override string ModuleName {
            get { return "Asignar Estructura de Costo"; }
        }
        /// <summary>
        /// The custom validator checks the selected account's TipoCuenta rather than the code text
        /// itself.
        /// </summary>
        [LibCustomValidation("TipoCuentaValidating")]
        [LibGridColum("Codigo de Cuenta", eGridColumType.Text, ConnectionDisplayMemberPath = "Codigo", ConnectionModelPropertyName = "CodigoCuenta", ConnectionSearchCommandName = "ChooseCodigoCuentaCommand")]
        [LibRequired(ErrorMessage = "El campo Código de Cuenta es requerido.")]
        public string CodigoCuenta {
            get { return _CodigoCuenta; }
            set {
                if (_CodigoCuenta != value) {
                    _CodigoCuenta = value;
                    RaisePropertyChanged(CodigoCuentaPropertyName);
                    // A blank or empty code drops the selected record, which in turn blanks the
                    // description.
                    if (LibString.IsNullOrEmpty(_CodigoCuenta, true)) {
                        ConexionCodigoCuenta = null;
                    }
                }
            }
        }
        public string DescripcionCuenta {
            get { return _DescripcionCuenta; }
            set {
                if (_DescripcionCuenta != value) {
                    _DescripcionCuenta = value;
                    RaisePropertyChanged(DescripcionCuentaPropertyName);
                }
            }
        }
        /// <summary>
        /// Shown as a combo whose items come from ArrayTipoCosto.
        /// </summary>
        [LibGridColum("Tipo de Costo", eGridColumType.Combo, PrintingMemberPath = "TipoCostoStr")]
        [LibCustomValidation("TipoCostoValidating")]
        [LibRequired(ErrorMessage = "El campo Tipo de Costo es requerido.")]
        public eTipoCosto TipoCosto {
            get { return _TipoCuentaParaCosto; }
            set {
                RaisePropertyChanged(TipoCostoPropertyName);
                if (_TipoCuentaParaCosto != value) {
                    _TipoCuentaParaCosto = value;
                    RaisePropertyChanged(TipoCostoPropertyName);
                    // Changing the cost type changes which dependent fields apply, so their
                    // visibility and values are re-announced; bound views then re-read the
                    // EsVisible getters, which blank whichever field is now hidden.
                    RaisePropertyChanged(EsVisibleElementoDelCostoPropertyName);
                    RaisePropertyChanged(ElementoDelCostoPropertyName);
                    RaisePropertyChanged(EsVisibleCriterioDeDistribucionPropertyName);
                    RaisePropertyChanged(CodigoCriterioDeDistribucionPropertyName);
                }
            }
        }
        [LibCustomValidation("CriterioDeDistribucionValidating")]
        public string CodigoCriterioDeDistribucion {
            get { return _CodigoCriterioDeDistribucion; }
            set {
                if (_CodigoCriterioDeDistribucion != value) {
                    _CodigoCriterioDeDistribucion = value;
                    RaisePropertyChanged(CodigoCriterioDeDistribucionPropertyName);
                    // Clearing the code drops the chosen criterion, which also blanks the
                    // description and sets the consecutive to 0.
                    if (LibString.IsNullOrEmpty(_CodigoCriterioDeDistribucion, true)) {
                        ConexionCodigoCriterioDeDistribucion = null;
                    }
                }
            }
        }
        public string DescripcionCriterioDeDistribucion {
            get { return _DescripcionCriterioDeDistribucion; }
            set {
                if (_DescripcionCriterioDeDistribucion != value) {
                    _DescripcionCriterioDeDistribucion = value;
                    RaisePropertyChanged(DescripcionCriterioDeDistribucionPropertyName);
                }
            }
        }
        [LibCustomValidation("ElementoDelCostoValidating")]
        public string ElementoDelCosto {
            get { return _ElementoDelCosto; }
            set {
                if (_ElementoDelCosto != value) {
                    _ElementoDelCosto = value;
                    RaisePropertyChanged(ElementoDelCostoPropertyName);
                    // Clearing the name drops the chosen element, which also sets its consecutive
                    // back to 1.
                    if (LibString.IsNullOrEmpty(_ElementoDelCosto, true)) {
                        ConexionElementoDelCosto = null;
                    }
                }
            }
        }
        /// <summary>
        /// Supplies the TipoCosto combo with the eTipoCosto values returned by LibEnumHelper.
        /// </summary>
        public eTipoCosto[] ArrayTipoCosto {
            get {
                return LibEnumHelper<eTipoCosto>.GetValuesInArray();
            }
        }
        public FkCuentaViewModel ConexionCodigoCuenta {
            get {
                return _ConexionCodigoCuenta;
            }
            set {
                if (_ConexionCodigoCuenta != value) {
                    _ConexionCodigoCuenta = value;
                    // Copying goes through the public setters so each field raises its own change
                    // notification.
                    if (ConexionCodigoCuenta != null) {
                        CodigoCuenta = ConexionCodigoCuenta.Codigo;
                        DescripcionCuenta = ConexionCodigoCuenta.Descripcion;
                        TipoCuenta = ConexionCodigoCuenta.TipoCuenta;
                    }
                    // A new account can change which cost types are valid for its TipoCuenta, so
                    // the cost type and its dependent fields are re-announced as well.
                    RaisePropertyChanged(CodigoCuentaPropertyName);
                    RaisePropertyChanged(TipoCostoPropertyName);
                    RaisePropertyChanged(EsVisibleElementoDelCostoPropertyName);
                    RaisePropertyChanged(ElementoDelCostoPropertyName);
                    RaisePropertyChanged(EsVisibleCriterioDeDistribucionPropertyName);
                    RaisePropertyChanged(CodigoCriterioDeDistribucionPropertyName);
                }
                // This check sits outside the change test, so assigning null always blanks code
                // and description. The nested CodigoCuenta setter calls back into this setter once
                // and stops because nothing changes on the second pass.
                if (ConexionCodigoCuenta == null) {
                    CodigoCuenta = string.Empty;
                    DescripcionCuenta = string.Empty;
                }
            }
        }
        public FkCriterioDeDistribucionViewModel ConexionCodigoCriterioDeDistribucion {
            get {
                return _ConexionCodigoCriterioDeDistribucion;
            }
            set {
                if (_ConexionCodigoCriterioDeDistribucion != value) {
                    _ConexionCodigoCriterioDeDistribucion = value;
                    // The consecutive is what gets submitted; code and description are only for
                    // display and validation.
                    if (ConexionCodigoCriterioDeDistribucion != null) {
                        CodigoCriterioDeDistribucion = ConexionCodigoCriterioDeDistribucion.Codigo;
                        DescripcionCriterioDeDistribucion = ConexionCodigoCriterioDeDistribucion.Descripcion;
                        ConsecutivoCriterioDeDistribucion = ConexionCodigoCriterioDeDistribucion.Consecutivo;
                    }
                    RaisePropertyChanged(CodigoCriterioDeDistribucionPropertyName);
                }
                // Clearing sets the consecutive to 0, which CriterioDeDistribucionValidating
                // treats as "no criterion chosen".
                if (ConexionCodigoCriterioDeDistribucion == null) {
                    CodigoCriterioDeDistribucion = string.Empty;
                    DescripcionCriterioDeDistribucion = string.Empty;
                    ConsecutivoCriterioDeDistribucion = 0;
                }
            }
        }
        public FkElementoDelCostoViewModel ConexionElementoDelCosto {
            get {
                return _ConexionElementoDelCosto;
            }
            set {
                if (_ConexionElementoDelCosto != value) {
                    _ConexionElementoDelCosto = value;
                    if (ConexionElementoDelCosto != null) {
                        ElementoDelCosto = ConexionElementoDelCosto.Nombre;
                        ConsecutivoElementoDelCosto = ConexionElementoDelCosto.Consecutivo;
                    }
                    RaisePropertyChanged(ElementoDelCostoPropertyName);
                }
                // Unlike the criterion, a cleared element leaves its consecutive at 1, and that
                // value is passed to AsignarEstructuraDeCosto when no element is used.
                if (ConexionElementoDelCosto == null) {
                    ElementoDelCosto = string.Empty;
                    ConsecutivoElementoDelCosto = 1;
                }
            }
        }
        public RelayCommand<string> ChooseCodigoCuentaCommand {
            get;
            private set;
        }
        public RelayCommand<string> ChooseCodigoCriterioDeDistribucionCommand {
            get;
            private set;
        }
        public RelayCommand<string> ChooseElementoDelCostoCommand {
            get;
            private set;
        }
        public RelayCommand AsignarEstructuraDeCostoCommand {
            get;
            private set;
        }
        /// <summary>
        /// Reading this getter has side effects. For a cost type other than INDIRECTO or
        /// ELEMENTOCOSTO it drops the criterion, blanks its code and description, and through the
        /// connection setter puts the consecutive back to 0. For example, switching to DIRECTO and
        /// re-reading this property leaves ConsecutivoCriterioDeDistribucion at 0.
        /// </summary>
        public bool EsVisibleCriterioDeDistribucion {
            get {
                if (TipoCosto == eTipoCosto.INDIRECTO || TipoCosto == eTipoCosto.ELEMENTOCOSTO) {
                    return true;
                }
                ConexionCodigoCriterioDeDistribucion = null;
                CodigoCriterioDeDistribucion = string.Empty;
                DescripcionCriterioDeDistribucion = string.Empty;
                return false;
            }
        }
        public bool EsVisibleElementoDelCosto {
            get {
                // The element applies only to ELEMENTOCOSTO and only when the company flag read
                // from global values is on. Otherwise the name is blanked; if it was not already
                // empty, its setter drops the connection and sets the consecutive to 1.
                if (TipoCosto == eTipoCosto.ELEMENTOCOSTO && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania", "DetallarCostoPorElementodelCosto")) {
                    return true;
                }
                ElementoDelCosto = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// This property and ConsecutivoElementoDelCosto raise no notifications; they are only read
        /// when the assignment runs.
        /// </summary>
        public int ConsecutivoCriterioDeDistribucion {
            get {
                return _ConsecutivoCriterioDeDistribucion;
            }
            set {
                if (_ConsecutivoCriterioDeDistribucion != value) {
                    _ConsecutivoCriterioDeDistribucion = value;
                }
            }
        }
        public int ConsecutivoElementoDelCosto {
            get {
                return _ConsecutivoElementoDelCosto;
            }
            set {
                if (_ConsecutivoElementoDelCosto != value) {
                    _ConsecutivoElementoDelCosto = value;
                }
            }
        }
		public eTipoCuenta TipoCuenta {
            get {
                return _TipoCuenta;
            }
            set {
                if (_TipoCuenta != value) {
                    _TipoCuenta = value;
                    RaisePropertyChanged(TipoCuentaPropertyName);
                }
            }
        }

        #endregion //Propiedades
        #region Constructores
        public AsignarEstructuraDeCostoViewModel() {

        }

        #endregion //Constructores
        #region Metodos Generados
        /// <summary>
        /// Clearing the three connections resets every lookup through its setter: codes and
        /// descriptions become empty, the criterion consecutive becomes 0 and the element
        /// consecutive becomes 1. It is also called after a successful assignment to empty the
        /// form.
        /// </summary>
        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
            ConexionCodigoCuenta = null;
            ConexionCodigoCriterioDeDistribucion = null;
            ConexionElementoDelCosto = null;
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // Each lookup command receives the text typed in its column as the initial search
            // value.
            ChooseCodigoCuentaCommand = new RelayCommand<string>(ExecuteChooseCodigoCuentaCommand);
            ChooseCodigoCriterioDeDistribucionCommand = new RelayCommand<string>(ExecuteChooseCodigoCriterioDeDistribucionCommand);
            ChooseElementoDelCostoCommand = new RelayCommand<string>(ExecuteChooseElementoDelCostoCommand);
            AsignarEstructuraDeCostoCommand = new RelayCommand(ExecuteAsignarEstructuraDeCostoCommand, CanExecuteAsignarEstructuraDeCostoCommand);
        }

        /// <summary>
        /// Opens the account search prefilled with the typed code. The search is limited to the
        /// current period from the MFC info and filtered on TieneSubCuentas = "S". The old
        /// selection is cleared before the dialog, so a cancelled search leaves the account fields
        /// blank. AccessViolationException is rethrown; any other error is shown under this
        /// module's name.
        /// </summary>
        void ExecuteChooseCodigoCuentaCommand(string valCodigo) {
            XmlDocument xmlResult = new XmlDocument();
            List<LibSearchDefaultValues> defaultValues = new List<LibSearchDefaultValues> { };
            List<LibSearchDefaultValues> additionalFilters = new List<LibSearchDefaultValues> { };

            try {
                if (valCodigo == null) {
                    valCodigo = string.Empty;
                }
                defaultValues.Add(new LibSearchDefaultValues("Codigo", valCodigo, false));
                additionalFilters.Add(new LibSearchDefaultValues("ConsecutivoPeriodo", LibConvert.ToStr(LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo")), false, typeof(int)));
                additionalFilters.Add(new LibSearchDefaultValues("TieneSubCuentas", "S", false));
                ConexionCodigoCuenta = null;
                if (LibFKRetrievalHelper.ChooseRecord<FkCuentaViewModel>("Cuenta Reglas",
                    ref xmlResult, defaultValues, additionalFilters, new clsCuentaNav(), "Codigo")) {
                    // Only the first GpResult element of the returned XML is parsed into the
                    // selected record.
                    XElement itemResult = LibXml.ToXElement(xmlResult).Descendants("GpResult").FirstOrDefault();
                    ConexionCodigoCuenta = LibParserHelper.ParseToItem<FkCuentaViewModel>(itemResult);
                }
                else {
                    ConexionCodigoCuenta = null;
                }
            }
            catch (System.AccessViolationException) {
                throw;
            }
            catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }
        /// <summary>
        /// Same flow as the account lookup, except the search is filtered by the current company
        /// consecutive rather than the period.
        /// </summary>
        void ExecuteChooseCodigoCriterioDeDistribucionCommand(string valCodigo) {
            XmlDocument xmlResult = new XmlDocument();

            try {
                if (valCodigo == null) {
                    valCodigo = string.Empty;
                }
                List<LibSearchDefaultValues> defaultValues = new List<LibSearchDefaultValues> { };
                List<LibSearchDefaultValues> additionalFilters = new List<LibSearchDefaultValues> { };
                defaultValues.Add(new LibSearchDefaultValues("Codigo", valCodigo, false));
                additionalFilters.Add(new LibSearchDefaultValues("ConsecutivoCompania", LibConvert.ToStr(LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania")), false, typeof(int)));
                ConexionCodigoCriterioDeDistribucion = null;
                if (LibFKRetrievalHelper.ChooseRecord<FkCriterioDeDistribucionViewModel>("Criterios De Distribución",
                    ref xmlResult, defaultValues, additionalFilters, new clsCriterioDeDistribucionNav(), "Codigo")) {
                    XElement itemResult = LibXml.ToXElement(xmlResult).Descendants("GpResult").FirstOrDefault();
                    ConexionCodigoCriterioDeDistribucion = LibParserHelper.ParseToItem<FkCriterioDeDistribucionViewModel>(itemResult);
                }
                else {
                    ConexionCodigoCriterioDeDistribucion = null;
                }
            }
            catch (System.AccessViolationException) {
                throw;
            }
            catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }
        /// <summary>
        /// Searches cost elements by name rather than code, filtered by the current company, and
        /// follows the same clear-before-search flow.
        /// </summary>
        void ExecuteChooseElementoDelCostoCommand(string valNombre) {
            XmlDocument xmlResult = new XmlDocument();
            List<LibSearchDefaultValues> defaultValues = new List<LibSearchDefaultValues> { };
            List<LibSearchDefaultValues> additionalFilters = new List<LibSearchDefaultValues> { };

            try {
                if (valNombre == null) {
                    valNombre = string.Empty;
                }
                defaultValues.Add(new LibSearchDefaultValues("Nombre", valNombre, false));
                additionalFilters.Add(new LibSearchDefaultValues("ConsecutivoCompania", LibConvert.ToStr(LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania")), false, typeof(int)));
                ConexionElementoDelCosto = null;
                if (LibFKRetrievalHelper.ChooseRecord<FkElementoDelCostoViewModel>("Elemento Del Costo",
                    ref xmlResult, defaultValues, additionalFilters, new clsElementoDelCostoNav(), "Nombre")) {
                    XElement itemResult = LibXml.ToXElement(xmlResult).Descendants("GpResult").FirstOrDefault();
                    ConexionElementoDelCosto = LibParserHelper.ParseToItem<FkElementoDelCostoViewModel>(itemResult);
                }
                else {
                    ConexionElementoDelCosto = null;
                }
            }
            catch (System.AccessViolationException) {
                throw;
            }
            catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }

        #endregion //Metodos Generados
        /// <summary>
        /// Puts the "Asignar" button first in the first group of the first tab, and only when the
        /// base ribbon has at least one tab.
        /// </summary>
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateAccionRibbonGroup());
            }
        }
        /// <summary>
        /// The button is bound to whatever AsignarEstructuraDeCostoCommand holds when the ribbon is
        /// built.
        /// </summary>
        private LibRibbonButtonData CreateAccionRibbonGroup() {
            LibRibbonButtonData acciones = new LibRibbonButtonData();
            acciones.Command = AsignarEstructuraDeCostoCommand;
            acciones.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/specializedUpdate.png", UriKind.Relative);
            acciones.Label = "Asignar";
            acciones.ToolTipDescription = "Asignar Estructura de Costo.";
            acciones.ToolTipTitle = "Ejecutar Acción";
            return acciones;
        }
        /// <summary>
        /// Always enabled; validity is checked inside the execute method instead of disabling the
        /// button.
        /// </summary>
        bool CanExecuteAsignarEstructuraDeCostoCommand() {
            return true;
        }
        /// <summary>
        /// Runs the assignment. If validation fails, the accumulated Error text is shown and
        /// nothing is saved. Otherwise it passes the company consecutive, both consecutives, the
        /// cost type and the account code to ICuentaPdn.AsignarEstructuraDeCosto. A false result
        /// does nothing and shows no message.
        /// </summary>
        void ExecuteAsignarEstructuraDeCostoCommand() {
            try {
                if (!this.IsValid) {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(Error), ModuleName);
                    return;
                }

                if ((new clsCuentaNav() as ICuentaPdn).AsignarEstructuraDeCosto(LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"), ConsecutivoCriterioDeDistribucion, ConsecutivoElementoDelCosto, this.TipoCosto, CodigoCuenta)) {
                    LibMessages.MessageBox.Information(this, "Proceso realizado con éxito", "Información");
                    // On success, commands are rebuilt and the lookups cleared, so every field
                    // returns to its empty state.
                    InitializeCommands();
                    InitializeLookAndFeel();
                    // Resetting to DIRECTO makes both EsVisible getters hide and blank their
                    // fields the next time they are read.
                    this.TipoCosto = eTipoCosto.DIRECTO;
                    RaisePropertyChanged(TipoCostoPropertyName);
                    RaisePropertyChanged(CodigoCuentaPropertyName);
                }
            }
            catch (System.AccessViolationException) {
                throw;
            }
            catch (CyretraException galEx) {
                // Business and general errors are shown without the module name, unlike the lookup
                // commands.
                LibMessages.RaiseError.ShowError(galEx);
            }
            catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// The element is required only while it is visible; reading EsVisibleElementoDelCosto
        /// first may blank the field, and a hidden field always passes.
        /// </summary>
        private ValidationResult ElementoDelCostoValidating() {
            ValidationResult validationResult = ValidationResult.Success;

            if (EsVisibleElementoDelCosto && LibString.IsNullOrEmpty(_ElementoDelCosto, true)) {
                validationResult = new ValidationResult("El campo Elemento del Costo es requerido.");
            }

            return validationResult;
        }

        /// <summary>
        /// Checks the consecutive rather than the code text, so a code typed without picking a
        /// record (consecutive still 0) fails while the cost type is INDIRECTO or ELEMENTOCOSTO.
        /// </summary>
        private ValidationResult CriterioDeDistribucionValidating() {
            ValidationResult validationResult = ValidationResult.Success;

            if (EsVisibleCriterioDeDistribucion && _ConsecutivoCriterioDeDistribucion==0) {
                if (_TipoCuentaParaCosto == eTipoCosto.INDIRECTO || _TipoCuentaParaCosto == eTipoCosto.ELEMENTOCOSTO) {
                    validationResult = new ValidationResult("El campo Criterio de Distribución es requerido.");
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Rules by account type. GrupoDeCuenta accepts only DIRECTO or INDIRECTO, so GrupoDeCuenta
        /// with ELEMENTOCOSTO fails. Cumulativa and SubGrupoDeCuenta reject INDIRECTO, so
        /// SubGrupoDeCuenta with INDIRECTO fails. The message appends the enum name of the cost
        /// type.
        /// </summary>
        private ValidationResult TipoCostoValidating() {
            ValidationResult validationResult = ValidationResult.Success;

            if (eTipoCuenta.GrupoDeCuenta == _TipoCuenta && (_TipoCuentaParaCosto != eTipoCosto.INDIRECTO && _TipoCuentaParaCosto != eTipoCosto.DIRECTO)) {
                validationResult = new ValidationResult("Tipo de Cuenta Invalido para el Tipo de Costo " + _TipoCuentaParaCosto);
            }
            if (_TipoCuenta == eTipoCuenta.Cumulativa || _TipoCuenta == eTipoCuenta.SubGrupoDeCuenta) {
                if (_TipoCuentaParaCosto == eTipoCosto.INDIRECTO) {
                    validationResult = new ValidationResult("Tipo de Cuenta Invalido para el Tipo de Costo " + _TipoCuentaParaCosto);
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Only GrupoDeCuenta, Cumulativa or SubGrupoDeCuenta accounts pass; any other type copied
        /// from the chosen account is rejected.
        /// </summary>
        private ValidationResult TipoCuentaValidating() {
            ValidationResult validationResult = ValidationResult.Success;

            if (eTipoCuenta.GrupoDeCuenta != _TipoCuenta && eTipoCuenta.Cumulativa != _TipoCuenta && eTipoCuenta.SubGrupoDeCuenta != _TipoCuenta) {
                validationResult = new ValidationResult("La Cuenta seleccionada no puede ser escogida, ya que no es válida para este proceso.");
            }

            return validationResult;
        }

        #region instance singleton
        static AsignarEstructuraDeCostoViewModel _Instance = new AsignarEstructuraDeCostoViewModel();
        #endregion //instance singleton


    } //End of class AsignarEstructuraDeCostoViewModel

} //End of namespace Cyretra.Contab.Uil.WinCont.ViewModel
