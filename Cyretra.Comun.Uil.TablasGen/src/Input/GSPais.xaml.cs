using System;
using System.ComponentModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
namespace Cyretra.Comun.Uil.TablasGen.Input{
    internal partial class GSPais : System.Windows.Controls.UserControl {
                /// <summary>
                /// When true, both Validating handlers return at once. The country window sets it
                /// for view and delete so read-only fields are never checked.
                /// </summary>
                bool _CancelValidations;
		/// <summary>
        /// Acción que se ejecuta actualmente en el UserControl
        /// </summary>		
		internal LibCyretra.Aos.Base.eAccionSR _Action;
		internal string _ExtendedAction;
                /// <summary>
        /// Título de la ventana donde está el control (Se usa a la hora de manejar los warning)
        /// </summary>
        internal string _Title;        
        private Cyretra.Comun.Ccl.TablasGen.Pais _CurrentInstance;
        private LibCyretra.Aos.Base.ILibView _CurrentModel;
        internal bool CancelValidations {
            get {
                return _CancelValidations;
            }
            set {
                _CancelValidations = value;
            }
                }
		        /// <summary>
        /// Acción que se ejecuta actualmente en el UserControl
        /// </summary>
		internal LibCyretra.Aos.Base.eAccionSR Action {
            get {
                return _Action;
            }
            set {
                _Action = value;
            }
        }        
		internal string ExtendedAction {
            get {
                return _ExtendedAction;
            }
            set {
                _ExtendedAction = value;
            }
        }
                /// <summary>
        /// Título de la ventana donde está el control (Se usa a la hora de manejar los warning)
        /// </summary>        
        internal string Title {
            get {
                return _Title;
            }
            private set {
                _Title = value;
            }
        }
                internal Cyretra.Comun.Ccl.TablasGen.Pais CurrentInstance {
            get {
                return _CurrentInstance;
            }
            set {
                _CurrentInstance = value;
            }
        }
        internal LibCyretra.Aos.Base.ILibView CurrentModel {
            get {
                return _CurrentModel;
            }
            set {
                _CurrentModel = value;
            }
        }
        /// <summary>
        /// Handlers are hooked after InitializeComponent because the text boxes exist only once the
        /// XAML has been loaded.
        /// </summary>
        public GSPais() {
            InitializeComponent();
            InitializeEvents();
        }
        /// <summary>
        /// Sirve para cargar cuales son los campos requeridos en esta pantalla
        /// </summary>
        private String RequiredFields() {
                    return "Código, Nombre";
                   }
        /// <summary>
        /// Limpia todos los controles del UserControl
        /// </summary>
        internal void ClearControl() {
		    LibCyretra.Aos.UI.Wpf.LibApiAwp.ClearInputControls(this.gwMain.Children);
        }
        /// <summary>
        /// Deshabilita los controles de entrada del UserControl
        /// </summary>
        internal void DisableControl() {
		    LibCyretra.Aos.UI.Wpf.LibApiAwp.DisableInputControls(this.gwMain.Children);
        }
        /// <summary>
        /// Inicializa el control de entrada
        /// </summary>
        /// <param name="initInstance">Instancia a desplegar</param>
        /// <param name="initModel">El BrowserModel de la aplicación</param>
        /// <param name="initAction">Acción a ejecutar. Puede ser eAccionSR.Consultar, eAccionSR.Insertar, eAccionSR.Modificar, eAccionSR.Eliminar O eAccionSR.Imprimir </param>
        /// <param name="initExtendedAction">Acción extendida contiene un valor por omisión y es usado normalmente en acciones que no son estándar, como por ejemplo cambiar estatus</param>
        /// <returns>Retorna si pudo cargar o no el control</returns>
        internal bool InitializeControl(Object initInstance, LibCyretra.Aos.Base.ILibView initModel, LibCyretra.Aos.Base.eAccionSR initAction, string initExtendedAction) {
            Boolean result = true;
            // The instance must be a Pais or the cast throws. A null passes the cast, but the
            // fields read below need a real instance.
            _CurrentInstance = (Cyretra.Comun.Ccl.TablasGen.Pais)initInstance;
            _CurrentModel = initModel;
            // initModel must not be null. Its MessageName becomes the title for exception
            // messages.
            this.Title = initModel.MessageName;
            this.Action = initAction;
            this.ExtendedAction = initExtendedAction;
			// On view and delete every input is disabled before the values are filled in, so the
			// record is shown read-only.
			LibCyretra.Aos.UI.Wpf.LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, (int)_Action, new int[] { (int)LibCyretra.Aos.Base.eAccionSR.Consultar, (int)LibCyretra.Aos.Base.eAccionSR.Eliminar });
            // Only an insert clears the instance first. Every other action shows the record as it
            // was passed in.
            if (this.Action == LibCyretra.Aos.Base.eAccionSR.Insertar) {        
                this.SetFormValuesFromNavigator(true);
            } else {
                this.SetFormValuesFromNavigator(false);
            }            
            // The code is enabled only on insert. On edit the key cannot be retyped, and focus
            // starts at the name.
            LibCyretra.Aos.UI.Wpf.LibApiAwp.EnableControl(txtCodigo, Action == LibCyretra.Aos.Base.eAccionSR.Insertar); 
            this.SetLookAndFeelForCurrentRecord();
            return result;
        }
        private void SetLookAndFeelForCurrentRecord() {
            switch (this.Action) {
                default: break;
            }
        }        /// <summary>
        /// Actualiza el CurrentInstance de acuerdo a los valores del Form
        /// </summary>
        internal void SetNavigatorValuesFromForm() {
                    // The text boxes are not bound, so edits do not reach CurrentInstance until
                    // this copy runs. The window calls it before every insert, update and delete.
                    this.CurrentInstance.Codigo = txtCodigo.Text;
            this.CurrentInstance.Nombre = txtNombre.Text;
            // Every copy from the form writes fldOrigen from 0, replacing what the record held.
            this.CurrentInstance.fldOrigen = LibConvert.EnumToDbValue(0);
               }
        /// <summary>
        /// Actualiza los campos del Form en base a CurrentInstance
        /// </summary>
        internal void SetFormValuesFromNavigator(bool valClearRecord) {
            // Clear acts on the instance itself, which is the same object the window keeps as
            // insPais[0].
            if (valClearRecord) {
                this.CurrentModel.Clear(this.CurrentInstance);
            }
            ClearControl();
                    txtCodigo.Text = this.CurrentInstance.Codigo;
            txtNombre.Text = this.CurrentInstance.Nombre;
            RealizaLosCalculos();
                   }
        private void InitializeEvents() {
                    // Only code and name are checked on leaving the field.
                    txtCodigo.Validating += new System.ComponentModel.CancelEventHandler(txtCodigo_Validating);
            txtNombre.Validating += new System.ComponentModel.CancelEventHandler(txtNombre_Validating);
               }
        #region Handlers methods
        /// <summary>
        /// Cancelling the event keeps focus in the code box until IsValidCodigo accepts the text
        /// for the current Action.
        /// </summary>
        private void txtCodigo_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if (CancelValidations) {
                    return;
                }
                clsPaisIpl paisIpl = new clsPaisIpl();
                if (!paisIpl.IsValidCodigo(Action,txtCodigo.Text, true)) {
                    // The message is the validator's own Information text, titled with the model's
                    // MessageName.
                    LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), paisIpl.Information.ToString(), this._CurrentModel.MessageName);
                    e.Cancel = true;
                }
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc, this.Title);
            } catch (Exception exc) {
                // AccessViolationException is rethrown instead of shown, since process memory
                // cannot be relied on after it.
                if (exc is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }
        /// <summary>
        /// Focus stays in the name box until IsValidNombre accepts it, unless validations are
        /// cancelled.
        /// </summary>
        private void txtNombre_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if (CancelValidations) {
                    return;
                }
                clsPaisIpl paisIpl = new clsPaisIpl();
                if (!paisIpl.IsValidNombre(Action,txtNombre.Text, true)) {
                    LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), paisIpl.Information.ToString(), this._CurrentModel.MessageName);
                    e.Cancel = true;
                }
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc, this.Title);
            } catch (Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }
        #endregion //Handlers methods
        private void RealizaLosCalculos() {
                    if ((Action == LibCyretra.Aos.Base.eAccionSR.Modificar) || (Action == LibCyretra.Aos.Base.eAccionSR.Eliminar)) {
            }
               }
    }
}
