/*
 * Backs the search and list screen for the Sunat country table, following the same pattern as the
 * plain country screen. Editing commands are disabled, and a Reinstall ribbon button reloads the
 * rows from PaisSunat.txt. There are several differences. The button is added before the standard
 * buttons are removed, and the print-list button is removed as well. The button's visibility does
 * not depend on a read-only database. Module access needs only the Consultar right. The data file
 * is looked up in the common-tables folder for the program's configured country, and MEF installs
 * go straight to InstallData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.ARRpt.Reports;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Brl.Contracts;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    [LibMefInstallValuesMetadata(typeof(PaisSunatMngViewModel))]
    public class PaisSunatMngViewModel : LibMngViewModel<PaisSunatViewModel, PaisSunat>, ILibMefInstallValues {
        #region Constructores

        public PaisSunatMngViewModel() {
            Title = "Buscar " + ModuleName;
            // The list is sorted by Codigo.
            base.OrderByMember = "Codigo";
        }

        #endregion //Constructores

        #region Propiedades

		public override string ModuleName { get { return "País Sunat"; } }
        public RelayCommand ReinstallCommand { get; private set; } 
        #endregion //Propiedades

        #region Metodos Generados

        /// <summary>
        /// A null model is replaced with an empty PaisSunat, so the row view model always has an
        /// instance to wrap.
        /// </summary>
        protected override PaisSunatViewModel CreateNewElement(PaisSunat valModel, eAccionSR valAction) {
            if (valModel == null) {
                valModel = new PaisSunat();
            }
            return new PaisSunatViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<PaisSunat>, IList<PaisSunat>> GetBusinessComponent() {
            return new clsPaisSunatNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsPaisSunatRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // ReinstallCommand must be set before InitializeRibbon builds the button, because the
            // button's Command is read from this property.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The tab count is checked, but the first tab is then assumed to contain at least one
            // group at index [0].
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                // The Reinstall button is inserted before the removals. The removals target named
                // controls, so the new button is not affected by them.
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                // The print-list button is also dropped here, although CanExecutePrintCommand is
                // not overridden in this class.
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Label = "Reinstalar";
            // IsVisible is not set here, so the button's visibility does not depend on the
            // database's read-only flag.
            result.Command = ReinstallCommand;
            result.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            result.ToolTipDescription = "Reinstalar datos";
            result.ToolTipTitle = "Reinstalar";
            return result;
        }

        private bool CanExecuteReinstallCommand() {
            // Reinstall needs the Insertar right, because it writes rows.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        private void ExecuteReinstallCommand() {
            try {
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                // The refresh is sent whenever the reinstall returns without an exception.
                // AccessViolationException is rethrown; other exceptions are shown to the user and
                // swallowed.
                LibMessages.RefreshList.Send(ModuleName);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }        
        #endregion //Metodos Generados
        
		#region Metodos

        bool ILibMefInstallValues.InstallFromFile() {
            // The MEF install path calls InstallData directly. It uses the same file, table name,
            // mapper and tab delimiter as the Instalar branch below.
            return LibImportExport.InstallData(Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "PaisSunat.txt"), "País Sunat", new clsPaisSunatImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulator));
        }
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool result = false;
            // The folder depends on LibDefGen.ProgramInfo.Country, so each configured country
            // reads its own PaisSunat.txt.
            string totalPath = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "PaisSunat.txt");

            // Instalar performs an initial load, and any other action value goes to ReInstallData.
            if (valAction == eAccionSR.Instalar) {
                result = LibImportExport.InstallData(totalPath, "País Sunat", new clsPaisSunatImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulator));
            } else {
                result = LibImportExport.ReInstallData(totalPath, "País Sunat", new clsPaisSunatImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulator));
            }
            return result;
        }
        #endregion //Metodos

        /// <summary>
        /// Create, update and delete are always disabled; rows change only through reinstall.
        /// </summary>
        protected override bool CanExecuteCreateCommand() {
            return false;
        }


        protected override bool CanExecuteUpdateCommand() {
            return false;
        }

        protected override bool CanExecuteDeleteCommand() {
            return false;
        }

        protected override bool CanExecuteReadCommand() {
            // Reading needs the Consultar right and a selected row.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }

        protected override bool HasAccessToModule() {
            // Only the Consultar right opens this module, and search uses the same check.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }

        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }
    } //End of class PaisSunatMngViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
