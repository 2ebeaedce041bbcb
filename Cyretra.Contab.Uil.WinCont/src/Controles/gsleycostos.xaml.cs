/*
 * Turns a group of inputs on and off from the chkUsaLeyCostos check box: checking it enables two
 * percentage text boxes and a detail check box, and unchecking disables them and clears the detail
 * box. The Action property only stores an eAccionSR value, and neither handler reads it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using Microsoft.Win32;


namespace Cyretra.Contab.Uil.WinCont.Controles
{
    public partial class GSLeyCostos : System.Windows.Controls.UserControl
    {
        internal eAccionSR _Action;
        internal eAccionSR Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
        public GSLeyCostos()
        {
            InitializeComponent();
        }



        private void chkUsaLeyCostos_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                txtPorcentajeGananciaMaxima.IsEnabled = false;
                txtPorcentajeGastoAdmisible.IsEnabled = false;
                chkDetallarCostoPorElementodelCosto.IsEnabled = false;
                // Clearing as well as disabling keeps the detail option from staying on while the
                // parent box is off; the Checked handler does not tick it again.
                chkDetallarCostoPorElementodelCosto.IsChecked = false;
            }
            catch (CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, "");
            }
            catch (Exception ex)
            {
                // An AccessViolationException is rethrown with its stack intact; any other
                // exception is only shown, so the handler returns normally.
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        private void chkUsaLeyCostos_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                txtPorcentajeGananciaMaxima.IsEnabled = true;
                txtPorcentajeGastoAdmisible.IsEnabled = true;
                chkDetallarCostoPorElementodelCosto.IsEnabled = true;
            }
            catch (CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, "");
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
    }
}
