/*
 * Row shape for province lookups with code and name, implemented explicitly so they are reachable
 * only through IFkProvinciaViewModel.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkProvinciaViewModel : IFkProvinciaViewModel {
        #region Properties

        [LibGridColum("Código")]
        string IFkProvinciaViewModel.Codigo { get; set; }


        [LibGridColum("Nombre")]
        string IFkProvinciaViewModel.Nombre { get; set; }

        #endregion //Propiedades
    }
}
