/*
 * Row shape for currency lookups with a code, name, symbol and currency type. All four are shown
 * as columns with default widths.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    public class FkMonedaViewModel:IFkMonedaViewModel
    {
		 #region Propiedades
        [LibGridColum("Codigo")]
        public string Codigo { get; set; }
        [LibGridColum("Nombre")]
        public string  Nombre { get; set; }
        [LibGridColum("Símbolo")]
        public string  Simbolo { get; set; }
        [LibGridColum("Tipo de Moneda")]
        public eTipoDeMoneda  TipoDeMoneda { get; set; }
        #endregion Propiedades
    }
}
