/*
 * WPF code-behind for a report form built on LibFrmRptBase, which keeps its report settings as a
 * clsInformeConfiguracion object in the window's DataContext.
 */
#region using

using System.Windows;
using LibCyretra.Aos.UI.Wpf;

#endregion //using
	
namespace Cyretra.Axi.Uil.Balances {
	public partial class frmCuentaBalanceInformesFiscal : LibFrmRptBase {
	
		#region Constructores

		public frmCuentaBalanceInformesFiscal() {
			InitializeComponent();
		}
				
		#endregion //Constructores

		#region Propiedades
		
		/// <summary>
		/// The getter uses an "as" cast, so it returns null when DataContext is unset or holds
		/// another type; the setter replaces the source for the form's bindings.
		/// </summary>
		internal clsInformeConfiguracion InformeDeBalanceInfo {
			get { return DataContext as clsInformeConfiguracion; }
			set { DataContext = value; }
		}

		#endregion //Propiedades		
		#region Métodos

		private void btnEjecutar_Click(object sender, RoutedEventArgs e) {

		}		
		#endregion //Métodos
	}
}
