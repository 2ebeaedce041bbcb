/*
 * Code-behind for a WPF user control whose constructor only loads its markup, so its content is
 * defined entirely there.
 */
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Uil;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Catching;

namespace Cyretra.Contab.Uil.WinCont.Controles
{
    public partial class GSComprobantesGlobales : System.Windows.Controls.UserControl
    {

        public GSComprobantesGlobales()
        {
            // InitializeComponent must run before any element named in the markup is touched.
            InitializeComponent();
        }
    }
}
