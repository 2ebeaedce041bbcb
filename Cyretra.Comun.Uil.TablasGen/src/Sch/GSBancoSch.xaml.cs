using System.Windows.Controls;
namespace Cyretra.Comun.Uil.TablasGen.Sch {
    /// <summary>
    /// Interaction logic for GSBancoSch.xaml
    /// </summary>
    public partial class GSBancoSch : UserControl {
        /// <summary>
        /// Filter fields and sort order are declared entirely in the XAML.
        /// </summary>
        public GSBancoSch(){
            InitializeComponent();
        }
    } // partial class GSBancoSch
} // Cyretra.Comun.Uil.TablasGen.Sch
