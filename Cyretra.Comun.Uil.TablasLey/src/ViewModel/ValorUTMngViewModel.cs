/*
 * Manages the Unidad Tributaria table as a searchable list ordered by FechaEnGacetaOficial, with
 * rows from clsValorUTNav and records created by ValorUTViewModel. As in the other table screens,
 * the ribbon loses its insert, modify, delete and print-list controls and gains a Reinstalar
 * button that reloads ValorUT.txt through clsValorUTImpExp. The base class still consults the
 * create, update and delete overrides here, each gated by a Tablas permission and a selected row.
 * Reinstalling also depends on the company currency when the program runs for Venezuela.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catalog;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.Uil;
using System.Windows;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.ARRpt.Reports;
using System.IO;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Ccl.TablasLey;
using Cyretra.Comun.Brl.TablasLey;
using Cyretra.Comun.Brl.TablasLey.Reportes;
using LibCyretra.Aos.UI.Mvvm.View;

namespace Cyretra.Comun.Uil.TablasLey.ViewModel {
    [LibMefInstallValuesMetadata(typeof(ValorUTMngViewModel))]
    public class ValorUTMngViewModel : LibMngViewModel<ValorUTViewModel, ValorUT>, ILibMefInstallValues {

        /// <summary>
        /// Both the window title and the RefreshList message use this name.
        /// </summary>
        public override string ModuleName { get { return "Unidad Tributaria"; } }

        public RelayCommand ReinstallCommand { get; private set; }

        public ValorUTMngViewModel() {
            Title = "Buscar " + ModuleName;
            // Records are listed in order of their FechaEnGacetaOficial member.
            OrderByMember = "FechaEnGacetaOficial";
        }

        protected override ValorUTViewModel CreateNewElement(ValorUT valModel, eAccionSR valAction) {
            // A null model is replaced by a new empty ValorUT, so the view model always receives
            // an instance.
            if (valModel == null){
                valModel = new ValorUT();
            }
            return new ValorUTViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<ValorUT>, IList<ValorUT>> GetBusinessComponent() {
            return new clsValorUTNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsValorUTRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // When the ribbon has no tabs, none of the standard controls are removed and the
            // Reinstalar button is not added.
            if (!(RibbonData.TabDataCollection == null || RibbonData.TabDataCollection.Count <= 0)) {
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
                // The new button goes into the first group of the first tab, so that tab must
                // already hold a group.
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData mReturn = new LibRibbonButtonData();
            mReturn.Label = "Reinstalar";
            mReturn.Command = ReinstallCommand;
            mReturn.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/importExport.png", UriKind.Relative);
            mReturn.ToolTipDescription = "Reinstalar datos";
            mReturn.ToolTipTitle = "Reinstalar";
            // The button is hidden on a read-only database, whatever the user's permissions.
            mReturn.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return mReturn;
        }

        private bool CanExecuteReinstallCommand() {
            bool mReturn = false;
            // The base rule is the Tablas "Insertar" permission.
            mReturn = LibSecurityManager.CurrentUserHasAccessTo("Tablas","Insertar");            
            // For Venezuela the company currency code must also differ from "VES" once
            // upper-cased. With "ves" stored, for example, it becomes "VES" and the command is
            // disabled even for a user with Insertar.
            if (LibDefGen.ProgramInfo.IsCountryVenezuela()) {
                mReturn = mReturn && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros","CodigoMonedaCompania").ToUpper() != "VES"; 
            }
            return mReturn;
        }

        private void ExecuteReinstallCommand() {
            try {
                // ReInstalar selects the ReInstallData branch. RefreshList then goes out only if
                // that call returns without throwing.
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(this.ModuleName);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// This is the explicit interface entry for the first load. It calls InstallData only, and
        /// unlike InstallOrReInstallDataFromFile it does not pass LibDefGen.ProgramInfo.Country to
        /// the path lookup.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            string xFileName = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), "ValorUT.txt");
            return LibImportExport.InstallData(xFileName, "Unidad Tributaria", new clsValorUTImpExp(),LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Enter));
        }

        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool mReturn = false; 
            string xFileName = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "ValorUT.txt");
            // Only Insertar installs. Any other action value reinstalls the data from the same
            // file.
            if (valAction == eAccionSR.Insertar) { 
                mReturn = LibImportExport.InstallData(xFileName, "Unidad Tributaria", new clsValorUTImpExp(),LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Enter));
            } else { 
                mReturn = LibImportExport.ReInstallData(xFileName, "Unidad Tributaria", new clsValorUTImpExp(),LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Enter));
            }
            return mReturn;
        }

        protected override bool CanExecuteCreateCommand() {
            // Creating requires the Insertar permission and also a selected row.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas","Insertar") && CurrentItem != null;
        }

        protected override bool CanExecuteUpdateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas","Modificar") && CurrentItem != null;
        }

        protected override bool CanExecuteDeleteCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas","Eliminar") && CurrentItem != null;
        }

        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }

        protected override bool HasAccessToModule() {
            // The module is reachable with any one of the five Tablas permissions: Consultar,
            // Insertar, Modificar, Eliminar or Reinstalar.
            bool mReturn = LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
                    || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                    || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Reinstalar");
            return mReturn;
        }

        protected override bool CanExecuteSearchCommand() {
            // Search and print reuse the module-access rule, so any permission that opens the
            // module also enables them.
            return HasAccessToModule();
        }

        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }        
    }
}
