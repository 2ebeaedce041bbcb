/*
 * User control code-behind that builds its XAML-defined interface and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSMonedaLocalView : UserControl {
        public GSMonedaLocalView() {
            InitializeComponent();
        }
    }
}
