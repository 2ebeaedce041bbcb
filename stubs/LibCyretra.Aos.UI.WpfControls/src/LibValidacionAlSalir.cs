// Sustituto del marco de trabajo: el evento Validating de los controles GS*, al estilo de los
// formularios de Windows: corre cuando el foco sale del control y, si se cancela, el foco se queda.
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LibCyretra.Aos.UI.WpfControls {
    internal static class LibValidacionAlSalir {
        #region Metodos
        /// <summary>Llama a valValidating cuando el foco va fuera de valControl; e.Cancel retiene el foco.</summary>
        internal static void AlPerderFoco(Control valControl, CancelEventHandler valValidating, KeyboardFocusChangedEventArgs e) {
            if (valValidating == null || e.Handled) {
                return;
            }
            Visual vNuevoFoco = e.NewFocus as Visual;
            if (vNuevoFoco != null && (valControl.IsAncestorOf(vNuevoFoco) || ItemsControl.ItemsControlFromItemContainer(vNuevoFoco) == valControl)) {
                return;
            }
            CancelEventArgs vArgs = new CancelEventArgs();
            valValidating(valControl, vArgs);
            e.Handled = vArgs.Cancel;
        }
        #endregion Metodos
    }
}
