/*
 * Row shape for local-currency lookups that pairs a country code with a currency code, each in its
 * own column.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    public class FkMonedaLocalViewModel:IFkMonedaLocalViewModel
    {
		 #region Propiedades
        [LibGridColum("Código de País")]
        public string  CodigoPais { get; set; }
        [LibGridColum("Código de Moneda")]
        public string  CodigoMoneda { get; set; }
        #endregion Propiedades
    }
}
