// Sustituto del marco de trabajo: la ventana de búsqueda de un módulo (LibSearchView), que muestra
// la lista de su ViewModel. WPF no corre aquí: no dibuja nada.
using System.Windows;

namespace LibCyretra.Aos.Uil {
    public class LibSearchView : Window {
        public LibSearchView(object initMngViewModel) {
            Title = "Buscar";
            DataContext = initMngViewModel;
        }
    }
}
