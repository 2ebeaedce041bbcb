/*
 * Code-behind for a user control that expects a clsInformeConfiguracion as its DataContext. When
 * the control loads, it hides the signature-data border if the current company does not use
 * signature data in reports. A routed handler makes the report details panel visible.
 */
#region
using System;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.Catching;
using System.Windows.Markup;
#endregion

namespace Cyretra.Axi.Uil.Balances.Controles
{
    public partial class GSBalanceInformesContables : UserControl
    {
        #region Propiedades
        /// <summary>
        /// Returns null when the DataContext is not a clsInformeConfiguracion, so callers must
        /// check before use.
        /// </summary>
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

        /// <summary>
        /// Yields null rather than throwing when the DataContext is missing or of another type.
        /// </summary>
        clsInformeConfiguracion Configuracion
        {
            get
            {
                return this.DataContext as clsInformeConfiguracion;
            }
        }
        #endregion

        #region Constructor
        public GSBalanceInformesContables()
        {
            this.InitializeComponent();
            InitializeEvents();

        }
        #endregion
        #region InitializeEvents
        private void InitializeEvents()
        {
            this.Loaded += GSBalanceInformesContables_Loaded;
        }
        #endregion

        #region GSBalanceInformesContables_Loaded
        private void GSBalanceInformesContables_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checks run left to right, so a missing configuration or company leaves the
                // border visible; only an explicit false hides it.
                if (Configuracion != null && Configuracion.CompaniaActual != null && Configuracion.CompaniaActual.UsaDatosParaLaFirmaEnInformes == false)
                {
                    brdDatosFirmas.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (CyretraException ex)
            {
                LibCyretra.Aos.UI.Wpf.LibExceptionDisplay.Show(ex, "Esquema de Balance Contable");
            }
            catch (Exception ex)
            {

                // Access violations are rethrown instead of displayed; every other exception is
                // shown to the user and swallowed.
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibCyretra.Aos.UI.Wpf.LibExceptionDisplay.Show(ex);
            }               
        }
        #endregion

        #region OnInformeActualChanged
        /// <summary>
        /// Only ever makes the details panel visible; nothing here collapses it again.
        /// </summary>
        private void OnInformeActualChanged(object sender, RoutedEventArgs e)
        {               
            pnlDetallesDelInforme.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion
    }
}
