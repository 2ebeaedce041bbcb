/*
 * Row shape for country lookups with code and name, implemented explicitly so they are reachable
 * only through IFkPaisSunatViewModel.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkPaisSunatViewModel : IFkPaisSunatViewModel {
        #region Properties

        [LibGridColum("Código")]
        string IFkPaisSunatViewModel.Codigo { get; set; }


        [LibGridColum("Nombre")]
        string IFkPaisSunatViewModel.Nombre { get; set; }

        #endregion //Propiedades
    }
}
