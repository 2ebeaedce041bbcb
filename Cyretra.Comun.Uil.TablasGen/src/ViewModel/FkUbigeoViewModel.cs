/*
 * Row shape for Ubigeo lookups, holding a code and a name.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkUbigeoViewModel : IFkUbigeoViewModel {
        #region Properties
        [LibGridColum("Código")]
        public string Codigo { get; set; }

        [LibGridColum("Nombre")]
        public string Nombre { get; set; }

        #endregion //Propiedades
    }
}
