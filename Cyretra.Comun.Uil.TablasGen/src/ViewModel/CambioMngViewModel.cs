/*
 * Drives the search-and-list screen for exchange rates (Cambio), building per-row CambioViewModel
 * editors and tailoring columns, ribbon groups and commands to the configured country and product.
 * Peru gets a synchronize command that fetches the day's USD rate through ICambioPdn and inserts
 * or updates today's rate depending on whether one already exists and whether the fetched rate is
 * dated today. Products whose initials match LibProduct.GetInitialsSaw() lose the modify and
 * delete buttons and gain a traceability button that loads an audit-report type from a DLL beside
 * the entry assembly. Other products get an import button. Every action is gated by "Tablas"
 * permissions from LibSecurityManager, and successful changes end with a new search so the list
 * shows them.
 */
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LibCyretra.Aos.DefGen;
using System.Runtime.CompilerServices;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class CambioMngViewModel : LibMngViewModel<CambioViewModel, Cambio>{
        public override string ModuleName {
            get { return "Cambio"; }
        }
        /// <summary>
        /// Assigned only in InitializeCommands when the country is Peru, so it stays null
        /// elsewhere; the ribbon group that binds it is likewise added only for Peru.
        /// </summary>
        public RelayCommand SincronizarTasaDeCambioCommand {
            get;
            set;
        }
        public RelayCommand ImportarTasasDesdeFechaCommand {
            get;
            set;
        }

        public RelayCommand ImportarCambioCommand {
            get;
            private set;
        }

        public RelayCommand ViewInfoCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Sorts newest validity date first, then by currency code within a date.
        /// </summary>
        public CambioMngViewModel() {
            Title = "Buscar " + ModuleName;
            OrderByMember = "FechaDeVigencia DESC, CodigoMoneda";   
        }

        protected override void RemoveColumnsIfNecesary() {
            base.RemoveColumnsIfNecesary();
            // Column removal runs from the highest index down: removing index 5 first leaves
            // indexes 4, 3 and 2 pointing at the same columns as before, so the header rename and
            // the second removal hit the intended columns.
            if (LibDefGen.ProgramInfo.IsCountryVenezuela()) {
                base.RemoveColumnByIndex(5);
                base.VisibleColumns[4].Header = "Cambio";
                if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSaw())) {
                    base.RemoveColumnByIndex(2);
                } else {
                    base.RemoveColumnByIndex(3);
                }
            }
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // Created only for Peru, matching the Peru-only ribbon group that binds it.
            if (LibDefGen.ProgramInfo.IsCountryPeru()) {
                this.SincronizarTasaDeCambioCommand = new RelayCommand(new Action(this.ExecuteSincronizarTasaDeCambio));
            }            
            this.ImportarCambioCommand = new RelayCommand(new Action(this.ExecuteImportarCambioCommand), new Func<bool>(this.CanExecuteImportarCambioCommand));
            ViewInfoCommand = new RelayCommand(new Action(ExecuteViewInfoCommand), new Func<bool>(CanExecuteViewInfoCommand));
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Index 0 is used below, so nothing is added when the base ribbon produced no tabs.
            if (base.RibbonData.TabDataCollection != null && base.RibbonData.TabDataCollection.Count > 0) {
                if (LibDefGen.ProgramInfo.IsCountryPeru()) {
                    base.RibbonData.TabDataCollection[0].AddTabGroupData(CreateAccionesEspecialesRibbonGroup());
                }

                // The product test chooses between two mutually exclusive layouts: a read-only
                // list with a traceability button, or the import group.
                if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSaw())) {
                    RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                    RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                    LibRibbonGroupData tabConsultasData = base.RibbonData.GetRibbonGroupData("Consultas");
                    // The traceability button is added only if the base ribbon contains a
                    // "Consultas" group.
                    if (tabConsultasData != null) {
                        tabConsultasData.ControlDataCollection.Add(CreateRibbonButtonData("Trazabilidad", ViewInfoCommand,
                            new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/read.png", UriKind.Relative),
                            "Trazabilidad Tasa de Cambio", "Trazabilidad"));
                    }
                } else {
                    base.RibbonData.TabDataCollection[0].AddTabGroupData(CreateImportarCambioRibbonGroup());
                }
            }
        }

        private LibRibbonGroupData CreateAccionesEspecialesRibbonGroup() {
            LibRibbonGroupData myGroup = new LibRibbonGroupData("Accones Especiales");
            myGroup.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Sincronizar",
                Command = this.SincronizarTasaDeCambioCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/refresh.png", UriKind.Relative),
                ToolTipDescription = "Sincronizar Tasa del día con la SUNAT",
                ToolTipTitle = "Cambio"
            });
            return myGroup;
        }

        protected override bool ShowEditor(CambioViewModel valViewModel) {
            bool flag = base.ShowEditor(valViewModel);
            return flag;
        }

        protected override void ExecuteReadCommand() {
            if (this.CurrentItem != null) {
                // Opens the selected row in consult mode through the base editor, without this
                // class's CreateNewElement.
                CambioViewModel tasaDeCambioViewModel = base.CreateNewElement(this.CurrentItem.GetModel(), eAccionSR.Consultar);
                tasaDeCambioViewModel.InitializeViewModel(eAccionSR.Consultar);
                base.ShowEditor(tasaDeCambioViewModel);
            } else if (this.Items != null && this.Items.Count > 0) {
                LibMessages.MessageBox.Warning(this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", this.Title);
            }
        }

        private LibRibbonGroupData CreateImportarCambioRibbonGroup() {
            LibRibbonGroupData myGroup = new LibRibbonGroupData("Importar");
            myGroup.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Importar Cambio",
                Command = this.ImportarCambioCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
                ToolTipDescription = "Importar Tasas de Cambio",
                ToolTipTitle = "Importar Cambio"
            });
            return myGroup;
        }

        private void ExecuteSincronizarTasaDeCambio() {
            try {
                // The cast throws if the business component does not implement ICambioPdn; the
                // catch below turns that, like any other failure, into a message.
                var myComponent = (ICambioPdn)this.BusinessComponent;
                Cambio myCambioSunat = myComponent.GetCambioSunat();
                decimal oldTasa;
                if (myCambioSunat == null) {
                    // A null fetch is turned into an exception so it reaches the same catch
                    // message as other failures.
                    throw new Exception("No se pudo establecer conexión con \"www.sunat.gob.pe\"");
                }
                // Four outcomes follow: with a rate already stored for today, the user confirms an
                // update, and the prompt names the older date if the fetched rate is dated before
                // today; with no stored rate, today's rate is inserted without asking, using the
                // last published values when the fetched rate is older, and the user is told which
                // case applied.
                if (myComponent.ExisteTasaDeCambioParaElDia("USD", LibDate.Today(), out oldTasa)) {
                    // For example, if the fetched rate is dated one day before today, this test is
                    // true and the prompt offers to copy that earlier purchase and sale rate onto
                    // today.
                    if (LibDate.F1IsLessThanF2(myCambioSunat.FechaDeVigencia, LibDate.Today())) {
                        if (LibMessages.MessageBox.YesNo(this, "Aparentemente la Sunat no ha publicado la tasa del día, desea modificar la tasa de cambio a la del último día publicado que fue el "
                        + myCambioSunat.FechaDeVigencia.ToShortDateString() + " cuyo valor de compra fue: " + myCambioSunat.CambioAMonedaLocal + " y de venta: " + myCambioSunat.CambioAMonedaLocalVenta + "?", "Tasa de Cambio")) {
                            myComponent.ActualizarTasaDeCambioParaElDia("USD", LibDate.Today(), myCambioSunat.CambioAMonedaLocal, myCambioSunat.CambioAMonedaLocalVenta);
                        }
                    } else if (LibMessages.MessageBox.YesNo(this, "Esta seguro que desea modificar los valores de Tasa de Cambio actuales?", "Tasa de Cambio")) {
                        myComponent.ActualizarTasaDeCambioParaElDia("USD", LibDate.Today(), myCambioSunat.CambioAMonedaLocal, myCambioSunat.CambioAMonedaLocalVenta);
                    }
                } else {
                    if (LibDate.F1IsLessThanF2(myCambioSunat.FechaDeVigencia, LibDate.Today())) {
                        myComponent.InsertarTasaDeCambioParaElDia("USD", LibDate.Today(), myCambioSunat.CambioAMonedaLocal, myCambioSunat.CambioAMonedaLocalVenta);
                        LibMessages.MessageBox.Information(this, "Aparentemente la Sunat no ha publicado la tasa del día, el sistema trajo la tasa de cambio del último día publicado que fue el "
                        + myCambioSunat.FechaDeVigencia.ToShortDateString() + " cuyo valor de compra fue: " + myCambioSunat.CambioAMonedaLocal + " y de venta: " + myCambioSunat.CambioAMonedaLocalVenta + ". Se asignarán estos valores de tasa de cambio para el día de hoy.", "Notificación");
                    } else {
                        myComponent.InsertarTasaDeCambioParaElDia("USD", LibDate.Today(), myCambioSunat.CambioAMonedaLocal, myCambioSunat.CambioAMonedaLocalVenta);
                        LibMessages.MessageBox.Information(this, "Se sincronizó las tasa del día con la SUNAT", "Notificación");
                    }                    
                }
                // The list is refreshed even when the user declined the update.
                base.ExecuteSearchCommand();
            } catch (Exception e) {
                // Failures are reported as information and not rethrown, so the screen stays
                // usable.
                LibMessages.MessageBox.Information(this, "No se pudo sincronizar la tasa de cambio del día con la SUNAT. \r\n\r\n" + e.Message, "Información");
            }
        }

        private void ExecuteImportarCambioCommand() {
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
            try {
                // After the import editor closes the list is searched again, so imported rates
                // appear.
                ImportarCambioViewModel importarCambioViewModel = new ImportarCambioViewModel();
                importarCambioViewModel.InitializeViewModel(eAccionSR.Importar);
                LibMessages.EditViewModel.ShowEditor(importarCambioViewModel, true);
                this.ExecuteSearchCommand();
            } catch (AccessViolationException) {
                throw;
            } catch(Exception ex){
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        protected override CambioViewModel CreateNewElement(Cambio valModel, eAccionSR valAction) {
            // A null model, as when creating a record, is replaced by a new empty Cambio.
            if (valModel == null) {
                valModel = new Cambio();
            }
            CambioViewModel result = new CambioViewModel(valModel, valAction, false);
            // The editor is initialized with the same action it was built with before it is
            // returned.
            result.InitializeViewModel(valAction);
            return result;
        }

        protected override ILibBusinessComponentWithSearch<IList<Cambio>, IList<Cambio>> GetBusinessComponent() {
            // A new navigation component is created on each call.
            return new clsCambioNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsCambioRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibCyretra.Aos.ARRpt.Reports.LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override bool CanExecuteCreateCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar");
        }

        protected override bool CanExecuteDeleteCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar");
        }

        protected override bool CanExecuteUpdateCommand() {
            // Update and read also require a selected row, so the buttons disable when nothing is
            // selected.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
                && this.CurrentItem != null;
        }

        protected override bool CanExecuteReadCommand() {
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar")
                && this.CurrentItem != null;
        }

        protected override bool CanExecuteSearchCommand() {
            return HasAccessToModule();
        }

        private bool CanExecuteImportarCambioCommand() {
            // Import can add or overwrite rates, so it needs both insert and modify rights.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
                && LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar");
        }

        protected override bool HasAccessToModule() {
            // Any one of the four "Tablas" rights is enough to open the module and search.
            return LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Insertar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Eliminar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Modificar")
                || LibSecurityManager.CurrentUserHasAccessTo("Tablas", "Consultar");
        }


        public bool CanExecuteViewInfoCommand() {
            return true;
        }
        private void ExecuteViewInfoCommand() {
            string strPathLibreria;
            try {
                // GetEntryAssembly can return null when the code is hosted by unmanaged code, so
                // the executing assembly's folder is used instead.
                strPathLibreria = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
                if (Directory.Exists(strPathLibreria)) {
                    IAuditoriaInformes myInfo;
                    // Looks up the exact type name "AuditoriaInformes" in the DLL loaded from that
                    // folder; if the file is missing, LoadFrom throws and the catch below shows
                    // the error.
                    Type type = Assembly.LoadFrom(Path.Combine(strPathLibreria, "Cyretra.Saw.LibReportAu.dll")).GetType("AuditoriaInformes");
                    // The report opens only when the type exists and implements
                    // IAuditoriaInformes; otherwise the command ends silently.
                    if (type != null && typeof(IAuditoriaInformes).IsAssignableFrom(type)) {
                        myInfo = Activator.CreateInstance(type) as IAuditoriaInformes;
                        if (myInfo != null) {
                            myInfo.VerInformeDeAuditoria();
                        }
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
    }
}
