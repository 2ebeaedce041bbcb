/*
 * Runs the WPF input window for a Banco record, using the gucBanco control for the fields and an
 * ILibView model for storage. The constructor sets up the control and the store button for the
 * requested action. InitLookAndFeelAndSetValues must then supply the record list and the model
 * before the window is used. StoreRecord copies the edited values back from the control into the
 * first list element and, depending on the action, inserts, updates, deletes or exports it through
 * the model. On closing, an owning search list is told to resync.
 */
using System;
using System.Collections.Generic; 

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;

using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen {
    /// <summary>
    /// Interaction logic for frmBancoInput.xaml
    /// </summary>
    public partial class frmBancoInput : LibFrmInputBase {
        /// <summary>
        /// Only element 0 is ever read or written. It holds the record shown in the form.
        /// </summary>
        private IList<Cyretra.Comun.Ccl.TablasGen.Banco> insBanco;
        private ILibView insModel;

        /// <summary>
        /// Validations start cancelled on the control. They are turned on later through
        /// SetCancelValidations.
        /// </summary>
        public frmBancoInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction) : base(initRecordUserName, initAction, initExtendedAction) {
            InitializeComponent();
            try {
                //
                // Initialize controls depending on action
                //
                this.gucBanco.Action = initAction; 
                this.gucBanco.ExtendedAction = initExtendedAction;
                gucBanco.CancelValidations = true;
                // The button caption comes from the extended action when there is one, and
                // otherwise from the action's name. The leading underscore makes the first letter
                // its access key.
                if (this.ExtendedAction.Length > 0) {
                    this.btnStore.Content = "_" + this.ExtendedAction;
                } else {
                    this.btnStore.Content = "_" + LibEAccionSR.ToString(this.Action); 
                } 
                // GetData is view only, so the store button is both disabled and collapsed.
                if (this.Action == eAccionSR.GetData) {
                    this.btnStore.IsEnabled = false;
                    this.btnStore.Visibility = System.Windows.Visibility.Collapsed;
                }
                InitializeEvents();
            }  catch (CyretraException ex){
                LibExceptionDisplay.Show(ex, this, this.Title);
            }  catch (Exception ex){
                if (ex is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        protected override void OnLoaded() {
            //
            //  Posiciona el primer Control del Form
            //
            try {
                this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, this, this.Title);
            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        /// <summary>
        /// Resincroniza los registros de la Lista de Busqueda.
        /// </summary>
        protected override void ResyncListOnClosing() {
            // Refreshes the owning search list so that it shows what this form stored.
            if (this.Owner != null && this.Owner is LibFrmSearch) {
                ((LibFrmSearch)this.Owner).ResyncList();
            }
        }
        /// <summary>
        /// Clears all controls!!
        /// </summary>
        protected override void ClearAllControls() {
            this.gucBanco.ClearControl();
        }
        protected override void DisableAllFields() {
            this.gucBanco.DisableControl();
        }
        /// <summary>
        /// For Insert, refBanco must hold at least one element, because element 0 is cleared
        /// through the model and nothing is substituted. For other actions, a null list is replaced
        /// by a list holding one new Banco. The method always returns true.
        /// </summary>
        public bool InitLookAndFeelAndSetValues(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refBanco, ILibView refModel) {
            bool result = true;
            insModel = refModel;
            if (this.Action == eAccionSR.Insert) {
				insBanco = refBanco;
                insModel.Clear(insBanco[0]);
            } else {
                if (refBanco == null) {
                    insBanco = new List<Cyretra.Comun.Ccl.TablasGen.Banco>();
                    insBanco.Add(new Cyretra.Comun.Ccl.TablasGen.Banco());
                } else {
                    insBanco = refBanco;
                }
            }
            this.gucBanco.InitializeControl(insBanco[0], insModel, this.Action, this.ExtendedAction); 
            SetLookAndFeelForCurrentRecord();
            return result;
        }
        /// <summary>
        /// Prepares the look and feel for the current instance. 
        /// Enable or disable any other asset related to Current Action!!!
        /// </summary>
        private void SetLookAndFeelForCurrentRecord() {
            // A new record has no last-modified data, so both the label and its line are hidden.
            if (this.Action == eAccionSR.Insert) {
                this.lneLastModified.Visibility = System.Windows.Visibility.Collapsed;
                this.lblTitleLastModified.Visibility = System.Windows.Visibility.Collapsed;
            } else {
                this.lneLastModified.SetContent(insBanco[0].NombreOperador, insBanco[0].FechaUltimaModificacion);
            }
        }

        /// <summary>
        /// Sets CancelValidations of the input control to the given value.
        /// </summary>
        protected override void SetCancelValidations(bool valValue) {
            base.SetCancelValidations(valValue);
            this.gucBanco.CancelValidations = valValue;
        }

        /// <summary>
        /// Exposes the protected SetCancelValidations to other classes in this assembly, for use
        /// after the window is shown.
        /// </summary>
        internal void SetCancelValidationsAfterShow(bool valValue) {
            SetCancelValidations(valValue);
        }

        #region Funciones Auxiliares

	    /// <summary>
		/// Guarda los datos segun la lógica de cada formulario
		/// </summary> 
		/// <returns>True si guarda con éxito</returns>
        protected override bool StoreRecord(bool valStoreAndExit) {
            string sResult;
            bool bOperationResult = false;
            switch (this.Action) {
                    
                case eAccionSR.Insert:
                    // Every branch first copies the field values into the control's navigator and
                    // then takes CurrentInstance into insBanco[0], so the model always receives
                    // the edited record.
                    this.gucBanco.SetNavigatorValuesFromForm();
                    this.insBanco[0] = this.gucBanco.CurrentInstance;
                    bOperationResult = this.insModel.InsertRecord(this.insBanco[0], out sResult);
                    // After a successful insert the form stays open, showing the values the
                    // navigator now holds, and focus returns to the first field, ready for the
                    // next record.
                    if (bOperationResult) {
                        this.gucBanco.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                    } else {
                        LibNotifier.ValidationError(this, sResult, this.insModel.MessageName);
                    }
                    break;
                    
                case eAccionSR.Update:
                    this.gucBanco.SetNavigatorValuesFromForm();
                    this.insBanco[0] = this.gucBanco.CurrentInstance;
                    bOperationResult = this.insModel.UpdateRecord(this.insBanco[0], eAccionSR.Update, out sResult);
                    if (bOperationResult) {
                        if (valStoreAndExit) {
                            // The action is set to Cancel before Close on a successful
                            // store-and-exit. When the store fails, the validation message from
                            // the model is shown instead.
                            this.Action = eAccionSR.Cancel;
                            this.Close();
                        }
                    } else {
                        LibNotifier.ValidationError(this, sResult, this.insModel.MessageName);
                    }
                    if (!valStoreAndExit) {
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                    }
                    break;

                case eAccionSR.Delete:
                    this.gucBanco.SetNavigatorValuesFromForm();
                    this.insBanco[0] = this.gucBanco.CurrentInstance;
                    // The window closes whether or not the user confirms. This branch returns
                    // false, because bOperationResult is never set here.
                    if (LibNotifier.Confirm(this,"¿Está seguro de que desea eliminar este registro.?", this.Title)) {
                        this.insModel.DeleteRecord(this.insBanco[0]);
                    }
                    this.Close();
                    break;   
                    
                case eAccionSR.ExportarOdt:
                    this.gucBanco.SetNavigatorValuesFromForm();
                    this.insBanco[0] = this.gucBanco.CurrentInstance;
                    // The export goes through UpdateRecord with ExportarOdt as the action. When it
                    // fails, only the false result is returned and no message is shown.
                    bOperationResult = this.insModel.UpdateRecord(this.insBanco[0], eAccionSR.ExportarOdt, out sResult);
                    if (bOperationResult) {
                        if (valStoreAndExit) {
                            this.Action = eAccionSR.Cancel;
                            this.Close();
                        }
                    }
                    break;
                    
                case eAccionSR.ExportarXls:
                    this.gucBanco.SetNavigatorValuesFromForm();
                    this.insBanco[0] = this.gucBanco.CurrentInstance;
                    // Same as the ODT export, but with ExportarXls as the action.
                    bOperationResult = this.insModel.UpdateRecord(this.insBanco[0], eAccionSR.ExportarXls, out sResult);
                    if (bOperationResult) {
                        if (valStoreAndExit) {
                            this.Action = eAccionSR.Cancel;
                            this.Close();
                        }
                    }
                    break;
                    
                default:
                    // Any other action only gets a warning and returns false.
                    LibCyretra.Aos.UI.Wpf.LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;

            }
            return bOperationResult;
        }
		#endregion Funciones Auxiliares
    } // End of Class frmBancoInput 
} // End of Namespace Cyretra.Comun.Uil.TablasGen
