/*
 * Row shape for municipality or canton lookups. It carries the parent state code, which has no
 * column attribute, unlike code and name.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkMunicipioCantonViewModel : IFkMunicipioCantonViewModel {
        #region Properties
        public string CodigoEstadoProvincia { get; set; }

        [LibGridColum("Código", Width = 80)]
        public string Codigo { get; set; }

        [LibGridColum("Nombre", Width = 250)]
        public string Nombre { get; set; }

        #endregion //Propiedades
    }
}
