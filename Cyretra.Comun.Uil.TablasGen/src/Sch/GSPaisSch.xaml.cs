/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dic;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Search;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Uil.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.Sch {
    public partial class GSPaisSch : UserControl
    {
        public GSPaisSch()
        {
            // InitializeComponent builds the XAML-declared controls, so it must run before any
            // code touches them.
            InitializeComponent();
        }
    }
}
