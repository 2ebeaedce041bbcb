/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSBancoView : UserControl {
        public GSBancoView() {
            InitializeComponent();
        }
    }
}
