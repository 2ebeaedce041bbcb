// Sustituto del marco de trabajo: la tecla F6 de las ventanas base, que graba o ejecuta.
using System.Windows;
using System.Windows.Input;

namespace LibCyretra.Aos.UI.Wpf {
    internal static class LibTeclaF6 {
        #region Variables
        private static readonly RoutedCommand _ComandoF6 = new RoutedCommand("F6", typeof(LibTeclaF6));
        #endregion Variables

        #region Metodos
        internal static void Conectar(Window valVentana, ExecutedRoutedEventHandler valEjecutar) {
            valVentana.CommandBindings.Add(new CommandBinding(_ComandoF6, valEjecutar));
            valVentana.InputBindings.Add(new KeyBinding(_ComandoF6, Key.F6, ModifierKeys.None));
        }
        #endregion Metodos
    }
}
