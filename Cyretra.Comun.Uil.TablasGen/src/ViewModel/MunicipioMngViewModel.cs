/*
 * Manages the searchable list of Municipio records, creating MunicipioViewModel instances to edit
 * them and rights-checking every list command against the "Tablas" permissions. It also loads
 * municipalities from a Municipio.txt file in the country's common-tables folder. That load runs
 * as a first install through ILibMefInstallValues.InstallFromFile, or as a reinstall from the
 * Reinstalar button that InitializeRibbon adds. Update and delete first ask the business component
 * whether the current record can be chosen for that action. Only then do they fall through to the
 * base command.
 */
using System;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.ARRpt;
using LibCyretra.Aos.ARRpt.Model;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Brl.Contracts;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using System.Collections.Generic;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    [LibMefInstallValuesMetadata(typeof(MunicipioMngViewModel))]
    public class MunicipioMngViewModel : LibMngViewModel<MunicipioViewModel, Municipio>, ILibMefInstallValues{

        #region Properties

        public override string ModuleName {
            get {
                return "Municipio";
            }
        } //ModuleName
        public RelayCommand ReinstallCommand {
            get;
            private set;
        }
        #endregion //Properties

        #region Constructores
        public MunicipioMngViewModel()
            :base() {
            // With ModuleName "Municipio", the title becomes "Buscar Municipio", and the list is
            // ordered by Codigo.
            Title = string.Concat("Buscar ", ModuleName);
            OrderByMember = "Codigo";
        } 
        #endregion //Constructores

        #region Metodos Generados

        /// <summary>
        /// A null model is replaced by an empty Municipio, so the edit view model always receives a
        /// model.
        /// </summary>
        protected override MunicipioViewModel CreateNewElement(Municipio valModel, eAccionSR valAction) {
            Municipio modelToUse = valModel;
            if (modelToUse == null) {
                modelToUse = new Municipio();
            }
            return new MunicipioViewModel(modelToUse, valAction);
        } //CreateNewElement

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<Municipio>, IList<Municipio>> GetBusinessComponent() {
            return new clsMunicipioNav();
        }
        protected override LibCyretra.Aos.Base.Report.ILibReportInfo GetDataRetrievesInstance() {
            return new clsMunicipioRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams){
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // ReinstallCommand must exist before InitializeRibbon builds the button that binds to
            // it.
            ReinstallCommand = new RelayCommand(ExecuteReinstallCommand, CanExecuteReinstallCommand);
        }

        protected override void InitializeRibbon(){
            base.InitializeRibbon();
            // The Procesos group is added only when at least one tab exists, and then only to the
            // first tab.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateProcesosRibbonGroup());
            }
        } //InitializeRibbon

        private LibRibbonGroupData CreateProcesosRibbonGroup() {
            return new  LibRibbonGroupData("Procesos") {ControlDataCollection = {CreateReinstallRibbonButtonData()}}; 
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            return new LibRibbonButtonData {
                Label="Reinstalar",
                Command = ReinstallCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative),
                ToolTipDescription = "Reinstalar Municipio",
                ToolTipTitle = "Reinstalar",
                IsVisible=!LibCyretra.Aos.DefGen.LibDefGen.DataBaseInfo.IsReadOnlyRMDB
            };
        }
        private bool CanExecuteReinstallCommand() {
            // Reinstalling requires the same right as creating records.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }
        private void ExecuteReinstallCommand() {
            try{
                // After a reinstall, a RefreshList message carrying the module name is sent so
                // lists for this module can reload. Errors skip that message and are shown
                // instead.
                this.InstallOrReInstallDataFromFile(eAccionSR.ReInstalar);
                LibMessages.RefreshList.Send(this.ModuleName);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exception) {
                LibMessages.RaiseError.ShowError(exception);                
            }
        }
        /// <summary>
        /// Implemented explicitly, so the first install is reached only through the interface and
        /// always uses the Instalar action.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            return InstallOrReInstallDataFromFile(eAccionSR.Instalar);
        }
        /// <summary>
        /// Instalar calls InstallData, and any other action calls ReInstallData. Records are split
        /// by CRLF only. With the default valVieneDeReestructurar false, the reinstall receives
        /// true and then false for its last two arguments, and passing true swaps them.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction, bool valVieneDeReestructurar = false) {
            bool result = false;
            // The file path depends only on the program's country, so every install reads the same
            // Municipio.txt for that country.
            string FileNameToInstall = System.IO.Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.Country), "Municipio.txt");
            if (valAction == eAccionSR.Instalar) {
                result = LibImportExport.InstallData(FileNameToInstall, this.ModuleName, new clsMunicipioImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.OnlyCRLF));
            } else {
                result = LibImportExport.ReInstallData(FileNameToInstall, this.ModuleName, new clsMunicipioImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.OnlyCRLF), !valVieneDeReestructurar, valVieneDeReestructurar);
            }
            return result;
        }
        protected override bool CanExecuteCreateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }
        protected override bool CanExecuteUpdateCommand() {
            // Update, delete and read also need a current item, besides the matching right.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && CurrentItem != null;
        }
        protected override bool CanExecuteDeleteCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && CurrentItem != null;
        }
        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && CurrentItem != null;
        }
        protected override bool HasAccessToModule() {
           // The module is open to a user holding any one of the four rights, and search and print
           // require the same.
           return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }
        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }
        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }

        protected override void ExecuteDeleteCommand() {
            try {
                // The current model is wrapped in a one-item list because CanBeChoosen works on
                // lists. When it returns false the base delete never runs.
                IList<Municipio> items1 = new List<Municipio>();
                items1.Add((CurrentItem as MunicipioViewModel).GetModel());
                if (BusinessComponent.CanBeChoosen(items1,eAccionSR.Eliminar)) {
                    base.ExecuteDeleteCommand();
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exception) {
                LibMessages.RaiseError.ShowError(exception);
            }
        }
        protected override void ExecuteUpdateCommand() {
            try {
                IList<Municipio> items = new List<Municipio>();
                // Same check as delete, made with the Modificar action before the base update is
                // allowed to open.
                items.Add((CurrentItem as MunicipioViewModel).GetModel());
                if (BusinessComponent.CanBeChoosen(items,eAccionSR.Modificar)) {
                    base.ExecuteUpdateCommand();
                }
            } catch (AccessViolationException) {
                // An AccessViolationException is rethrown, and any other exception is shown as an
                // error instead.
                throw;
            } catch (Exception exception) {
                LibMessages.RaiseError.ShowError(exception);
            }
        }
        #endregion //Metodos Generados
    } //End of class MunicipioMngViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
