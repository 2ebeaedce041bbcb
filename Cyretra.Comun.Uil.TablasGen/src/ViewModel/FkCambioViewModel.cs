/*
 * Row shape for exchange-rate lookups: a currency code, the date the rate takes effect, and two
 * rates to local currency, the second marked for sales.
 */
using System;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkCambioViewModel : IFkCambioViewModel {
        #region Propiedades

        [LibGridColum("Código Moneda")]
        public string CodigoMoneda { get; set; }
        [LibGridColum("Fecha de Vigencia")]
        public DateTime FechaDeVigencia { get; set; }
        [LibGridColum("Cambio a Moneda Local")]
        public decimal CambioAMonedaLocal { get; set; }
        [LibGridColum("Cambio a Moneda Local Venta")]
        public decimal CambioAMonedaLocalVenta { get; set; }
        #endregion Propiedades
    }
}
