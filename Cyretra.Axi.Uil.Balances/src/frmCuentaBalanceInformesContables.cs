/*
 * Runs an accounting balance report (the detailed balance sheet or the detailed income statement)
 * from the clsInformeConfiguracion held in the window's DataContext. F6 or the Ejecutar button
 * calls ExecuteReport. It first warns when the chosen scheme differs in size from the standard
 * scheme, then hands the configuration to BrwProgress. BrwProgress_DoWork builds the matching
 * report and stores either the DataTable with the configuration, or the exception, in the
 * manager's Result. BrwProgress_ProcessCompleted then shows the report or displays the error.
 * Salir only cancels a process that is still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Catching;
using Cyretra.Adm.Ccl.SistemaContable;
using Cyretra.Comun.Uil.AccesoADatos;
using LibCyretra.Aos.Base;
using LibCyretra.Base;
using LibCyretra.Aos.UI.WpfControls;
using Cyretra.Adm.Brl.SistemaContable;
using Cyretra.Adm.Brl.SistemaContable.Reports;
using Cyretra.Comun.Ccl.AccesoADatos;
using Cyretra.Adm.Brl.SistemaContable.ControlFiscal;
using Cyretra.Adm.Uil.SistemaContable.Reports;
using Cyretra.Axi.Ccl.Balances;

namespace Cyretra.Axi.Uil.Balances {
    public partial class frmCuentaBalanceInformesContables : LibFrmRptBase { 

        /// <summary>
        /// The configuration is the window's DataContext, so assigning it here also sets what the
        /// XAML bindings see. The getter yields null when the DataContext holds any other type.
        /// </summary>
        internal clsInformeConfiguracion InformeDeBalanceInfo {
            get { return this.DataContext as clsInformeConfiguracion; }
            set { this.DataContext = value; }
        }

        private clsCompania CompaniaActual {
            // Null when the DataContext is not a configuration.
            get { return (this.DataContext as clsInformeConfiguracion)?.CompaniaActual; }
        }

        public frmCuentaBalanceInformesContables() {
            InitializeComponent();
            InitializeEvents();
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            try {
                // The designed height is kept when the company uses signature data in reports.
                // Otherwise the window is set to 500 tall.
                if (!CompaniaActual.UsaDatosParaLaFirmaEnInformes) {
                    Height = 500;
                }
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, "Esquema de Balance Contable");
            }catch (Exception ex) {
                // AccessViolationException is rethrown rather than shown; every other exception
                // goes to LibExceptionDisplay. The same pattern repeats in each handler below.
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        /// <summary>
        /// Only warns and never stops the run, because ExecuteReport calls RunProcess whatever
        /// happens here. The selected scheme's movement count, minus Linea movements and their
        /// children, must equal the count of the standard scheme of the same type for the company
        /// and period. Example: 40 movements, 5 of them Linea or owned by a Linea, against a
        /// standard of 35 gives 40 - 5 = 35, so no outdated warning.
        /// </summary>
        private void InformarSiEsquemaSeleccionadoEstaDesactualizado() {
            if (InformeDeBalanceInfo.EsquemaDeBalance != null) {
                eTipoEsquemaDeBalance tipoEsquemaABuscar = clsLibBalances.GetTipoEsquemaFrmInformeBalance(InformeDeBalanceInfo.InformeBalance);
                clsEsquemaDeBalanceNav esquemaSugeridoAuxiliar = clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(InformeDeBalanceInfo.CompaniaActual.ConsecutivoCompania, InformeDeBalanceInfo.ConsecutivoPeriodo, tipoEsquemaABuscar, InformeDeBalanceInfo, null);
                // Counts movements that are Linea themselves or whose Owner is a Linea. A null
                // Owner makes the ?. comparison false, so top-level non-Linea movements are kept.
                List<clsEsquemaDeBalanceMovNav> movimientosAExcluir = InformeDeBalanceInfo.EsquemaDeBalance.MovimientosDeEsquema.FindAll(item => { return item.TipoMovimiento == eTipoEsquemaDeBalanceMov.Linea || item.Owner?.TipoMovimiento == eTipoEsquemaDeBalanceMov.Linea; });

                if ((InformeDeBalanceInfo.EsquemaDeBalance.MovimientosDeEsquema.Count - movimientosAExcluir.Count) != esquemaSugeridoAuxiliar.MovimientosDeEsquema.Count) {
                    LibNotifier.Warning(this, "El esquema de balance seleccionado se encuentra desactualizado," + Environment.NewLine + " esto podría generar inconsistencias en la información mostrada." + Environment.NewLine + Environment.NewLine + "Por favor diríjase a la opción Modificar del menú NIIF y actualice el esquema.");
                } else {
                    // The missing-title warning is raised only for a stored scheme (nonzero
                    // Consecutivo) whose TituloInforme is null or empty, and only when the counts
                    // matched.
                    if (InformeDeBalanceInfo.EsquemaDeBalance.Consecutivo != 0 && LibString.IsNullOrEmpty(InformeDeBalanceInfo.EsquemaDeBalance.TituloInforme)) {
                        LibNotifier.Warning(null, "Este informe saldrá con el siguiente título: Falta Titulo. Para arreglar esto, vaya a modificar el esquema y asigne el titulo al mismo.");
                    }
                    return;
                }
                
            } else {
                // No scheme chosen yet. Execution still continues into RunProcess after this
                // warning.
                LibNotifier.Warning(null, "Aún no ha seleccionado el informe a ejecutar.");
            }
            
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, because the handlers attach to
        /// controls that XAML creates.
        /// </summary>
        protected override void InitializeEvents() {
            this.BrwProgress.DoWork += new DlgtAsyncMethodInvokerHandler(BrwProgress_DoWork);
            this.BrwProgress.ProcessCompleted += new EventHandler<LibProgressCompletedEventArgs>(BrwProgress_ProcessCompleted);
            this.btnEjecutar.Click += new RoutedEventHandler(btnEjecutar_Click);
            this.btnSalir.Click += new RoutedEventHandler(btnSalir_Click);
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Always returns true. Nothing runs when no configuration is set.
        /// </summary>
        protected bool ExecuteReport() {
            if (InformeDeBalanceInfo != null) {
                InformarSiEsquemaSeleccionadoEstaDesactualizado();
                // The configuration passed here reaches BrwProgress_DoWork as manager.Argument.
                BrwProgress.RunProcess(InformeDeBalanceInfo);
            }
            return true;
        }

        protected override void ExecutedF6(object sender, ExecutedRoutedEventArgs args) {
            try {
                ExecuteReport();
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, this, Title);
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        private void btnEjecutar_Click(object sender, RoutedEventArgs e) {
            try {
                ExecuteReport();
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, this, Title);
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        /// <summary>
        /// Only cancels a busy process; this handler does not close the window itself.
        /// </summary>
        private void btnSalir_Click(object sender, RoutedEventArgs e) {
            try {
                if (BrwProgress.IsBusy) {
                    BrwProgress.CancelProcess(true);
                }
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, this, Title);
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        /// <summary>
        /// Runs as the progress worker's job. On success Result becomes object[2] { DataTable,
        /// configuration }. On a caught exception Result is the exception and false is returned.
        /// For report kinds other than the two handled, Result is left unset and true is returned.
        /// </summary>
        private bool BrwProgress_DoWork(object sender, LibProgressManager manager) {
            try {
                clsInformeConfiguracion infoAuxiliar = manager.Argument as clsInformeConfiguracion;
                if (infoAuxiliar != null) {
                    clsInformeBase informe = null;
                    switch (infoAuxiliar.InformeBalance) {
                        case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoContable:
                            informe = new clsInformeBalanceGeneral(infoAuxiliar);                            
                            break;
                        case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoContable:
                            informe = new clsInformeEstadoDeResultado(infoAuxiliar);                            
                            break;
                        default:
                            break;
                    }
                    if (informe != null) {
                        // The manager is handed to the report before EjecutarInforme runs.
                        informe.Worker = manager;
                        System.Data.DataTable dt = informe.EjecutarInforme();
                        // The configuration travels with the table because ProcessCompleted needs
                        // both to show the report.
                        manager.Result = new object[2] { dt, infoAuxiliar};
                    }
                }

                return true;
            } catch (CyretraException ex) {
                manager.Result = ex;
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    manager.Result = ex;
                }
            }
            return false;
        }

        /// <summary>
        /// Receives what DoWork left in Result; the shape is checked before use.
        /// </summary>
        private void BrwProgress_ProcessCompleted(object sender, LibProgressCompletedEventArgs e) {
            try {
                if (e.Result is Exception) {
                    // A worker exception is wrapped as a controlled CyretraException and thrown
                    // into this method's own catch, so it ends up in LibExceptionDisplay.
                    throw new CyretraException("Ha ocurrido un error en el proceso.", eExceptionManagementType.Controlled, e.Result as Exception);
                } else {                
                    switch (e.Reason) {
                        case LibProgressCompletedEventArgs.eReason.Cancelled:
                            LibNotifier.Warning(null, "Acción Cancelada");                
                            break;
                        case LibProgressCompletedEventArgs.eReason.Error:
                            LibNotifier.Warning(null, e.ErrorMessage);
                            break;
                        case LibProgressCompletedEventArgs.eReason.Normal:
                            object[] result = e.Result as object[];
                            // Only the two-element array built by DoWork is shown. Any other
                            // Result on a normal finish is ignored.
                            if(result != null && result.Length == 2) {
                                clsInformeRpt.MostrarInforme(result[0] as System.Data.DataTable, result[1] as clsInformeConfiguracion);
                            }
                            break;
                        default:
                            break;
                    }
                }
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex);
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }
    }
}
