/*
 * Manages the searchable list of "Convenios Sunat" records. The list is read-only in the ribbon:
 * the insert, modify, delete and print-list controls are removed, and a Reinstalar button is
 * added. Reinstalar reloads the table from a semicolon-delimited file in the country's common
 * tables folder. The same file also serves a first-time install through the ILibMefInstallValues
 * entry point. Each row opens as a ConveniosSunatViewModel. Access to search, read and reinstall
 * is gated by separate permissions on "Tablas".
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using LibCyretra.Aos.ARRpt.Reports;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using System.IO;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// The metadata attribute and the interface expose InstallFromFile so that callers can install
    /// this table without opening the screen.
    /// </summary>
    [LibMefInstallValuesMetadata(typeof(ConveniosSunatMngViewModel))]
    public class ConveniosSunatMngViewModel : LibMngViewModel<ConveniosSunatViewModel, ConveniosSunat>, ILibMefInstallValues {
        #region Overrides

        public override string ModuleName { get { return "Convenios Sunat"; } }

        #endregion Overrides

        #region Commands

        public RelayCommand ReinstallCommand { get; private set; }

        #endregion Commands

        #region Constructors

        public ConveniosSunatMngViewModel() {
            // ModuleName is a constant override, so reading it from the constructor already yields
            // "Convenios Sunat".
            Title = "Buscar " + ModuleName;
            OrderByMember = "Codigo";
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A null model is replaced by an empty ConveniosSunat, so the child view model always
        /// wraps a non-null model.
        /// </summary>
        protected override ConveniosSunatViewModel CreateNewElement(ConveniosSunat valModel, eAccionSR valAction) {
            ConveniosSunat model = valModel;
            if (model == null) {
                model = new ConveniosSunat();
            }
            return new ConveniosSunatViewModel(model, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<ConveniosSunat>, IList<ConveniosSunat>> GetBusinessComponent() {
            return new clsConveniosSunatNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsConveniosSunatRpt();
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
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                // The Reinstalar button is appended to the first group of the first tab. The
                // removals that follow go by tab and control label, so they depend on the base
                // ribbon using those exact texts.
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());                
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData reinstallRibbonButton = new LibRibbonButtonData();
            reinstallRibbonButton.Label = "Reinstalar";
            reinstallRibbonButton.Command = ReinstallCommand;
            reinstallRibbonButton.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            reinstallRibbonButton.ToolTipDescription = "Reinstalar datos";
            reinstallRibbonButton.ToolTipTitle = "Reinstalar";
            return reinstallRibbonButton;
        }

        /// <summary>
        /// Reinstalling replaces table data, so it needs "Insertar" on "Tablas" rather than the
        /// "Consultar" right that search needs.
        /// </summary>
        private bool CanExecuteReinstallCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        /// <summary>
        /// After the reload, a RefreshList message keyed by ModuleName is sent so the open list
        /// reloads; failures are shown as an error dialog, except AccessViolationException, which
        /// is rethrown.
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

        /// <summary>
        /// Always performs a plain install from the same path, delimiter and import/export
        /// component as InstallOrReInstallDataFromFile.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            return LibImportExport.InstallData(System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "ConveniosSunat.txt"), "Convenios Sunat", new clsConveniosSunatImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.SemiColon));
        }

        /// <summary>
        /// Only eAccionSR.Instalar calls InstallData; every other action value calls ReInstallData.
        /// Returns whatever the chosen library call reports.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool toReturn = false;
            string userFilePath = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), "ConveniosSunat.txt");
            if (valAction == eAccionSR.Instalar) {
                toReturn = LibImportExport.InstallData(userFilePath, "Convenios Sunat", new clsConveniosSunatImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.SemiColon));
            } else {
                toReturn = LibImportExport.ReInstallData(userFilePath, "Convenios Sunat", new clsConveniosSunatImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.SemiColon));
            }
            return toReturn;
        }

        protected override bool CanExecuteReadCommand() {
            // Read also needs a selected row; with no CurrentItem the command is disabled even for
            // users who have the right.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }

        /// <summary>
        /// Search uses this check. Reinstall, which replaces data, needs the "Insertar" permission
        /// on "Tablas" instead.
        /// </summary>
        protected override bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }

        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }
        #endregion Methods


    } //fin clase ConveniosSunatMngViewModel

} //fin namespace Cyretra.Comun.Uil.TablasGen.ViewModel
