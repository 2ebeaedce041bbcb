/*
 * Drives the management screen for the current company's accounting periods. It lists periods
 * filtered by the company number in the MFC info, oldest opening date first, and builds a ribbon
 * with a "Procesos" group of period operations. The base class calls the overridden factory
 * methods to get the business component, the report source and each row's view model, and calls
 * InitializeCommands and InitializeRibbon to wire commands to buttons. Almost every CanExecute
 * gate first refuses work when the company is flagged as the general catalog, and several also
 * read the closed-period flag from the shared global values. The two level-change operations open
 * their editor only when no input window is open and the current period is not closed.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Comun.Ccl.LeyCosto;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Brl.WinCont.Reportes;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.ARRpt.Reports;
using System.Windows;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    /// <summary>
    /// Overrides hooks of the generic master manager; its gates combine the catalog flag, security
    /// rights and, where it is ORed in, an active programmer session that alone is enough to enable
    /// the command.
    /// </summary>
    public class PeriodoMngViewModel : LibMngMasterViewModelMfc<PeriodoViewModel, Periodo> {

	/// <summary>
	/// Besides the title, this text is the security module checked by the InsertarAnterior and
	/// InsertarSiguientePeriodo gates and the caption of the level-change alerts, so changing it
	/// changes which rights those gates look up.
	/// </summary>
	public override string ModuleName {
		get { return "Período"; }
	  }

		#region Commands
        public RelayCommand EscogerCommand { get; private set; }
		public RelayCommand<ParameterCommand> AbrirCerrarMesCommand { get; private set; }
		public RelayCommand DefinirCuentasDeInformesCommand { get; private set; }
        public RelayCommand ReAbrirPeriodoCommand { get; private set; }
        public RelayCommand CambiarPrimerNivelParaAsientoCommand { get; private set; }
        public RelayCommand CambiarNivelParaImpresionCommand { get; private set; }
        public RelayCommand CambiarFechaDeCierreCommand { get; private set; }
        #endregion // Commands

        /// <summary>
        /// Both context objects come from the LibGlobalValues singleton, the same source the
        /// level-change commands use to read the current company and period.
        /// </summary>
        public PeriodoMngViewModel() :
            base(LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            Title = "Buscar " + ModuleName;
            // Ordering by opening date ascending lists the periods oldest first.
            OrderByMember = "FechaDeApertura";
            OrderByDirection = "ASC";
        }

        /// <summary>
        /// A null model is replaced by an empty Periodo, so the returned view model never wraps
        /// null.
        /// </summary>
        protected override PeriodoViewModel CreateNewElement(Periodo valModel, eAccionSR valAction) {
            if (valModel == null) {
                valModel = new Periodo();
            }
          return new PeriodoViewModel(valModel, valAction);
        }

        /// <summary>
        /// Limits the search to periods of the current company; for example, company 3 in the MFC
        /// info gives the criterion Gv_Periodo_B1.ConsecutivoCompania = 3.
        /// </summary>
        protected override LibCyretra.Aos.Base.LibSearchCriteria GetMFCCriteria() {
          int mConsecutivoCompania = this.Mfc.GetInt("Compania"); 
          return LibCyretra.Aos.Base.LibSearchCriteria.CreateCriteria("Gv_Periodo_B1.ConsecutivoCompania", mConsecutivoCompania);
        }

		/// <summary>
		/// A new navigation component is created on each call; it supplies the period lists that
		/// the base class searches.
		/// </summary>
		protected override ILibBusinessMasterComponentWithSearch<IList<Periodo>, IList<Periodo>> GetBusinessComponent() {
			return new clsPeriodoNav();
		}

		/// <summary>
		/// Supplies the data source that GetReportForList receives as valReportInfo when the list
		/// is printed.
		/// </summary>
		protected override ILibReportInfo GetDataRetrievesInstance() {
			return new clsPeriodoRpt();
		}

        /// <summary>
        /// Wraps the report data, field formats and parameters in a generic list report, with no
        /// layout specific to periods.
        /// </summary>
        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        /// <summary>
        /// Base commands are created first; this adds only four commands of its own.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();
            EscogerCommand = new RelayCommand(ExecuteEscogerCommand, CanExecuteEscogerCommand);
            // Reuses the base create handler, but enablement comes from
            // CanExecuteInsertarAnteriorCommand, which requires supervisor status.
            InsertarAnteriorCommand = new RelayCommand(ExecuteCreateCommand, CanExecuteInsertarAnteriorCommand);
            CambiarPrimerNivelParaAsientoCommand = new RelayCommand(ExecuteCambiarPrimerNivelParaAsientoCommand, CanExecuteCambiarPrimerNivelParaAsientoCommand);
            CambiarNivelParaImpresionCommand = new RelayCommand(ExecuteCambiarNivelParaImpresionCommand, CanExecuteCambiarNivelParaImpresionCommand);
        }

        /// <summary>
        /// The base ribbon must be built first because this edits its "Administrar" and "Consultas"
        /// groups. Each button stores the command object present when it is built, so a command
        /// property that is still null at that moment leaves its button without a command.
        /// </summary>
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // When there are no tabs, nothing is changed, and the Procesos group is not added
            // either.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                // The stock insert and edit buttons are removed; "Abrir Siguiente Período" is then
                // inserted at index 1, the second place in the group.
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Modificar");
                LibRibbonGroupData mRibbonGroupData = this.RibbonData.GetRibbonGroupData("Administrar");
                mRibbonGroupData.ControlDataCollection.Insert(1, CreateRibbonButtonData("Abrir Siguiente Período", InsertarSiguientePeriodoCommand,
                                    new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative), "Crear Período Anterior", "Abrir Siguiente Período"));

                // The Consultas group is optional; when it exists, the print-list button goes in
                // at index 2, the third place.
                mRibbonGroupData = this.RibbonData.GetRibbonGroupData("Consultas");
                if (mRibbonGroupData != null) {
                    mRibbonGroupData.ControlDataCollection.Insert(2, CreateRibbonButtonData("Imprimir Lista", PrintCommand,
                                        new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/printList.png", UriKind.Relative), "Imprimir Lista", "Imprimir Lista"));
                }
                // The Procesos group is appended to the first tab only.
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateProcessRibbonGroup());
            }
        }

        /// <summary>
        /// Delete is allowed when the company is not the general catalog and the base rule allows
        /// it; an active programmer session allows it in every case.
        /// </summary>
        protected override bool CanExecuteDeleteCommand() {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && (base.CanExecuteDeleteCommand())) || LibSpecialSession.IsActiveProgrammerParameter();
        }

        /// <summary>
        /// Builds the buttons added to existing groups; the label and the tooltip title are passed
        /// separately.
        /// </summary>
        private LibRibbonButtonData CreateRibbonButtonData(string valLabel, RelayCommand valCommand, Uri valUri, string valToolTipDescription, string valToolTipTitle) {
            return new LibRibbonButtonData() {
                Label = valLabel,
                Command = valCommand,
                LargeImage = valUri,
                ToolTipDescription = valToolTipDescription,
                ToolTipTitle = valToolTipTitle
            };
        }

        #region Escoger 
        /// <summary>
        /// Only Escoger and InsertarAnterior are re-raised on top of the base commands; the other
        /// commands of this class are not refreshed here.
        /// </summary>
        protected override void ExecuteCommandsRaiseCanExecuteChanged() {
            base.ExecuteCommandsRaiseCanExecuteChanged();
            EscogerCommand.RaiseCanExecuteChanged();
            InsertarAnteriorCommand.RaiseCanExecuteChanged();
        }

        private bool CanExecuteEscogerCommand() {
            return true;
        }

        /// <summary>
        /// Hands the choice of period to the business process registered as "EscogerPeriodo";
        /// AccessViolationException is rethrown unchanged, and any other exception is shown to the
        /// user and then swallowed.
        /// </summary>
        private void ExecuteEscogerCommand() {
            try {
                LibBusinessProcess.Call("EscogerPeriodo");

            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion // Escoger

        #region InsertarAnterior
        public RelayCommand InsertarAnteriorCommand { get; private set; }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads (not catalog &amp;&amp; has
        /// Insertar &amp;&amp; is supervisor) || programmer session; for example, a catalog company
        /// with an active programmer session still returns true.
        /// </summary>
        private bool CanExecuteInsertarAnteriorCommand() {
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") &&
                (LibSecurityManager.CurrentUserHasAccessTo(this.ModuleName, "Insertar") && LibSecurityManager.CurrentUserIsSuperviser()) || LibSpecialSession.IsActiveProgrammerParameter();
        }
        #endregion // InsertarAnterior

        #region Imprimir
        /// <summary>
        /// Printing the list needs module access and a non-catalog company; a programmer session
        /// does not override this gate.
        /// </summary>
        protected override bool CanExecutePrintCommand() {
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && HasAccessToModule();
        }
        #endregion // Imprimir

        #region DefinirCuentasDeInformes
        /// <summary>
        /// Checks the "Definir Cuentas Informes" right on the "Cuenta" module rather than
        /// "Período", plus supervisor status, unless a programmer session is active.
        /// </summary>
        private bool CanExecuteDefinirCuentasDeInformesCommand() {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && LibSecurityManager.CurrentUserHasAccessTo("Cuenta", "Definir Cuentas Informes") && LibSecurityManager.CurrentUserIsSuperviser()) || LibSpecialSession.IsActiveProgrammerParameter();
        }
        #endregion // DefinirCuentasDeInformes

        #region AbrirCerrarMes
        /// <summary>
        /// The parameter is ignored, so the Abrir Mes and Cerrar Mes buttons share one result. Both
        /// need a non-catalog company, the "Abrir Mes" right on "Período" and the Periodo
        /// UsaCierreDeMes flag.
        /// </summary>
        private bool CanExecuteAbrirCerrarMesCommand(ParameterCommand valParameterCommand = null) {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral")
            && ((LibSecurityManager.CurrentUserHasAccessTo("Período", "Abrir Mes") && AppMemoryInfo.GlobalValuesGetBool("Periodo", "UsaCierreDeMes"))));
        }
        #endregion // AbrirCerrarMes

        #region Utilidades

        /// <summary>
        /// Buttons appear in the order they are added; Abrir Mes and Cerrar Mes share
        /// AbrirCerrarMesCommand and differ only in their ParameterCommand.
        /// </summary>
        private LibRibbonGroupData CreateProcessRibbonGroup() {

            LibRibbonGroupData mRibbonGroupData = new LibRibbonGroupData("Procesos");
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Definir Cuentas Informes",
                Command = DefinirCuentasDeInformesCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
                ToolTipDescription = "Definir Cuentas de Informes",
                ToolTipTitle = "Definir Cuentas de Informes"
            });
            // PermisoDeUsuario is evaluated once, when the group is built, so later changes to the
            // user's rights do not reach this parameter.
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Abrir Mes",
                Command = AbrirCerrarMesCommand,
                CommandParameter = new ParameterCommand(eAccionSR.Abrir, LibSecurityManager.CurrentUserHasAccessTo("Período", "Abrir Mes")),
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/exec.png", UriKind.Relative),
                ToolTipDescription = "Abrir Mes",
                ToolTipTitle = "Abrir Mes"
            });
            // Carries eAccionSR.Cerrar and the user's "Cerrar Mes" right, also captured at build
            // time.
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Cerrar Mes",
                Command = AbrirCerrarMesCommand,
                CommandParameter = new ParameterCommand(eAccionSR.Cerrar, LibSecurityManager.CurrentUserHasAccessTo("Período", "Cerrar Mes")),
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/exec.png", UriKind.Relative),
                ToolTipDescription = "Cerrar Mes",
                ToolTipTitle = "Cerrar Mes"
            });
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Re-Abrir Período",
                Command = ReAbrirPeriodoCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/exec.png", UriKind.Relative),
                ToolTipDescription = "Re-Abrir Período",
                ToolTipTitle = "Re-Abrir Período"
            });
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Cambiar Primer Nivel para Asientos",
                Command = CambiarPrimerNivelParaAsientoCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
                ToolTipDescription = "Cambiar Primer Nivel para Asientos",
                ToolTipTitle = "Cambiar Primer Nivel para Asientos"
            });
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Cambiar Nivel para Impresión",
                Command = CambiarNivelParaImpresionCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
                ToolTipDescription = "Cambiar Nivel para Impresión",
                ToolTipTitle = "Cambiar Nivel para Impresión"
            });
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Cambiar Fecha de Cierre",
                Command = CambiarFechaDeCierreCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
                ToolTipDescription = "Cambiar Fecha de Cierre",
                ToolTipTitle = "Cambiar Fecha de Cierre"
            });
            mRibbonGroupData.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Crear Período Anterior",
                Command = InsertarAnteriorCommand,
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative),
                ToolTipDescription = "Crear Período Anterior",
                ToolTipTitle = "Crear Período Anterior"
            });
            return mRibbonGroupData;
        }
        #endregion

        #region CierreCuentasDeResultado
        public RelayCommand CierreCuentasDeResultadoCommand { get; private set; }

        /// <summary>
        /// Blocks catalog companies and users for whom CurrentUserIsJefe is true; it checks no
        /// named right.
        /// </summary>
        private bool CanExecuteCierreCuentasDeResultadoCommand() {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && !LibSecurityManager.CurrentUserIsJefe());
        }
        #endregion // CierreCuentasDeResultado

        #region Cambiar primer nivel para asiento
        /// <summary>
        /// Requires a chosen company and period and no open input window. It then loads the current
        /// period and shows the editor only when that period is not closed.
        /// </summary>
        private void ExecuteCambiarPrimerNivelParaAsientoCommand() {
            try {
                // Returns here without showing anything on this path.
                if (!clsLibWcoUil.LaCompaniaYElPeriodoFueronEscogidos()) {
                    return;
                }
                // While any input window is open, the change is refused with an alert and nothing
                // else happens.
                if (LibWindowsManager.IsThereAnyOpenInput()) {
                    LibMessages.MessageBox.Alert(this, "Debe cerrar todas las pantallas para poder cambiar el Nivel para los Asientos.", ModuleName);
                } else {
                    // The period is rebuilt from the company and period numbers in the MFC info,
                    // with Cancelar as the action, and is initialized before PeriodoCerrado is
                    // read.
                    PeriodoViewModel mPeriodoViewModel = new PeriodoViewModel
                        (new Periodo() { ConsecutivoCompania = LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"), ConsecutivoPeriodo = LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo") }, eAccionSR.Cancelar);
                    mPeriodoViewModel.InitializeViewModel(eAccionSR.Cancelar);
                    // The editor is created and initialized before the closed check; for a closed
                    // period nothing is shown and no message appears.
                    CambiarNivelesParaAsientoViewModel mCambiarPrimerNivelParaAsientoViewModel = new CambiarNivelesParaAsientoViewModel();
                    mCambiarPrimerNivelParaAsientoViewModel.InitializeViewModel();
                    // This rechecks closure on the loaded period, while the CanExecute gate reads
                    // the global PeriodoCerrado flag; the editor opens only when both report the
                    // period as open.
                    if (!mPeriodoViewModel.PeriodoCerrado) {
                        LibMessages.EditViewModel.ShowEditor(mCambiarPrimerNivelParaAsientoViewModel, true);
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// Reads PeriodoCerrado from global app memory, so the button stays disabled for a closed
        /// period until that flag changes. It also needs a non-catalog company and the "Cambiar
        /// Primer Nivel Para Asientos" right.
        /// </summary>
        private bool CanExecuteCambiarPrimerNivelParaAsientoCommand() {
            bool mPeriodoCerrado = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Periodo", "PeriodoCerrado");
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && !mPeriodoCerrado &&
                LibSecurityManager.CurrentUserHasAccessTo("Período", "Cambiar Primer Nivel Para Asientos");
        }
        #endregion //Cambiar primer nivel para asiento

        #region Cambiar nivel para impresion
        /// <summary>
        /// Follows the same steps as the first-level change, but opens
        /// CambiarNivelParaImprimirViewModel with its own alert text.
        /// </summary>
        private void ExecuteCambiarNivelParaImpresionCommand() {
            try {
                if (!clsLibWcoUil.LaCompaniaYElPeriodoFueronEscogidos()) {
                    return;
                }
                if (LibWindowsManager.IsThereAnyOpenInput()) {
                    LibMessages.MessageBox.Alert(this, "Debe cerrar todas las pantallas para poder Cambiar el Nivel para Impresión.", ModuleName);
                } else {
                    PeriodoViewModel mPeriodoViewModel = new PeriodoViewModel
                        (new Periodo() { ConsecutivoCompania = LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"), ConsecutivoPeriodo = LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo") }, eAccionSR.Cancelar);
                    mPeriodoViewModel.InitializeViewModel(eAccionSR.Cancelar);
                    // The variable name is shared with the first-level method, but the object here
                    // is the print-level editor.
                    CambiarNivelParaImprimirViewModel mCambiarPrimerNivelParaAsientoViewModel = new CambiarNivelParaImprimirViewModel();
                    mCambiarPrimerNivelParaAsientoViewModel.InitializeViewModel();
                    if (!mPeriodoViewModel.PeriodoCerrado) {
                        LibMessages.EditViewModel.ShowEditor(mCambiarPrimerNivelParaAsientoViewModel, true);
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// Same rule as the first-level gate, with the "Cambiar Nivel Para Impresión" right.
        /// </summary>
        private bool CanExecuteCambiarNivelParaImpresionCommand() {
            bool mPeriodoCerrado = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Periodo", "PeriodoCerrado");
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && !mPeriodoCerrado &&
                LibSecurityManager.CurrentUserHasAccessTo("Período", "Cambiar Nivel Para Impresión");
        }
        #endregion //Cambiar nivel para impresion

        #region CambiarFechaDeCierre
        /// <summary>
        /// Same rule as the level-change gates, with the "Cambiar Fecha de Cierre" right.
        /// </summary>
        private bool CanExecuteCambiarFechaDeCierreCommand() {
            bool mPeriodoCerrado = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Periodo", "PeriodoCerrado");
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && !mPeriodoCerrado &&
                LibSecurityManager.CurrentUserHasAccessTo("Período", "Cambiar Fecha de Cierre");
        }
        #endregion // CambiarFechaDeCierre

        #region InsertarSiguientePeriodo
         
        /// <summary>
        /// Both arguments are ignored; every call returns a new
        /// PeriodoAbrirSiguientePeriodoViewModel.
        /// </summary>
        private PeriodoAbrirSiguientePeriodoViewModel CreateNewElementForInsertarSiguientePeriodo(Periodo valModel, eAccionSR valAction) {
            return new PeriodoAbrirSiguientePeriodoViewModel();
        }

        public RelayCommand InsertarSiguientePeriodoCommand { get; private set; }

        /// <summary>
        /// Same rule as the InsertarAnterior gate: an active programmer session alone enables it.
        /// </summary>
        private bool CanExecuteInsertarSiguientePeriodoCommand() {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && LibSecurityManager.CurrentUserHasAccessTo(this.ModuleName, "Insertar") && LibSecurityManager.CurrentUserIsSuperviser()) || LibSpecialSession.IsActiveProgrammerParameter();
        }
        #endregion // InsertarSiguientePeriodo

        /// <summary>
        /// Needs a non-catalog company, module access and the "Insertar" right on the "Periodo"
        /// module; no programmer-session override.
        /// </summary>
        protected override bool CanExecuteCreateCommand() {
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && this.HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Periodo", "Insertar");
        }

        /// <summary>
        /// Also needs a selected row, so it returns false when the list is empty or nothing is
        /// selected.
        /// </summary>
        protected override bool CanExecuteUpdateCommand() {
            return !AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && this.HasAccessToModule() && LibSecurityManager.CurrentUserHasAccessTo("Periodo", "Modificar") && CurrentItem != null;
        }

        #region TrasladarSaldos
        public RelayCommand TrasladarSaldosCommand { get; private set; }

        /// <summary>
        /// Same rule as CierreCuentasDeResultado: only the catalog flag and the jefe check decide.
        /// </summary>
        private bool CanExecuteTrasladarSaldosCommand() {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && !LibSecurityManager.CurrentUserIsJefe());
        }
        #endregion // TrasladarSaldos

        #region CierreDefinitivo
        public RelayCommand CierreDefinitivoCommand { get; private set; }

        /// <summary>
        /// Same rule as CierreCuentasDeResultado and TrasladarSaldos.
        /// </summary>
        private bool CanExecuteCierreDefinitivoCommand() {
            return (!AppMemoryInfo.GlobalValuesGetBool("Compania", "EsCatalogoGeneral") && !LibSecurityManager.CurrentUserIsJefe());
        }
        #endregion // CierreDefinitivo

        /* ------------------------------------------------------------- 
         * Clase Interna auxiliar ParameterCommand
        ------------------------------------------------------------- */
        public class ParameterCommand {
            /// <summary>
            /// Pairs an action with a permission captured at construction; both properties have
            /// public setters, so a button's parameter can change after the button is created.
            /// </summary>
            public ParameterCommand(eAccionSR initValue, bool initPermisoDeUsuario) {
                this.Accion = initValue;
                this.PermisoDeUsuario = initPermisoDeUsuario;
            }
            public eAccionSR Accion { get; set; }
            public bool PermisoDeUsuario { get; set; }
        }

    } // End of class PeriodoMngViewModel

} // End of namespace Cyretra.Contab.Uil.WinCont.ViewModel
