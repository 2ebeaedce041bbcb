/*
 * A WPF user control that adds no behaviour beyond loading its markup-defined layout.
 */
using LibCyretra.Aos.DefGen;
using System.Windows;
using System.Windows.Controls;
 
namespace Cyretra.Comun.Uil.Dashboard.Views
{
    public partial class GSDashboardDisponible : UserControl
    {
        public GSDashboardDisponible()
        {
            // Builds the declared elements; they are unavailable until this call returns.
            InitializeComponent();
        }
    }
}
