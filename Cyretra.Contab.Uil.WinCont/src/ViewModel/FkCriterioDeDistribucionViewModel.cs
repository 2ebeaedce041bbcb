/*
 * Represents one distribution criterion lookup row: only code and description appear, at widths
 * 160 and 320, while the two percentages and the consecutive numbers travel undisplayed.
 */
using Cyretra.Comun.Ccl.LeyCosto;
using LibCyretra.Aos.UI.Mvvm.Helpers;


namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkCriterioDeDistribucionViewModel : IFkCriterioDeDistribucionViewModel {
        public int ConsecutivoCompania { get; set; }       
        public int Consecutivo { get; set; }

        [LibGridColum("Código", Width = 160)]
        public string Codigo { get; set; }

        [LibGridColum("Descripción", Width = 320)]
        public string Descripcion { get; set; }

        public decimal PorcentajeNoDeducible { get; set; }
        public decimal PorcentajeGasto { get; set; }
    }
}
