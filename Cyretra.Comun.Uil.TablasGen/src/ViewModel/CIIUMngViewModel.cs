/*
 * Manages the list of CIIU records. It builds record view models for the rows, supplies the
 * navigation business component and a generic list report, and gates each list command on the
 * current user's "Tablas" rights. It can also load the table from tab-delimited files. First-time
 * install arrives through the ILibMefInstallValues contract, and reinstall through a ribbon
 * button. Both paths read Ciiu.txt into the ActividadEconomica table and then Ciiu2004.txt into
 * EstablecimientoPrincipal, reading the second file only after the first succeeds.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Resources;
using LibCyretra.Aos.ARRpt.Reports;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System.IO;
using LibCyretra.Aos.UI.Wpf;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel
{
    /// <summary>
    /// The metadata names this same type, which implements ILibMefInstallValues through the
    /// explicit InstallFromFile member below.
    /// </summary>
    [LibMefInstallValuesMetadata(typeof(CIIUMngViewModel))]
    public class CIIUMngViewModel : LibMngViewModel<CIIUViewModel, CIIU>, ILibMefInstallValues
    {
        #region Propiedades
        /// <summary>
        /// Same label as CIIUViewModel uses. It also forms the window title and is the key sent in
        /// the RefreshList message after a reinstall.
        /// </summary>
        public override string ModuleName
        {
            get { return "C.I.I.U."; }
        }

        #endregion //Propiedades
        #region Command Properties
        /// <summary>
        /// Command para ejecutar metodo de reinstalacion de tabla
        /// </summary>
        public RelayCommand ReinstallCommand { get; private set; }

        #endregion //Command Properties
        #region methods Generados
        /// <summary>
        /// The title becomes "Buscar C.I.I.U.", and the list is sorted by table type first and by
        /// code within each type.
        /// </summary>
        public CIIUMngViewModel()
        {
            Title = "Buscar " + ModuleName;
            OrderByMember = "TipoTabla, Codigo";
        }

        #endregion //methods Generados
        #region Funciones
        /// <summary>
        /// A null model, as when a fresh record is created, is replaced by an empty CIIU so the
        /// view model always wraps an instance. The action is passed through unchanged.
        /// </summary>
        protected override CIIUViewModel CreateNewElement(CIIU valModel, eAccionSR valAction)
        {
            CIIU model = valModel;
            if (model == null)
            {
                model = new CIIU();
            }
            return new CIIUViewModel(model, valAction);
        }

        /// <summary>
        /// Returns a new navigation component on every call. The same class backs the record
        /// lookups in CIIUViewModel.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<CIIU>, IList<CIIU>> GetBusinessComponent()
        {
            return new clsCIIUNav();
        }
        #endregion //Funciones
        #region Procedimientos

        protected override ILibReportInfo GetDataRetrievesInstance()
        {
            return new clsCIIURpt();
        }

        /// <summary>
        /// Lists print through the shared generic report, fed by clsCIIURpt data and the grid's
        /// field formats.
        /// </summary>
        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
        {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        /// <summary>
        /// Base commands are created first, then ReinstallCommand is paired with its execute and
        /// can-execute methods.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }


        /// <summary>
        /// Runs after the base ribbon exists and appends the reinstall button to the first group of
        /// the first tab. When there are no tabs, nothing is added. The button reads
        /// ReinstallCommand at creation, so it takes whatever InitializeCommands assigned.
        /// </summary>
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReinstallRibbonButtonData());
            }
        }

        LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonGroupData CreateProcesosRibbonGroup()
        {
            LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonGroupData ribbonGroup = new LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonGroupData("Procesos");
            ribbonGroup.ControlDataCollection.Add(CreateReinstallRibbonButtonData());
            return ribbonGroup;
        }

        /// <summary>
        /// Builds the Reinstalar button bound to ReinstallCommand. It is hidden whenever the
        /// database info reports read-only.
        /// </summary>
        LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonButtonData CreateReinstallRibbonButtonData()
        {
            LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonButtonData reinstallButton = new LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonButtonData();
            reinstallButton.Label = "Reinstalar";
            reinstallButton.Command = ReinstallCommand;
            reinstallButton.LargeImage = new System.Uri(@"/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", System.UriKind.Relative);
            reinstallButton.ToolTipDescription = "Reinstalar datos";
            reinstallButton.ToolTipTitle = "Reinstalar";
            reinstallButton.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return reinstallButton;
        }

        /// <summary>
        /// Reinstalls both CIIU files, then broadcasts RefreshList with the module name so open
        /// lists reload. The refresh is sent whatever success flag the reinstall returns.
        /// AccessViolationException propagates; any other error is shown and swallowed.
        /// </summary>
        void ExecuteReinstallCommand()
        {
            try
            {
                InstallOrReInstallDataFromFile(eAccionSR.ReInstall);
                LibMessages.RefreshList.Send(ModuleName);
            }
            catch (System.AccessViolationException) { throw; }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc);
            }
        }

        bool CanExecuteReinstallCommand()
        {
            return false;
        }

        /// <summary>
        /// Each edit command needs its own right on "Tablas". Delete, update and read also need a
        /// selected item, which the execute overrides below rely on when they call
        /// CurrentItem.GetModel().
        /// </summary>
        protected override bool CanExecuteCreateCommand()
        {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        protected override bool CanExecuteDeleteCommand()
        {
            return (LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && (CurrentItem != null));
        }

        protected override bool CanExecuteUpdateCommand()
        {
            return (LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && (CurrentItem != null));
        }

        protected override bool CanExecuteReadCommand()
        {
            return (LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && (CurrentItem != null));
        }

        /// <summary>
        /// Holding any one of the four "Tablas" rights grants access. Search and print require
        /// nothing more than this.
        /// </summary>
        protected override bool HasAccessToModule()
        {
            return (LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar"));
        }

        protected override bool CanExecuteSearchCommand()
        {
            return HasAccessToModule();
        }

        protected override bool CanExecutePrintCommand()
        {
            return HasAccessToModule();
        }

        /// <summary>
        /// Wraps the selected record in a one-element list and asks the business component whether
        /// it may be chosen for Eliminar. Only a true answer runs the base delete; a false answer
        /// does nothing further here.
        /// </summary>
        protected override void ExecuteDeleteCommand()
        {
            try
            {
                IList<CIIU> selectedList = new List<CIIU>();
                selectedList.Add(CurrentItem.GetModel());
                if (BusinessComponent.CanBeChoosen(selectedList, eAccionSR.Eliminar))
                {
                    base.ExecuteDeleteCommand();
                }
            }
            catch (System.AccessViolationException) { throw; }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc);
            }
        }

        /// <summary>
        /// Same guard as delete, checked for Modificar before the base update runs.
        /// </summary>
        protected override void ExecuteUpdateCommand()
        {
            try
            {
                IList<CIIU> selectedList = new List<CIIU>();
                selectedList.Add(CurrentItem.GetModel());
                if (BusinessComponent.CanBeChoosen(selectedList, eAccionSR.Modificar))
                {
                    base.ExecuteUpdateCommand();
                }
            }
            catch (System.AccessViolationException) { throw; }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc);
            }
        }

        /// <summary>
        /// Explicit interface member, so it is reachable only through ILibMefInstallValues. It runs
        /// the first-time install path.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile()
        {
            return InstallOrReInstallDataFromFile(eAccionSR.Instalar);
        }

        /// <summary>
        /// Instalar takes the InstallData branch, using the common-tables folder for the program's
        /// country. Every other action takes the ReInstallData branch. The result is that of the
        /// last file attempted: if Ciiu.txt fails, false is returned at once; otherwise the result
        /// of Ciiu2004.txt is returned.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction)
        {
            bool insertValuesSuccess = false;
            string pathFileName = string.Empty;
            if (valAction == eAccionSR.Instalar)
            {
                // Both files are tab-delimited, and each importer is built for the table type its
                // rows belong to.
                pathFileName = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), @"Ciiu.txt");
                insertValuesSuccess = LibImportExport.InstallData(pathFileName, "C.I.I.U.", new clsCIIUImpExp(eTablaCiiu.ActividadEconomica), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(LibCyretra.Aos.Base.eExportDelimiterType.Tabulador));
                if (insertValuesSuccess)
                {
                    pathFileName = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibDefGen.ProgramInfo.Country), @"Ciiu2004.txt");
                    insertValuesSuccess = LibImportExport.InstallData(pathFileName, "C.I.I.U.", new clsCIIUImpExp(eTablaCiiu.EstablecimientoPrincipal), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(LibCyretra.Aos.Base.eExportDelimiterType.Tabulador));
                }
            }
            else
            {
                // This branch gets its folder from PathOfCommonTablesForCountry without the
                // program's country and passes two extra flags to ReInstallData.
                pathFileName = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), @"Ciiu.txt");
                insertValuesSuccess = LibImportExport.ReInstallData(pathFileName, "C.I.I.U.", new clsCIIUImpExp(eTablaCiiu.ActividadEconomica), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(LibCyretra.Aos.Base.eExportDelimiterType.Tabulador), false, false);
                if (insertValuesSuccess)
                {
                    pathFileName = Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(""), @"Ciiu2004.txt");
                    // Only this second reinstall call passes true for both trailing flags; the
                    // call for Ciiu.txt passes false for both.
                    insertValuesSuccess = LibImportExport.ReInstallData(pathFileName, "C.I.I.U.", new clsCIIUImpExp(eTablaCiiu.EstablecimientoPrincipal), LibCyretra.Aos.Base.LibEExportDelimiterType.ToDelimiter(LibCyretra.Aos.Base.eExportDelimiterType.Tabulador), true, true);
                }
            }
            return insertValuesSuccess;


        }

        #endregion //Procedimientos

    }
}
