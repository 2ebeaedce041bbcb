/*
 * Represents one cost element lookup row: name and type are shown at width 160 each, and the
 * company and record consecutive numbers have no column.
 */
using Cyretra.Comun.Ccl.LeyCosto;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkElementoDelCostoViewModel : IFkElementoDelCostoViewModel {
        public int ConsecutivoCompania { get; set; }
        public int Consecutivo { get; set; }

        [LibGridColum("Nombre", Width = 160)]
        public string Nombre { get; set; }

        [LibGridColum("Tipo", Width = 160)]
        public eTipo Tipo { get; set; }
    }
}
