/*
 * Backs the search and list screen for the country table on top of the generic management view
 * model. It supplies the row view model, navigation business component and report classes that the
 * base class asks for. It replaces the ribbon's Insert, Modify and Delete buttons with a single
 * Reinstall button. Rows change only by loading the tab-delimited Pais.txt file: a plain install
 * runs through the MEF install hook, and a reinstall runs through the Reinstall command, which
 * then sends a refresh-list message keyed by ModuleName. Every command is gated on "Tablas" rights
 * checked through LibSecurityManager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Brl.Contracts;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using LibCyretra.Aos.ARRpt.Reports;
using System.IO;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    [LibMefInstallValuesMetadata(typeof(PaisMngViewModel))]
    public class PaisMngViewModel : LibMngViewModel<PaisViewModel, Pais>, ILibMefInstallValues {

        #region Constructores

        public PaisMngViewModel() {
            Title = "Buscar " + ModuleName;
            // The base list is sorted by the Codigo member, so rows appear in code order.
            base.OrderByMember = "Codigo";
        }

        #endregion //Constructores

        #region Propiedades

		public override string ModuleName { get { return "País"; } }
        public RelayCommand ReinstallCommand { get; private set; } 
        #endregion //Propiedades

        #region Metodos Generados

        /// <summary>
        /// A null model is replaced with an empty Pais, so the row view model always wraps an
        /// instance.
        /// </summary>
        protected override PaisViewModel CreateNewElement(Pais valModel, eAccionSR valAction) {
            if (valModel == null) {
                valModel = new Pais();
            }
            return new PaisViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>> GetBusinessComponent() {
            return new clsPaisNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsPaisRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // CreateReinstallRibbonButtonData reads ReinstallCommand when the button is built, so
            // the command has to exist before InitializeRibbon runs, or the button ends up with a
            // null command.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The ribbon is only changed when at least one tab exists. The code then assumes that
            // the first tab has at least one group, because the new button goes into group [0] of
            // tab [0].
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                // Removing these buttons only hides them; the CanExecute overrides below keep the
                // create, update and delete commands disabled anyway.
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Label = "Reinstalar";
            result.Command = ReinstallCommand;
            result.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            result.ToolTipDescription = "Reinstalar País";
            result.ToolTipTitle = "Reinstalar";
            // The button is hidden when the database is flagged read-only.
            result.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return result;
        }

        /// <summary>
        /// Create, delete and update are always disabled, so users can only view rows or reinstall
        /// them from the file.
        /// </summary>
        protected override bool CanExecuteCreateCommand() {
            return false;
        }

        protected override bool CanExecuteDeleteCommand() {
            return false;
        }

        protected override bool CanExecuteUpdateCommand() {
            return false;
        }

        protected override bool CanExecuteReadCommand() {
            // Reading needs the Consultar right and a selected row. With no selection, the detail
            // view has no record to open.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }

        /// <summary>
        /// Any one of the four "Tablas" rights opens the module. Search and print reuse this same
        /// check.
        /// </summary>
        protected override bool HasAccessToModule() {
            return
                LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar") ||
                LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") ||
                LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") ||
                LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }

        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }

        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }

        private bool CanExecuteReinstallCommand() {
            // Reinstall needs the Insertar right, because it writes rows.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        /// <summary>
        /// The list refresh is sent whenever the reinstall call returns without an exception,
        /// whatever boolean it reports. AccessViolationException is rethrown; any other exception
        /// is shown through the error message service and swallowed.
        /// </summary>
        private void ExecuteReinstallCommand() {
            try {
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(ModuleName);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }        
        #endregion //Metodos Generados
        
		#region Metodos

        /// <summary>
        /// This is the explicit interface entry that MEF-driven installation calls. It always takes
        /// the Instalar branch.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            return InstallOrReInstallDataFromFile(eAccionSR.Instalar);
        }
        /// <summary>
        /// Instalar calls InstallData, and any other action calls ReInstallData. Both read Pais.txt
        /// from the common-tables folder as tab-delimited text and map its columns through
        /// clsPaisImpExp.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool result = false;

            if (valAction == eAccionSR.Instalar) {
                result = LibImportExport.InstallData(Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), "Pais.txt"), "Pais", new clsPaisImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulator));
            } else {
                result = LibImportExport.ReInstallData(Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), "Pais.txt"), "Pais", new clsPaisImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulator));
            }
            return result;
        }
        #endregion //Metodos
    } //End of class PaisMngViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
