/*
 * Drives the search list for bank records and adds a Procesos ribbon group with a Reinstalar
 * button. That button and the module's install entry point both load a tab-delimited Banco.txt
 * from the country's common tables folder, installing on Insertar or Instalar and reinstalling
 * otherwise. The country decides the sort order and, for Ecuador, removes the update and delete
 * ribbon controls. Each command is gated by a Tablas right, while opening the module needs any one
 * of the four.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    [LibMefInstallValuesMetadata(typeof(BancoMngViewModel))]
    public class BancoMngViewModel : LibMngViewModel<BancoViewModel, Banco>, ILibMefInstallValues {
        #region Propiedades

        public override string ModuleName {
            get { return "Banco"; }
        }

        public RelayCommand ReinstallCommand {
            get;
            private set;
        }

        #endregion //Propiedades

        public BancoMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
            // Ecuador lists banks by name; every other country lists them by Consecutivo.
            if (LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.IsCountryEcuador()) {
                OrderByMember = nameof(Banco.Nombre);
            } else {
                OrderByMember = nameof(Banco.Consecutivo);
            }
        }

        protected override BancoViewModel CreateNewElement(Banco valModel, eAccionSR valAction) {
            if (valModel == null) {
                valModel = new Banco();
            }
            return new BancoViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<Banco>, System.Collections.Generic.IList<Banco>> GetBusinessComponent() {
            return new clsBancoNav();
        }

        protected override LibCyretra.Aos.Base.Report.ILibReportInfo GetDataRetrievesInstance() {
            return new Brl.TablasGen.Reportes.clsBancoRpt();
        }

        protected override LibCyretra.Aos.Base.ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibCyretra.Aos.ARRpt.Reports.LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The Reinstalar button copies this property when it is built, so the command has to
            // exist before the ribbon group is created; otherwise the button would hold null.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The group is added to the first tab only, and nothing changes when the ribbon has no
            // tabs.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                if (LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.IsCountryEcuador()) {
                    // Only the ribbon controls are removed; the update and delete permission
                    // checks below stay the same.
                    RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Update));
                    RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Delete));
                }
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateProcesosRibbonGroup());
            }
        }

        private LibRibbonGroupData CreateProcesosRibbonGroup() {
            return new LibRibbonGroupData("Procesos") {
                ControlDataCollection = { CreateReinstallRibbonButtonData() }
            };
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData result;
            // The button is hidden when the database is read-only, though the command itself still
            // depends only on the Insertar right.
            result = new LibRibbonButtonData {
                Label = "Reinstalar",
                Command = ReinstallCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative),
                ToolTipDescription = "Reinstalar Banco",
                ToolTipTitle = "Reinstalar",
                IsVisible = !LibCyretra.Aos.DefGen.LibDefGen.DataBaseInfo.IsReadOnlyRMDB
            };
            return result;
        }

        private bool CanExecuteReinstallCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        } 

        /// <summary>
        /// Reinstalls with ReInstalar, which goes to the library's reinstall path, then asks the
        /// list to refresh by module name. The boolean result is not checked, so the refresh is
        /// sent even when reinstalling reports false.
        /// </summary>
        private void ExecuteReinstallCommand() {
            try {
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(this.ModuleName);
            }  catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                // Errors are shown rather than rethrown, except AccessViolationException, which
                // escapes.
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// The install entry point passes Insertar, so it always takes the install path and never
        /// the reinstall path.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            return InstallOrReInstallDataFromFile(eAccionSR.Insertar);
        }

        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool result = false;
            // The file sits in the common tables folder of the current country, so each country
            // reads its own Banco.txt.
            string pathFolder = LibWorkPaths.PathOfCommonTablesForCountry(LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.Country);
            string filename = System.IO.Path.Combine(pathFolder, "Banco.txt");
            // Insertar, and the menu's Instalar, install the file's rows. Any other action goes to
            // the library's reinstall path.
            if (valAction == eAccionSR.Insertar || valAction == eAccionSR.Instalar) {
                // Both library calls get the same file, table name, a new import-export helper and
                // the tab delimiter; only the mode differs.
                result = LibImportExport.InstallData(filename, "Banco", new clsBancoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TAB));
            } else {
                result = LibImportExport.ReInstallData(filename, "Banco", new clsBancoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.TAB));
            }
            return result;
        }

        protected override bool CanExecuteCreateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        protected override bool CanExecuteUpdateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
                   && CurrentItem != null;
        }

        protected override bool CanExecuteDeleteCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                   && CurrentItem != null;
        }

        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar")
                   && CurrentItem != null;
        }
        /// <summary>
        /// Holding any one of the four Tablas rights is enough to open the module.
        /// </summary>
        protected override bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
              || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
              || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
              || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }
        /// <summary>
        /// Search and print call the base class's access check, not the broader override above.
        /// </summary>
        protected override bool CanExecuteSearchCommand() {
            return base.HasAccessToModule();
        }
        protected override bool CanExecutePrintCommand() {
            return base.HasAccessToModule();
        }
    }    
}
