/*
 * A WPF input window for one Moneda record that hands field display and editing to the gucMoneda
 * control and saving to an ILibView model. The constructor sets the store button's label,
 * visibility and validation mode from the action. InitLookAndFeelAndSetValues must be called
 * before StoreRecord, because it sets insModel and insMoneda, which StoreRecord reads. StoreRecord
 * copies the form into gucMoneda.CurrentInstance, writes that back to slot 0 of the list, and then
 * inserts, updates or deletes through the model according to the action.
 */
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Wpf;
using System.Windows;
using System.Windows.Input;
using System;
using System.Collections.Generic;
namespace Cyretra.Comun.Uil.TablasGen {
    /// <summary>
    /// Interaction logic for frmMonedaInput.xaml
    /// </summary>
    public partial class frmMonedaInput : LibFrmInputBase {
        /// <summary>
        /// Only element 0 of this list is ever read or written. During a store it is replaced by
        /// the control's current instance.
        /// </summary>
        private IList<Moneda> insMoneda = null ;
        /// <summary>
        /// Stays null until InitLookAndFeelAndSetValues runs.
        /// </summary>
        private ILibView insModel = null;
        public frmMonedaInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction) : base(initRecordUserName, initAction, initExtendedAction) {
            InitializeComponent();
            try {
                gucMoneda.Action = initAction;
                gucMoneda.ExtendedAction = initExtendedAction;
                // Display and delete only show an existing record, so validation is turned off for
                // them.
                gucMoneda.CancelValidations = ((initAction == eAccionSR.Despliegue) || (initAction == eAccionSR.Eliminar));
                // A non-empty extended action labels the button; otherwise the action's text is
                // used. The leading underscore makes the first letter a WPF access key.
                if (this.ExtendedAction.Length > 0){
                    btnStore.Content = string.Format("_{0}",this.ExtendedAction);
                } else {
                    btnStore.Content = string.Format("_{0}",LibEAccionSR.ToString(this.Action));
                }
                if (this.Action == eAccionSR.Despliegue){
                    btnStore.IsEnabled = false;
                    // Nothing can be stored in display mode, so the button is disabled and hidden.
                    // Hidden still keeps its layout space.
                    btnStore.Visibility = Visibility.Hidden;
                }
                InitializeEvents();
            } catch (LibCyretra.Aos.Catching.CyretraException  IException) {
                LibExceptionDisplay.Show(IException, this, Title);
            } catch (Exception exception) {
                // An access violation is rethrown. Every other exception is only shown to the
                // user.
                if (exception is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exception);
            }
        }

        protected override void OnLoaded() {
            try {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            } catch (LibCyretra.Aos.Catching.CyretraException  IException) {
                LibExceptionDisplay.Show(IException, this, Title);
            } catch (Exception exception) {
                if (exception is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(exception);
            }
        }

        protected override void ResyncListOnClosing(){
            // When the window was opened from a search window, that window's list is refreshed so
            // it reflects any change.
            if ((this.Owner != null ) && (this.Owner as LibCyretra.Aos.Uil.LibFrmSearch != null)){
                ((LibCyretra.Aos.Uil.LibFrmSearch)this.Owner).ResyncList();
            }
        }

        protected override void ClearAllControls() {
            gucMoneda.ClearControl() ;
        }
        protected override void DisableAllFields() {
            gucMoneda.DisableControl() ;
        }
        public bool InitLookAndFeelAndSetValues(IList<Moneda> refMoneda, ILibView refModel) {
            bool result = true;
            this.insModel = refModel;
            // In insert mode the given list's first record is cleared through the model, so
            // refMoneda must be non-null and non-empty. In other modes a null list is replaced by
            // one new Moneda.
            if(this.Action == eAccionSR.Insertar){
                this.insMoneda = refMoneda;
                this.insModel.Clear(this.insMoneda[0]);
            } else if (refMoneda == null){
                this.insMoneda = new List<Moneda>();
                this.insMoneda.Add(new Moneda());
            } else {
                this.insMoneda = refMoneda;
            }
            // The control gets the same record object and model, so its edits land in
            // insMoneda[0].
            gucMoneda.InitializeControl(this.insMoneda[0], this.insModel, this.Action, this.ExtendedAction);
            SetLookAndFeelForCurrentRecord();
            return result;
        }
        private void SetLookAndFeelForCurrentRecord(){
            switch (this.Action){
                case eAccionSR.Insertar:
                    break;
                case eAccionSR.Actualizar:
                    break;
                default:
                    break;
            }
        }
        protected override void SetCancelValidations(bool valValue) {
            base.SetCancelValidations(valValue);
            // Keeps the control's validation switch in step with the window's.
            gucMoneda.CancelValidations = valValue;
        }
        protected override bool StoreRecord(bool valStoreAndExit) {
            string errorMessage;
            bool result = false;
            switch (this.Action) {
                case eAccionSR.Insertar:
                    gucMoneda.SetNavigatorValuesFromForm();
                    // The control's current instance is written back so the model saves exactly
                    // what the form shows.
                    this.insMoneda[0] = gucMoneda.CurrentInstance;
                    result = this.insModel.InsertRecord(this.insMoneda[0], out errorMessage);
                    if (result) {
                        // After a successful insert, the record is cleared and the form reloaded,
                        // ready for another entry. The window stays open whatever valStoreAndExit
                        // says.
                        gucMoneda.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                        } else {
                        LibNotifier.ValidationError(this, errorMessage, this.insModel.MessageName);
                    }
                    break;
                case eAccionSR.Actualizar:
                    gucMoneda.SetNavigatorValuesFromForm();
                    this.insMoneda[0] = gucMoneda.CurrentInstance;
                    result = this.insModel.UpdateRecord(this.insMoneda[0], eAccionSR.Actualizar, out errorMessage);
                    if (result) {
                        if (valStoreAndExit) {
                            // The action becomes Cerrar before Close is called.
                            this.Action = eAccionSR.Cerrar;
                            this.Close();
                        }
                    } else {
                        LibNotifier.ValidationError(this, errorMessage, this.insModel.MessageName);
                    }
                    // When not exiting, focus returns to the first field whether or not the update
                    // succeeded.
                    if (!valStoreAndExit) {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }
                    break;
                case eAccionSR.Eliminar:
                    gucMoneda.SetNavigatorValuesFromForm();
                    this.insMoneda[0] = gucMoneda.CurrentInstance;
                    // The record is deleted only on confirmation, but the window closes either
                    // way. For delete, result stays false.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", Title)) {
                        this.insModel.DeleteRecord(this.insMoneda[0]);
                    }
                    Close();
                    break;
                default:
                    // Any other action only warns and returns false.
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return result;
        }
    } // partial class frmMonedaInput
} // Cyretra.Comun.Uil.TablasGen
