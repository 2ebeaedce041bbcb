/*
 * Lets the user choose the kind of balance report (eTipoInforme) and, where allowed, the
 * restatement method. The choices offered depend on InformeBalanceActual and on the period in the
 * DataContext. Setting InformeBalanceActual, or loading the control, rebuilds both combo boxes and
 * then applies fixed selections and enabled or visibility rules. A selection in either combo box
 * writes the matching dependency property and then raises TipoInformeChanged or
 * MetodoDeReexpresionChanged. Items are converted back to enum values by parsing their display
 * text.
 */
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;

namespace Cyretra.Axi.Uil.Balances.Controles
{
    /// <summary>
    /// Interaction logic for GSTipoBalance.xaml
    /// </summary>
    public partial class GSTipoBalance : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// Set by OnTipoBalanceSelectionChanged from the selected item's text, and read by
        /// SetComboBoxMetodosDeReexpresionVisibility to decide whether the method panel shows.
        /// </summary>
        public Axi.Ccl.Balances.eTipoInforme TipoInforme
        {
            get { return (Axi.Ccl.Balances.eTipoInforme)GetValue(TipoInformeProperty); }
            set { SetValue(TipoInformeProperty, value); }
        }

        public static readonly DependencyProperty TipoInformeProperty
         = DependencyProperty.Register("TipoInforme", typeof(Axi.Ccl.Balances.eTipoInforme), typeof(GSTipoBalance),
           new PropertyMetadata(new PropertyChangedCallback(OnTipoInformePropertyChanged)));


        /// <summary>
        /// Identifies the report being configured. Each change runs
        /// OnInformeBalanceActualPropertyChanged, which rebuilds the combo boxes and reapplies the
        /// rules.
        /// </summary>
        public clsInformeRpt.eInformeBalance InformeBalanceActual
        {
            get { return (clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty); }
            set { SetValue(InformeBalanceActualProperty, value); }
        }

        public static readonly DependencyProperty InformeBalanceActualProperty
         = DependencyProperty.Register("InformeBalanceActual", typeof(clsInformeRpt.eInformeBalance), typeof(GSTipoBalance),
           new PropertyMetadata(new PropertyChangedCallback(OnInformeBalanceActualPropertyChanged)));


        /// <summary>
        /// Set from the restatement combo box text by OnMetodosDeReexpresionSelectionChanged.
        /// </summary>
        public Axi.Ccl.Balances.eMetodoDeReexpresionDPC10 MetodoDeReexpresion
        {
            get { return (Axi.Ccl.Balances.eMetodoDeReexpresionDPC10)GetValue(MetodoDeReexpresionProperty); }
            set { SetValue(MetodoDeReexpresionProperty, value); }
        }

        public static readonly DependencyProperty MetodoDeReexpresionProperty
         = DependencyProperty.Register("MetodoDeReexpresion", typeof(Axi.Ccl.Balances.eMetodoDeReexpresionDPC10), typeof(GSTipoBalance),
           new PropertyMetadata(new PropertyChangedCallback(OnMetodoDeReexpresionPropertyChanged)));


        #endregion //DependencyProperties

        #region Private Properties

        /// <summary>
        /// Returns null when the DataContext is not a clsInformeConfiguracion. Every caller checks
        /// for null before reading its flags.
        /// </summary>
        private clsPeriodo PeriodoActual
        {
            get
            {
                clsInformeConfiguracion configuracion = DataContext as clsInformeConfiguracion;
                if (configuracion != null)
                {
                    return configuracion.PeriodoActual;
                }
                return null;
            }
        }

        #endregion //Private Properties

        #region Internal Events

        /// <summary>
        /// Both events pass this control as sender and forward the combo box's original
        /// SelectionChangedEventArgs. They are raised only after the matching property has been
        /// updated.
        /// </summary>
        public event SelectionChangedEventHandler TipoInformeChanged;
        public event SelectionChangedEventHandler MetodoDeReexpresionChanged;

        #endregion //Internal Events

        #region Constructors

        public GSTipoBalance()
        {
            InitializeComponent();
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            // Loaded also calls InitializeLookAndFeel. If InformeBalanceActual is set before
            // loading, the combo boxes are therefore built twice: once in the callback and once
            // here.
            this.Loaded += OnLoaded;
            cmbTipoBalance.SelectionChanged += OnTipoBalanceSelectionChanged;
            cmbMetodosDeReexpresion.SelectionChanged += OnMetodosDeReexpresionSelectionChanged;
        }

        /// <summary>
        /// Filling cmbTipoBalance selects its first item, which runs OnTipoBalanceSelectionChanged
        /// before the method combo is rebuilt. SetControlsVisibility runs last, so the selection it
        /// forces is the one that remains.
        /// </summary>
        private void InitializeLookAndFeel()
        {
            FillComboBoxTipoInforme();
            FillComboBoxMetodoDeReexpresion();
            SetControlsVisibility();
        }

        #endregion //Constructors

        #region Private Methods

        /// <summary>
        /// Content holds the display text and Uid holds the enum name. The selection handler parses
        /// Content back through clsETipoInforme.ToInt, so that text must convert back to the same
        /// enum value.
        /// </summary>
        private void FillComboBoxTipoInforme()
        {
            cmbTipoBalance.Items.Clear();
            foreach (Axi.Ccl.Balances.eTipoInforme item in GetTiposDeBalance())
            {
                ComboBoxItem comboItem = new ComboBoxItem();
                comboItem.Content = Axi.Ccl.Balances.clsETipoInforme.ToString(item);
                comboItem.Uid = item.ToString();
                cmbTipoBalance.Items.Add(comboItem);
            }
            // When GetTiposDeBalance returns nothing, the combo box stays empty and TipoInforme
            // keeps its previous value.
            if (cmbTipoBalance.Items.Count > 0)
            {
                cmbTipoBalance.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Maps the report to its allowed types. For example, BalanceGeneralSaldosReajuste gives
        /// Básico and CuentasContables, EdoDeMovCtasDePatrimonio gives Básico and
        /// EntiendeElUsuario, and any report not listed gives an empty list.
        /// </summary>
        private List<Axi.Ccl.Balances.eTipoInforme> GetTiposDeBalance()
        {
            List<Axi.Ccl.Balances.eTipoInforme> result = new List<Axi.Ccl.Balances.eTipoInforme>();
            switch (InformeBalanceActual)
            {
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste:
                    result.Add(Axi.Ccl.Balances.eTipoInforme.Básico);
                    result.Add(Axi.Ccl.Balances.eTipoInforme.CuentasContables);
                    break;
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                case clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                case clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias:
                case clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio:
                    result.Add(Axi.Ccl.Balances.eTipoInforme.Básico);
                    result.Add(Axi.Ccl.Balances.eTipoInforme.EntiendeElUsuario);
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Always offers Directo then Indirecto. Selecting index 0 picks Directo, which runs the
        /// selection handler, sets MetodoDeReexpresion and raises MetodoDeReexpresionChanged.
        /// </summary>
        private void FillComboBoxMetodoDeReexpresion()
        {
            cmbMetodosDeReexpresion.Items.Clear();
            foreach (var item in new Axi.Ccl.Balances.eMetodoDeReexpresionDPC10[] { Axi.Ccl.Balances.eMetodoDeReexpresionDPC10.Directo, Axi.Ccl.Balances.eMetodoDeReexpresionDPC10.Indirecto })
            {
                ComboBoxItem comboItem = new ComboBoxItem();
                comboItem.Content = Axi.Ccl.Balances.clsEMetodoDeReexpresionDPC10.ToString(item);
                comboItem.Uid = item.ToString();
                cmbMetodosDeReexpresion.Items.Add(comboItem);
            }
            cmbMetodosDeReexpresion.SelectedIndex = 0;
        }

        /// <summary>
        /// Resets the method combo to Directo on every type change before deciding visibility. The
        /// panel shows only for EntiendeElUsuario with a period that has PermitirMetodoMixto.
        /// Hidden keeps the panel's layout space, unlike Collapsed.
        /// </summary>
        private void SetComboBoxMetodosDeReexpresionVisibility()
        {
            clsLibBalances.ComboBoxSelectItem(cmbMetodosDeReexpresion, Axi.Ccl.Balances.clsEMetodoDeReexpresionDPC10.ToString(Axi.Ccl.Balances.eMetodoDeReexpresionDPC10.Directo));
            if (TipoInforme == Axi.Ccl.Balances.eTipoInforme.EntiendeElUsuario && PeriodoActual != null && PeriodoActual.PermitirMetodoMixto)
            {
                pnlMetodoReexpresion.Visibility = Visibility.Visible;
            }
            else
            {
                pnlMetodoReexpresion.Visibility = Visibility.Hidden;
            }
        }

        private void RaiseTipoInformeEvent(SelectionChangedEventArgs e)
        {
            // The null check lets the control work with no subscribers.
            if (TipoInformeChanged != null)
            {
                TipoInformeChanged(this, e);

            }
        }

        private void RaiseMetodoDeReexpresionChangedEvent(SelectionChangedEventArgs e)
        {
            if (MetodoDeReexpresionChanged != null)
            {
                MetodoDeReexpresionChanged(this, e);
            }
        }

        /// <summary>
        /// Forces a type and locks pnlTipo for reports with a fixed type. For example,
        /// BalanceGeneralDetalladoActualizado selects CuentasContables and disables the panel.
        /// Reports not listed select Básico and enable it.
        /// </summary>
        private void SetControlsVisibility()
        {
            switch (InformeBalanceActual)
            {
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal:
                    clsLibBalances.ComboBoxSelectItem(cmbTipoBalance, Axi.Ccl.Balances.clsETipoInforme.ToString(Axi.Ccl.Balances.eTipoInforme.Básico));
                    pnlTipo.IsEnabled = false;
                    break;
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste:
                    clsLibBalances.ComboBoxSelectItem(cmbTipoBalance, Axi.Ccl.Balances.clsETipoInforme.ToString(Axi.Ccl.Balances.eTipoInforme.CuentasContables));
                    pnlTipo.IsEnabled = false;
                    break;
                case clsInformeRpt.eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                    clsLibBalances.ComboBoxSelectItem(cmbTipoBalance, Axi.Ccl.Balances.clsETipoInforme.ToString(Axi.Ccl.Balances.eTipoInforme.EntiendeElUsuario));
                    pnlTipo.IsEnabled = false;
                    break;
                // No selection is forced here. The panel is disabled in a DPC10 base year and
                // enabled otherwise, and a null period leaves IsEnabled as it was.
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero:
                    if (PeriodoActual != null)
                    {
                        if (PeriodoActual.EsAnoBaseDpc10)
                        {
                            pnlTipo.IsEnabled = false;
                        }
                        else
                        {
                            pnlTipo.IsEnabled = true;
                        }
                    }
                    break;
                default:
                    clsLibBalances.ComboBoxSelectItem(cmbTipoBalance, Axi.Ccl.Balances.clsETipoInforme.ToString(Axi.Ccl.Balances.eTipoInforme.Básico));
                    pnlTipo.IsEnabled = true;
                    break;
            }
        }


        #endregion //Private Methods

        #region UIProperty Changed Event Callback Handlers

        /// <summary>
        /// TipoInforme DependencyProperty
        /// </summary>

        private static void OnTipoInformePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// InformeBalanceActual DependencyProperty
        /// </summary>
        private static void OnInformeBalanceActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Rebuilds the whole control whenever InformeBalanceActual changes, including before
            // the control has loaded.
            GSTipoBalance userControl = d as GSTipoBalance;
            if (userControl != null)
            {
                userControl.InitializeLookAndFeel();
            }
        }


        /// <summary>
        /// MetodoDeReexpresion DependencyProperty
        /// </summary>
        private static void OnMetodoDeReexpresionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion //UIProperty Changed Event Callback Handlers

        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            InitializeLookAndFeel();
        }

        /// <summary>
        /// TipoInforme is assigned before SetComboBoxMetodosDeReexpresionVisibility because that
        /// method reads it. The event is raised last, so subscribers see the updated property and
        /// the reset method combo.
        /// </summary>
        private void OnTipoBalanceSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    ComboBoxItem itemAdded = e.AddedItems[0] as ComboBoxItem;
                    // The enum value is recovered from the item's display text, not its Uid.
                    TipoInforme = (Axi.Ccl.Balances.eTipoInforme)(new Axi.Ccl.Balances.clsETipoInforme().ToInt(itemAdded.Content.ToString()));
                    SetComboBoxMetodosDeReexpresionVisibility();
                    RaiseTipoInformeEvent(e);
                }
            }
            catch (CyretraException exception)
            {
                LibExceptionDisplay.Show(exception);
            }
            catch (Exception exception)
            {
                if (exception is AccessViolationException)
                {
                    throw;
                }
                else
                {
                    LibExceptionDisplay.Show(exception);
                }
            }
        }

        /// <summary>
        /// Only the first added item is used. MetodoDeReexpresion is updated before subscribers are
        /// notified.
        /// </summary>
        private void OnMetodosDeReexpresionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                ComboBoxItem itemAdded = e.AddedItems[0] as ComboBoxItem;
                MetodoDeReexpresion = (Axi.Ccl.Balances.eMetodoDeReexpresionDPC10)(new Axi.Ccl.Balances.clsEMetodoDeReexpresionDPC10().ToInt(itemAdded.Content.ToString()));
                RaiseMetodoDeReexpresionChangedEvent(e);
            }
        }

        #endregion //Event Handlers
    }
}
