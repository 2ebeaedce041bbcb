/*
 * Runs the search list for retention table records and reinstalls those records from a
 * tab-delimited file. The base class drives searching and listing, and the overrides supply its
 * business component, report source, list report and the view model for each row.
 * InitializeCommands creates ReinstallCommand. InitializeRibbon then removes the edit and
 * print-list buttons and adds a Reinstalar button bound to that command. Both the interface
 * install and the ribbon reinstall read the same file in the country's common-tables folder.
 */
using System;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Brl.Common;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Navigation;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Brl.TablasLey;
using Cyretra.Comun.Brl.TablasLey.Reportes;
using Cyretra.Comun.Ccl.TablasLey;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.DefGen;
using System.IO;

namespace Cyretra.Comun.Uil.TablasLey.ViewModel{
    [LibMefInstallValuesMetadata(typeof(TablaRetencionMngViewModel))]
    public class TablaRetencionMngViewModel : LibMngViewModel<TablaRetencionViewModel, TablaRetencion>, ILibMefInstallValues{
        public override string ModuleName {
            get { return "Tabla Retención"; }
        }
        /// <summary>
        /// The Reinstalar ribbon button is bound to whatever value this field holds when the button
        /// data is built.
        /// </summary>
        RelayCommand _reinstallCommand;
        public RelayCommand ReinstallCommand {
            get => _reinstallCommand;
            private set => _reinstallCommand = value;
        }
        public TablaRetencionMngViewModel() {
            // Gives the title "Buscar Tabla Retención", and the list is ordered by TipoDePersona.
            Title = "Buscar " + ModuleName;
            OrderByMember = "TipoDePersona";
        }
        /// <summary>
        /// A null model gets a new, empty TablaRetencion, so the returned view model always wraps
        /// an instance.
        /// </summary>
        protected override TablaRetencionViewModel CreateNewElement(TablaRetencion valModel, eAccionSR valAction) {
            TablaRetencion iTablaRetencion;
            if(valModel == null) {
                iTablaRetencion = new TablaRetencion();
            }else {
                iTablaRetencion = valModel;
            }
            return new TablaRetencionViewModel(iTablaRetencion, valAction);
        }
        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<TablaRetencion>, System.Collections.Generic.IList<TablaRetencion>> GetBusinessComponent() {
            return new clsTablaRetencionNav();
        }
        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsTablaRetencionRpt();
        }
        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }
        protected override void InitializeRibbon(){
            base.InitializeRibbon();
            // The guard skips the ribbon changes when there are no tabs. When it passes, the code
            // below assumes the first tab has at least one group.
            if((this.RibbonData.TabDataCollection != null) && (this.RibbonData.TabDataCollection.Count > 0)){
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
                // The Reinstalar button goes into the first group of the first tab, after the edit
                // buttons are removed.
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }
        /// <summary>
        /// IsVisible is false when the database is read-only, so the button is hidden there.
        /// </summary>
        LibRibbonButtonData CreateReinstallRibbonButtonData() {
            return new LibRibbonButtonData() {
                Label = "Reinstalar",
                Command = ReinstallCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/importExport.png", UriKind.Relative),
                ToolTipDescription = "Reinstalar datos",
                ToolTipTitle = "Reinstalar",
                IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB
            };
        }
        /// <summary>
        /// Running a reinstall needs the "Insertar" right on "Tablas"; no right named "Reinstalar"
        /// is checked here.
        /// </summary>
        bool CanExecuteReinstallCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }
        void ExecuteReinstallCommand() {
            try {
                // This path always passes ReInstalar, so it goes to ReInstallData and never to
                // InstallData.
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                // The list is refreshed only when the reinstall throws nothing.
                LibMessages.RefreshList.Send(ModuleName);
            }catch(AccessViolationException) {
                throw;
            }catch(Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        /// <summary>
        /// The interface entry always calls InstallData, the same as the Insertar branch of
        /// InstallOrReInstallDataFromFile.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            string fullPathFileString = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "RetencionISLRNuevaAOS.txt");
            bool result = LibImportExport.InstallData(fullPathFileString, "Tabla Retención", new clsTablaRetencionImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tab));
            return result;
        }
        /// <summary>
        /// Only Insertar installs. Any other action, including ReInstalar, goes to ReInstallData.
        /// The file is read from the common-tables folder of the program's country.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool result = false;
            string fullPathFileString = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "RetencionISLRNuevaAOS.txt");
            if(valAction == eAccionSR.Insertar) {
                result = LibImportExport.InstallData(fullPathFileString, "Tabla Retención", new clsTablaRetencionImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tab));
            } else {
                result = LibImportExport.ReInstallData(fullPathFileString, "Tabla Retención", new clsTablaRetencionImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tab));
            }
            return result;
        }
        protected override bool CanExecuteReadCommand() {
            // Reading needs the "Consultar" right and a selected item, so it is disabled with no
            // current row.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && this.CurrentItem != null;
        }
        protected override bool HasAccessToModule() {
            // The module opens with either "Consultar" or "Reinstalar". The Reinstalar button
            // itself checks "Insertar" instead.
            bool result = LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Reinstalar");
            return result;
        }
    }
}
