/*
 * WPF user control whose constructor loads its XAML layout and does nothing more.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSImportarCambioView : UserControl {
        public GSImportarCambioView() {
            InitializeComponent();
        }
    }
}
