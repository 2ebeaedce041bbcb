/*
 * Row shape for SUNAT agreement lookups, holding a code and a country.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkConveniosSunatViewModel : IFkConveniosSunatViewModel {
        #region Properties
        
        [LibGridColum("Código")]
        public string Codigo { get; set; }
        
        [LibGridColum("País")]
        public string Pais { get; set; }
        
        #endregion //Propiedades
    }
}
