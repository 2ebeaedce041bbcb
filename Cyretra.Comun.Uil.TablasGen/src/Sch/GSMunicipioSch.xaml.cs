/*
 * Code-behind for a WPF user control whose layout comes from its partial XAML definition.
 */
namespace Cyretra.Comun.Uil.TablasGen.Sch {
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// GSMunicipioSch
    /// </summary>
    public partial class GSMunicipioSch : UserControl {

        public GSMunicipioSch() {
            // Loads the XAML layout, so it must run before any element declared there is used.
            InitializeComponent();
        }
    }
}
