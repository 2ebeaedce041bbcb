/*
 * Search-and-list screen for the local currency table. It supplies the list's business component,
 * report source and generic list report, and builds one MonedaLocalViewModel per record, using an
 * empty MonedaLocal when none is given. Its ribbon drops the Insertar, Modificar and Eliminar
 * buttons and adds a Reinstalar button, which reloads the records from the tilde-delimited
 * MonedaLocal.txt file through LibImportExport. Reinstalling and reading both depend on the
 * current user's rights on the Tablas module, and a user without that access is left with an empty
 * list after each search.
 */
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.ARRpt.Reports;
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
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// The MEF metadata names this class, so the installer can find it and call InstallFromFile
    /// through ILibMefInstallValues.
    /// </summary>
    [LibMefInstallValuesMetadata(typeof(MonedaLocalMngViewModel))]
    public class MonedaLocalMngViewModel : LibMngViewModel<MonedaLocalViewModel, MonedaLocal>, ILibMefInstallValues {
        #region Properties
        public override string ModuleName {
            get { return "Moneda Local"; }
        }
        public RelayCommand ReinstallCommand { get; private set; }
        #endregion //Properties

        #region Constructor
        public MonedaLocalMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
            // The list is sorted by country code and then by currency code, the same two fields
            // that identify a record.
            OrderByMember = "CodigoPais, CodigoMoneda";
        }
        #endregion //Constructor

        #region Methods

        /// <summary>
        /// A null model is replaced by a new MonedaLocal, so the returned view model always wraps a
        /// model.
        /// </summary>
        protected override MonedaLocalViewModel CreateNewElement(MonedaLocal valModel, eAccionSR valAction) {
            MonedaLocal tmpModel = valModel;
            if (tmpModel == null) {
                tmpModel = new MonedaLocal();
            }
            return new MonedaLocalViewModel(tmpModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<MonedaLocal>, IList<MonedaLocal>> GetBusinessComponent() {
            return new clsMonedaLocalNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsMonedaLocalRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

		protected override void InitializeCommands() {
			base.InitializeCommands();
            // ReinstallCommand must be assigned here before the ribbon is built, because
            // CreateReinstallRibbonButtonData copies the property's value at that moment.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
		}

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
            // Runs only when the base ribbon has at least one tab; it then expects that tab to
            // have at least one group to receive the Reinstalar button.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData reinstallRibbonButton = new LibRibbonButtonData();
            reinstallRibbonButton.Label = "Reinstalar";
            reinstallRibbonButton.Command = this.ReinstallCommand;
            reinstallRibbonButton.LargeImage = new System.Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", System.UriKind.Relative);
            reinstallRibbonButton.ToolTipDescription = "Reinstalar datos";
            reinstallRibbonButton.ToolTipTitle = "Reinstalar";
            // The button is hidden when the database is read-only, but the command itself still
            // checks the user's rights.
            reinstallRibbonButton.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return reinstallRibbonButton;
        }

        private bool CanExecuteReinstallCommand() {
            // Reinstalling needs module access plus the Insertar right on Tablas.
            return HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        /// <summary>
        /// The list is refreshed only after the reinstall returns without an exception.
        /// AccessViolationException is rethrown. Any other exception is shown to the user, and the
        /// list is not refreshed.
        /// </summary>
        private void ExecuteReinstallCommand() {
            try {
                InstallOrReInstallDataFromFile(eAccionSR.ReInstalar, false);
                LibMessages.RefreshList.Send(this.ModuleName);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion //Metodos Generados

        #region ILibMefInstallValues members

        /// <summary>
        /// Explicit interface member used for the first install; it repeats the Instalar branch of
        /// InstallOrReInstallDataFromFile with the same file and tilde delimiter.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            string filename = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), "MonedaLocal.txt");
            return LibImportExport.InstallData(filename, "Moneda Local", new clsMonedaLocalImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tilde));
        }
        
        /// <summary>
        /// Instalar calls InstallData; any other action calls ReInstallData. The last two arguments
        /// are valVieneDeReestructurar negated and as given, so the default false passes true,
        /// false, and true passes false, true.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction, bool valVieneDeReestructurar = false) {
            bool result= false;
            string filename = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), "MonedaLocal.txt");
            if (valAction == eAccionSR.Instalar) {
                result = LibImportExport.InstallData(filename, "Moneda Local", new clsMonedaLocalImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tilde));
            } else {
                result = LibImportExport.ReInstallData(filename, "Moneda Local", new clsMonedaLocalImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tilde),!valVieneDeReestructurar, valVieneDeReestructurar);
            }
            return result;
        }

        #endregion ILibMefInstallValues
        public override void ExecuteSearchAndInitLookAndFeel() {
            base.ExecuteSearchAndInitLookAndFeel();
            // The base search may already have filled Items. Clearing them and raising the change
            // notification for "Items" empties the grid for users without module access.
            if (!HasAccessToModule()) {
                if (Items!= null){Items.Clear();}
                RaisePropertyChanged("Items");
            }
        }

        protected override bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessToModule("Tablas");
        }

        protected override bool CanExecuteReadCommand() {
            return CanRead && LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }
    }
}
