// Sustituto del marco de trabajo: ventanas base de los mensajes (LibFrmGeneric) y de los procesos
// (LibFrmProcess); el XAML y el código sólo usan lo que trae Window.
using System.Windows;

namespace LibCyretra.Aos.UI.Wpf {
    public class LibFrmGeneric : Window {
    }

    public class LibFrmProcess : Window {
    }
}
