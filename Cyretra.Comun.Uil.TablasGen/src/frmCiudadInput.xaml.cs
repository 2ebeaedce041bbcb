/*
 * Hosts the Ciudad edit control gucCiudad in an input window and stores the record it edits
 * through an ILibView model. The constructor copies the action and extended action into the
 * control and labels or hides the store button. The caller must then call
 * InitLookAndFeelAndSetValues before any store, because it sets insModel and insCiudad and
 * initialises the control with entry 0. StoreRecord copies the control's fields into that entry
 * and inserts, updates or deletes it.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Ccl.TablasGen;
using System.Windows;
using System.Windows.Input;

namespace Cyretra.Comun.Uil.TablasGen {

    public partial class frmCiudadInput : LibFrmInputBase {

        /// <summary>
        /// Only index 0 is used; for a non-insert action with a null argument, a new one-element
        /// list replaces it.
        /// </summary>
        private IList<Ciudad> insCiudad;
        private ILibView insModel;

        #region Constructores y Destructores
        public frmCiudadInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction): base(initRecordUserName, initAction, initExtendedAction) {
            InitializeComponent();
            try {
                gucCiudad.Action = initAction;
                gucCiudad.ExtendedAction = initExtendedAction;
                // Viewing or deleting turns the control's lookups off, since those fields are not
                // meant to be changed then.
                gucCiudad.CancelValidations = (initAction == eAccionSR.ReadingForShow || initAction == eAccionSR.Delete);
                // The underscore prefix marks an access key in WPF; a non-empty extended action
                // name replaces the action's standard text.
                if (ExtendedAction.Length > 0) {
                    btnStore.Content = string.Format("_{0}", ExtendedAction);
                } else {
                    btnStore.Content = string.Format("_{0}", LibEAccionSR.ToString(Action));
                }
                if (Action == eAccionSR.ReadingForShow) {
                    btnStore.IsEnabled = false;
                    btnStore.Visibility = Visibility.Collapsed;
                }
                InitializeEvents();
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, Title);
            } catch(Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        #endregion
        protected override void OnLoaded() {
            try {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            } catch(CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, Title);
            } catch(Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// When the owner is a search window, its list is refreshed as this form closes.
        /// </summary>
        protected override void ResyncListOnClosing() {
            if (Owner != null && Owner is LibFrmSearch) {
                ((LibFrmSearch)Owner).ResyncList();
            }
        }

        #region Métodos Generados.

        protected override void ClearAllControls() {
            gucCiudad.ClearControl();
        }
        protected override void DisableAllFields() {
            gucCiudad.DisableControl();
        }

        public bool InitLookAndFeelAndSetValues(IList<Ciudad> refCiudad, ILibView refModel ) { 
			bool result = true;
            insModel = refModel;
            // Insert indexes refCiudad[0] directly, so that list must be non-null and non-empty;
            // Clear resets the entry in place before the control shows it.
            if (Action == eAccionSR.Insert) {
                insCiudad = refCiudad;
                insModel.Clear(insCiudad[0]);
            } else if (refCiudad == null) {
                insCiudad = new List<Ciudad>(); 
                insCiudad.Add(new Ciudad());
            } else {
                insCiudad = refCiudad;
            }
            gucCiudad.InitializeControl(insCiudad[0], insModel, Action,ExtendedAction);

            SetLookAndFeelForCurrentRecord();
			return result;
        }

        private void SetLookAndFeelForCurrentRecord() {
            if (Action == eAccionSR.Insert) {
            }
        }
        #endregion Métodos Generados.

        #region Metodos Heredados
        protected override void SetCancelValidations(bool valValue) {
            base.SetCancelValidations(valValue);
            // Keeps the control's lookups switched the same way as the form's own validation flag.
            gucCiudad.CancelValidations = valValue;
        }
        #endregion

        #region Actualizar
        protected override bool StoreRecord(bool valStoreAndExit) {
            string error;
            bool result = false;
            switch (Action) {
                #region Insertar
                case eAccionSR.Insert :
                    // The form is read into the control's entity first, and slot 0 is then pointed
                    // at that instance, so the model receives the typed values.
                    gucCiudad.SetNavigatorValuesFromForm();
                    insCiudad[0] = gucCiudad.CurrentInstance;
                    result = insModel.InsertRecord(insCiudad[0], out error);
                    if (result) {
                        // On success the entity is cleared and redrawn, so the window stays ready
                        // for another insert instead of closing.
                        gucCiudad.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    } else {
                        LibNotifier.ValidationError(this, error, insModel.MessageName);
                    }
                    break;
                #endregion Insertar
                #region Actualizar
                case eAccionSR.Update:
                    gucCiudad.SetNavigatorValuesFromForm();
                    insCiudad[0] = gucCiudad.CurrentInstance;
                    // Example: with valStoreAndExit true, success sets Action to Close and closes
                    // the window; with false, focus goes back to the first field whether or not
                    // the update succeeded.
                    result = insModel.UpdateRecord(insCiudad[0], eAccionSR.Update, out error);
                    if (result) {
                        if (valStoreAndExit ) {
                            Action = eAccionSR.Close;
                            Close();
                        }
                    } else {
                        LibNotifier.ValidationError(this, error, insModel.MessageName);
                    }
                    if (!valStoreAndExit) {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }
                    break;
                #endregion Actualizar
                case eAccionSR.Delete:
                    gucCiudad.SetNavigatorValuesFromForm();
                    insCiudad[0] = gucCiudad.CurrentInstance; 
                    // Declining the confirmation still closes the window, and the delete case
                    // never sets result to true.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", Title)) {
                         insModel.DeleteRecord (insCiudad[0]);
                    }
                    Close(); 
                    break;
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            } //switch (Action)
            // True only after an insert or update that the model reported as successful.
            return result;
        } //StoreRecord
        #endregion Actualizar
    }
}
