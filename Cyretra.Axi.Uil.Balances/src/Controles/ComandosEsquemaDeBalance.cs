// Las órdenes del editor de esquemas (GSEsquemaDeBalanceInput.xaml); el nombre de cada una es el que
// PuedeEjecutarseCommandoSobreItemActual compara.
using System.Windows.Input;

namespace Cyretra.Axi.Uil.Balances.Controles {
    /// <summary>
    /// Each command is created once, when the class is first used. Bindings in XAML and in code
    /// therefore share the same instance for each order.
    /// </summary>
    public static class ComandosEsquemaDeBalance {
        public static readonly RoutedUICommand VistaPrevia = Crear("Vista Previa", "VistaPrevia");
        public static readonly RoutedUICommand Expandir = Crear("Expandir", "Expandir");
        public static readonly RoutedUICommand Colapsar = Crear("Colapsar", "Colapsar");
        public static readonly RoutedUICommand Invertir = Crear("Invertir", "Invertir");
        public static readonly RoutedUICommand Insertar = Crear("Insertar", "Insertar");
        public static readonly RoutedUICommand Eliminar = Crear("Eliminar", "Eliminar");
        public static readonly RoutedUICommand Subir = Crear("Subir", "Subir");
        public static readonly RoutedUICommand Bajar = Crear("Bajar", "Bajar");
        /// <summary>
        /// The label and the name differ here: the editor shows "Aumentar Nivel", while "Aumentar"
        /// is the Name that is compared. Disminuir follows the same pattern.
        /// </summary>
        public static readonly RoutedUICommand Aumentar = Crear("Aumentar Nivel", "Aumentar");
        public static readonly RoutedUICommand Disminuir = Crear("Disminuir Nivel", "Disminuir");
        public static readonly RoutedUICommand Cortar = Crear("Cortar", "Cortar");
        public static readonly RoutedUICommand Pegar = Crear("Pegar", "Pegar");

        /// <summary>
        /// The first argument is the text shown in the interface. The second is the command's Name,
        /// and this class is registered as the owner type.
        /// </summary>
        private static RoutedUICommand Crear(string valTexto, string valNombre) {
            return new RoutedUICommand(valTexto, valNombre, typeof(ComandosEsquemaDeBalance));
        }
    }
}
