/*
 * WPF user control code-behind; its layout and behaviour come from the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSAlicuotaIVAView : UserControl {
        public GSAlicuotaIVAView() {
            InitializeComponent();
        }
    }
}
