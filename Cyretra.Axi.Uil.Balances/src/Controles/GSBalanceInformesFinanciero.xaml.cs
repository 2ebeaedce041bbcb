/*
 * User control that builds its markup in the constructor and shows the report details panel when
 * its routed event handler runs.
 */
using System.Windows;
using System.Windows.Controls;
using Cyretra.Axi.Ccl.Balances;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public partial class GSBalanceInformesFinanciero : UserControl {

        public GSBalanceInformesFinanciero() {
            InitializeComponent();
        }

        private void OnInformeActualChanged(object sender, RoutedEventArgs e) {
            // Only ever sets Visible, so repeated events keep the panel shown rather than toggling
            // it.
            pnlDetallesDelInforme.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
