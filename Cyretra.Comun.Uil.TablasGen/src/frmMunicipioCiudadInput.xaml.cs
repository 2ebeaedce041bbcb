/*
 * Provides the WPF input window for one MunicipioCiudad record. It configures the store button and
 * validation from the action passed in, then hands editing to the gucMunicipioCiudad control.
 * InitLookAndFeelAndSetValues must run before the form is used: it stores the ILibView model and
 * the record list that StoreRecord later reads and writes at index 0. StoreRecord copies form
 * values into the control's instance, then calls the model's insert, update or delete method and
 * decides whether the window stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.WpfControls;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Uil;
namespace Cyretra.Comun.Uil.TablasGen
{
    public partial class frmMunicipioCiudadInput : LibFrmInputBase
    {
        /// <summary>
        /// StoreRecord always works on element 0; this list is set in InitLookAndFeelAndSetValues.
        /// </summary>
        private IList<MunicipioCiudad> insMunicipioCiudad;
        private ILibView insModel;

        public frmMunicipioCiudadInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction)
            : base(initRecordUserName, initAction, initExtendedAction)
        {
            InitializeComponent();
            try
            {
                gucMunicipioCiudad.Action = initAction;
                gucMunicipioCiudad.ExtendedAction = initExtendedAction;
                // Query and delete only display or remove data, so field validation is switched
                // off for them.
                gucMunicipioCiudad.CancelValidations = initAction == eAccionSR.Consultar || initAction == eAccionSR.Eliminar;
                if (ExtendedAction.Length > 0)
                {
                    // The leading underscore makes the first letter of the caption the WPF access
                    // key.
                    btnStore.Content = String.Format("_{0}", ExtendedAction);
                }
                else
                {
                    btnStore.Content = String.Format("_{0}", LibEAccionSR.ToString(Action));
                }                
                // Query mode hides and disables the store button, so StoreRecord is not reached
                // from it.
                if (base.Action == eAccionSR.Consultar) 
                {
                    btnStore.IsEnabled = false;
                    btnStore.Visibility = Visibility.Hidden;
                }
                InitializeEvents();                    
            } catch (CyretraException e) {
                LibExceptionDisplay.Show(e, this, Title);
            } catch (Exception e) {
                // An AccessViolationException is rethrown instead of shown. Any other error is
                // displayed and construction continues.
                if (e is System.AccessViolationException) {
                    throw;
                } else {                            
                    LibExceptionDisplay.Show(e);
                }
            }//TryCatch
        }

        protected override void OnLoaded()
        {
            try
            {
                // Puts the caret on the first focusable control when the window loads.
                MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            catch (CyretraException e)
            {
                LibExceptionDisplay.Show(e, this, Title);
            }
            catch (Exception e)
            {
                if (e is System.AccessViolationException) 
                {
                    throw;
                } 
                else 
                {
                    LibExceptionDisplay.Show(e);
                }
            }//TryCatch
        }

        protected override void ResyncListOnClosing()
        {
            // Refreshes the owning search list on close so inserted, changed or deleted rows show
            // up there.
            if (Owner != null && Owner is LibFrmSearch)
            {
                ((LibFrmSearch)Owner).ResyncList();
            }
        }

        protected override void ClearAllControls()
        {
            gucMunicipioCiudad.ClearControl();
        }

        protected override void DisableAllFields()
        {
            gucMunicipioCiudad.DisableControl();
        }

        /// <summary>
        /// For Insertar, the caller must pass a list with at least one element, which is cleared
        /// through the model. Other actions accept null and get one empty record. The result is
        /// always true.
        /// </summary>
        public bool InitLookAndFeelAndSetValues(IList<MunicipioCiudad> refMunicipioCiudad, ILibView refModel)
        {
            bool valResult = true;
            insModel = refModel;
            if (base.Action == eAccionSR.Insertar)
            {
                insMunicipioCiudad = refMunicipioCiudad;
                insModel.Clear(insMunicipioCiudad[0]);
            }
            else
            {
                if (refMunicipioCiudad == null)
                {
                    insMunicipioCiudad = new List<MunicipioCiudad>();
                    insMunicipioCiudad.Add(new MunicipioCiudad());
                }
                else
                {
                    insMunicipioCiudad = refMunicipioCiudad;
                }                
            }
            gucMunicipioCiudad.InitializeControl(insMunicipioCiudad[0], insModel, this.Action, this.ExtendedAction);
            SetLookAndFeelForCurrentRecord();
            return valResult;
        }

        private void SetLookAndFeelForCurrentRecord()
        {
            // A new record has no last-modified data, so the line and its title are hidden.
            if (base.Action == eAccionSR.Insertar)
            {
                lneLastModified.Visibility = Visibility.Hidden;
                lblTitleLastModified.Visibility = Visibility.Hidden;
            }
            else
            {
                lneLastModified.SetContent(insMunicipioCiudad[0].NombreOperador, insMunicipioCiudad[0].FechaUltimaModificacion);
            }
        }

        protected override void SetCancelValidations(bool valValue)
        {
            // Propagates the flag so the control's own field checks follow the form's.
            base.SetCancelValidations(valValue);
            gucMunicipioCiudad.CancelValidations = valValue;
        }

        protected override bool StoreRecord(bool valStoreAndExit)
        {
            string outErrorMsg;
            bool valResult=false;
            switch (base.Action)
            {
                case eAccionSR.Insertar:
                    // Form values are pushed into the control's instance before it is copied into
                    // slot 0, so the model receives what the user typed.
                    gucMunicipioCiudad.SetNavigatorValuesFromForm();
                    insMunicipioCiudad[0] = gucMunicipioCiudad.CurrentInstance;
                    valResult = insModel.InsertRecord(insMunicipioCiudad[0], out outErrorMsg);
                    if (valResult)
                    {
                        // After a successful insert the window stays open: the form reloads from
                        // the navigator and focus returns to the first field for the next entry.
                        gucMunicipioCiudad.SetFormValuesFromNavigator(true);
                        MoveFocus(new TraversalRequest(FocusNavigationDirection.First));                        
                    }
                    else
                    {
                        LibNotifier.ValidationError(this, outErrorMsg, insModel.MessageName);
                    }
                    break;
                case eAccionSR.Modificar:
                    gucMunicipioCiudad.SetNavigatorValuesFromForm();
                    insMunicipioCiudad[0] = gucMunicipioCiudad.CurrentInstance;
                    valResult = insModel.UpdateRecord(insMunicipioCiudad[0], eAccionSR.Modificar, out outErrorMsg);
                    if (valResult)
                    {
                        if (valStoreAndExit)
                        {
                            // Action is set to Salir before Close; the window closes only when the
                            // update succeeded and the caller asked to store and exit.
                            base.Action = eAccionSR.Salir;
                            Close();
                        }                     
                    }
                    else
                    {
                        LibNotifier.ValidationError(this, outErrorMsg, insModel.MessageName);
                    }
                    if (!valStoreAndExit)
                    {
                        MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }
                    break;
                case eAccionSR.Eliminar:
                    gucMunicipioCiudad.SetNavigatorValuesFromForm();
                    insMunicipioCiudad[0] = gucMunicipioCiudad.CurrentInstance;
                    // The record is deleted only if the user confirms, but the window closes
                    // either way. The result stays false, since the delete outcome is not stored.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", Title))
                    {
                    insModel.DeleteRecord(insMunicipioCiudad[0]);    
                }   
                    Close();    
                    break;
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return valResult;
        }
    }
}
