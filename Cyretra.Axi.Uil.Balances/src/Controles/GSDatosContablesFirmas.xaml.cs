/*
 * Lets the user pick the accountant and the legal representative whose data signs a balance
 * report, for the period given by ConsecutivoPeriodo and the configuration in the DataContext.
 * When the control loads, it fills both combo boxes from the data layer, but only if
 * ConsecutivoPeriodo is non-zero and the current company has UsaDatosParaLaFirmaEnInformes set.
 * Each selection shows the chosen person's identification number in a label and writes that person
 * back into the configuration's Contador or Representante. Errors are shown through
 * LibExceptionDisplay, except AccessViolationException, which is rethrown.
 */
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Cyretra.Axi.Uil.Balances.Controles
{
    /// <summary>
    /// Interaction logic for GSDatosContablesFirmas.xaml
    /// </summary>
    public partial class GSDatosContablesFirmas : UserControl
    {

        #region DependencyProperties

        /// <summary>
        /// Period number passed to both data lookups. At its default of 0 the fill methods return
        /// at once and both combo boxes stay empty.
        /// </summary>
        public int ConsecutivoPeriodo
        {
            get { return (int)GetValue(ConsecutivoPeriodoProperty); }
            set { SetValue(ConsecutivoPeriodoProperty, value); }
        }

        public static readonly DependencyProperty ConsecutivoPeriodoProperty
         = DependencyProperty.Register("ConsecutivoPeriodo", typeof(int), typeof(GSDatosContablesFirmas), new PropertyMetadata(0));

        /// <summary>
        /// Wraps the RepresentanteProperty dependency property, casting the stored value to
        /// clsDatosRepresentanteLegal.
        /// </summary>
        public clsDatosRepresentanteLegal RepresentanteActual
        {
            get { return (clsDatosRepresentanteLegal)GetValue(RepresentanteProperty); }
            set { SetValue(RepresentanteProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so its default value is null.
        /// </summary>
        public static readonly DependencyProperty RepresentanteProperty
         = DependencyProperty.Register("RepresentanteActual", typeof(clsDatosRepresentanteLegal),
           typeof(GSDatosContablesFirmas));

        public clsDatosContador ContadorActual
        {
            get { return (clsDatosContador)GetValue(ContadorProperty); }
            set { SetValue(ContadorProperty, value); }
        }

        public static readonly DependencyProperty ContadorProperty
         = DependencyProperty.Register("ContadorActual", typeof(clsDatosContador), typeof(GSDatosContablesFirmas));

        #endregion //DependencyProperties

        #region Private Properties

        /// <summary>
        /// Reads the period from the DataContext. It returns null when the DataContext is not a
        /// clsInformeConfiguracion.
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

        private clsCompania CompaniaActual
        {
            get
            {
                clsInformeConfiguracion configuracion = DataContext as clsInformeConfiguracion;
                if (configuracion != null)
                {
                    return configuracion.CompaniaActual;
                }
                return null;
            }
        }

        /// <summary>
        /// The fill methods and selection handlers use this inside their try blocks. A DataContext
        /// of another type therefore ends in the general catch and is shown through
        /// LibExceptionDisplay rather than escaping the control.
        /// </summary>
        private clsInformeConfiguracion Configuracion
        {
            get { return DataContext as clsInformeConfiguracion; }
        }

        #endregion //Private Properties

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first so that the combo boxes and labels exist before
        /// InitializeEvents attaches handlers to them.
        /// </summary>
        public GSDatosContablesFirmas()
        {
            InitializeComponent();
            InitializeEvents();
        }

        private void InitializeEvents()
        {
            // Filling waits until Loaded, so ConsecutivoPeriodo and DataContext values set before
            // loading are already in place when the lookups run.
            this.Loaded += OnLoaded;
            cmbNombreContadores.SelectionChanged += OnContadoresSelectionChanged;
            cmbRepresentantes.SelectionChanged += OnRepresentantesSelectionChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            InitializeLookAndFeel();
        }
        
        private void InitializeLookAndFeel()
        {
            // Representatives are filled before accountants. The two fills are independent, and a
            // failure in one does not stop the other.
            FillComboBoxRepresentanteLegal();
            FillComboBoxContadores();
        }

        private void FillComboBoxContadores()
        {
            if (ConsecutivoPeriodo == 0)
            {
                return;
            }
            try
            {
                // When the company does not use signature data, the combo box is left untouched
                // and no alert is shown.
                if (Configuracion.CompaniaActual.UsaDatosParaLaFirmaEnInformes)
                {
                    System.Collections.Generic.List<clsDatosContador> contadores = new System.Collections.Generic.List<clsDatosContador>();
                    contadores = clsDatosContador.ObtenerContadorDeCompania(ConsecutivoPeriodo, null);
                    // The alert and disabling happen only for an empty result with a positive
                    // period and nothing already selected. A negative ConsecutivoPeriodo with an
                    // empty list falls to the else branch instead and binds the empty list.
                    if (contadores.Count == 0 && ConsecutivoPeriodo > 0)
                    {
                        if (cmbNombreContadores.SelectedValue == null)
                        {
                            LibNotifier.Alert(null, "La empresa actual no tiene contadores definidos ", "Esquemas de Balance");
                            cmbNombreContadores.IsEnabled = false;
                            lblNroIdentificadorContador.Content = "";
                        }
                    }
                    else
                    {

                        // Setting ItemsSource and then SelectedIndex 0 raises SelectionChanged.
                        // OnContadoresSelectionChanged then stores the first accountant in the
                        // configuration without any user action.
                        cmbNombreContadores.ItemsSource = contadores;
                        cmbNombreContadores.DisplayMemberPath = "Nombre";
                        cmbNombreContadores.SelectedIndex = 0;
                    }
                }
            }
            catch (CyretraException exception)
            {
                LibExceptionDisplay.Show(exception);
            }
            catch (Exception exception)
            {
                // AccessViolationException is rethrown so it is not swallowed. Every other
                // exception is only displayed.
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

        private void FillComboBoxRepresentanteLegal()
        {
            if (ConsecutivoPeriodo == 0)
            {
                return;
            }
            try
            {
                if (Configuracion.CompaniaActual.UsaDatosParaLaFirmaEnInformes)
                {
                    System.Collections.Generic.List<clsDatosRepresentanteLegal> representantes = new System.Collections.Generic.List<clsDatosRepresentanteLegal>();
                    representantes = clsDatosRepresentanteLegal.ObtenerRepresentanteLegalDeCompania(ConsecutivoPeriodo, null);
                    // Same rule as for accountants: the alert only appears when the list is empty,
                    // the period is positive and no representative is selected yet.
                    if (representantes.Count == 0 && ConsecutivoPeriodo > 0)
                    {                        
                        if (cmbRepresentantes.SelectedValue == null)
                        {
                            LibNotifier.Alert(null, "La empresa actual no tiene Representantes definidos ", "Esquemas de Balance");
                            cmbRepresentantes.IsEnabled = false;
                            lblNroIdentificadorRepres.Content = "";
                        }
                    }
                    else
                    {
                        // Binding and selecting index 0 triggers OnRepresentantesSelectionChanged,
                        // which copies the first representative into the configuration.
                        cmbRepresentantes.ItemsSource = representantes;
                        cmbRepresentantes.DisplayMemberPath = "Nombre";
                        cmbRepresentantes.SelectedIndex = 0;
                    }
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
        #endregion //Constructors

        #region UIProperty Changed Event Callback Handlers

        /// <summary>
        /// RepresentanteActual DependencyProperty
        /// </summary>
        private static void OnRepresentanteActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Selects the matching combo item through ComboBoxSelectItem only when the new value
            // is non-null and differs from the current SelectedValue, so an unchanged selection is
            // not selected again.
            GSDatosContablesFirmas userControl = d as GSDatosContablesFirmas;
            if (userControl != null && e.NewValue != null && !e.NewValue.Equals(userControl.cmbRepresentantes.SelectedValue))
            {
                clsLibBalances.ComboBoxSelectItem(userControl.cmbRepresentantes, e.NewValue);
            }
        }

        /// <summary>
        /// ContadorActual DependencyProperty
        /// </summary>
        private static void OnContadorActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSDatosContablesFirmas userControl = d as GSDatosContablesFirmas;
            if (userControl != null && e.NewValue != null && !e.NewValue.Equals(userControl.cmbNombreContadores.SelectedValue))
            {
                clsLibBalances.ComboBoxSelectItem(userControl.cmbNombreContadores, e.NewValue);
            }
        }

        /// <summary>
        /// Forwards to the instance method OnInformeBalanceChanged when d is this control type.
        /// </summary>
        private static void OnInformeBalanceActualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSDatosContablesFirmas userControl = d as GSDatosContablesFirmas;
            if (userControl != null)
            {
                userControl.OnInformeBalanceChanged();
            }
        }
        #endregion //UIProperty Changed Event Callback Handlers
                
        #region Internal Methods
        
        private void OnInformeBalanceChanged()
        {

        }
        #endregion //Internal Methods
        #region Event Handlers

        /// <summary>
        /// Uses only the first added item. Its NumeroRUC goes to the label, and the same object
        /// becomes Configuracion.Contador, so the report configuration carries the selected
        /// accountant.
        /// </summary>
        private void OnContadoresSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    clsDatosContador contador = e.AddedItems[0] as clsDatosContador;
                    lblNroIdentificadorContador.Content = contador.NumeroRUC;
                    Configuracion.Contador = contador;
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

        private void OnRepresentantesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    // The item is cast with as. A non-matching item gives null, and the resulting
                    // exception reaches the general catch and is displayed.
                    clsDatosRepresentanteLegal representante = e.AddedItems[0] as clsDatosRepresentanteLegal;
                    lblNroIdentificadorRepres.Content = representante.NoDeIdentificacion;
                    Configuracion.Representante = representante;
                    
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
        #endregion //Event Handlers

    }
}
