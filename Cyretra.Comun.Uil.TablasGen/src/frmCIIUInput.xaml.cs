/*
 * Hosts the CIIU edit control gucCIIU in an input window and carries out insert, update and delete
 * for the record it edits. The constructor passes the action to the control and sets up the store
 * button. The caller must then call InitLookAndFeelAndSetValues, which picks the record list and
 * model and initialises the control with the list's first entry. StoreRecord copies the control's
 * fields into that entry and sends it to the ILibView model, keeping slot 0 and the control's
 * CurrentInstance in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Ccl.TablasGen;
using System.Windows;
using System.Windows.Input;

namespace Cyretra.Comun.Uil.TablasGen {

    public partial class frmCIIUInput : LibFrmInputBase {

        /// <summary>
        /// Only element 0 is read or written. The list is the caller's own unless a new one is
        /// built for a null argument.
        /// </summary>
        private IList<CIIU> insCIIU;
        private ILibView insModel;
    
        #region Constructores y Destructores
        public frmCIIUInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction): base(initRecordUserName, initAction, initExtendedAction) {
            InitializeComponent();
            try {
                gucCIIU.Action = initAction;
                gucCIIU.ExtendedAction = initExtendedAction;
                // Lookups in the control are off when the record is only shown or is being
                // deleted, so opening such a record does not start them.
                gucCIIU.CancelValidations = (initAction == eAccionSR.ReadingForShow || initAction == eAccionSR.Delete);
                // In WPF the leading underscore makes the next letter the button's access key; an
                // extended action name takes precedence over the action's own text.
                if (ExtendedAction.Length > 0) {
                    btnStore.Content = string.Format("_{0}", ExtendedAction);
                } else {
                    btnStore.Content = string.Format("_{0}", LibEAccionSR.ToString(Action));
                }
                // Viewing has nothing to store, so the button is both disabled and collapsed.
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

        protected override void ResyncListOnClosing() {
            // Lets an owning search window reload its list when this form closes; any other owner
            // is left alone.
            if (Owner != null && Owner is LibFrmSearch) {
                ((LibFrmSearch)Owner).ResyncList();
            }
        }

        #region Métodos Generados.

        protected override void ClearAllControls() {
            gucCIIU.ClearControl();
        }
        protected override void DisableAllFields() {
            gucCIIU.DisableControl();
        }

        public bool InitLookAndFeelAndSetValues(IList<CIIU> refCIIU, ILibView refModel ) { 
			bool result = true;
            insModel = refModel;
            // Insert needs refCIIU with at least one entry, and Clear resets that entry in place.
            // For other actions, a null list is replaced by a one-element list holding a new CIIU,
            // so insCIIU[0] exists below.
            if (Action == eAccionSR.Insert) {
                insCIIU = refCIIU;
                insModel.Clear(insCIIU[0]);
            } else if (refCIIU == null) {
                insCIIU = new List<CIIU>();  
                insCIIU.Add(new CIIU());
            } else {
                insCIIU = refCIIU;
            }
            gucCIIU.InitializeControl(insCIIU[0], insModel, Action,ExtendedAction);

            SetLookAndFeelForCurrentRecord();
			return result;
        }

        private void SetLookAndFeelForCurrentRecord() {
            // A new record has no last-modified data yet, so the line and its label are hidden;
            // otherwise they show the operator name and modification date of entry 0.
            if (Action == eAccionSR.Insert) {
                lneLastModified.Visibility = Visibility.Collapsed;
                lblTitleLastModified.Visibility = Visibility.Collapsed;
            } else {
                lneLastModified.SetContent(insCIIU[0].NombreOperador, insCIIU[0].FechaUltimaModificacion);
            }
        }
        #endregion Métodos Generados.

        #region Metodos Heredados
        protected override void SetCancelValidations(bool valValue) {
            base.SetCancelValidations(valValue);
            // Forwards the flag so the control's field lookups follow the form's own setting.
            gucCIIU.CancelValidations = valValue;
        }
        #endregion

        #region Actualizar
        protected override bool StoreRecord(bool valStoreAndExit) {
            string error;
            bool result = false;
            switch (Action) {
                #region Insertar
                case eAccionSR.Insert :
                    // Reading the form first puts the typed values into the control's entity; slot
                    // 0 is then pointed at that instance before the model gets it.
                    gucCIIU.SetNavigatorValuesFromForm();
                    insCIIU[0] = gucCIIU.CurrentInstance;
                    result = insModel.InsertRecord(insCIIU[0], out error);
                    if (result) {
                        // After a successful insert the entity is cleared and the form redrawn, so
                        // the window stays open for the next record.
                        gucCIIU.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    } else {
                        LibNotifier.ValidationError(this, error, insModel.MessageName);
                    }
                    break;
                #endregion Insertar
                #region Actualizar
                case eAccionSR.Update:
                    gucCIIU.SetNavigatorValuesFromForm();
                    insCIIU[0] = gucCIIU.CurrentInstance;
                    // With valStoreAndExit true, success sets Action to Close and closes the
                    // window. With false, the window stays open and focus returns to the first
                    // field, even after an error.
                    result = insModel.UpdateRecord(insCIIU[0], eAccionSR.Update, out error);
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
                    gucCIIU.SetNavigatorValuesFromForm();
                    insCIIU[0] = gucCIIU.CurrentInstance; 
                    // The window closes whether or not deletion is confirmed, and result stays
                    // false in this case.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", Title)) {
                         insModel.DeleteRecord (insCIIU[0]);
                    }
                    Close(); 
                    break;
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            } //switch (Action)
            // True only after a successful insert or update.
            return result;
        } //StoreRecord
        #endregion Actualizar
    }
}
