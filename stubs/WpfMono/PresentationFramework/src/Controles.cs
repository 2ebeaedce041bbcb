// Sustituto de WPF para Mono: la cadena de controles de la que derivan las vistas (FrameworkElement,
// Control, ContentControl, UserControl), con el DataContext que les fijan. No dibujan nada. No derivan
// de UIElement ni Visual (PresentationCore), que ningún camino que corre aquí toca, ni del
// DependencyObject del WindowsBase de Mono, cuyos Equals y GetHashCode sellados lanzan
// NotImplementedException (una ventana no podría ni quitarse de una lista).
namespace System.Windows {
    public class FrameworkElement {
        public object DataContext { get; set; }
    }
}

namespace System.Windows.Controls {
    public class Control : FrameworkElement {
    }

    public class ContentControl : Control {
    }

    public class UserControl : ContentControl {
    }
}
