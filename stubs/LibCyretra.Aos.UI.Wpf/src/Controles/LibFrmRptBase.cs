// Sustituto del marco de trabajo: ventana base de los formularios de informes (LibFrmRptBase); la
// tecla F6 ejecuta el informe.
using System.Windows;
using System.Windows.Input;

namespace LibCyretra.Aos.UI.Wpf {
    public class LibFrmRptBase : Window {
        #region Constructores
        public LibFrmRptBase() {
            LibTeclaF6.Conectar(this, ExecutedF6);
        }
        #endregion Constructores

        #region Metodos
        /// <summary>Lo llama la ventana derivada después de InitializeComponent para conectar sus controles.</summary>
        protected virtual void InitializeEvents() {
        }

        protected virtual void ExecutedF6(object sender, ExecutedRoutedEventArgs args) {
        }
        #endregion Metodos
    }
}
