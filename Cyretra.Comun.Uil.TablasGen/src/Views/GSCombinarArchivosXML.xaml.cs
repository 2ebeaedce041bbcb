/*
 * User control code-behind that only initializes the visual tree described in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSCombinarArchivosXML : UserControl {
        public GSCombinarArchivosXML() {
            InitializeComponent();
        }
    }
}
