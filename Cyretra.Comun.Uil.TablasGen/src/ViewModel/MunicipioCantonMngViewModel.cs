/*
 * Search-and-list screen for the municipality/canton table. It supplies the business component,
 * report source and generic list report, and builds a MunicipioCantonViewModel for each record, or
 * for an empty one when none is given. Access depends on the user's Insertar, Modificar, Eliminar
 * and Consultar rights on Tablas. Each item command needs its matching right and a selected item,
 * and the ribbon's Administrar group is removed whenever the ribbon has tabs.
 */
using System;
using System.Collections.Generic;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Wpf;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class MunicipioCantonMngViewModel : LibMngViewModel<MunicipioCantonViewModel, MunicipioCanton> {
        /// <summary>
        /// The title comes from the localized prompt, so the search window reads "Buscar " followed
        /// by that text.
        /// </summary>
        public override string ModuleName { get { return clsLocalizacion.PromptMunicipioCanton; } }
        public RelayCommand ReinstallCommand { get; private set; }

        #region Constructor
        public MunicipioCantonMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
            // Sorts by state or province code and then by the code within it.
            OrderByMember = "CodigoEstadoProvincia, Codigo";
        }
        #endregion //Constructor

        #region Metodos Generados
        protected override MunicipioCantonViewModel CreateNewElement(MunicipioCanton valModel, eAccionSR valAction) {
            MunicipioCanton tmpModel = valModel;
            // A null model is replaced by a new MunicipioCanton, so the view model always has a
            // model.
            if (tmpModel == null) {
                tmpModel = new MunicipioCanton();
            }
            return new MunicipioCantonViewModel(tmpModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<MunicipioCanton>, IList<MunicipioCanton>> GetBusinessComponent() {
            return new clsMunicipioCantonNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsMunicipioCantonRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

		protected override void InitializeCommands() {
			base.InitializeCommands();
		}

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                // The whole Administrar group is removed, not single buttons, and only when the
                // base ribbon produced at least one tab.
                RibbonData.RemoveRibbonGroup("Administrar");
            }
        }

        private LibRibbonButtonData CreateReinstallRibbonButtonData() {
            LibRibbonButtonData reinstallRibbonButton = new LibRibbonButtonData();
            reinstallRibbonButton.Label = "Reinstalar";
            reinstallRibbonButton.Command = this.ReinstallCommand;
            reinstallRibbonButton.LargeImage = new System.Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", System.UriKind.Relative);
            reinstallRibbonButton.ToolTipDescription = "Restablecer listado de Cantones";
            reinstallRibbonButton.ToolTipTitle = "Reinstalar";
            reinstallRibbonButton.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return reinstallRibbonButton;
        }

        private bool CanExecuteReinstallCommand() {
            return true;
        }

        protected override bool CanExecuteCreateCommand() {
            // Needs the Insertar right and a selected CurrentItem, so with nothing selected the
            // command stays disabled.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar") && this.CurrentItem != null;
        }

        protected override bool CanExecuteUpdateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar") && this.CurrentItem != null;
        }

        protected override bool CanExecuteDeleteCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar") && this.CurrentItem != null;
        }

        /// <summary>
        /// Like the create, update and delete checks, reading needs its own right on Tablas and a
        /// selected item.
        /// </summary>
        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar") && this.CurrentItem != null;
        }
        #endregion //Metodos Generados

        /// <summary>
        /// Any one of the four Tablas rights is enough for access; a user with only Consultar
        /// passes this check.
        /// </summary>
        protected override bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }

        protected override void ExecutePrintCommand() {
            base.ExecutePrintCommand();
        }

    }
}
