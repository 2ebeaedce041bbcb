/*
 * WPF user control code-behind that only loads its XAML layout when constructed and adds no logic
 * of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm.Report;

namespace Cyretra.Adm.Uil.CAnticipo.Reportes {
    /// <summary>
    /// Lógica de interacción para GSAnticipoPorProveedorOCliente.xaml
    /// </summary>
    public partial class GSAnticipoPorProveedorOCliente : UserControl {
        public GSAnticipoPorProveedorOCliente() {
            // Builds the elements declared in the XAML, so named controls stay null until this
            // returns.
            InitializeComponent();
        }
    }
}
