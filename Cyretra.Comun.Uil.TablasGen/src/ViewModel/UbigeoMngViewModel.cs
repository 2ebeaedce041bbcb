/*
 * Drives the search list for Ubigeo records. It creates an item view model for each record,
 * supplies the navigation component and the generic list report, and adds a "Reinstalar" button to
 * the ribbon. That button reloads Ubigeo records from a comma-delimited Ubigeo.txt in the current
 * country's common-tables folder, then sends a refresh message for this module's list. Every
 * command is gated by the current user's rights on the "Tablas" area. Installing through
 * ILibMefInstallValues reads the same file but always installs rather than reinstalls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Brl.Contracts;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;


namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <ModelName>Ubigeo</ModelName>
    [LibMefInstallValuesMetadata(typeof(UbigeoMngViewModel))]
    public class UbigeoMngViewModel : LibMngViewModel<UbigeoViewModel, Ubigeo>, ILibMefInstallValues {
        #region Constructores
        /// <summary>
        /// The ribbon button stores whatever this holds when the button is built, so it must be
        /// assigned before the ribbon button is created.
        /// </summary>
        public RelayCommand ReinstallCommand { get; private set; }

        #endregion Constructores
        #region Propiedades
        public override string ModuleName {
            get { return "Ubigeo"; }
        }
        #endregion Propiedades
        #region Constructores
        /// <summary>
        /// The title becomes "Buscar Ubigeo", and the list is ordered by Codigo.
        /// </summary>
        public UbigeoMngViewModel() {
            Title = "Buscar " + this.ModuleName;
            OrderByMember = "Codigo";
        }
        #endregion Constructores
        #region Metodos Generados
        /// <summary>
        /// A null model is replaced with an empty Ubigeo, so every item view model has a model.
        /// </summary>
        protected override UbigeoViewModel CreateNewElement(Ubigeo valModel, eAccionSR valAction) {
            if (valModel == null) valModel = new Ubigeo();
            return new UbigeoViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Ubigeo>, IList<Ubigeo>> GetBusinessComponent() {
            return new clsUbigeoNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsUbigeoRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The reinstall command is created here, next to the base commands, so it exists
            // before any button points to it.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The button goes only into the first group of the first tab. That tab must have at
            // least one group, because GroupDataCollection[0] is read without a check.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }

        private LibRibbonGroupData CreateProcesosRibbonGroup() {
            LibRibbonGroupData returnedGroupData = new LibRibbonGroupData("Procesos");
            returnedGroupData.ControlDataCollection.Add(CreateReinstallRibbonButtonData());
            return returnedGroupData;
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData returnedControlData = new LibRibbonButtonData();
            returnedControlData.Label = "Reinstalar";
            returnedControlData.Command = this.ReinstallCommand;
            returnedControlData.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            returnedControlData.ToolTipDescription = "Reinstalar datos";
            returnedControlData.ToolTipTitle = "Reinstalar";
            return returnedControlData;
        }

        /// <summary>
        /// Reinstalling needs the same "Insertar" right as creating a record.
        /// </summary>
        private bool CanExecuteReinstallCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        /// <summary>
        /// The refresh is sent only when the reinstall returns without throwing.
        /// </summary>
        private void ExecuteReinstallCommand() {
            try {
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(ModuleName);
            } catch (System.AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        #endregion Metodos Generados

        /// <summary>
        /// Builds the same file path as InstallOrReInstallDataFromFile and always takes the install
        /// branch.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            string dataFile = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Ubigeo.txt");
            return LibImportExport.InstallData(dataFile, "Ubigeo", new clsUbigeoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.CommaDelimited));
        }

        /// <summary>
        /// Only eAccionSR.Instalar calls InstallData. Any other action, ReInstalar or even
        /// Insertar, goes to ReInstallData. The result is whatever the chosen import call returns.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool result = false;
            string dataFile = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "Ubigeo.txt");
            if (valAction == eAccionSR.Instalar) {
                result = LibImportExport.InstallData(dataFile, "Ubigeo", new clsUbigeoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.CommaDelimited));
            } else {
                result = LibImportExport.ReInstallData(dataFile, "Ubigeo", new clsUbigeoImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.CommaDelimited));
            }
            return result;
        }

        #region Validaciones

        protected override bool CanExecuteCreateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        /// <summary>
        /// Update, delete and read also need a selected item, so they are disabled while
        /// CurrentItem is null.
        /// </summary>
        protected override bool CanExecuteUpdateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && (CurrentItem != null);
        }

        protected override bool CanExecuteDeleteCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && (CurrentItem != null);
        }

        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && (CurrentItem != null);
        }

        /// <summary>
        /// The user passes if they hold any one of the four rights. For example, a user with only
        /// "Consultar" can still open the module.
        /// </summary>
        protected override bool HasAccessToModule() {
            bool returnedValue = false;
            returnedValue = LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
            returnedValue = returnedValue || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar");
            returnedValue = returnedValue || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar");
            returnedValue = returnedValue || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
            return returnedValue;
        }

        /// <summary>
        /// Search and print need only module access, not a selected item.
        /// </summary>
        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }

        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }

        #endregion Validaciones
    }
}
