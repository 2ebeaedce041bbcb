/*
 * Represents one row of the account lookup grid, returned by ChooseRecord to view models that pick
 * accounts; the monthly balances report copies its Codigo into a range end and checks
 * TieneSubCuentas. Attributed properties become columns, enums showing their description and
 * booleans showing yes or no. Properties without the attribute, such as the consecutive numbers,
 * balance and account type, ride along hidden.
 */
using System.Windows;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Contab.Brl.WinCont;
namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkCuentaViewModel : IFkCuentaViewModel {
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        public int Consecutivo { get; set; }
        [LibGridColum("Codigo")]
        public string Codigo { get; set; }
        [LibGridColum("Descripción")]
        public string Descripcion { get; set; }
        /// <summary>
        /// This flag is what the report account pickers test to reject a title account when the
        /// global setting allows only movement accounts.
        /// </summary>
        [LibGridColum("Es de Título?", eGridColumType.YesNo)]
        public bool TieneSubCuentas { get; set; }
        [LibGridColum("Naturaleza", eGridColumType.ItemDescription)]
        public eNaturalezaDeLaCuenta NaturalezaDeLaCuenta { get; set; }
        [LibGridColum("Tiene Auxiliar", eGridColumType.YesNo)]
        public bool TieneAuxiliar { get; set; }
        [LibGridColum("Grupo Auxiliar", eGridColumType.ItemDescription)]
        public eGrupoAuxiliar GrupoAuxiliar { get; set; }
        [LibGridColum("Es Activo Fijo", eGridColumType.YesNo)]
        public bool EsActivoFijo { get; set; }
		[LibGridColum("Grupo de Activos")]
		public string GrupoActivosSrt { get; set; }
		/// <summary>
		/// Has no column of its own; the displayed group text is GrupoActivosSrt.
		/// </summary>
		public int CodigoGrupoActivo { get; set; }
		[LibGridColum("Tipo de Partida", eGridColumType.ItemDescription)]
		public eMetodoAjuste MetodoAjuste { get; set; }
		[LibGridColum("Moneda Ext.", eGridColumType.YesNo)]
		public bool EsMonedaExtranjera { get; set; }
		[LibGridColum("Moneda")]
		public string CodigoMoneda { get; set; }
		public eTipoCuenta TipoCuenta { get; set; }
        public decimal SaldoInicial { get; set; }
        public eMetodoAjuste DPC10MetodoAjuste { get; set; }
        public string GrupoAuxiliarStr { get; set; }
    }
}
