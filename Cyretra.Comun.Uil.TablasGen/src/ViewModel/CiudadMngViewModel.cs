/*
 * Drives the searchable list of city records. It builds one item view model per Ciudad, supplies
 * the navigation component and report sources, and gates each list command on the current user's
 * rights over "Tablas". It also adds a "Reinstalar" ribbon button whose command reloads cities
 * from a tab-delimited Ciudad.txt in the country's common-tables folder. The same loader is
 * exposed as a first-time install through ILibMefInstallValues. InitializeCommands creates
 * ReinstallCommand and the ribbon button reads it, so the command must exist before the ribbon is
 * built. Rows whose origin is a system insert can be read but not changed or deleted.
 */
using System;
using System.Collections.Generic;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System.IO;
using System.Windows;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.UI.WpfControls;
using LibCyretra.Aos.UI.Wpf;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// The metadata names this same type, which matches the explicit
    /// ILibMefInstallValues.InstallFromFile implementation below.
    /// </summary>
    [LibCyretra.Aos.Brl.Contracts.LibMefInstallValuesMetadata(typeof(CiudadMngViewModel))]

    public class CiudadMngViewModel : LibMngViewModel<CiudadViewModel, Ciudad>, ILibMefInstallValues {
        /// <summary>
        /// The module name "Ciudad" feeds the window title and the refresh message sent after a
        /// successful reinstall.
        /// </summary>
        public override string ModuleName {
            get { return "Ciudad"; }
        }

        /// <summary>
        /// This is assigned only in InitializeCommands and stays null until that override has run.
        /// </summary>
        public RelayCommand ReinstallCommand {
            get;
            private set;
        }

        public CiudadMngViewModel()
            : base() {
            // The title becomes "Buscar Ciudad". The list is ordered by the same member name that
            // CiudadViewModel uses as its key field.
            Title = "Buscar " + ModuleName;
            OrderByMember = "NombreCiudad";
        }

        protected override CiudadViewModel CreateNewElement(Ciudad valModel, eAccionSR valAction)
        {
            Ciudad myModel = valModel;
            // A null model is replaced by an empty Ciudad, so the item view model, whose
            // properties read Model directly, always gets an instance.
            if (myModel == null)
            {
                myModel = new Ciudad();
            }
            return new CiudadViewModel(myModel, valAction);
        }

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<Ciudad>, IList<Ciudad>> GetBusinessComponent()
        {
            return new clsCiudadNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsCiudadRpt();
        }
        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // CreateReinstallRibbonButtonData reads this property, so the ribbon button is bound
            // to a real command only if this line has run first.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Only the tab collection is checked. The button goes into the first group of the
            // first tab, so that group must exist whenever a tab does.
            if (this.RibbonData.TabDataCollection != null && this.RibbonData.TabDataCollection.Count > 0) {
                this.RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Label = "Reinstalar";
            result.Command = ReinstallCommand;
            result.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            result.ToolTipDescription = "Reinstalar datos";
            result.ToolTipTitle = "Reinstalar";
            // The button is hidden on a read-only database, but the command's CanExecute does not
            // look at that flag.
            result.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return result;
        }

        protected override bool CanExecuteCreateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        protected override bool CanExecuteDeleteCommand() {
            // Rows inserted by the system are locked against deletion, and the same rule guards
            // updates below. Both also need a selected row.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && CurrentItem != null && !(CurrentItem.fldOrigen==eInsertSource.SystemInsert);
        }
        protected override bool CanExecuteUpdateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && CurrentItem != null && !(CurrentItem.fldOrigen == eInsertSource.SystemInsert);
        }
        protected override bool CanExecuteReadCommand() {
            // Reading needs only the "Consultar" right and a selection, so system-inserted rows
            // stay viewable.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }
        protected override bool HasAccessToModule() {
            // Any one of the four rights is enough to open the module, search or print.
            bool result = LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
            return result;
        }
        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }

        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }
        private bool CanExecuteReinstallCommand()
        {
            // Reinstall needs the same "Insertar" right as creating a row.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }
        private void ExecuteReinstallCommand()
        {
            try
            {
                // With valVieneDeReestructurar false, ReInstallData receives true then false as
                // its last two flags. The boolean result is ignored, so the list is refreshed
                // whenever no exception is thrown.
                InstallOrReInstallDataFromFile(eAccionSR.ReInstall, false);
                LibMessages.RefreshList.Send(ModuleName);
            }
            catch (AccessViolationException) {                
                // AccessViolationException is rethrown untouched. Every other exception is shown
                // to the user and swallowed, and the refresh is then skipped.
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        bool ILibMefInstallValues.InstallFromFile() {            
            // The install path always uses eAccionSR.Install with the default false restructure
            // flag.
            return this.InstallOrReInstallDataFromFile(eAccionSR.Install); 
        }
        /// <summary>
        /// Builds the path from the country's common-tables folder plus "Ciudad.txt" and imports it
        /// tab-delimited through clsCiudadImpExp. Install goes to InstallData, and any other action
        /// goes to ReInstallData. The last two ReInstallData flags are always opposite: false gives
        /// (true, false) and true gives (false, true).
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction, bool valVieneDeReestructurar = false) {
            bool result = false;
            string myFile = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Ciudad.txt");
            if (valAction == eAccionSR.Install) {
                result = LibImportExport.InstallData(myFile, "Ciudad", new clsCiudadImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.UseTab));
            } else {
                result = LibImportExport.ReInstallData(myFile, "Ciudad", new clsCiudadImpExp(),
                    LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.UseTab), !valVieneDeReestructurar, valVieneDeReestructurar);
            }            
            return result;
        }
    }
}
