// Sustituto del marco de trabajo: caja de texto de las pantallas (GSTextBoxWpf), un TextBox con el
// evento Validating que usa el código de las vistas de entrada.
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSTextBoxWpf : TextBox {
        #region Eventos
        /// <summary>Corre al salir del control; con e.Cancel el foco no sale.</summary>
        [Obsolete("Validación al estilo de los formularios de Windows; las vistas nuevas validan en el ViewModel.")]
        public event CancelEventHandler Validating;
        #endregion Eventos

        #region Metodos
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            base.OnPreviewLostKeyboardFocus(e);
#pragma warning disable 612, 618
            LibValidacionAlSalir.AlPerderFoco(this, Validating, e);
#pragma warning restore 612, 618
        }
        #endregion Metodos
    }
}
