/*
 * Combines two child view models into a single editor for accounting parameters: one for general
 * parameters and one for reconciliation parameters, both initialized with the same action.
 * Validation errors, dirty state and the save command are merged from the two children. Saving
 * runs the general save before the reconciliation save, and only when this editor reports valid.
 * In Modificar mode a "Modificar y Salir" button is added to the ribbon, and closing with unsaved
 * changes asks whether to save, discard or cancel. The operator name and last-modified date are
 * read from the general child.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.WpfControls.BusyContent;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.Mvvm.Services;
using System.Windows;
using Cyretra.Contab.Uil.WinCont.Properties;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Catching;

#endregion Imports

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class ParametrosContabilidadViewModel : LibGenericViewModel {
        #region Propiedades

        public override string ModuleName {
            get { return "Parámetros Contabilidad"; }
        }

        #endregion Propiedades

        #region Delegados

        public RelayCommand ModificarCommand { get; private set; }    
        /// <summary>
        /// Set by OnClosing and returned as its result. Only the Cancelar choice, or a failed
        /// validation before saving, sets it to true.
        /// </summary>
        public bool StopClosing { get; set; }
        /// <summary>
        /// Recomputed in OnClosing as the OR of both children's IsDirty. It is set to true at
        /// look-and-feel setup and to false after a successful save.
        /// </summary>
        public bool IsDirty { get; set; }

        #endregion //Delegados      
        #region Variables

        private ParametrosConciliacionViewModel _ViewModelParametrosConciliacion;
        private ParametrosGenViewModel _ViewModelParametrosGen;
        public LibCyretra.Aos.Base.eAccionSR Action { get; set;}
        public ParametrosConciliacionViewModel ViewModelParametrosConciliacion {
            get {
                return _ViewModelParametrosConciliacion;
            }
            set {
                _ViewModelParametrosConciliacion = value;
            }
        }
        public ParametrosGenViewModel ViewModelParametrosGen {
            get {
                return _ViewModelParametrosGen;
            }
            set {
                _ViewModelParametrosGen = value;
            }
        }
        /// <summary>
        /// The last-modified region is shown for Modificar and Consultar and hidden for any other
        /// action.
        /// </summary>
        public bool IsVisibleLastModifiedRegion {
            get{
                return (Action == eAccionSR.Modificar || Action == eAccionSR.Consultar);
            }
        }
        public string NombreOperador {
            get { return ViewModelParametrosGen.NombreOperador; }
        }
        public DateTime FechaUltimaModificacion
        {
            get { return ViewModelParametrosGen.FechaUltimaModificacion; }
        }


        #endregion //Variables
        #region Constructores

        /// <summary>
        /// Action is assigned before the children are initialized and before InitializeRibbon runs,
        /// because the ribbon reads Action to decide whether to add the save button.
        /// </summary>
        public ParametrosContabilidadViewModel(eAccionSR initAction) {
            Action = initAction;
            ViewModelParametrosGen = new ParametrosGenViewModel();
            ViewModelParametrosConciliacion = new ParametrosConciliacionViewModel();
            ViewModelParametrosGen.InitializeViewModel(initAction);
            ViewModelParametrosConciliacion.InitializeViewModel(initAction);	
            InitializeRibbon();
        }
        #endregion // Constructores
        #region Metodos
        /// <summary>
        /// Joins this model's own validation errors with the module name and error text of each
        /// child that has an error, each child's error ending in a newline. For example, an error
        /// only in the general child adds its ModuleName line, then its error, then a blank line.
        /// Children with no error text add nothing.
        /// </summary>
        public override string Error{
            get {
                List<string> errors = new List<string>(BuildValidationErrors());

                if (!LibString.IsNullOrEmpty(ViewModelParametrosGen.Error, true)) {
                    errors.Add(ViewModelParametrosGen.ModuleName);
                    errors.Add(ViewModelParametrosGen.Error + Environment.NewLine);
                }
                if (!LibString.IsNullOrEmpty(ViewModelParametrosConciliacion.Error, true)) {
                    errors.Add(ViewModelParametrosConciliacion.ModuleName);
                    errors.Add(ViewModelParametrosConciliacion.Error + Environment.NewLine);
                }
                return string.Join(Environment.NewLine, errors);
            }
        }
        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
            // Marks the editor dirty at setup; OnClosing overwrites this with the children's state
            // before using it.
            IsDirty = true;
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            ModificarCommand = new RelayCommand(ExecuteModificarCommand, CanExecuteModificarCommand);
        }

        private bool CanExecuteModificarCommand() {
            // Enabled only when both children's ExecuteActionCommand can execute, since saving
            // runs both.
            return ViewModelParametrosGen.ExecuteActionCommand.CanExecute(null) && ViewModelParametrosConciliacion.ExecuteActionCommand.CanExecute(null);
        }
        /// <summary>
        /// Initializes the ribbon to be shown in the main window.
        /// </summary>
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Hides the application menu for this editor.
            this.RibbonData.ApplicationMenuData = new LibRibbonMenuButtonData { IsVisible = false };
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0 &&
                Action == eAccionSR.Modificar ) 
            {
                // In Modificar mode the save-and-close button goes first in the first group of the
                // first tab. This happens only if the base ribbon created a tab.
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateActionRibbonButton());
            }
        }
        public override bool OnClosing() {
        
            // IsClosing is raised first so that a save triggered from here does not request
            // another close.
            IsClosing = true;
            StopClosing = false;
            IsDirty = ViewModelParametrosConciliacion.IsDirty || ViewModelParametrosGen.IsDirty;
            // The prompt appears only in Modificar mode with changes in either child; otherwise
            // closing proceeds with StopClosing false.
            if (Action==eAccionSR.Modificar && IsDirty) {
                string message = string.Format("¿Desea guardar los cambios efectuados en {0}?", ModuleName);
                bool freeRequest;
                string optionResult = LibMessages.MessageBox.RequestOption(this, message, this.Title, new string[] { "Guardar", "No Guardar", "Cancelar" }, out freeRequest);
                if (LibString.S1IsEqualToS2(optionResult, "Guardar")) {
                    // An invalid editor keeps the window open. ExecuteModificarCommand still runs,
                    // shows the validation errors and saves nothing.
                    StopClosing = !IsValid;
                    ExecuteModificarCommand();
                } else {
                    if (LibString.S1IsEqualToS2(optionResult, "No Guardar")) {
                        StopClosing =  false;
                    } else {
                        // Cancel keeps the window open and clears IsClosing so that a later save
                        // can close it. Any other returned option leaves StopClosing false.
                        if (LibString.S1IsEqualToS2(optionResult, "Cancelar")) {
                            StopClosing =  true;
                            IsClosing = false;
                        }
                    }
                }
            }
            return StopClosing;
        }
        private LibRibbonButtonData CreateActionRibbonButton() {
            LibRibbonButtonData action = new LibRibbonButtonData();
            action.Label = "Modificar y Salir";
            // Binds whatever ModificarCommand holds at the moment the ribbon is built.
            action.Command = this.ModificarCommand;
            action.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative);
            action.ToolTipDescription = "Guarda los cambios en " + ModuleName + ".";
            action.ToolTipTitle = "Ejecutar Acción (F6)";
            action.IsVisible = true;
            return action;
        }
        
        #endregion Metodos     
        #region Metodos de Mantenimiento
        private void ExecuteModificarCommand() {
            try {
                // Validation is checked before either child saves, so an invalid form saves
                // nothing and shows the combined Error text.
                if (!IsValid) {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(Error),ModuleName);
                    return;
                }
                // The general parameters are saved before the reconciliation ones. If the first
                // save throws, the second is skipped and the exception goes to the error dialog.
                ViewModelParametrosGen.ExecuteActionCommand.Execute(null);
                ViewModelParametrosConciliacion.ExecuteActionCommand.Execute(null);
                // Marks success for the dialog and clears the dirty flag. A close is requested
                // only when the save did not come from OnClosing.
                DialogResult = true;
                IsDirty = false;
                if (!IsClosing) {
                    this.RaiseRequestCloseEvent();
                }
                if (!IsClosing) {
                    this.RaiseRequestCloseEvent();
                }
            } catch (AccessViolationException)
            {
                // AccessViolationException is rethrown unhandled; every other exception is shown
                // in the error dialog.
                throw;
            } catch (Exception exAction) {
                LibMessages.RaiseError.ShowError(exAction);
            }
        }
        #endregion Metodos de Mantenimiento
    }
}
