/*
 * Code-behind whose constructor only builds the control's visual tree from the matching XAML
 * markup.
 */
using System.Windows.Controls;

namespace Cyretra.Adm.Uil.Vendedor.Views {
    public partial class GSVendedorView : UserControl {
        public GSVendedorView() {
            InitializeComponent();
        }
    }
}
