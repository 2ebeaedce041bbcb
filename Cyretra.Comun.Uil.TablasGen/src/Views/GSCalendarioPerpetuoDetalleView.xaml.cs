/*
 * Code-behind for a WPF user control built from its XAML, plus a handler for a change in a label's
 * enabled state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Cyretra.Comun.Uil.TablasGen.Views {
    public partial class GSCalendarioPerpetuoDetalleView : UserControl {
        public GSCalendarioPerpetuoDetalleView() {
            // This loads the XAML and creates its named elements, which are null until it has run.
            InitializeComponent();
        }
         /// <summary>
         /// This runs when the label's IsEnabled value changes; its body is empty, so nothing is
         /// done in response.
         /// </summary>
         private void lblNombreEstadoProvinciaMunicipioCanton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {

        }
    }
}
