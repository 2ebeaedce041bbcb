/*
 * Row shape for department lookups. Its code and name are implemented explicitly, so they are
 * reachable only through IFkDepartamentoViewModel.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkDepartamentoViewModel : IFkDepartamentoViewModel {
        #region Properties

        [LibGridColum("Código")]
        string IFkDepartamentoViewModel.Codigo { get; set; }


        [LibGridColum("Nombre")]
        string IFkDepartamentoViewModel.Nombre { get; set; }

        #endregion //Propiedades
    }
}
