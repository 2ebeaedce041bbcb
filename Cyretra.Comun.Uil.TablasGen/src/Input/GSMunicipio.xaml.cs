/*
 * A WPF user control that shows one Municipio record in four text boxes and copies values between
 * the boxes and the record. The host calls InitializeControl first to set the record, model and
 * action. SetFormValuesFromNavigator fills the boxes from CurrentInstance, and
 * SetNavigatorValuesFromForm copies them back, so the host calls the latter before saving. The
 * code box can be edited only when inserting, and unless CancelValidations is set, clsMunicipioIpl
 * checks it during validation.
 */
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Wpf;
using System.Windows.Controls;
using System.ComponentModel;
using System;
namespace Cyretra.Comun.Uil.TablasGen.Input {
    /// <summary>
    /// Interaction logic for GSMunicipio.xaml
    /// </summary>
    internal partial class GSMunicipio : UserControl {
        internal bool CancelValidations { get; set; }
        internal eAccionSR Action { get; set; }
        internal string ExtendedAction { get; set; }
        /// <summary>
        /// Set from the model's MessageName in InitializeControl; used as the caption when
        /// exceptions are shown.
        /// </summary>
        internal string Title { get; private set; }
        internal Municipio CurrentInstance { get; set; }
        internal ILibView CurrentModel { get; set; }
        public GSMunicipio(){
            InitializeComponent();
            InitializeEvents();
        }
        /// <summary>
        /// Lists the required fields as one string, which here is just the code field.
        /// </summary>
        private string RequiredFields(){
            string result = "Código";
            return result;
        }
        internal void ClearControl() {
            this.gwMain.Children.ClearInputControls();
        }
        internal void DisableControl() {
            this.gwMain.Children.DisableInputControls();
        }
        internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction){
            bool result = true;
            // Throws InvalidCastException if the instance is not a Municipio.
            this.CurrentInstance = (Municipio)initInstance;
            this.CurrentModel = initModel;
            // initModel must not be null, because its MessageName is read here.
            this.Title = initModel.MessageName;
            this.Action = initAction;
            this.ExtendedAction = initExtendedAction;
            // All input fields are disabled for display and delete.
            this.gwMain.Children.DisableAllFieldsIfActionIn((int)this.Action, (int)eAccionSR.Despliegue, (int)eAccionSR.Eliminar);
            // Inserting clears the record through the model before showing it; the other actions
            // show the stored values.
            if (this.Action == eAccionSR.Insertar) {
                SetFormValuesFromNavigator(true);
            } else {
                SetFormValuesFromNavigator(false);
            }
            // The code can be typed only on insert, so an existing record's code cannot change.
            LibApiAwp.EnableControl(this.txtCodigo, this.Action == eAccionSR.Insertar);
            SetLookAndFeelForCurrentRecord();
            return result;
        }
        private void SetLookAndFeelForCurrentRecord(){
            switch(this.Action){
            }
        }
        internal void SetNavigatorValuesFromForm() {
            this.CurrentInstance.Codigo = this.txtCodigo.Text;
            this.CurrentInstance.NombreMunicipio = this.txtNombreMunicipio.Text;
            this.CurrentInstance.NombreRpx = this.txtNombreRpx.Text;
            this.CurrentInstance.NombreTxt = this.txtNombreTxt.Text;
        }
        internal void SetFormValuesFromNavigator(bool valClearRecord) {
            if (valClearRecord) {
                this.CurrentModel.Clear(this.CurrentInstance);
            }
            // The boxes are emptied first so no field keeps text from an earlier record.
            this.ClearControl();
            this.txtCodigo.Text = this.CurrentInstance.Codigo;
            this.txtNombreMunicipio.Text = this.CurrentInstance.NombreMunicipio;
            this.txtNombreRpx.Text = this.CurrentInstance.NombreRpx;
            this.txtNombreTxt.Text = this.CurrentInstance.NombreTxt;
            RealizaLosCalculos();
        }
        private void InitializeEvents() {
            this.txtCodigo.Validating += this.txtCodigo_Validating;
        }
        private void txtCodigo_Validating(object sender, CancelEventArgs e) {
            clsMunicipioIpl validator;
            try {
                if (!this.CancelValidations) {
                    validator = new clsMunicipioIpl();
                    // Action is passed in, so the code check can differ between insert and update.
                    // Setting e.Cancel keeps the bad value from being accepted.
                    if (!validator.IsValidCodigo(this.Action, this.txtCodigo.Text, true)) {
                        LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), validator.Information.ToString(), this.CurrentModel.MessageName);
                        e.Cancel = true;
                    }
                }
            } catch (LibCyretra.Aos.Catching.CyretraException IException) {
                LibExceptionDisplay.Show(IException, Title);
            } catch (Exception exception) {
                // An access violation is rethrown. Other exceptions are shown to the user, and
                // validation does not cancel.
                if (exception is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exception);
            }
        }
        private void RealizaLosCalculos() {
            switch (Action) {
                case eAccionSR.Eliminar:
                case eAccionSR.Despliegue:
                    break;
                default:
                    break;
            }
        }
    } // partial class GSMunicipio
} // Cyretra.Comun.Uil.TablasGen.Input
