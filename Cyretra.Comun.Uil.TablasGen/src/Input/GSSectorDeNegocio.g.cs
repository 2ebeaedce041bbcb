#pragma warning disable 1591

namespace Cyretra.Comun.Uil.TablasGen.Input {
    
    
    /// <summary>
    /// GSSectorDeNegocio
    /// </summary>
    internal partial class GSSectorDeNegocio : System.Windows.Controls.UserControl {
        
        private bool _CancelValidations;
        
        internal LibCyretra.Aos.Base.eAccionSR _Action;
        
        internal string _ExtendedAction;
        
        internal string _Title;
        
        private Cyretra.Comun.Ccl.TablasGen.SectorDeNegocio _CurrentInstance;
        
        private LibCyretra.Aos.Base.ILibView _CurrentModel;
        
        /// <summary>
        /// CancelValidations
        /// </summary>
        internal bool CancelValidations {
            get {
                return this._CancelValidations;
            }
            set {
                this._CancelValidations = value;
            }
        }
        
        /// <summary>
        /// Action
        /// </summary>
        internal LibCyretra.Aos.Base.eAccionSR Action {
            get {
                return this._Action;
            }
            set {
                this._Action = value;
            }
        }
        
        /// <summary>
        /// ExtendedAction
        /// </summary>
        internal string ExtendedAction {
            get {
                return this._ExtendedAction;
            }
            set {
                this._ExtendedAction = value;
            }
        }
        
        /// <summary>
        /// Title
        /// </summary>
        internal string Title {
            get {
                return this._Title;
            }
            private set {
                this._Title = value;
            }
        }
        
        /// <summary>
        /// CurrentInstance
        /// </summary>
        internal Cyretra.Comun.Ccl.TablasGen.SectorDeNegocio CurrentInstance {
            get {
                return this._CurrentInstance;
            }
            set {
                this._CurrentInstance = value;
            }
        }
        
        /// <summary>
        /// CurrentModel
        /// </summary>
        internal LibCyretra.Aos.Base.ILibView CurrentModel {
            get {
                return this._CurrentModel;
            }
            set {
                this._CurrentModel = value;
            }
        }
        
        /// <summary>
        /// GSSectorDeNegocio
        /// </summary>
        public GSSectorDeNegocio() {
            this.InitializeComponent();
            this.InitializeEvents();
        }
        
        private string RequiredFields() {
            return "Sector de Negocio";
        }
        
        /// <summary>
        /// ClearControl
        /// </summary>
        internal void ClearControl() {
            LibCyretra.Aos.UI.Wpf.LibApiAwp.ClearInputControls(this.gwMain.Children);
        }
        
        /// <summary>
        /// DisableControl
        /// </summary>
        internal void DisableControl() {
            LibCyretra.Aos.UI.Wpf.LibApiAwp.DisableInputControls(this.gwMain.Children);
        }
        
        /// <summary>
        /// InitializeControl
        /// </summary>
        internal bool InitializeControl(object initInstance, LibCyretra.Aos.Base.ILibView initModel, LibCyretra.Aos.Base.eAccionSR initAction, string initExtendedAction) {
            bool result = true;
            this._CurrentInstance = ((Cyretra.Comun.Ccl.TablasGen.SectorDeNegocio)(initInstance));
            this._CurrentModel = initModel;
            this.Title = initModel.MessageName;
            this.Action = initAction;
            this.ExtendedAction = initExtendedAction;
            LibCyretra.Aos.UI.Wpf.LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, ((int)(this._Action)), new int[] {
                    6,
                    11});
            if ((this.Action == LibCyretra.Aos.Base.eAccionSR.Insertar)) {
                this.SetFormValuesFromNavigator(true);
            }
            else {
                this.SetFormValuesFromNavigator(false);
            }
            LibCyretra.Aos.UI.Wpf.LibApiAwp.EnableControl(this.txtDescripcion, ((this.Action == LibCyretra.Aos.Base.eAccionSR.Insertar) 
                        || (this.Action == LibCyretra.Aos.Base.eAccionSR.Modificar)));
            this.SetLookAndFeelForCurrentRecord();
            return result;
        }
        
        private void SetLookAndFeelForCurrentRecord() {
            if ((this.Action != LibCyretra.Aos.Base.eAccionSR.Insertar)) {
            }
        }
        
        /// <summary>
        /// SetNavigatorValuesFromForm
        /// </summary>
        internal void SetNavigatorValuesFromForm() {
            this._CurrentInstance.Descripcion = this.txtDescripcion.Text;
        }
        
        /// <summary>
        /// SetFormValuesFromNavigator
        /// </summary>
        internal void SetFormValuesFromNavigator(bool valClearRecord) {
            if (valClearRecord) {
                this._CurrentModel.Clear(this._CurrentInstance);
            }
            this.ClearControl();
            this.txtDescripcion.Text = this._CurrentInstance.Descripcion;
            this.RealizaLosCalculos();
        }
        
        private void InitializeEvents() {
            this.txtDescripcion.Validating += new System.ComponentModel.CancelEventHandler(this.txtDescripcion_Validating);
        }
        
        private void txtDescripcion_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if (this.CancelValidations) {
                    return;
                }
                clsSectorDeNegocioIpl SectorDeNegocioInstance = new clsSectorDeNegocioIpl();
                if ((SectorDeNegocioInstance.IsValidDescripcion(this.Action, this.txtDescripcion.Text, true) == false)) {
                    LibCyretra.Aos.UI.Wpf.LibNotifier.ValidationError(LibCyretra.Aos.UI.Wpf.LibApiAwp.GetWindow(sender), SectorDeNegocioInstance.Information.ToString(), this._CurrentModel.MessageName);
                    e.Cancel = true;
                }
            }
            catch (LibCyretra.Aos.Catching.CyretraException LibException) {
                LibCyretra.Aos.UI.Wpf.LibExceptionDisplay.Show(LibException, this.Title);
            }
            catch (System.Exception exception){
                if ((exception is System.AccessViolationException)) {
                    throw;
                }
                LibCyretra.Aos.UI.Wpf.LibExceptionDisplay.Show(exception);
            }
        }
        
        private void RealizaLosCalculos() {
            if (!((this.Action == LibCyretra.Aos.Base.eAccionSR.Consultar) 
                        || (this.Action == LibCyretra.Aos.Base.eAccionSR.Eliminar))) {
            }
        }
    }
}

#pragma warning restore 1591
