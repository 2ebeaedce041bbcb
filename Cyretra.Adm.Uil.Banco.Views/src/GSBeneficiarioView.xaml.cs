using System.Windows.Controls;
namespace Cyretra.Adm.Uil.Banco.Views {
    /// <summary>
    /// Interaction logic for GSBeneficiarioView.xaml
    /// </summary>
    public partial class GSBeneficiarioView : UserControl {
        /// <summary>
        /// Loads the XAML layout and creates the labelled fields; must run before any named control
        /// is accessed.
        /// </summary>
        public GSBeneficiarioView() {
            InitializeComponent();
        }
    } // End of class GSBeneficiarioView
} // End of namespace Cyretra.Adm.Uil.Banco.Views
