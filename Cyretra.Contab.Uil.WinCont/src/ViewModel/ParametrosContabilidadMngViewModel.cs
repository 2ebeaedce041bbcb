/*
 * Manages the accounting parameters module for the current company instead of a searchable list.
 * The ribbon loses its insert, delete, search and list-print controls. The read and update
 * commands each open a ParametrosContabilidadViewModel editor, in Consultar or Modificar mode.
 * Whether the commands are available depends on global company values and the current user's
 * rights: a company flagged as general catalog gets no access, and a company consecutive of zero
 * or less disables both commands. Exceptions from opening the editor become a warning, an error
 * dialog or a rethrow, depending on their type.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Services;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.WpfControls;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Uil.WinCont.Properties;
using LibCyretra.Aos.ARRpt.Reports;
using Cyretra.Contab.Rpt.WinCont;
using LibCyretra.Aos.Base.Report;
using Cyretra.Contab.RptOXml.Wincont;
using System.Security.Permissions;
using System.IO.Packaging;
#endregion //Imports

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    #region ParametrosContabilidadMngViewModel
    public class ParametrosContabilidadMngViewModel : LibMngViewModel<ParametrosGenViewModel, ParametrosGen> {
        #region Propiedades

        public override string ModuleName {
            get { return "Parámetros Contabilidad"; }
        }

        #endregion //Propiedades
        #region Constructores

        public ParametrosContabilidadMngViewModel() {
            Title = "Buscar " + ModuleName;
            // List ordering member that the base manager uses when it queries records.
            OrderByMember = "Secuencial";
        }

        #endregion //Constructores
        #region Metodos Generados
        protected override ParametrosGenViewModel CreateNewElement(ParametrosGen valModel, eAccionSR valAction) {
            return null;
        }

        /// <summary>
        /// Supplies the navigation business component that the base class uses to fetch
        /// ParametrosGen records.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<ParametrosGen>, IList<ParametrosGen>> GetBusinessComponent() {
            return new clsParametrosGenNav();
        }
        protected override ILibReportInfo GetDataRetrievesInstance() {
            return null;
        }

        /// <summary>
        /// Builds the generic list report from the module name, report info, grid field formats and
        /// parameters it receives.
        /// </summary>
        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();            
            // Updating is switched off whenever the current company is marked as a general
            // catalog, whatever the user's rights.
            CanUpdate = !(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania", "EsCatalogoGeneral"));
        }
        
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Controls are removed only when the base ribbon produced at least one tab; with no
            // tabs the ribbon is left untouched.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.RemoveRibbonControl("Consultas", "Buscar");
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
            }
        }
        
        protected override void SearchItems() {
        }
        
                
                #endregion Metodos Generados
                #region Metodos

        /// <summary>
        /// Needs the module access check, the explicit Modificar right and a company consecutive
        /// above zero. For example, a consecutive of 0 disables update even for a user with full
        /// rights.
        /// </summary>
        protected override bool CanExecuteUpdateCommand() {
            return HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Parámetros Contabilidad", "Modificar") && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania") > 0;
        }

        /// <summary>
        /// Same test as update but without the Modificar right, because HasAccessToModule already
        /// accepts either Consultar or Modificar.
        /// </summary>
        protected override bool CanExecuteReadCommand() {
            return HasAccessToModule() && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania") > 0;
        }

        protected override void ExecuteReadCommand() {
            try {
                // Opens the editor in read mode. AccessViolationException propagates, alert
                // exceptions become a warning titled with the module name, and anything else goes
                // to the error dialog.
                LibMessages.EditViewModel.ShowEditor(CreateNewElemntForParametroContabilidad(eAccionSR.Consultar));
            } catch (AccessViolationException) {
                throw;
            } catch (CyretraAlertException exAlert) {
                LibMessages.MessageBox.Warning(this, exAlert.Message, ModuleName);
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        private ParametrosContabilidadViewModel CreateNewElemntForParametroContabilidad(eAccionSR valAction) {
            return new ParametrosContabilidadViewModel(valAction);
        }

        protected override void ExecuteUpdateCommand() {
            try {
                // Same flow as the read command, but the editor is created in Modificar mode,
                // which adds its save button to the ribbon.
                LibMessages.EditViewModel.ShowEditor(CreateNewElemntForParametroContabilidad(eAccionSR.Modificar));
            } catch (AccessViolationException) {
                throw;
            } catch (CyretraAlertException exAlert) {
                LibMessages.MessageBox.Warning(this, exAlert.Message, ModuleName);
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        protected override bool HasAccessToModule() {
            // True only when the company is not a general catalog and the user holds either the
            // Modificar or the Consultar right on this module.
            return !(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Compania", "EsCatalogoGeneral"))  &&  (LibSecurityManager.CurrentUserHasAccessTo("Parámetros Contabilidad", "Modificar") || LibSecurityManager.CurrentUserHasAccessTo("Parámetros Contabilidad", "Consultar"));
        }
                #endregion //Metodos
            }
        #endregion ParametrosContabilidadMngViewModel
    }
