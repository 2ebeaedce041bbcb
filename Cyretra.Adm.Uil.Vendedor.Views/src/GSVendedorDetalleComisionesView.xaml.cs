/*
 * Code-behind for a WPF user control; its constructor only loads the matching XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Cyretra.Adm.Uil.Vendedor.Views {
    public partial class GSVendedorDetalleComisionesView : UserControl {
        public GSVendedorDetalleComisionesView() {
            InitializeComponent();
        }
    }
}
