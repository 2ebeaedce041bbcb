/*
 * Represents one asset group lookup row with columns for an integer code, the name and two
 * booleans; ConsecutivoPeriodo is not displayed.
 */
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class FkGrupoDeActivosViewModel : IFkGrupoDeActivosViewModel {
				public int ConsecutivoPeriodo { get; set; }

				[LibGridColum("Codigo")]
				public int Codigo { get; set; }
				[LibGridColum("Nombre")]
				public string Nombre { get; set; }
				[LibGridColum("Es Activo Fijo")]
				public bool EsActivoFijo { get; set; }
				[LibGridColum("Depreciable")]
				public bool Depreciable { get; set; }
    }
}
