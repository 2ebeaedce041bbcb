/*
 * WPF user control whose constructor just builds the elements declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSCalendarioPerpetuoView : UserControl {
        public GSCalendarioPerpetuoView() {
            InitializeComponent();
        }
    }
}
