/*
 * Adds a ribbon tab with a single export button to a management screen; the button opens an
 * AxIExportarDatosViewModel editor through LibMessages.EditViewModel. The constructor sets the
 * window title from ModuleName. InitializeCommands creates ExportarCommand, and InitializeRibbon
 * builds the tab whose button is bound to that command, so the command must exist before the
 * ribbon is built. Errors raised while opening the editor are shown to the user under the module
 * name, except access violations, which propagate.
 */
using System;
using System.Collections.ObjectModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AxIMngViewModel : LibGenericMngViewModel {

        public override string ModuleName {
            get {
                return "Ajuste por Inflación";
            }
        }

        public RelayCommand ExportarCommand { get; private set; }

        public AxIMngViewModel() : base() {
            // ModuleName returns a constant, so reading it in the constructor does not depend on
            // any state set later.
            Title = ModuleName;
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The ribbon button copies this property's value when it is built, so assigning it
            // after the ribbon is created would leave the button bound to null.
            ExportarCommand = new RelayCommand(ExecuteExportarCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            RibbonData.AddTabData(CreateModuleRibbonTab());
        }

        LibRibbonTabData CreateModuleRibbonTab() {
            return new LibRibbonTabData(ModuleName) {
                GroupDataCollection = { CreateRibbonGroup() }
            };
        }

        private LibRibbonGroupData CreateRibbonGroup() {
            LibRibbonGroupData ribbonGroupData = new LibRibbonGroupData("AXI");
            ObservableCollection<LibRibbonControlData> controlDataCollection = ribbonGroupData.ControlDataCollection;
            controlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Exportar", 
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative), 
                Command = ExportarCommand,
                CommandParameter = false,
                ToolTipDescription = "Exportar Datos para AxI",
                ToolTipTitle = "Exportar Datos para AxI",
                KeyTip = "4"
            });
            return ribbonGroupData;
        }

        void ExecuteExportarCommand() {
            try {
                LibMessages.EditViewModel.ShowEditor(new AxIExportarDatosViewModel());
            } catch(AccessViolationException) {
                // Rethrown so an access violation reaches the caller instead of being shown and
                // swallowed like other failures.
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }
    }
}
