// Sustituto del marco de trabajo: caja de texto de varias líneas (GSTextAreaWpf).
using System.Windows;
using System.Windows.Controls;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSTextAreaWpf : TextBox {
        #region Constructores
        public GSTextAreaWpf() {
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
        }
        #endregion Constructores
    }
}
