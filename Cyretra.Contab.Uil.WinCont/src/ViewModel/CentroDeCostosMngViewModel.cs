/*
 * Search-and-list view model for cost centers. It lists the records of the session's company and
 * period and creates CentroDeCostosViewModel editors for the standard record commands. It reports
 * through clsCentroDeCostosRpt and LibGenericList. It adds a "Procesos Especiales" ribbon group
 * with a Cambiar Código button. Each command's availability combines HasAccessToModule with one
 * permission, and the record-level commands also require a selected CurrentItem. Cambiar Código
 * opens a CentroDeCostosCambiarCodigoViewModel on the selected record and re-runs the search when
 * that editor returns true.
 */
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System;
using LibCyretra.Aos.Catching;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Brl.WinCont.Reportes;
using LibCyretra.Aos.ARRpt.Reports;
using System.Collections.Generic;


namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class CentroDeCostosMngViewModel : LibMngViewModelMfc<CentroDeCostosViewModel, CentroDeCostos> {
        #region Propiedades
        public override string ModuleName {
            get { return "Centro De Costos"; }
        }

        public RelayCommand InformesCommand {
            get;
            private set;
        }
        #endregion //Propiedades
        #region Constructores
        public CentroDeCostosMngViewModel()
            : base(LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            Title = "Buscar " + ModuleName;
            // Results are sorted by the record's three key columns: company, then period, then
            // consecutive number.
            OrderByMember = "ConsecutivoCompania, ConsecutivoPeriodo, Consecutivo";
        }
        #endregion //Constructores

        #region Metodos Generados
        protected override CentroDeCostosViewModel CreateNewElement(CentroDeCostos valModel, eAccionSR valAction) {
            // A null model is replaced by a fresh CentroDeCostos, so the editor always receives an
            // instance; CentroDeCostosViewModel then fills in company and period itself.
            return new CentroDeCostosViewModel(valModel ?? new CentroDeCostos(), valAction);
        }

        protected override LibSearchCriteria GetMFCCriteria() {
            // The search is limited to the period from Mfc "Periodo" AND the company from the
            // session's "Compania" values, both matched on Gv_CentroDeCostos_B1 columns.
            LibSearchCriteria criteria = LibSearchCriteria.CreateCriteria("Gv_CentroDeCostos_B1.ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
            criteria.Add(LibSearchCriteria.CreateCriteria("Gv_CentroDeCostos_B1.ConsecutivoCompania", LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania")), eLogicOperatorType.And);
            return criteria;
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<CentroDeCostos>, System.Collections.Generic.IList<CentroDeCostos>> GetBusinessComponent() {
            return new clsCentroDeCostosNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsCentroDeCostosRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // CambiarCodigoCommand is created here. The ribbon button and
            // ExecuteCommandsRaiseCanExecuteChanged both use this same instance.
            CambiarCodigoCommand = new RelayCommand(ExecuteCambiarCodigoCommand, CanExecuteCambiarCodigoCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The special-process group is appended to the first ribbon tab only when at least one
            // tab exists; otherwise no Cambiar Código button appears.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateProcesosEspecialesCentroDeCostosRibbonGroup());
            }
        }

        protected override void ExecuteCommandsRaiseCanExecuteChanged() {
            base.ExecuteCommandsRaiseCanExecuteChanged();
            // Re-evaluating the custom command alongside the base commands keeps its button in
            // step with selection and permission changes.
            CambiarCodigoCommand.RaiseCanExecuteChanged();
        }

        private LibRibbonGroupData CreateInformesRibbonGroup() {
            LibRibbonGroupData group = new LibRibbonGroupData("");
            group.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Informes",
                Command = InformesCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/report.png", UriKind.Relative),
                ToolTipDescription = "Informes",
                ToolTipTitle = "Informes",
            });
            return group;
        }

        protected override bool CanExecuteCreateCommand() {
            return (HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Insertar"));
        }

        protected override bool CanExecuteDeleteCommand() {
            // Delete, update and read each need module access, their own permission and a selected
            // item; create, above, needs no selection.
            return (HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Eliminar") && CurrentItem != null);
        }

        protected override bool CanExecuteUpdateCommand() {
            return (HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Modificar") && CurrentItem != null);
        }

        protected override bool CanExecuteReadCommand() {
            return (HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Consultar") && CurrentItem != null);
        }
        #endregion Metodos Generados

        #region Metodos Personalizados
        private bool CanExecuteCambiarCodigoCommand() {
            // This follows the same rule as the record commands, with the permission "Cambiar
            // Código Centro de Costo" and a required selected item.
            return (HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Cambiar Código Centro de Costo") && CurrentItem != null);
        }

        protected override bool HasAccessToModule() {
            // The company must not be a general catalog and must use cost centers, and the user
            // needs at least one of the five permissions. For example, a user with only Consultar
            // in a cost-center company passes, but nobody passes when EsCatalogoGeneral is true.
            return (!LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania", "EsCatalogoGeneral")
                && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania", "UsaCentroDeCostos"))
                && (LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Insertar")
                    || LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Eliminar")
                    || LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Modificar")
                    || LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Consultar")
                    || LibSecurityManager.CurrentUserHasAccessTo("Centro de Costo", "Cambiar Código Centro de Costo")
                );
        }

        protected override bool CanExecuteSearchCommand() {
            // Search and print need only module access, not a selected item or a specific
            // permission.
            return HasAccessToModule();
        }

        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        }
        private LibRibbonGroupData CreateProcesosEspecialesCentroDeCostosRibbonGroup() {
            LibRibbonGroupData group = new LibRibbonGroupData("Procesos Especiales");
            group.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Cambiar Código",
                Command = CambiarCodigoCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/specializedUpdate.png", UriKind.Relative),
                ToolTipDescription = "Cambia el código del centro de costo seleccionado.",
                ToolTipTitle = "Cambiar Código",
                KeyTip = "3",
                IsVisible = !LibCyretra.Aos.DefGen.LibDefGen.DataBaseInfo.IsReadOnlyRMDB
            });
            return group;
        }

        public RelayCommand CambiarCodigoCommand {
            get;
            private set;
        }

        private void ExecuteCambiarCodigoCommand() {
            try {
                // CurrentItem is dereferenced directly; the command's can-execute check requires
                // it to be non-null when invoked through the command.
                CentroDeCostosCambiarCodigoViewModel viewModel = CreateNewElementForCambiarCodigo(this.CurrentItem.GetModel(), eAccionSR.Custom);
                viewModel.InitializeViewModel(eAccionSR.Custom, "Cambiar Código");
                if (LibMessages.EditViewModel.ShowEditor(viewModel)) {
                    // The list is refreshed only when the editor returns true, which
                    // CentroDeCostosCambiarCodigoViewModel sets after a successful substitution.
                    SearchItems();
                }
            } catch (System.AccessViolationException) {
                // AccessViolationException is rethrown unchanged; every other exception is shown
                // to the user instead of propagating.
                throw;
            } catch (CyretraException exc) {
                // Business-type CyretraException messages appear as a consistency warning; other
                // CyretraException kinds go to the error dialog.
                if (exc.ExceptionManagementType == eExceptionManagementType.BussinessException)
                    LibMessages.MessageBox.Warning(null, exc.Message, "Validación de Consistencia");
                else
                    LibMessages.RaiseError.ShowError(exc);
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }
        }

        private CentroDeCostosCambiarCodigoViewModel CreateNewElementForCambiarCodigo(CentroDeCostos valModel, eAccionSR valAction) {
            return new CentroDeCostosCambiarCodigoViewModel(valModel, valAction);
        }
        #endregion //Metodos Personalizados
    } /*Fin de la Clase*/
} /*Fin del Namespace */
