/*
 * Code-behind with no logic of its own; the constructor just builds this control from its XAML
 * markup.
 */
using System.Windows.Controls;

namespace Cyretra.Adm.Uil.Vendedor.Views {
    public partial class GSVendedorImportarView : UserControl {
        public GSVendedorImportarView() {
            InitializeComponent();
        }
    }
}
