using System.Windows.Controls;
namespace Cyretra.Adm.Uil.Banco.Views {
    /// <summary>
    /// Interaction logic for GSConceptoBancarioView.xaml
    /// </summary>
    public partial class GSConceptoBancarioView : UserControl {
        /// <summary>
        /// Builds the code, description and type fields from the XAML; named controls are null
        /// until this call returns.
        /// </summary>
        public GSConceptoBancarioView() {
            InitializeComponent();
        }
    } // End of class GSConceptoBancarioView
} // End of namespace Cyretra.Adm.Uil.Banco.Views
