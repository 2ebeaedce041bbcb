/*
 * WPF user control code-behind whose only logic is loading its XAML-declared layout when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.WpfControls;
using LibCyretra.Aos.Base;

namespace Cyretra.Saw.Uil.Cliente.Controles
{
    public partial class GSClienteSch : UserControl
    {
        public GSClienteSch()
        {
            // Must run first in the constructor; it builds the XAML-declared content.
            InitializeComponent();
        }
    }
}
