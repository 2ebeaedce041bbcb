/*
 * Shows the TarifaN2 table as a searchable list whose rows come from clsTarifaN2Nav, and offers a
 * reinstall from a text file in place of manual editing. The base LibMngViewModel calls the
 * overrides here to get element view models, the business component, report data and the list
 * report, and then sets up commands and the ribbon. The ribbon button keeps whatever
 * ReinstallCommand holds when the button is built, so the command has to be set by then. Install
 * and reinstall both read TarifaN2.txt from the country's common-tables folder through
 * clsTarifaN2ImpExp, with Enter as the delimiter.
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
    /// <summary>
    /// The metadata attribute names this type, and the explicit
    /// ILibMefInstallValues.InstallFromFile below is the entry it exposes for the first load of the
    /// table.
    /// </summary>
    [LibMefInstallValuesMetadata(typeof(TarifaN2MngViewModel))]
    public class TarifaN2MngViewModel : LibMngViewModel<TarifaN2ViewModel, TarifaN2>, ILibMefInstallValues {

        public override string ModuleName { get { return "TarifaN2"; } }

        public RelayCommand ReinstallCommand { get; private set; }

        public TarifaN2MngViewModel() {
            // With ModuleName "TarifaN2" the title becomes "Buscar TarifaN2".
            Title = "Buscar " + ModuleName;
            // Search results are sorted by the Consecutivo member.
            OrderByMember = "Consecutivo";
        }

        protected override TarifaN2ViewModel CreateNewElement(TarifaN2 valModel, eAccionSR valAction) {
            // A null model is replaced by a new empty TarifaN2, so the element view model always
            // gets an instance.
            if (valModel == null){
                valModel = new TarifaN2();
            }
            return new TarifaN2ViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<TarifaN2>, IList<TarifaN2>> GetBusinessComponent() {
            return new clsTarifaN2Nav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsTarifaN2Rpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The button is enabled only while CanExecuteReinstallCommand returns true.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Runs only when the ribbon has at least one tab. With a null or empty collection
            // nothing is removed and no Reinstalar button is added.
            if (!(RibbonData.TabDataCollection == null || RibbonData.TabDataCollection.Count <= 0)) {
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
                // The button is appended to the first group of the first tab, so that tab must
                // already hold at least one group.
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
            // The button is hidden when the database is read-only. The permission check in
            // CanExecuteReinstallCommand only controls whether it is enabled.
            mReturn.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return mReturn;
        }

        private bool CanExecuteReinstallCommand() {
            // Reinstalling is gated by the Tablas "Insertar" permission, not by a separate
            // reinstall permission.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas","Insertar");
        }

        private void ExecuteReinstallCommand() {
            try {
                // Passing ReInstalar sends InstallOrReInstallDataFromFile to its ReInstallData
                // branch. If that throws, the list refresh below is skipped.
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(this.ModuleName);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// Being an explicit interface member, this runs only through ILibMefInstallValues, and it
        /// always calls InstallData, never ReInstallData.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            string xFileName = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "TarifaN2.txt");
            return LibImportExport.InstallData(xFileName, "Tarifa N° 2", new clsTarifaN2ImpExp(),LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Enter));
        }

        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool mReturn = false; 
            string xFileName = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "TarifaN2.txt");
            // Only Insertar leads to InstallData. Every other action, including ReInstalar, leads
            // to ReInstallData.
            if (valAction == eAccionSR.Insertar) { 
                mReturn = LibImportExport.InstallData(xFileName, "Tarifa N° 2", new clsTarifaN2ImpExp(),LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Enter));
            } else { 
                mReturn = LibImportExport.ReInstallData(xFileName, "Tarifa N° 2", new clsTarifaN2ImpExp(),LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Enter));
            }
            return mReturn;
        }

        protected override bool CanExecuteReadCommand() {
            // Reading needs the Consultar permission and a selected row.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }

        protected override bool HasAccessToModule() {
            // The module opens for users with either Consultar or Reinstalar on Tablas.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Reinstalar");
        }
    }
}
