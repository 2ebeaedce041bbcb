/*
 * Runs the list screen for Auxiliar records of the current period. The constructor sets the title,
 * sort order and columns and then runs the first search, with GetMFCCriteria giving the period
 * filter and GetBusinessComponent giving clsAuxiliarNav as the data component. Access combines two
 * company flags from global memory with the current user's rights. In programs other than WinCont,
 * edit, delete, change-code and merge are also limited to Empleados and Otros records. Four extra
 * commands are created in InitializeCommands, placed in a ribbon group on the first tab and
 * refreshed in ExecuteCommandsRaiseCanExecuteChanged; each one searches the list again after it
 * succeeds.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Brl.WinCont.Reportes;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.ARRpt;
using LibCyretra.Aos.ARRpt.Reports;
using System.Windows;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AuxiliarMngViewModel :LibMngViewModelMfc<AuxiliarViewModel,Auxiliar> {
        public override string ModuleName {
            // ModuleName is also the module key in every LibSecurityManager check below, so
            // changing it changes which rights apply, not just the title.
            get { return "Auxiliar"; }
        }
        public AuxiliarMngViewModel() 
    : base(LibGlobalValues.Instance.GetAppMemInfo(),LibGlobalValues.Instance.GetMfcInfo())
 {
            Title = "Buscar " + ModuleName;           
            // Sort by period, then by consecutive number; this is set before SearchItems so the
            // first load already uses it.
            OrderByMember = "ConsecutivoPeriodo, Consecutivo";
            // The Nro Pasaporte column is kept only when the country is Ecuador, and it is removed
            // before the first search fills the grid.
            if (!LibDefGen.ProgramInfo.IsCountryEcuador()) {
                RemoveColumnByHeader("Nro Pasaporte");
            }
			// The search runs last, once title, order and columns are in place.
			SearchItems();
        }//Constructor
        protected override AuxiliarViewModel CreateNewElement(Auxiliar valModel, eAccionSR valAction) {
            Auxiliar xModelAuxiliar=valModel;
            // A null model is replaced by a new empty Auxiliar, so the view model always wraps a
            // model.
            if(xModelAuxiliar==null) {
                xModelAuxiliar=new Auxiliar();
            }
            return new AuxiliarViewModel(xModelAuxiliar,valAction);
        }
        protected override LibSearchCriteria GetMFCCriteria() {
            // Limits the search to the current period: the integer stored under Periodo in the MFC
            // info is matched against ConsecutivoPeriodo in Gv_Auxiliar_B1.
            return LibSearchCriteria.CreateCriteria("Contab.Gv_Auxiliar_B1.ConsecutivoPeriodo",LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo"));
        }
        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<System.Collections.Generic.IList<Cyretra.Contab.Ccl.WinCont.Auxiliar>, System.Collections.Generic.IList<Cyretra.Contab.Ccl.WinCont.Auxiliar>> GetBusinessComponent() {
            // Returns a new clsAuxiliarNav on each call; ExecuteGenerarAuxiliar also casts this
            // result to IAuxiliarPdn.
            return new clsAuxiliarNav();
        }//GetBusinessComponent
        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsAuxiliarRpt();
        }//GetDataRetrievesInstance
        /// <summary>
        /// Printed lists use the generic list report with the grid's field formats and the given
        /// parameters.
        /// </summary>
        protected override ILibRpt GetReportForList(string valModuleName,ILibReportInfo valReportInfo,LibCollFieldFormatForGrid valFieldsFormat,LibGpParams valParams) {
            return new LibGenericList(valModuleName,valReportInfo,valFieldsFormat,valParams);
        }//GetReportForList
        #region Commands
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The ribbon group reads these properties when it is built, and
            // ExecuteCommandsRaiseCanExecuteChanged calls them with no null check, so they must
            // exist by then.
            CambiarCodigoCommand = new RelayCommand(ExecuteCambiarCodigoCommand, CanExecuteCambiarCodigoCommand);
            UnificarAuxiliarCommand = new RelayCommand(ExecuteUnificarAuxiliarCommand, CanExecuteUnificarAuxiliarCommand);
            GenerarAuxiliarClientesCommand = new RelayCommand(ExecuteGenerarAuxiliarClientesCommand, CanExecuteGenerarAuxiliarClientesCommand);
            GenerarAuxiliarProveedoresCommand = new RelayCommand(ExecuteGenerarAuxiliarProveedoresCommand, CanExecuteGenerarAuxiliarProveedoresCommand);
        } // InitializeCommands()
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The group goes only on the first tab; when there is no tab, the special-process
            // buttons are not shown at all.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count>0) {
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateProcesosEspecialesAuxiliarRibbonGroup());
            }
        }
        protected override bool CanExecuteCreateCommand() {
            // Create needs module access and the Insertar right but no current item, unlike the
            // other item actions.
            return HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Insertar");
        } // CanExecuteCreateCommand
        protected override bool CanExecuteDeleteCommand() {
            bool result = false;
            // When this is already false, for example with no row selected, the && below stops
            // early, so CurrentItem.TipodeAuxiliar is never read on a null item.
            result = HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Eliminar") && CurrentItem != null;
            // Outside WinCont, only Empleados and Otros records can be deleted; a selected
            // Clientes record, for example, gives false even with the Eliminar right.
            if (!LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()))
            {
                result = result && (CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Empleados || CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Otros);
            }
            return result;
        } // CanExecuteDeleteCommand
        protected override bool CanExecuteUpdateCommand() {
            bool result = false;
            result = HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Modificar") && CurrentItem != null;
            // The same type limit as delete applies to update outside WinCont.
            if (!LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()))
            {
                result = result && (CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Empleados || CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Otros);
            }
            return result;
        } // CanExecuteUpdateCommand
        protected override bool CanExecuteReadCommand() {
            // Reading has no type limit in any program; it needs only access, Consultar and a
            // selected row.
            return HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Consultar") && CurrentItem != null;
        } // CanExecuteReadCommand
        private bool CanExecuteCambiarCodigoCommand() {
            bool result = false;
            // This right name must match the entry in HasAccessToModule, or the user could hold it
            // and still be denied module access.
            result = HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Cambiar Código Auxiliar") && CurrentItem != null;
            if (!LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()))
            {
                result = result && (CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Empleados || CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Otros);
            }
            return result;
        }
        private bool CanExecuteUnificarAuxiliarCommand() {
            bool result = false;
            result = HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Unificar Auxiliares") && CurrentItem != null;
            if (!LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()))
            {
                result = result && (CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Empleados || CurrentItem.TipodeAuxiliar == eGrupoAuxiliar.Otros);
            }
            return result;
        }
        protected override bool HasAccessToModule() {
            // Three conditions must hold: the company is not a general catalog, the company uses
            // auxiliares, and the user holds at least one of six rights. For example, a user with
            // only Consultar passes, so Search and Print are enabled while Create stays false.
            return !LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania","EsCatalogoGeneral") && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania","UsaAuxiliares")
            && (LibSecurityManager.CurrentUserHasAccessTo(ModuleName,"Insertar")
            || LibSecurityManager.CurrentUserHasAccessTo(ModuleName,"Eliminar")
            || LibSecurityManager.CurrentUserHasAccessTo(ModuleName,"Modificar")
            || LibSecurityManager.CurrentUserHasAccessTo(ModuleName,"Consultar")
            || LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Cambiar Código Auxiliar")
            || LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Unificar Auxiliares"));
        }
        protected override bool CanExecuteSearchCommand() {
            // Searching and printing need only module access, not a particular right or a
            // selection.
            return HasAccessToModule();
        } // CanExecuteSearchCommand
        protected override bool CanExecutePrintCommand() {
            return HasAccessToModule();
        } // CanExecutePrintCommand
        protected override LibSearchCriteria GetCriteria() {
            return base.GetCriteria();
        }
        private LibRibbonGroupData CreateProcesosEspecialesAuxiliarRibbonGroup() {
            // Every button uses the same image and has its own KeyTip, 3 to 6. IsVisible is read
            // once when the group is built, so a read-only database hides every button in the
            // group.
            LibRibbonGroupData result = new LibRibbonGroupData("Procesos Especiales");
            result.ControlDataCollection.Add(new LibRibbonButtonData {
                Label = "Cambiar Código",
                Command = CambiarCodigoCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/specializedUpdate.png",UriKind.Relative),
                ToolTipDescription = "Cambia el código del auxiliar seleccionado.",
                ToolTipTitle = "Cambiar Código",
                KeyTip = "3",
                IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB
            });
            result.ControlDataCollection.Add(new LibRibbonButtonData {
                Label = "Unificar Auxiliar",
                Command = UnificarAuxiliarCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/specializedUpdate.png",UriKind.Relative),
                ToolTipDescription = "Elimina el auxiliar seleccionado para sustituirlo por otro ya existente.",
                ToolTipTitle = "Unificar Auxiliar",
                KeyTip = "4",
                IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB
            });
            // The two generation buttons are added only when the running program is not WinCont.
            // Their commands check only module access and the insert right, so hiding the buttons
            // is what keeps them out of WinCont.
            if(!LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials,LibProduct.GetInitialsWinCont())) {
                result.ControlDataCollection.Add(new LibRibbonButtonData {
                    Label = "Generar Auxiliares de Clientes",
                    Command = GenerarAuxiliarClientesCommand,
                    LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/specializedUpdate.png",UriKind.Relative),
                    ToolTipDescription = "Generar Auxiliares desde Clientes.",
                    ToolTipTitle = "Generar Auxiliares",
                    KeyTip = "5",
                    IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB
                });
                result.ControlDataCollection.Add(new LibRibbonButtonData {
                    Label = "Generar Auxiliares de Proveedores",
                    Command = GenerarAuxiliarProveedoresCommand,
                    LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/specializedUpdate.png",UriKind.Relative),
                    ToolTipDescription = "Generar Auxiliares desde Proveedores.",
                    ToolTipTitle = "Generar Auxiliares",
                    KeyTip = "6",
                    IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB
                });
            }
            return result;
        }
        /// <summary>
        /// Set only in InitializeCommands and bound to the Cambiar Código ribbon button.
        /// </summary>
        public RelayCommand CambiarCodigoCommand {
            get ;
            private set;
        }
        protected override void ExecuteCommandsRaiseCanExecuteChanged() {
            // The base refreshes its own commands; the four commands added here are refreshed too,
            // so their buttons follow the current selection and rights each time this runs.
            base.ExecuteCommandsRaiseCanExecuteChanged();
            CambiarCodigoCommand.RaiseCanExecuteChanged();
            UnificarAuxiliarCommand.RaiseCanExecuteChanged();
            GenerarAuxiliarClientesCommand.RaiseCanExecuteChanged();
            GenerarAuxiliarProveedoresCommand.RaiseCanExecuteChanged();
        }
        private void ExecuteCambiarCodigoCommand() {
            try {
                // Built from the selected item's model; when run through the command, CanExecute
                // has already required CurrentItem to be non-null.
                AuxiliarCambiarCodigoViewModel xViewModel=CreateNewElementForCambiarCodigo(CurrentItem.GetModel(),eAccionSR.CambiarCodigo);
                xViewModel.InitializeViewModel(eAccionSR.CambiarCodigo,"Cambiar Código");
                // The list is searched again only when the editor returns true, so the new code
                // appears; a cancelled editor leaves the list as it was.
                if (LibMessages.EditViewModel.ShowEditor(xViewModel)) {
                    SearchItems();
                }
            }  catch (System.AccessViolationException) {
                // AccessViolationException is rethrown so it does not fall into the general catch
                // below and show up as an ordinary error dialog.
                throw;
            } catch (CyretraException exc) {
                // Business-rule exceptions marked ShowMessage become a consistency warning; any
                // other CyretraException, like any other exception, goes to the error dialog.
                if(exc.ExceptionManagementType == eExceptionManagementType.ShowMessage) {
                    LibMessages.MessageBox.Warning(null,exc.Message,"Validación de Consistencia");
                } else {
                    LibMessages.RaiseError.ShowError(exc);
                }
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }
        }
        private AuxiliarCambiarCodigoViewModel CreateNewElementForCambiarCodigo(Auxiliar valModel,eAccionSR valAction) {
            return new AuxiliarCambiarCodigoViewModel(valModel,valAction);
        }
        public RelayCommand UnificarAuxiliarCommand {
            get ;
            private set;
        }
        private void ExecuteUnificarAuxiliarCommand() {
            try {
                AuxiliarUnificarAuxiliarViewModel xViewModel=CreateNewElementForUnificarAuxiliar(CurrentItem.GetModel(),eAccionSR.CambiarCodigo);
                xViewModel.InitializeViewModel(eAccionSR.CambiarCodigo,"Unificar Auxiliares");
                // After a confirmed merge, the list is searched again, since the selected record
                // is replaced by an existing one.
                if (LibMessages.EditViewModel.ShowEditor(xViewModel)) {
                    SearchItems();
                }
            }  catch (System.AccessViolationException) {
                throw;
            } catch (CyretraException exc) {
                // Exceptions are handled the same way as in ExecuteCambiarCodigoCommand.
                if(exc.ExceptionManagementType == eExceptionManagementType.ShowMessage) {
                    LibMessages.MessageBox.Warning(null,exc.Message,"Validación de Consistencia");
                } else {
                    LibMessages.RaiseError.ShowError(exc);
                }
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc);
            }
        }
        private AuxiliarUnificarAuxiliarViewModel CreateNewElementForUnificarAuxiliar(Auxiliar valModel,eAccionSR valAction) {
            return new AuxiliarUnificarAuxiliarViewModel(valModel,valAction);
        }
        public RelayCommand GenerarAuxiliarClientesCommand
        {
            get;
            private set;
        } // GenerarAuxiliarClientesCommand

        public RelayCommand GenerarAuxiliarProveedoresCommand
        {
            get;
            private set;
        } // GenerarAuxiliarProveedoresCommand

        private bool CanExecuteGenerarAuxiliarClientesCommand()
        {
            // Generating creates records, so it needs the same Insertar right as Create.
            return HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Insertar");
        } // CanExecuteGenerarAuxiliarClientesCommand

        private bool CanExecuteGenerarAuxiliarProveedoresCommand()
         {
            return HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Insertar");
        } // CanExecuteGenerarAuxiliarProveedoresCommand

        private void ExecuteGenerarAuxiliarClientesCommand()
        {
            // Both generate commands share ExecuteGenerarAuxiliar and pass only a different group.
            ExecuteGenerarAuxiliar(eGrupoAuxiliar.Clientes);
        } // ExecuteGenerarAuxiliarClientesCommand

        private void ExecuteGenerarAuxiliarProveedoresCommand()
        {
            ExecuteGenerarAuxiliar(eGrupoAuxiliar.Proveedores);
        } // ExecuteGenerarAuxiliarProveedoresCommand

        private void ExecuteGenerarAuxiliar(eGrupoAuxiliar valGrupoAuxiliar)
        {
            try
            {
                // Period and company come from the MFC info, and the group is turned into its
                // database value with EnumToDbValue before being passed to GenerarAuxiliares.
                if ((GetBusinessComponent() as IAuxiliarPdn).GenerarAuxiliares(LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo"), LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"), LibConvert.EnumToDbValue((int)valGrupoAuxiliar)))
                {
                    // The message and the new search happen only when GenerarAuxiliares returns
                    // true; a false result shows nothing and leaves the list unchanged.
                    LibMessages.MessageBox.Information(null, "El proceso ha conluido con éxito.", "EXITO");
                    SearchItems();
                }
            }
            catch (System.AccessViolationException)
            {
                // As in the other commands, this is rethrown instead of being shown.
                throw;
            }
            catch (CyretraException exc)
            {
                if (exc.ExceptionManagementType == eExceptionManagementType.ShowMessage)
                {
                    LibMessages.MessageBox.Warning(null, exc.Message, "Validación de Consistencia");
                }
                else
                {
                    LibMessages.RaiseError.ShowError(exc);
                }
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc);
            }
        } // ExecuteGenerarAuxiliar
        #endregion //Commands
    } //class
} //namespace
