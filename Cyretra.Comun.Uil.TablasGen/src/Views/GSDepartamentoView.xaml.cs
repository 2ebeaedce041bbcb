/*
 * Code-behind for a WPF user control; everything visible is declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSDepartamentoView : UserControl {
        public GSDepartamentoView() {
            InitializeComponent();
        }
    }
}
