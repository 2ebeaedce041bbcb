// Sustituto del marco de trabajo: caja de números (GSNumericBoxWpf y la de los filtros de búsqueda,
// GSNumericBoxWpfSch), un TextBox que sólo deja escribir dígitos, el signo y el separador decimal.
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSNumericBoxWpf : TextBox {
        #region Metodos
        protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
            NumberFormatInfo vFormato = CultureInfo.CurrentCulture.NumberFormat;
            foreach (char vCaracter in e.Text) {
                string vTexto = vCaracter.ToString();
                if (!char.IsDigit(vCaracter) && vTexto != vFormato.NumberDecimalSeparator && vTexto != vFormato.NumberGroupSeparator && vTexto != vFormato.NegativeSign) {
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewTextInput(e);
        }
        #endregion Metodos
    }

    public class GSNumericBoxWpfSch : GSNumericBoxWpf {
    }
}
