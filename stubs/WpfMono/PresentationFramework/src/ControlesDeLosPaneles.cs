// Sustituto de WPF para Mono: los controles que los paneles de búsqueda de la generación anterior
// (Sch/GS*Sch de 008) declaran como campos en su XAML: los paneles (Panel, Grid, DockPanel), la
// etiqueta (Label), la caja de texto (TextBox) y la lista desplegable (ComboBox), de la que derivan los
// controles GS* de esos paneles. Mono resuelve el tipo de cada campo al cargar la clase del panel; como
// Application.LoadComponent no lee el XAML, ninguno se crea y los campos quedan en null. No dibujan nada.
namespace System.Windows.Controls {
    public abstract class Panel : FrameworkElement {
    }

    public class Grid : Panel {
    }

    public class DockPanel : Panel {
    }

    public class Label : ContentControl {
    }

    public class TextBox : Primitives.TextBoxBase {
    }

    public class ItemsControl : Control {
    }

    public class ComboBox : Primitives.Selector {
    }
}

namespace System.Windows.Controls.Primitives {
    public abstract class TextBoxBase : Control {
    }

    public abstract class Selector : ItemsControl {
    }
}
