/*
 * WPF user control whose code-behind only loads the content of its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSConveniosSunatView : UserControl {
        public GSConveniosSunatView() {
            InitializeComponent();
        }
    }
}
