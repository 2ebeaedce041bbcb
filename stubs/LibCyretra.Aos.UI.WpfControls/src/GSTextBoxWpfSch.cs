// Sustituto del marco de trabajo: caja de texto de los filtros de búsqueda (GSTextBoxWpfSch), un
// TextBox sin más: el XAML sólo le da nombre y lugar, y el código MaxLength y Visibility.
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSTextBoxWpfSch : TextBox {
    }
}
