/*
 * A WPF user control that lets the user pick the accounting period, account level and date range
 * for a balance report, showing only the panels that apply to the chosen report. Loading fills the
 * period and level combo boxes from the company in the DataContext, then computes the dates and
 * the visible and enabled panels. Changes to TipoInforme or InformeBalanceActual rerun the date
 * and panel logic. Selecting a period or level writes ConsecutivoPeriodo or Nivel. The Hasta and
 * Corte validators keep those dates between the Desde date and the current period's closing date.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.WpfControls;
using Cyretra.Axi.Ccl.Balances;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public partial class GSDatosInformeDeBalance : UserControl {

        #region Dependency Properties
        /// <summary>
        /// Changing the report type or the selected report runs the matching instance handler
        /// through these callbacks, which can happen before Loaded, when the combo boxes are still
        /// empty.
        /// </summary>
        public static readonly DependencyProperty TipoInformeProperty = DependencyProperty.Register("TipoInforme", typeof(eTipoInforme), typeof(GSDatosInformeDeBalance), new PropertyMetadata(new PropertyChangedCallback(OnTipoInformePropertyChanged)));
        public static readonly DependencyProperty InformeBalanceActualProperty = DependencyProperty.Register("InformeBalanceActual", typeof(clsInformeRpt.eInformeBalance), typeof(GSDatosInformeDeBalance), new PropertyMetadata(new PropertyChangedCallback(OnInformeBalanceActualPropertyChanged)));
        /// <summary>
        /// ConsecutivoPeriodo and Nivel have no change callbacks. The selection handlers write
        /// them, and setting them from outside triggers no refresh.
        /// </summary>
        public static readonly DependencyProperty ConsecutivoPeriodoProperty = DependencyProperty.Register("ConsecutivoPeriodo", typeof(int), typeof(GSDatosInformeDeBalance));
        public static readonly DependencyProperty NivelProperty = DependencyProperty.Register("Nivel", typeof(int), typeof(GSDatosInformeDeBalance));
        #endregion //Dependency Properties

        #region Properties

        public eTipoInforme TipoInforme {
            get { return (eTipoInforme)GetValue(TipoInformeProperty); }
            set { SetValue(TipoInformeProperty, value); }
        }

        public clsInformeRpt.eInformeBalance InformeBalanceActual {
            get { return (clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty); }
            set { SetValue(InformeBalanceActualProperty, value); }
        }

        public int ConsecutivoPeriodo {
            get { return (int)GetValue(ConsecutivoPeriodoProperty); }
            set { SetValue(ConsecutivoPeriodoProperty, value); }
        }


        public int Nivel {
            get { return (int)GetValue(NivelProperty); }
            set { SetValue(NivelProperty, value); }
        }

        /// <summary>
        /// Plain CLR property, not a dependency property, so setting it raises no change
        /// notification.
        /// </summary>
        public string EtiquetaFechaCorte { get; set; }

        /// <summary>
        /// Reads the DataContext on every access and returns null whenever it is not a
        /// clsInformeConfiguracion, so callers must expect null before the context is assigned.
        /// </summary>
        private clsPeriodo PeriodoActual {
            get {
                clsInformeConfiguracion createAnexoDataSource = this.DataContext as clsInformeConfiguracion;
                if (createAnexoDataSource != null) {
                    return createAnexoDataSource.PeriodoActual;
                }
                return null;
            }
        }

        private clsCompania CompaniaActual {
            get {
                clsInformeConfiguracion createAnexoDataSource = this.DataContext as clsInformeConfiguracion;
                if (createAnexoDataSource != null) {
                    return createAnexoDataSource.CompaniaActual;
                }
                return null;
            }
        }
        #endregion //Properties

        #region Constructor
        /// <summary>
        /// The handlers are attached before Loaded, so the first fill of the combo boxes already
        /// runs the selection handlers.
        /// </summary>
        public GSDatosInformeDeBalance() {
            InitializeComponent();
            InitializeEvents();
        }
        #endregion //Constructor

        #region Events

        private void InitializeEvents() {
            this.Loaded += new RoutedEventHandler(OnLoaded);
            cmbPeriodo.SelectionChanged += new SelectionChangedEventHandler(OnPeriodoSelectionChanged);
            cmbNiveles.SelectionChanged += new SelectionChangedEventHandler(OnNivelesSelectionChanged);
        }

        #region Form

        /// <summary>
        /// Order matters. Filling cmbPeriodo selects index 0, which sets ConsecutivoPeriodo through
        /// the selection handler before ActualizarFechas reads it. SetControlsVisibility runs last,
        /// so its enable flags override those set by ActualizarFechas.
        /// </summary>
        private void InitializeLookAndFeel() {
            FillComboBoxPeriodo();
            FillComboBoxNiveles();
            ActualizarFechas();
            SetControlsVisibility();
        }

        private void FillComboBoxPeriodo() {
            if (CompaniaActual != null) {
                // The periods are sorted in place on the company's own list before it becomes the
                // ItemsSource, so index 0 is the first period after that sort.
                clsLibBalances.OrdenarPeriodos(CompaniaActual.Periodos, false);
                cmbPeriodo.ItemsSource = CompaniaActual.Periodos;
                if (cmbPeriodo.Items.Count > 0) {
                    // This selection fires OnPeriodoSelectionChanged, which stores the period
                    // number and recomputes the dates.
                    cmbPeriodo.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Builds one ComboBoxItem per named account level, carrying the level number in Uid.
        /// OnNivelesSelectionChanged turns that back into Nivel.
        /// </summary>
        private void FillComboBoxNiveles() {
            cmbNiveles.Items.Clear();
            if (CompaniaActual != null && CompaniaActual.NivelesDeCuenta != null && CompaniaActual.NivelesDeCuenta.Count > 0) {
                for (int iNivelCount = 0; iNivelCount < CompaniaActual.NivelesDeCuenta.Count; iNivelCount++) {
                    LibItemRelatedStrings tmpNivelDeCuenta = CompaniaActual.NivelesDeCuenta[iNivelCount];
                    // The level at index 0 is never offered, and entries that are null or have an
                    // empty DisplayValue are skipped.
                    if (tmpNivelDeCuenta != null && !string.IsNullOrEmpty(tmpNivelDeCuenta.DisplayValue) && (iNivelCount > 0)) {
                        ComboBoxItem tmpItemNivelDeCuenta = new ComboBoxItem();
                        tmpItemNivelDeCuenta.Content = tmpNivelDeCuenta.DisplayValue;
                        // Uid is the 1-based level number. For example, the entry at index 2 gets
                        // Uid "3", so selecting it sets Nivel to 3.
                        tmpItemNivelDeCuenta.Uid = (iNivelCount+1).ToString();
                        cmbNiveles.Items.Add(tmpItemNivelDeCuenta);
                    }
                }
                // Selecting the first added item sets Nivel through the selection handler,
                // normally to 2 when index 1 has a name.
                cmbNiveles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills Desde and Hasta from the company's opening and closing dates for
        /// ConsecutivoPeriodo. It then adjusts Hasta and Corte, and whether Hasta is editable,
        /// depending on whether that period is the current one. Without a company it changes
        /// nothing.
        /// </summary>
        private void ActualizarFechas() {
            if (CompaniaActual != null) {
                switch (this.InformeBalanceActual) {
                    case clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                    case clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                    case clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio:
                        // For comparative and equity-movement reports, picking the current period
                        // moves the selection to the next list entry. That re-enters this method
                        // through the selection handler with the new ConsecutivoPeriodo, and the
                        // outer call then continues using the updated value.
                        if (this.PeriodoActual != null) {
                            if (this.ConsecutivoPeriodo.Equals(this.PeriodoActual.ConsecutivoPeriodo)) {
                                if (cmbPeriodo.Items.Count>1){
                                    cmbPeriodo.SelectedIndex = 1;
                                }
                            }
                        }
                        // Both switch branches set the same dates. They differ only in the
                        // period-switch step above.
                        dtpFechaDesde.Text = CompaniaActual.FechaAperturaDelPeriodo(this.ConsecutivoPeriodo).ToShortDateString();
                        dtpFechaHasta.Text = CompaniaActual.FechaCierreDelPeriodo(this.ConsecutivoPeriodo).ToShortDateString();
                        break;
                    default:
                        dtpFechaDesde.Text = CompaniaActual.FechaAperturaDelPeriodo(this.ConsecutivoPeriodo).ToShortDateString();
                        dtpFechaHasta.Text = CompaniaActual.FechaCierreDelPeriodo(this.ConsecutivoPeriodo).ToShortDateString();
                        break;
                }
                // When no current period is known, Hasta keeps the closing date of the selected
                // period and Corte and the panel flags stay as they were.
                if (this.PeriodoActual != null) {
                    if (this.ConsecutivoPeriodo.Equals(this.PeriodoActual.ConsecutivoPeriodo)) {
                        // For the current period, Hasta becomes the current period's closing date.
                        // Hasta stays editable except for the BalanceGeneralPorDiferencnias
                        // report, and Corte follows Hasta.
                        dtpFechaHasta.Text = this.PeriodoActual.FechaCierre.ToShortDateString();
                        pnlFechaHasta.IsEnabled = this.InformeBalanceActual != clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias;
                        dtpFechaCorte.Text = dtpFechaHasta.Value.ToShortDateString();
                    } else {
                        // For any other period, Hasta is locked and Corte is set to the current
                        // period's closing date.
                        pnlFechaHasta.IsEnabled = false;
                        dtpFechaCorte.Text = this.PeriodoActual.FechaCierre.ToShortDateString();
                    }
                }
            }
        }

        /// <summary>
        /// Resetting to index 0 can fire the period handler, which computes the dates once. They
        /// are then computed again here before the panels are refreshed.
        /// </summary>
        private void OnInformeBalanceChanged() {
            cmbPeriodo.SelectedIndex = 0;
            ActualizarFechas();
            SetControlsVisibility();
        }

        private void OnTipoInformeChanged() {
            ActualizarFechas();
            SetControlsVisibility();
        }

        /// <summary>
        /// Starts from everything collapsed and disabled, then turns on the panels for the selected
        /// report. Report values not listed keep every panel collapsed.
        /// </summary>
        private void SetControlsVisibility() {
            DisableAllControls();
            // Corte is editable only for the BalanceFiscal type. Visibility still depends on
            // PanelDatosParaInformeVisibility below.
            pnlFechaCorte.IsEnabled = this.TipoInforme == eTipoInforme.BalanceFiscal;
            switch (this.InformeBalanceActual) {
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal:
                    // Fiscal detailed reports show all panels but lock the period choice. Hasta
                    // stays disabled because DisableAllControls turned it off.
                    PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    pnlPeriodo.IsEnabled = false;
                    break;
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero:
                    PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    pnlPeriodo.IsEnabled = true;
                    pnlFechaHasta.IsEnabled = true;
                    break;
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste:
                    PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    // Collapsing must come after PanelDatosParaInformeVisibility, which would
                    // otherwise make this panel visible again.
                    pnlIncluirCuentasConSaldoCero.Visibility = Visibility.Collapsed;
                    pnlPeriodo.IsEnabled = false;
                    break;
                case clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                case clsInformeRpt.eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                    PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    pnlFechaHasta.IsEnabled = true;
                    break;
                case clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                case clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                    PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    break;
                // This report shows only the level and the two include options, with no date or
                // period panels.
                case clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias:
                    pnlNiveles.Visibility = Visibility.Visible;
                    pnlIncluirCodigoCuenta.Visibility = Visibility.Visible;
                    pnlIncluirCuentasConSaldoCero.Visibility = Visibility.Visible;
                    break;
                case clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio:
                    pnlPeriodo.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Collapses and disables the panels so SetControlsVisibility can enable only what each
        /// report needs. pnlPeriodo's IsEnabled is not reset here.
        /// </summary>
        private void DisableAllControls() {
            pnlFechaCorte.Visibility = Visibility.Collapsed;
            pnlFechaDesde.Visibility = Visibility.Collapsed;
            pnlFechaHasta.Visibility = Visibility.Collapsed;
            pnlIncluirCodigoCuenta.Visibility = Visibility.Collapsed;
            pnlIncluirCuentasConSaldoCero.Visibility = Visibility.Collapsed;
            pnlNiveles.Visibility = Visibility.Collapsed;
            pnlPeriodo.Visibility = Visibility.Collapsed;
            pnlFechaCorte.IsEnabled = false;
            pnlFechaDesde.IsEnabled = false;
            pnlFechaHasta.IsEnabled = false;
        }

        /// <summary>
        /// The same visibility is applied to the Desde, Hasta, include, level and period panels.
        /// Corte is shown only for the BalanceFinanciero and BalanceFiscal types.
        /// </summary>
        private void PanelDatosParaInformeVisibility(Visibility visibility, bool visiblePanelPeriodo) {
            if (visiblePanelPeriodo) {
                pnlPeriodo.Visibility = Visibility.Visible;
            } else {
                pnlPeriodo.Visibility = Visibility.Collapsed;
            }
            if ((this.TipoInforme == eTipoInforme.BalanceFinanciero) || (this.TipoInforme == eTipoInforme.BalanceFiscal)) {
                pnlFechaCorte.Visibility = Visibility.Visible;
            } else {
                pnlFechaCorte.Visibility = Visibility.Collapsed;
            }
            pnlFechaDesde.Visibility=visibility;
            pnlFechaHasta.Visibility=visibility;
            pnlIncluirCodigoCuenta.Visibility = visibility;
            pnlIncluirCuentasConSaldoCero.Visibility = visibility;
            pnlNiveles.Visibility = visibility;
            // This last assignment overwrites the pnlPeriodo choice made from visiblePanelPeriodo,
            // so the final state of pnlPeriodo is the value of visibility.
            pnlPeriodo.Visibility = visibility;
        }

        #endregion //Form
        #endregion

        #region Event_Methods
        /// <summary>
        /// The `as` check skips any object that is not this control, so the callback does nothing
        /// for other types.
        /// </summary>
        private static void OnTipoInformePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            GSDatosInformeDeBalance gsDatosInformeDeBalance = d as GSDatosInformeDeBalance;
            if (gsDatosInformeDeBalance != null) {
                gsDatosInformeDeBalance.OnTipoInformeChanged();
            }
        }

        private static void OnInformeBalanceActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            GSDatosInformeDeBalance gsDatosInformeDeBalance = d as GSDatosInformeDeBalance;
            if (gsDatosInformeDeBalance != null) {
                gsDatosInformeDeBalance.OnInformeBalanceChanged();
            }
        }

        /// <summary>
        /// Panels and combo boxes are filled only after the control is loaded, when the DataContext
        /// is expected to hold the company.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            InitializeLookAndFeel();
        }

        /// <summary>
        /// Each handler here shows CyretraException and ordinary exceptions to the user. It
        /// rethrows AccessViolationException so that failure is not hidden.
        /// </summary>
        private void OnPeriodoSelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                if (e.AddedItems.Count > 0) {
                    clsPeriodo itemSeleccionado = e.AddedItems[0] as clsPeriodo;
                    // Only the first added item is used. Storing the number before
                    // ActualizarFechas lets the date computation use the new period.
                    this.ConsecutivoPeriodo = itemSeleccionado.ConsecutivoPeriodo;
                    this.lneFechaAperturaCierrePeriodo.Content = itemSeleccionado.FechaAperturaCierre;
                    ActualizarFechas();
                }
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc);
            } catch (Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void OnNivelesSelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                if (e.AddedItems.Count > 0) {
                    ComboBoxItem itemSeleccionado = e.AddedItems[0] as ComboBoxItem;
                    // The Uid written in FillComboBoxNiveles is converted back to an int here. For
                    // example, "3" gives Nivel 3.
                    this.Nivel = LibConvert.ToInt(itemSeleccionado.Uid);
                }
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc);
            } catch (Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }

        /// <summary>
        /// Checks that Hasta lies between Desde and the current period's closing date. On failure
        /// it shows an error, resets Hasta to that closing date and cancels the validation.
        /// </summary>
        private void OnFechaHastaValidating(object sender, CancelEventArgs e) {
            try {
                DateTime tmpFechaCierre = this.PeriodoActual.FechaCierre;
                if (!LibDate.DateIsBetweenF1AndF2(dtpFechaHasta.Value, dtpFechaDesde.Value, tmpFechaCierre)) {
                    LibMsg.Error("La Fecha de cierre debe estar dentro del período seleccionado.");
                    // Resetting Hasta to the closing date places it back inside the allowed range
                    // before Corte is copied from it.
                    dtpFechaHasta.Value = tmpFechaCierre;
                    e.Cancel = true;
                }
                // Corte is copied from Hasta even after a reset, so a Hasta one day past closing
                // leaves both at the closing date.
                dtpFechaCorte.Value = dtpFechaHasta.Value;
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc);
            } catch (Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }

        private void OnFechaCorteValidating(object sender, CancelEventArgs e) {
            try {
                DateTime tmpFechaCierre = this.PeriodoActual.FechaCierre;
                // Uses the same range as Hasta, with Desde as the lower limit and the current
                // period's closing date as the upper limit, but Corte is validated on its own and
                // does not change Hasta.
                if (!LibDate.DateIsBetweenF1AndF2(dtpFechaCorte.Value, dtpFechaDesde.Value, tmpFechaCierre)) {
                    LibMsg.Error("La Fecha de corte debe estar dentro del período seleccionado.");
                    dtpFechaCorte.Value = tmpFechaCierre;
                    e.Cancel = true;
                }
            } catch (CyretraException exc) {
                LibExceptionDisplay.Show(exc);
            } catch (Exception exc) {
                if (exc is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(exc);
                }
            }
        }

        #endregion //Event_Methods
    }
}
