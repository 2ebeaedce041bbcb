/*
 * Adds one ribbon tab holding two groups, each with a single export button. One button opens a
 * CuentaExportarDatosViewModel editor and the other a ComprobanteExportarDatosViewModel editor,
 * both through LibMessages.EditViewModel. InitializeCommands creates the two commands and
 * InitializeRibbon builds the tab. Each button copies its command reference when its group is
 * created, so both commands must be assigned first. Both handlers follow the same error rule: an
 * access violation propagates, while any other exception is shown to the user with ModuleName as
 * context and the handler then returns normally.
 */
using System;
using System.Collections.ObjectModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class ImportarExportarMngViewModel : LibGenericMngViewModel {

        public override string ModuleName {
            get {
                return "Importar / Exportar";
            }
        }

        public RelayCommand ExportarCuentasCommand { get; private set; }
        public RelayCommand ExportarComprobantesCommand { get; private set; }

        public ImportarExportarMngViewModel() : base() {
            // ModuleName returns a constant, so it is usable here before any other initialization.
            Title = ModuleName;
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ExportarCuentasCommand = new RelayCommand(ExecuteExportarCuentasCommand);
            // Both commands must be assigned before any ribbon group reads them; a button built
            // earlier would hold null.
            ExportarComprobantesCommand = new RelayCommand(ExecuteExportarComprobantesCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            RibbonData.AddTabData(CreateModuleRibbonTab());
        }

        LibRibbonTabData CreateModuleRibbonTab() {
            // The Catálogo de Cuentas group is added before the Comprobantes group, which fixes
            // their order in GroupDataCollection.
            return new LibRibbonTabData(ModuleName) {
                GroupDataCollection = { CreateExportarImportarCuentasRibbonGroup(), CreateExportarImportarComprobantesRibbonGroup() }
            };
        }

        private LibRibbonGroupData CreateExportarImportarCuentasRibbonGroup() {
            LibRibbonGroupData ribbonGroupData = new LibRibbonGroupData("Catálogo de Cuentas");
            ObservableCollection<LibRibbonControlData> controlDataCollection = ribbonGroupData.ControlDataCollection;
            controlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Exportar Cuentas",
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative), 
                Command = ExportarCuentasCommand,
                CommandParameter = false,
                ToolTipDescription = "Exportar Cuentas",
                ToolTipTitle = "Exportar Cuentas",
                KeyTip = "4"
            }); 
            return ribbonGroupData;
        }

        void ExecuteExportarCuentasCommand() {
            try {
                LibMessages.EditViewModel.ShowEditor(new CuentaExportarDatosViewModel());
            } catch(AccessViolationException) {
                // Rethrown so an access violation is not shown and swallowed like other failures.
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        private LibRibbonGroupData CreateExportarImportarComprobantesRibbonGroup() {
            LibRibbonGroupData ribbonGroupData = new LibRibbonGroupData("Comprobantes");
            ObservableCollection<LibRibbonControlData> controlDataCollection = ribbonGroupData.ControlDataCollection;
            // Key tip 5 here and 4 on the accounts button keep the two buttons' keyboard shortcuts
            // distinct within this tab.
            controlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Exportar Comprobantes",
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative), 
                Command = ExportarComprobantesCommand,
                CommandParameter = false,
                ToolTipDescription = "Exportar Comprobantes",
                ToolTipTitle = "Exportar Comprobantes",
                KeyTip = "5"
            }); 
                       
            return ribbonGroupData;
        }

        void ExecuteExportarComprobantesCommand() {
            try {
                LibMessages.EditViewModel.ShowEditor(new ComprobanteExportarDatosViewModel());
            } catch(AccessViolationException) {
                // Same rule as the accounts handler: only access violations escape, and every
                // other failure is reported under ModuleName.
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

    }
}
