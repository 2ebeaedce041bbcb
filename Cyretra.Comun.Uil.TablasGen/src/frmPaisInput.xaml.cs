using System;
using System.Collections.Generic;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using System.Windows.Input;
namespace Cyretra.Comun.Uil.TablasGen {
    public partial class frmPaisInput : LibCyretra.Aos.UI.Wpf.LibFrmInputBase {
                /// <summary>
                /// Only element 0 is ever used. It is the record being shown or edited.
                /// </summary>
                IList<Cyretra.Comun.Ccl.TablasGen.Pais> insPais;
        LibCyretra.Aos.Base.ILibView insModel;
		/// <summary>
		/// Constructor public que carga el formulario de propiedades 
		/// </summary>
		/// <param name="initRecordUserName">Nombre de usuario</param>
		/// <param name="initAction">Acción a ejecutar. Puede ser eAccionSR.Consultar, eAccionSR.Insertar, eAccionSR.Modificar, eAccionSR.Eliminar O eAccionSR.Imprimir</param>
		/// <param name="initExtendedAction">Acción extendida contiene un valor por omisión y es usado normalmente en acciones que no son estándar, como por ejemplo cambiar estatus.</param>
		public frmPaisInput(string initRecordUserName, LibCyretra.Aos.Base.eAccionSR initAction, string initExtendedAction)
			: base(initRecordUserName, initAction, initExtendedAction) {
			InitializeComponent();
			try {
                // These are set before InitLookAndFeelAndSetValues, so the Validating handlers
                // already see the right action.
                gucPais.Action = initAction;
                gucPais.ExtendedAction = initExtendedAction;				
                // Cuando la acción es eliminar o consultar no se permite que se haga el proceso de las validaciones
                this.gucPais.CancelValidations = (initAction == LibCyretra.Aos.Base.eAccionSR.Consultar || initAction == LibCyretra.Aos.Base.eAccionSR.Eliminar);
                // ExtendedAction must not be null, since its Length is read. The leading
                // underscore makes the first letter the access key: an extended action "Anular"
                // gives "_Anular" and Alt+A.
                if (base.ExtendedAction.Length > 0) { 
                    btnStore.Content = "_" + base.ExtendedAction;
                } else {
                    btnStore.Content = "_" + (LibCyretra.Aos.Base.LibEAccionSR.ToString(base.Action));
                }                
		        // In view mode the store button is disabled, so Enter cannot fire it as the
		        // default button. Hidden keeps its space, so Salir does not move.
		        if (base.Action == LibCyretra.Aos.Base.eAccionSR.Consultar) {
		            this.btnStore.IsEnabled = false;
                    this.btnStore.Visibility = System.Windows.Visibility.Hidden;
                }                
                InitializeEvents();                
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, this, base.Title);
			} catch (Exception exc) {
				if (exc is AccessViolationException) {
					throw;
				} else {
					LibExceptionDisplay.Show(exc);
				}
			}
		}		
		/// <summary>
		/// Hace el foco del teclado para empezar en el primer campo de la pantalla
		/// </summary>
		protected override void OnLoaded() {
			try {
				// First goes to the first focusable input. On edit the code box is disabled, so
				// focus lands on the name.
				this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
			} catch (CyretraException exc) {
				LibExceptionDisplay.Show(exc, this, base.Title);
			} catch (Exception exc) {
				if (exc is AccessViolationException) {
					throw;
				} else {
					LibExceptionDisplay.Show(exc);
				}
			}
		}
		/// <summary>
		/// Refresca la lista de la ventana de búsqueda que abrió este formulario
		/// </summary>
		protected override void ResyncListOnClosing() {
	         // Only a search window owner is refreshed. Any other owner, or none, gets nothing.
	         if (Owner != null) {
	             if (Owner is LibCyretra.Aos.Uil.LibFrmSearch)
	                ((LibCyretra.Aos.Uil.LibFrmSearch)Owner).ResyncList();
	         }

		}
		protected override void ClearAllControls() {
		    gucPais.ClearControl();
	    }
		protected override void DisableAllFields() {
	        gucPais.DisableControl();
	    }
		/// <summary>
		/// Este metodo inicializa los valores de cada control, dependiendo de la acción indicada: en la acción Insertar se limpia el registro;
		/// en las demás acciones se muestran los datos del registro seleccionado.
		/// </summary>
		/// <returns>Retorna si pudo inicializar la pantalla</returns>
		/// <param name="refPais">Colección con los objetos actuales</param>
        /// <param name="refModel">Vista</param>
		public bool InitLookAndFeelAndSetValues(IList<Cyretra.Comun.Ccl.TablasGen.Pais> refPais, LibCyretra.Aos.Base.ILibView refModel) {
            Boolean result = true;
            this.insModel = refModel;
            // On insert refPais must be non-null with at least one item. Its first item is cleared
            // and reused as the new record.
            if (this.Action == LibCyretra.Aos.Base.eAccionSR.Insertar) {
                this.insPais = refPais;
                insModel.Clear(insPais[0]);
            } else {
                // A null list is replaced by one new Pais so that insPais[0] exists below.
                if(refPais == null) {
                    insPais = new List<Cyretra.Comun.Ccl.TablasGen.Pais>();
                    insPais.Add(new Cyretra.Comun.Ccl.TablasGen.Pais());
                } else {
                    this.insPais = refPais;
                }
            }            
            gucPais.InitializeControl(this.insPais[0], insModel, base.Action, base.ExtendedAction);
            SetLookAndFeelForCurrentRecord();
            return result;
        }
        private void SetLookAndFeelForCurrentRecord() {
            // A record being inserted has no operator or date yet, so the last-modified line is
            // hidden.
            if (this.Action == LibCyretra.Aos.Base.eAccionSR.Insertar) {
                lneLastModified.Visibility = System.Windows.Visibility.Hidden;
                lblTitleLastModified.Visibility = System.Windows.Visibility.Hidden;
            } else {                
				// This shows who changed the record and when as it was loaded. It is not refreshed
				// after an update in this window.
				lneLastModified.SetContent(insPais[0].NombreOperador, insPais[0].FechaUltimaModificacion);
            }
        }
        /// <summary>
        /// Keeps the base flag and the control's flag in step, so suppression reaches the field
        /// handlers.
        /// </summary>
        protected override void SetCancelValidations(bool valValue) {
            base.SetCancelValidations(valValue);
            this.gucPais.CancelValidations = valValue;
        }
        /// <summary>
        ///  Almacena el objeto en edición.
        /// </summary>
        /// <returns>Retorna true si pudo guardar el registro</returns>
        protected override bool StoreRecord(bool valStoreAndExit) {
            // On failure, holdNewKey carries the text shown to the user.
            String holdNewKey;
            bool result = false;
            switch (this.Action) {
                case LibCyretra.Aos.Base.eAccionSR.Insertar:
                    // Screen values are copied into the instance before each action, delete
                    // included.
                    this.gucPais.SetNavigatorValuesFromForm();
                    this.insPais[0] = this.gucPais.CurrentInstance;
                    result = this.insModel.InsertRecord(this.insPais[0], out holdNewKey);
                    if (result) {
                        // After a successful insert the window stays open with a cleared record,
                        // ready for the next entry.
                        this.gucPais.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    } else {
                        LibNotifier.ValidationError(this,holdNewKey, insModel.MessageName);
                    }
                    break;
                case LibCyretra.Aos.Base.eAccionSR.Modificar:
                    this.gucPais.SetNavigatorValuesFromForm();
                    this.insPais[0] = this.gucPais.CurrentInstance;
                    result = this.insModel.UpdateRecord(this.insPais[0],LibCyretra.Aos.Base.eAccionSR.Modificar, out holdNewKey);
                    if (result) {
                        // The window closes only when store-and-exit was asked. Otherwise it stays
                        // on the saved record.
                        if (valStoreAndExit) {
                            this.Action = LibCyretra.Aos.Base.eAccionSR.Cerrar;
                            this.Close();
                        }
                    } else {
                        LibNotifier.ValidationError(this, holdNewKey, insModel.MessageName);
                    }
                    // Focus returns to the first field whenever the window stays open, even after
                    // a failed update.
                    if (!valStoreAndExit) {
                        this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }
                    break;
                case LibCyretra.Aos.Base.eAccionSR.Eliminar:
                    this.gucPais.SetNavigatorValuesFromForm();
                    this.insPais[0] = this.gucPais.CurrentInstance;
                    // Delete always returns false from this method, and the window closes whether
                    // or not the user confirms.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", Title)) {
                        this.insModel.DeleteRecord(this.insPais[0]);
                    }
                    this.Close();
                    break;
                // Any other action only shows a warning and returns false.
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return result;
        }
    }
}
