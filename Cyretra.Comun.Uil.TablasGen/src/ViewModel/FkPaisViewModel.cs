/*
 * Row shape for country lookups with a code and a name, both in 300-wide columns.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkPaisViewModel: IFkPaisViewModel {
        #region Propiedades
        [LibGridColum("Codigo", Width = 300)]
        public string  Codigo {get;set;}
        [LibGridColum("Nombre", Width = 300)]
        public string  Nombre {get;set;}
        #endregion Propiedades
    }
}
