/*
 * Binds a bank (Banco) record to a WPF form: the code and name go into text boxes and the status
 * into a combo. InitializeControl must run first, because it sets CurrentInstance, CurrentModel
 * and Action, which every other method reads. It loads the instance into the controls, clearing it
 * first on insert, and then locks fields according to the action. SetNavigatorValuesFromForm
 * writes the edits back to the instance. The Validating handlers check code and name through
 * clsBancoIpl and flag failures by setting e.Cancel. ConfiguraSegunPais shows the code only for
 * the Ecuador product; otherwise it hides the code and generates one on insert.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.TablasGen.Input {
    internal partial class GSBanco : UserControl {
        /// <summary>
        /// When true, each Validating handler returns at once, without checking or notifying.
        /// </summary>
        internal bool CancelValidations { get; set; }
        internal eAccionSR Action { get; set; }
        internal string ExtendedAction { get; set; }
        internal string Title { get; private set; }
        internal Banco CurrentInstance { get; set; }
        internal ILibView CurrentModel { get; set; }

        public GSBanco() {
            InitializeComponent();
            InitializeEvents();
            // The combo is filled here, in the constructor, so that SelectItem in
            // SetFormValuesFromNavigator can find the record's status among the items.
            cmbStatus.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eStatusBanco)));
        }

        /// <summary>
        /// Returns the user-facing names of the required fields as one comma-separated string.
        /// </summary>
        private string RequiredFields() {
            return "Código, Nombre";
        }

        internal void ClearControl() {
            LibApiAwp.ClearInputControls(this.gwMain.Children);
        }

        internal void DisableControl() {
            LibApiAwp.DisableInputControls(this.gwMain.Children);
        }

        internal bool InitializeControl(Object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
            bool result = true;
            // The cast throws if initInstance is not a Banco. initModel must be non-null because
            // MessageName is read from it right away.
            CurrentInstance = (Banco)initInstance;
            CurrentModel = initModel;
            this.Title = initModel.MessageName;
            this.Action = initAction;
            this.ExtendedAction = initExtendedAction;
            // For Consultar and Anular, every input is disabled before any values are loaded.
            LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, (int)this.Action, eAccionSR.Consultar, eAccionSR.Anular);
            // Insert passes true, so the model clears the instance and the form starts from a
            // blank record. Other actions show the stored values.
            if (this.Action == eAccionSR.Insertar) {
                SetFormValuesFromNavigator(true);
            } else {
                SetFormValuesFromNavigator(false);
            }
            // Runs after loading so that its per-action locks and hidden status controls apply to
            // the filled form.
            SetLookAndFeelForCurrentRecord();

            return result;
        }

        private void SetLookAndFeelForCurrentRecord() {
            // Modificar and Eliminar lock the code. The name stays editable only under Modificar.
            // The status combo and its label are hidden for every action, leaving lneStatus as the
            // only visible status.
            if (this.Action == eAccionSR.Modificar || this.Action == eAccionSR.Eliminar) {
                this.txtCodigo.IsEnabled = false;
                this.txtNombre.IsEnabled = this.Action != eAccionSR.Eliminar;
            }
            this.cmbStatus.Visibility = System.Windows.Visibility.Hidden;
            this.lblStatus.Visibility = System.Windows.Visibility.Hidden;
        }

        internal void SetNavigatorValuesFromForm() {
            CurrentInstance.Codigo = this.txtCodigo.Text;
            CurrentInstance.Nombre = this.txtNombre.Text;
            // The status comes from the combo's selected item as an int, cast to eStatusBanco.
            CurrentInstance.StatusAsEnum = (eStatusBanco)this.cmbStatus.SelectedItemToInt(); ;
        }

        internal void SetFormValuesFromNavigator(bool valClearRecord) {
            if (valClearRecord) {
                CurrentModel.Clear(CurrentInstance);
            }
            // Controls are cleared before assignment, so fields not set below do not keep values
            // from a previous record.
            ClearControl();
            this.txtCodigo.Text = CurrentInstance.Codigo;
            this.txtNombre.Text = CurrentInstance.Nombre;
            this.cmbStatus.SelectItem(CurrentInstance.StatusAsEnum);
            this.lneStatus.Content = CurrentInstance.StatusAsString;
            RealizaLosCalculos();
            // Runs last, so that on an insert outside Ecuador the generated code replaces the
            // empty Codigo just written.
            ConfiguraSegunPais();
        }

        #region Eventos

        private void InitializeEvents() {
            txtCodigo.Validating += new System.ComponentModel.CancelEventHandler(txtCodigo_Validating);
            txtCodigo.GotFocus += new RoutedEventHandler(txtCodigo_GotFocus);
            txtNombre.Validating += new System.ComponentModel.CancelEventHandler(txtNombre_Validating);
            cmbStatus.Validating += new System.ComponentModel.CancelEventHandler(cmbStatus_Validating);
        }

        private void txtCodigo_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if (CancelValidations) {
                    return;
                }
                var insBanco = new clsBancoIpl();
                // On failure, the message from insBanco.Information is shown under the model's
                // name and e.Cancel is set.
                if (!insBanco.IsValidCodigo(Action, txtCodigo.Text, true)) { LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), insBanco.Information.ToString(), CurrentModel.MessageName); e.Cancel = true; }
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

        private void txtNombre_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if (CancelValidations) {
                    return;
                }
                var insBanco = new clsBancoIpl();
                if (!insBanco.IsValidNombre(Action, txtNombre.Text, true)) { LibNotifier.ValidationError(LibApiAwp.GetWindow(sender), insBanco.Information.ToString(), CurrentModel.MessageName); e.Cancel = true; }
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

        private void cmbStatus_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if (CancelValidations) {
                    return;
                }
                // Checks that the text typed in the combo matches one of its items.
                this.cmbStatus.ValidateTextInCombo();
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

        private void txtCodigo_GotFocus(object sender, RoutedEventArgs e) {
            try {
                // On insert, each time the code box gains focus its text is replaced with the
                // model's next sequential "Codigo", overwriting anything typed.
                if (this.Action == eAccionSR.Insertar) {
                    this.txtCodigo.Text = LibConvert.ToStr(this.CurrentModel.NextSequential("Codigo"));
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
        #endregion //Eventos

        private void RealizaLosCalculos() {
            if (Action == eAccionSR.Consultar || Action == eAccionSR.Anular) {
            }
        }

        private void ConfiguraSegunPais() {
            // Casting CurrentModel to clsBancoIpl throws if the model is any other ILibView. The
            // new instance reuses the model's AppMemoryInfo and Mfc.
            clsBancoIpl insBancoIpl = new clsBancoIpl(((clsBancoIpl)CurrentModel).AppMemoryInfo, ((clsBancoIpl)CurrentModel).Mfc);
            // The product test uses the program initials and the country taken from the
            // installation settings.
            if (LibProduct.IsEcuadorProduct(LibDefGen.ProgramInfo.ProgramInitials, LibInstallCountry.CountryAccordingSettings(LibDefGen.ProgramInfo.Country))) {
                lblCodigo.Visibility = System.Windows.Visibility.Visible;
                txtCodigo.Visibility = System.Windows.Visibility.Visible;
            } else {
                lblCodigo.Visibility = System.Windows.Visibility.Collapsed;
                txtCodigo.Visibility = System.Windows.Visibility.Collapsed;
                // The hidden code is generated only on insert; other actions keep the loaded code.
                if (Action == eAccionSR.Insertar) {
                    txtCodigo.Text = insBancoIpl.GenerarProximoCodigo();
                }
            }
        }

    }//fin de clase GSBanco
}//fin de namespace Cyretra.Comun.Uil.TablasGen.Input
