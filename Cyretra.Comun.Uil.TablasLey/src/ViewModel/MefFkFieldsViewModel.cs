/*
 * Defines the row types that foreign-key lookup grids show for currencies, tax-unit values and
 * bracket rates. Each LibGridColum attribute sets a column's header text, and where given, its
 * width and number format.
 */
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Ccl.TablasLey;

namespace Cyretra.Comun.Uil.TablasLey.ViewModel{
	public class FkMonedaViewModel : IFkMonedaViewModel{
		[LibGridColum("Codigo")]
        public string Codigo { get; set; }
		[LibGridColum("Nombre")]
        public string Nombre { get; set; }
		[LibGridColum("Símbolo")]
        public string Simbolo { get; set; }
	}
	public class FkValorUTViewModel : IFkValorUTViewModel{
		[LibGridColum("Fecha en Gaceta Oficial", Width = 200)]
        public System.DateTime FechaEnGacetaOficial { get; set; }
		[LibGridColum("Fecha Inicio de Vigencia", Width = 200)]
        public System.DateTime FechaDeInicioDeVigencia { get; set; }
		/// <summary>
		/// The "N4" format shows four decimal places, so an amount of 1.5 appears as 1.5000 with
		/// the culture's separators.
		/// </summary>
		[LibGridColum("Monto Unidad Tributaria", Width = 200, BindingStringFormat = "N4")]
        public decimal MontoUnidadTributaria { get; set; }
	}
	public class FkTarifaN2ViewModel : IFkTarifaN2ViewModel{
        /// <summary>
        /// Consecutivo is the only property here with no LibGridColum attribute.
        /// </summary>
        public int Consecutivo { get; set; }
		[LibGridColum("U. T. Desde")]
        public decimal UTDesde { get; set; }
		[LibGridColum("U. T. Hasta")]
        public decimal UTHasta { get; set; }
		[LibGridColum("Porcentaje")]
        public decimal Porcentaje { get; set; }
		[LibGridColum("Sustraendo")]
        public decimal Sustraendo { get; set; }
	}
}
