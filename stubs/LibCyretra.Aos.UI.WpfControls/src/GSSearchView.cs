// Sustituto del marco de trabajo: vista de búsqueda de las pantallas MEF (GSSearchView); su
// DataContext es el ViewModel de la lista. WPF no corre aquí: no dibuja nada.
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSSearchView : ContentControl {
    }
}
