/*
 * WPF user control code-behind that just loads its XAML-declared content on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cyretra.Saw.Uil.Inventario.Sch {
public partial class GSColorSch : UserControl {
public GSColorSch() {
InitializeComponent();
}
}
}
