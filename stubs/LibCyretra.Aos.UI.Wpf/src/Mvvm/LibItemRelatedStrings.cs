// Sustituto del marco de trabajo: un elemento de una lista de opciones de un ViewModel (LibItemRelatedStrings):
// el valor que se guarda y el texto que se muestra.
namespace LibCyretra.Aos.UI.Mvvm {
    public class LibItemRelatedStrings {
        public string DbValue { get; set; }
        public string DisplayValue { get; set; }
    }
}
