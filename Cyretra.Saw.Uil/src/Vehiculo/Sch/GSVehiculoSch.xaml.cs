/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Cyretra.Saw.Ccl.Vehiculo;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.WpfControls;

namespace Cyretra.Saw.Uil.Vehiculo.Sch {
	/// <summary>
	/// Interaction logic for GSVehiculoSch.xaml
	/// </summary>
	public partial class GSVehiculoSch : UserControl {
		public GSVehiculoSch() {
			// Elements named in the markup are unset until this call builds the visual tree.
			InitializeComponent();
		}
	}
}
