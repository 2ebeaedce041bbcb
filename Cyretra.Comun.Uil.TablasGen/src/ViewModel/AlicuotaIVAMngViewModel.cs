/*
 * Drives the search list for VAT rate records, giving the list its item view model, a navigator
 * for data access and a generic printed list. A product flag, read when the view model is built,
 * decides what the list may do. When the flag is set, the ribbon loses its create, update and
 * delete controls and the air-fare column, and the create and delete commands are refused.
 * Otherwise only update is removed. Reading needs the Consultar right plus a selected item, and
 * installing values inserts a default record through the navigator instead of importing a file.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Brl;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    [LibMefInstallValuesMetadata(typeof(AlicuotaIVAMngViewModel))]
    public class AlicuotaIVAMngViewModel : LibMngViewModel<AlicuotaIVAViewModel, AlicuotaIVA>, ILibMefInstallValues {
        #region Propiedades

        public override string ModuleName {
            get { return "Alícuota IVA"; }
        }

        #endregion //Propiedades
        /// <summary>
        /// Set by a field initializer, so it already holds the product check when the base
        /// constructor runs, before any virtual override that constructor may call reads it.
        /// </summary>
        private bool vIsSaw = LibCyretra.Aos.DefGen.LibDefGen.IsProduct(LibCyretra.Aos.DefGen.LibProduct.GetInitialsSaw());
        public AlicuotaIVAMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
            // The list is sorted by start-of-validity date, the same field the item view model
            // uses to look a record up.
            OrderByMember = AlicuotaIVAViewModel.FechaDeInicioDeVigenciaPropertyName;
        }

        /// <summary>
        /// A null model is replaced by an empty one, so the item view model is never given null.
        /// </summary>
        protected override AlicuotaIVAViewModel CreateNewElement(AlicuotaIVA valModel, eAccionSR valAction) {
            if (valModel == null) {
                valModel = new AlicuotaIVA();
            }
            return new AlicuotaIVAViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<AlicuotaIVA>, System.Collections.Generic.IList<AlicuotaIVA>> GetBusinessComponent() {
            return new clsAlicuotaIVANav();
        }

        protected override LibCyretra.Aos.Base.Report.ILibReportInfo GetDataRetrievesInstance() {
            return new Brl.TablasGen.Reportes.clsAlicuotaIVARpt();
        }

        protected override LibCyretra.Aos.Base.ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
           return new LibCyretra.Aos.ARRpt.Reports.LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
                      
            if (this.vIsSaw) {                
                RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Delete));
                RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Update));
                RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Create));
                RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Update));
                RemoveColumnByDisplayMemberPath("PorcentajePasajeAereo");
            } else {
                RibbonData.RemoveRibbonControl(cDataGroupTableWord, nameof(cRibbonCommandsName.Update));
            }
        }

        private bool CanExecuteReinstallCommand() {
            return false;
        }

        /// <summary>
        /// The product flag wins over permissions: when it is set, creation is refused even for a
        /// user who holds Insertar.
        /// </summary>
        protected override bool CanExecuteCreateCommand() {
            return !vIsSaw && LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        protected override bool CanExecuteDeleteCommand() {
            bool result = false;
            if (this.vIsSaw) {
                result = false;
            } else {
                result = LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                    && CurrentItem != null;
            }
            return result;
        }

        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar")
                   && CurrentItem != null;
        }

        /// <summary>
        /// Access to the module depends on the Consultar right alone.
        /// </summary>
        protected override bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }
        /// <summary>
        /// This calls the base class's access check directly, not the override above, so searching
        /// follows the library's rule.
        /// </summary>
        protected override bool CanExecuteSearchCommand() {
            return base.HasAccessToModule();
        }

        /// <summary>
        /// Only Insertar, and the menu's InstallDefaultData, do anything, seeding the default record.
        /// Any other action returns false without touching data.
        /// </summary>
        bool ILibMefInstallValues.InstallFromFile() {
            return InstallOrReInstallDataFromFile(eAccionSR.Insertar);
        }

        /// <summary>
        /// No file path is used here. The result is whatever the navigator's InsertDefaultRecord
        /// reports, and the navigator is created even when the action leads to no call.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            bool result = false;
            IAlicuotaIVAPdn iAlicuotaIVANav = new Brl.TablasGen.clsAlicuotaIVANav();
            if (valAction == eAccionSR.Insertar || valAction == eAccionSR.InstallDefaultData) {
                result = iAlicuotaIVANav.InsertDefaultRecord();
            }
            return result;
        }
    }
}
