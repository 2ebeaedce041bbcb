/*
 * WPF user control whose constructor builds its visual content from its markup.
 */
namespace Cyretra.Comun.Uil.TablasLey.Views {
    using System.Windows.Controls;
    using LibCyretra.Aos.UI.WpfControls;
    using Cyretra.Comun.Uil.TablasLey;
    
    
    public partial class GSTarifaN2View : System.Windows.Controls.UserControl {

        public GSTarifaN2View() {
            // Named child elements exist only after this call, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
