using System.Windows.Controls;
namespace Cyretra.Comun.Uil.TablasGen.Sch {
    /// <summary>
    /// Interaction logic for GSCIIUSch.xaml
    /// </summary>
    public partial class GSCIIUSch : UserControl {
        /// <summary>
        /// Filter fields and sort order are declared entirely in the XAML.
        /// </summary>
        public GSCIIUSch(){
            InitializeComponent();
        }
    } // partial class GSCIIUSch
} // Cyretra.Comun.Uil.TablasGen.Sch
