/*
 * Code-behind for the date and option panel of an accounting balance report, reading company and
 * period from a clsInformeConfiguracion DataContext. Two dependency properties, TipoInforme and
 * InformeBalanceActual, decide which panels are shown and enabled. Each change to them, and the
 * Loaded event, recomputes the dates first and then the panel state. The level combo box is filled
 * from the company's account levels and writes the chosen level back to Nivel. Validating handlers
 * keep the from, to and cut-off dates inside the current period, resetting the picker and
 * cancelling on failure.
 */
#region
using System;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using Cyretra.Axi.Ccl.Balances;
using System.ComponentModel;
using System.Windows.Markup;
#endregion


namespace Cyretra.Axi.Uil.Balances.Controles
{
    public partial class GSDatosInformeDeBalanceContables : UserControl
    {
        #region Propiedades
        /// <summary>
        /// Lower bound for report dates, enforced only when the company's
        /// UsaValidacionFechasReconversion flag is set.
        /// </summary>
        private static DateTime MinFechaInformes = new DateTime(2008, 01, 01);
        /// <summary>
        /// Changing the report type calls OnTipoInformePropertyChanged, which refreshes dates and
        /// panel state.
        /// </summary>
        public static readonly DependencyProperty TipoInformeProperty = DependencyProperty.Register("TipoInforme", typeof(eTipoInforme), typeof(GSDatosInformeDeBalanceContables),
                new PropertyMetadata(OnTipoInformePropertyChanged));
        public eTipoInforme TipoInforme
        {
            get
            {
                return (eTipoInforme)GetValue(TipoInformeProperty);
            }
            set
            {
                SetValue(TipoInformeProperty, value);
            }
        }

        /// <summary>
        /// Follows the same refresh path as TipoInforme, through
        /// OnInformeBalanceActualPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty InformeBalanceActualProperty = DependencyProperty.Register("InformeBalanceActual", typeof(clsInformeRpt.eInformeBalance), typeof(GSDatosInformeDeBalanceContables),
            new PropertyMetadata(OnInformeBalanceActualPropertyChanged));
        public clsInformeRpt.eInformeBalance InformeBalanceActual
        {
            get
            {
                return (clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty);
            }
            set
            {
                SetValue(InformeBalanceActualProperty, value);
            }
        }



        /// <summary>
        /// Registered without a change callback, so setting it alone does not refresh the date
        /// pickers; it is read the next time ActualizarFechas runs.
        /// </summary>
        public static readonly DependencyProperty ConsecutivoPeriodoProperty = DependencyProperty.Register("ConsecutivoPeriodo", typeof(int), typeof(GSDatosInformeDeBalanceContables),
            new PropertyMetadata());
        public int ConsecutivoPeriodo
        {
            get
            {
                return (int)GetValue(ConsecutivoPeriodoProperty);
            }
            set
            {
                SetValue(ConsecutivoPeriodoProperty, value);
                
            }
        }

        /// <summary>
        /// Holds the account level picked in cmbNiveles, written by OnNivelesSelectionChanged from
        /// the item's Uid.
        /// </summary>
        public static readonly DependencyProperty NivelProperty = DependencyProperty.Register("Nivel", typeof(int), typeof(GSDatosInformeDeBalanceContables),
            new PropertyMetadata());
        public int Nivel
        {
            get
            {
                return (int)GetValue(NivelProperty);
            }
            set
            {
                SetValue(NivelProperty, value);
            }
        }

        /// <summary>
        /// Null when the DataContext is not a clsInformeConfiguracion; the validating handlers
        /// dereference it without a check, so a null here surfaces through their general catch.
        /// </summary>
        clsPeriodo PeriodoActual
        {
            get
            {
                clsInformeConfiguracion Fuente = this.DataContext as clsInformeConfiguracion;
                if (Fuente != null)
                {
                    return Fuente.PeriodoActual;
                }
                else
                {
                    return null;
                }
            }
        }

        clsCompania CompaniaActual
        {
            get
            {
                clsInformeConfiguracion Fuente = this.DataContext as clsInformeConfiguracion;
                if (Fuente != null)
                {
                    return Fuente.CompaniaActual;
                }
                else
                {
                    return null;
                }
            }
        }
        public string EtiquetaFechaCorte { get; set; }
        #endregion

        #region Constructor
        public GSDatosInformeDeBalanceContables()
        {
            this.InitializeComponent();
            InitializeEvents();
        }
        #endregion

        #region InitializeEvents
        private void InitializeEvents()
        {
            this.Loaded += this.OnLoaded;
            cmbNiveles.SelectionChanged += OnNivelesSelectionChanged;            
        }
        #endregion

        #region InitializeLookAndFeel
        /// <summary>
        /// Runs on Loaded. The combo is filled first so its initial selection sets Nivel, and dates
        /// are updated before visibility because SetControlsVisibility overrides the enable states
        /// that ActualizarFechas sets.
        /// </summary>
        private void InitializeLookAndFeel()
        {
            FillComboBoxNiveles();
            ActualizarFechas();
            SetControlsVisibility();
        }
        #endregion

        #region FillComboBoxNiveles
        private void FillComboBoxNiveles()
        {
            // Cleared first so repeated Loaded events do not duplicate entries.
            cmbNiveles.Items.Clear();
            if (CompaniaActual != null && CompaniaActual.NivelesDeCuenta != null && CompaniaActual.NivelesDeCuenta.Count > 0)
            {
                // Example: with four levels, indexes 1 to 3 are added with Uids "2", "3" and "4",
                // while index 0 is never added. Null or blank display values are skipped, so the
                // Uid is the level's one-based position in NivelesDeCuenta, independent of the
                // combo item index.
                for (int i = 0; i < CompaniaActual.NivelesDeCuenta.Count; i++)
                {                    
                    LibItemRelatedStrings NivelesDeCuenta = CompaniaActual.NivelesDeCuenta[i];
                    if (NivelesDeCuenta != null && !string.IsNullOrEmpty(NivelesDeCuenta.DisplayValue) && i > 0)
                    {
                        ComboBoxItem Item = new ComboBoxItem();
                        Item.Content = NivelesDeCuenta.DisplayValue;
                        Item.Uid = (i + 1).ToString();
                        cmbNiveles.Items.Add(Item);
                    }
                        
                }
                // Selecting the first item raises SelectionChanged, which sets Nivel to that
                // item's Uid.
                cmbNiveles.SelectedIndex = 0;
            }
        }
        #endregion

        #region ActualizarFechas
        /// <summary>
        /// Returns without touching the pickers when no company is available.
        /// </summary>
        private void ActualizarFechas()
        {
            if (CompaniaActual == null)
            {
                return;
            }
            // Defaults the range to the opening and closing dates of the period numbered
            // ConsecutivoPeriodo.
            dtpFechaDesde.Text = CompaniaActual.FechaAperturaDelPeriodo(ConsecutivoPeriodo).ToShortDateString();
            dtpFechaHasta.Text = CompaniaActual.FechaCierreDelPeriodo(ConsecutivoPeriodo).ToShortDateString();
            
            if (PeriodoActual != null)
            {
                // When the chosen period is the current one, the to-date is replaced by the
                // current period's close and the cut-off date copies it. Otherwise the to-date
                // panel is locked and the cut-off falls back to the current period's close.
                if (ConsecutivoPeriodo.Equals(PeriodoActual.ConsecutivoPeriodo))
                {
                    dtpFechaHasta.Text = PeriodoActual.FechaCierre.ToShortDateString();
                    // The to-date stays editable except for BalanceGeneralPorDiferencnias.
                    pnlFechaHasta.IsEnabled = InformeBalanceActual != clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias;
                    dtpFechaCorte.Text = dtpFechaHasta.Value.ToShortDateString();
                }
                else
                {
                    pnlFechaHasta.IsEnabled = false;
                    dtpFechaCorte.Text = PeriodoActual.FechaCierre.ToShortDateString();
                }
            }
        }
        #endregion
        #region OnInformeBalanceChanged
        private void OnInformeBalanceChanged()
        {          
            ActualizarFechas();         
            SetControlsVisibility();
        }
        #endregion

        #region OnTipoInformeChanged
        private void OnTipoInformeChanged()
        {
            ActualizarFechas();
            SetControlsVisibility();
        }
        #endregion

        #region SetControlsVisibility
        /// <summary>
        /// Starts from everything collapsed and disabled, then reopens only what the selected
        /// report needs; any report not in the switch leaves all panels collapsed.
        /// </summary>
        private void SetControlsVisibility()
        {
            DisableAllControls();
            // The cut-off panel is enabled only for BalanceGeneralComparado, though
            // PanelDatosParaInformeVisibility also makes it visible for
            // BalanceGeneralReportabilidadPorDiferencia.
            pnlFechaCorte.IsEnabled = TipoInforme == eTipoInforme.BalanceGeneralComparado;
            switch (InformeBalanceActual)
            {
                // The detailed balance sheet allows editing only the to-date; the detailed income
                // statement below also unlocks the from-date.
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoContable:
                    this.PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    pnlFechaHasta.IsEnabled = true;
                    break;
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoContable:
                    this.PanelDatosParaInformeVisibility(Visibility.Visible, true);
                    pnlFechaDesde.IsEnabled = true;
                    pnlFechaHasta.IsEnabled = true;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region DisableAllControls
        private void DisableAllControls()
        {
            pnlFechaCorte.Visibility = System.Windows.Visibility.Collapsed;
            pnlFechaDesde.Visibility = System.Windows.Visibility.Collapsed;
            pnlFechaHasta.Visibility = System.Windows.Visibility.Collapsed;
            pnlIncluirCodigoCuenta.Visibility = System.Windows.Visibility.Collapsed;
            pnlIncluirCuentasConSaldoCero.Visibility = System.Windows.Visibility.Collapsed;
            pnlNiveles.Visibility = System.Windows.Visibility.Collapsed;
            pnlFechaCorte.IsEnabled = false;
            pnlFechaDesde.IsEnabled = false;
            pnlFechaHasta.IsEnabled = false;
        }
        #endregion
        #region PanelDatosParaInformeVisibility
        /// <summary>
        /// The cut-off panel's visibility depends only on TipoInforme; the five other panels take
        /// the visibility argument as given.
        /// </summary>
        private void PanelDatosParaInformeVisibility(Visibility visibility, bool visiblePanelPeriodo)
        {
            if (TipoInforme == eTipoInforme.BalanceGeneralComparado || TipoInforme == eTipoInforme.BalanceGeneralReportabilidadPorDiferencia)
                pnlFechaCorte.Visibility = System.Windows.Visibility.Visible;
            else
                pnlFechaCorte.Visibility = System.Windows.Visibility.Collapsed;

            pnlFechaDesde.Visibility = visibility;
            pnlFechaHasta.Visibility = visibility;
            pnlIncluirCodigoCuenta.Visibility = visibility;
            pnlIncluirCuentasConSaldoCero.Visibility = visibility;
            pnlNiveles.Visibility = visibility;
        }
        #endregion

        #region OnTipoInformePropertyChanged
        /// <summary>
        /// Static callback required by the dependency property metadata; it forwards to the
        /// instance refresh when the sender is this control type.
        /// </summary>
        static void OnTipoInformePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSDatosInformeDeBalanceContables Fuente = d as GSDatosInformeDeBalanceContables;
            if (Fuente != null)
            {
                Fuente.OnTipoInformeChanged();
            }
        }
        #endregion

        #region OnInformeBalanceActualPropertyChanged
        static void OnInformeBalanceActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSDatosInformeDeBalanceContables Fuente = d as GSDatosInformeDeBalanceContables;
            if (Fuente != null)
            {
                Fuente.OnInformeBalanceChanged();
            }
        }
        #endregion

        #region OnLoaded
        private void OnLoaded(object sender, RoutedEventArgs e)
        {            
                InitializeLookAndFeel();            
        }
        #endregion

        #region OnNivelesSelectionChanged
        private void OnNivelesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Events with no added item, such as a cleared selection, leave Nivel unchanged.
                if (e.AddedItems.Count > 0)
                {
                    ComboBoxItem ComboBoxItem = e.AddedItems[0] as ComboBoxItem;
                    // The Uid holds the one-based level position, so an item with Uid "3" sets
                    // Nivel to 3.
                    this.Nivel = LibConvert.ToInt(ComboBoxItem.Uid);
                }
            }
            catch (CyretraException ex)
            {
                LibExceptionDisplay.Show(ex);
            }
            catch (Exception ex)
            {

                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }
        #endregion        

        #region OnFechaDesdeValidating
        /// <summary>
        /// Checks the from-date against the fixed minimum, only when the company requires it, and
        /// then against the current period's bounds. Each failing check shows a message, resets the
        /// pickers and cancels validation.
        /// </summary>
        private void OnFechaDesdeValidating(object sender, CancelEventArgs e)
        {

            try
            {
                DateTime FechaCierre = PeriodoActual.FechaCierre;
                DateTime FechaApertura = PeriodoActual.FechaApertura;
                // On the minimum-date failure, both pickers are reset to the current period's
                // close and opening.
                if (!LibDate.F1IsGreaterOrEqualThanF2(dtpFechaDesde.Value, MinFechaInformes) && CompaniaActual.UsaValidacionFechasReconversion)
                {
                    LibCyretra.Base.LibMsg.Error("La fecha del Balance es posterior al 01/01/2008 ");
                    e.Cancel = true;
                    dtpFechaHasta.Value = FechaCierre;
                    dtpFechaDesde.Value = FechaApertura;
                }
                // Reads the picker again, so after the first check's reset it tests the period's
                // opening date.
                if (!LibDate.DateIsBetweenF1AndF2(dtpFechaDesde.Value, FechaApertura, FechaCierre))
                {
                    LibMsg.Error("La Fecha Desde debe estar dentro del período seleccionado.");
                    dtpFechaDesde.Value = FechaApertura;
                    e.Cancel = true;
                }
            }
            catch (CyretraException ex)
            {
                LibExceptionDisplay.Show(ex);
            }
            catch (Exception ex)
            {

                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }

        }
        #endregion

        #region OnFechaHastaValidating
        /// <summary>
        /// Captures the to-date before any reset, tests the minimum date against the from-date
        /// picker, then tests the captured to-date against the current period.
        /// </summary>
        private void OnFechaHastaValidating(object sender, CancelEventArgs e)
        {

            try
            {

                DateTime FechaCierre = PeriodoActual.FechaCierre;
                DateTime FechaApertura = PeriodoActual.FechaApertura;
                DateTime FechaHasta = dtpFechaHasta.Value;
                if (!LibDate.F1IsLessOrEqualThanF2(MinFechaInformes, dtpFechaDesde.Value) && CompaniaActual.UsaValidacionFechasReconversion)
                {
                    LibCyretra.Base.LibMsg.Error("La fecha del Balance es posterior al 01/01/2008 ");
                    e.Cancel = true;
                    // Writes back the captured to-date, so only the from-date actually changes on
                    // this failure.
                    dtpFechaHasta.Value = FechaHasta;
                    dtpFechaDesde.Value = FechaApertura;
                }
                if (!LibDate.DateIsBetweenF1AndF2(FechaHasta, FechaApertura, FechaCierre))
                {
                    LibMsg.Error("La Fecha de cierre debe estar dentro del período seleccionado.");
                    dtpFechaHasta.Value = FechaCierre;
                    e.Cancel = true;
                }
                // Whether or not a check failed, the cut-off date is synchronised to the final
                // to-date; for example, a rejected to-date resets both to the period close.
                dtpFechaCorte.Value = dtpFechaHasta.Value;
            }
            catch (CyretraException ex)
            {
                LibExceptionDisplay.Show(ex);
            }
            catch (Exception ex)
            {

                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }

        }
        #endregion

        #region OnFechaCorteValidating
        /// <summary>
        /// The cut-off date may range from the chosen from-date, not the period opening, up to the
        /// current period's close. When out of range, it snaps to the close.
        /// </summary>
        private void OnFechaCorteValidating(object sender, CancelEventArgs e)
        {

            try
            {
                DateTime FechaCierre = PeriodoActual.FechaCierre;
                if (!LibDate.DateIsBetweenF1AndF2(dtpFechaCorte.Value, dtpFechaDesde.Value, FechaCierre))
                {
                    LibMsg.Error("La Fecha de corte debe estar dentro del período seleccionado.");
                    dtpFechaCorte.Value = FechaCierre;
                    e.Cancel = true;
                }
            }
            catch (CyretraException ex)
            {
                LibExceptionDisplay.Show(ex);
            }
            catch (Exception ex)
            {

                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }

        }
        #endregion
    }
}
