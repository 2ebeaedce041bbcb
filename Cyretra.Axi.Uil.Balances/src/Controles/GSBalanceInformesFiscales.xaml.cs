/*
 * Same pattern for fiscal reports: the constructor loads markup and the handler reveals the
 * details panel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public partial class GSBalanceInformesFiscales : UserControl {

        public GSBalanceInformesFiscales() {
            // Creates pnlDetallesDelInforme, which the handler needs before it can change its
            // visibility.
            InitializeComponent();
        }
        private void OnInformeActualChanged(object sender, RoutedEventArgs e) {
            this.pnlDetallesDelInforme.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
