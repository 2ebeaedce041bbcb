/*
 * Runs one financial report from the clsInformeConfiguracion held in the form's DataContext. The
 * Ejecutar button and F6 both call ExecuteReport, which first shows at most one warning about the
 * selected balance scheme and then passes the configuration to BrwProgress.RunProcess.
 * BrwProgress_DoWork picks a report class from InformeBalance, runs it and leaves the DataTable
 * and configuration in manager.Result, or an exception there if the run failed.
 * BrwProgress_ProcessCompleted then shows one of three things: the report through
 * clsInformeRpt.MostrarInforme, a cancel or error warning, or the wrapped exception. Salir only
 * cancels a running process.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Cyretra.Axi.Ccl.Balances;
using System.Collections.Generic;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Rpt;
using LibCyretra.Aos.Base;
using System.Data;


namespace Cyretra.Axi.Uil.Balances {


    public partial class frmCuentaBalanceInformesFinancieros : LibFrmRptBase {

        /// <summary>
        /// Reads DataContext through an as cast, so it is null whenever DataContext holds no
        /// clsInformeConfiguracion, and ExecuteReport then does nothing.
        /// </summary>
        internal clsInformeConfiguracion InformeDeBalanceInfo {
            get {
                return DataContext as clsInformeConfiguracion;
            }
            set {
                DataContext = value;
            }
        }
        public frmCuentaBalanceInformesFinancieros() {
            InitializeComponent();
            // Runs after InitializeComponent because it attaches handlers to btnEjecutar and
            // btnSalir, which are set up there.
            InitializeEvents();
        }

        /// <summary>
        /// Only warns and never stops the report, since ExecuteReport calls RunProcess whatever
        /// happens here. Each check returns after its warning, so at most one message appears.
        /// </summary>
        void InformarSiEsquemaSeleccionadoEstaDesactualizado() {
            // Se informa si hay movimientos de esquema que pudieran estar desactualizados
            if (InformeDeBalanceInfo.EsquemaDeBalance != null) {
                eTipoEsquemaDeBalance tipoEsquema = clsLibBalances.GetTipoEsquemaFrmInformeBalance(this.InformeDeBalanceInfo.InformeBalance);
                // Loads the standard scheme for the current company and period, with the scheme
                // type derived from InformeBalance, to compare against the selected scheme.
                // CompaniaActual and PeriodoActual must be set, or this line throws.
                clsEsquemaDeBalanceNav esquemaBalanceBsNav = clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(InformeDeBalanceInfo.CompaniaActual.ConsecutivoCompania, InformeDeBalanceInfo.PeriodoActual.ConsecutivoPeriodo, tipoEsquema, InformeDeBalanceInfo, null);
                List<clsEsquemaDeBalanceMovNav> currentMovimientosDeEsquemaReconversion = InformeDeBalanceInfo.EsquemaDeBalance.MovimientosDeEsquema.FindAll(item => item.TipoMovimiento == eTipoEsquemaDeBalanceMov.msgESQUEMA_RECONVERSIN || (item.Owner != null && item.Owner.TipoMovimiento == eTipoEsquemaDeBalanceMov.msgESQUEMA_RECONVERSIN));
                // Reconversion movements, and movements whose Owner is one, are left out of the
                // count. For example, 40 movements with 3 of them reconversion give 37, which
                // passes only if the standard scheme also has 37.
                if (InformeDeBalanceInfo.EsquemaDeBalance.MovimientosDeEsquema.Count - currentMovimientosDeEsquemaReconversion.Count != esquemaBalanceBsNav.MovimientosDeEsquema.Count) {
                    LibNotifier.Warning(this, "El esquema de balance seleccionado se encuentra desactualizado," + Environment.NewLine
                        + " esto podría generar inconsistencias en la información mostrada." + Environment.NewLine + Environment.NewLine
                        + "Por favor diríjase a la opción Modificar del menú NIIF y actualice el esquema.");
                    return;
                }
                // A scheme whose Consecutivo is 0 is not checked for a missing title.
                if (InformeDeBalanceInfo.EsquemaDeBalance.Consecutivo != 0 && LibString.IsNullOrEmpty(InformeDeBalanceInfo.EsquemaDeBalance.TituloInforme)) {
                    LibNotifier.Warning(null, "Este informe saldrá con el siguiente título: Falta Titulo. Para arreglar esto, vaya a modificar el esquema y asigne el titulo al mismo");
                    return;
                }
            } else {
                LibNotifier.Warning(null, "Aún no ha seleccionado el informe a ejecutar.");
            }
        }



        #region Protected methods Overrides
        protected override void InitializeEvents() {
            BrwProgress.DoWork += new DlgtAsyncMethodInvokerHandler(BrwProgress_DoWork);
            BrwProgress.ProcessCompleted += new EventHandler<LibProgressCompletedEventArgs>(BrwProgress_ProcessCompleted);
            btnEjecutar.Click += new RoutedEventHandler(this.btnEjecutar_Click);
            btnSalir.Click += new RoutedEventHandler(this.btnSalir_Click);
        }

        /// <summary>
        /// Always returns true, including when there is no configuration and nothing runs. The
        /// configuration object becomes the work argument that BrwProgress_DoWork reads back.
        /// </summary>
        protected bool ExecuteReport() {
            if (InformeDeBalanceInfo != null) {
                InformarSiEsquemaSeleccionadoEstaDesactualizado();
                this.BrwProgress.RunProcess(InformeDeBalanceInfo);
            }
            return true;
        }
        #endregion Protected methods Overrides

        #region EventHandlers
        #region Overrides
        /// <summary>
        /// Same path as the Ejecutar button. CyretraException is shown with this form and its
        /// title, AccessViolationException is rethrown, and any other exception is shown without an
        /// owner.
        /// </summary>
        protected override void ExecutedF6(object sender, ExecutedRoutedEventArgs args) {
            try {
                ExecuteReport();
            } catch (CyretraException gex) {
                LibExceptionDisplay.Show(gex, this, this.Title);
            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }
        #endregion Overrides
        private void btnEjecutar_Click(object sender, RoutedEventArgs e) {
            try {
                ExecuteReport();
            } catch (CyretraException gex) {
                LibExceptionDisplay.Show(gex, this, this.Title);
            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        /// <summary>
        /// Cancels only while BrwProgress is busy; this handler does not close the form.
        /// </summary>
        private void btnSalir_Click(object sender, RoutedEventArgs e) {
            try {
                if (BrwProgress.IsBusy) {
                    BrwProgress.CancelProcess(true);
                }
            } catch (CyretraException gex) {
                LibExceptionDisplay.Show(gex, this, this.Title);
            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        #region BrwProgress
        private bool BrwProgress_DoWork(object sender, LibProgressManager manager) {
            try {
                // Reads back the configuration passed to RunProcess. An argument of any other type
                // skips the work and still returns true with no Result set.
                clsInformeConfiguracion informeDeBalanceInfo = manager.Argument as clsInformeConfiguracion;
                if (informeDeBalanceInfo != null) {
                    clsInformeBase informeABalanceGeneral = null;
                    // The EstadoResultados and EstadoCambioPatrimonio kinds use
                    // clsInformeEstadoDeResultado. The Balance kinds, together with
                    // EstadoCambioGastosOperacionales, use clsInformeBalanceGeneral. Any other
                    // value leaves the report null, so nothing runs and no report is shown on
                    // success.
                    switch (informeDeBalanceInfo.InformeBalance) {
                        case clsInformeRpt.eInformeBalance.EstadoResultadosInflacionario:
                        case clsInformeRpt.eInformeBalance.EstadoResultadosClasico:
                        case clsInformeRpt.eInformeBalance.EstadoCambioPatrimonio:
                        case clsInformeRpt.eInformeBalance.EstadoCambioPatrimonioInflacionario:
                            informeABalanceGeneral = new clsInformeEstadoDeResultado(informeDeBalanceInfo);
                            break;
                        case clsInformeRpt.eInformeBalance.BalanceGeneralClasico:
                        case clsInformeRpt.eInformeBalance.BalanceGeneralInflacionario:
                        case clsInformeRpt.eInformeBalance.EstadoCambioGastosOperacionales:
                        case clsInformeRpt.eInformeBalance.BalanceGeneralTensorial:
                        case clsInformeRpt.eInformeBalance.BalanceInflacionarioActividadCorriente:
                        case clsInformeRpt.eInformeBalance.BalanceRegimeNiff:
                        case clsInformeRpt.eInformeBalance.BalanceClasicoActividadCorriente:
                        case clsInformeRpt.eInformeBalance.BalanceRegimeRegular:
                            informeABalanceGeneral = new clsInformeBalanceGeneral(informeDeBalanceInfo);
                            break;
                        default:
                            break;
                    }
                    if (informeABalanceGeneral != null) {
                        informeABalanceGeneral.Worker = manager;
                        DataTable dtBalance = informeABalanceGeneral.EjecutarInforme();
                        // This two-element array is what BrwProgress_ProcessCompleted checks for:
                        // index 0 holds the DataTable and index 1 the configuration.
                        manager.Result = new object[] { dtBalance, informeDeBalanceInfo };
                    }
                }
                return true;
            } catch (CyretraException ex) {
                // Failures are stored in manager.Result instead of propagating, and the method
                // returns false. Only AccessViolationException is rethrown.
                manager.Result = ex;

            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    manager.Result = ex;
                }
            }
            return false;
        }

        private void BrwProgress_ProcessCompleted(object sender, LibProgressCompletedEventArgs e) {
            try {

                // An exception result is checked before Reason is examined. Whatever the reason
                // value, it is wrapped in a Controlled CyretraException and caught by this
                // handler's own catch, which displays it.
                if (e.Result is Exception) {
                    throw new CyretraException("Ha ocurrido un error en el proceso.", eExceptionManagementType.Controlled, e.Result as Exception);
                }

                switch (e.Reason) {
                    case LibProgressCompletedEventArgs.eReason.Canceled:
                        LibNotifier.Warning(null, "Acción Cancelada");
                        break;
                    case LibProgressCompletedEventArgs.eReason.ErrorMessage:
                        LibNotifier.Warning(null, e.ErrorMessage);
                        break;
                    case LibProgressCompletedEventArgs.eReason.Successfull:
                        // Shows the report only when the result is the two-element array built in
                        // BrwProgress_DoWork. The as casts pass null for any element of another
                        // type.
                        if (e.Result is object[] result && result.Length == 2) {
                            clsInformeRpt.MostrarInforme(result[0] as DataTable, result[1] as clsInformeConfiguracion);
                        }
                        break;
                    default:
                        break;
                }

            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex);
            } catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }

        }

        #endregion BrwProgress
        #endregion EventHandlers
    } // public partial class frmCuentaBalanceInformesFinancieros : LibFrmRptBase
} // namespace Cyretra.Axi.Uil.Balances
