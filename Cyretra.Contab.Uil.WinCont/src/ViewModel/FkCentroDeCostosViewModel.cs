/*
 * Represents one cost center lookup row: only code and description get grid columns, while the
 * company, period and record consecutive numbers travel without one.
 */
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkCentroDeCostosViewModel : IFkCentroDeCostosViewModel {
        public int ConsecutivoCompania { get; set; }
        public int ConsecutivoPeriodo { get; set; }
        public int Consecutivo { get; set; }
        [LibGridColum("Código", Width = 150)]
        public string Codigo { get; set;}
        [LibGridColum("Descripción", Width = 320)]
        public string Descripcion { get; set;}
    }
}
