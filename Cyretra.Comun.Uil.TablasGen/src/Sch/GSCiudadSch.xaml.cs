/*
 * Code-behind for a WPF user control that adds no logic of its own: its constructor only loads the
 * layout declared in the paired XAML markup.
 */
#region using

using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using System.Windows;
using System.Windows.Controls;
using Cyretra.Comun.Uil.TablasGen;
using LibCyretra.Aos.UI.WpfControls;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
#endregion using

namespace Cyretra.Comun.Uil.TablasGen.Sch {
    public partial class GSCiudadSch : UserControl {

        #region Constructores
        public GSCiudadSch() {
            // InitializeComponent is generated from the XAML into the other part of this partial
            // class; skipping it leaves the markup unloaded and the control empty.
            InitializeComponent();
        }
        #endregion Constructores
    }
} //End of namespace Cyretra.Comun.Uil.TablasGen.Sch
