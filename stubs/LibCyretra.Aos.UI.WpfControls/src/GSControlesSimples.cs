// Sustituto del marco de trabajo: controles GS* que el XAML y el código sólo usan con lo que ya trae
// el control de WPF que sustituyen (selector de fecha, cuadrícula, búsqueda de una conexión).
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.WpfControls {
    /// <summary>Selector de fecha; el XAML enlaza SelectedDate y el código usa IsEnabled.</summary>
    public class GSDatePickerWpf : DatePicker {
    }

    /// <summary>Cuadrícula de datos; el XAML sólo le da nombre.</summary>
    public class GSDataGrid : DataGrid {
    }

    /// <summary>Caja de texto con el código de la conexión (el registro relacionado); el XAML enlaza Text.</summary>
    public class GSSeekConnection : TextBox {
    }
}
