/*
 * Code-behind for a WPF user control whose constructor only loads its markup; it adds no handlers
 * or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Uil;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.Controles
{
    public partial class GSComprobantes : System.Windows.Controls.UserControl
    {

        public GSComprobantes()
        {
            InitializeComponent();
        }
    }
}
