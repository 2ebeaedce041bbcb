/*
 * Row shape for municipality lookups with a code, a name and two further name variants, NombreRpx
 * and NombreTxt, each in its own column.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkMunicipioViewModel : IFkMunicipioViewModel {
        #region Properties
        [LibGridColum("Código")]
        public string Codigo { get; set; }
        [LibGridColum("Nombre Municipio")]
        public string NombreMunicipio { get; set; }
        [LibGridColum("Nombre Rpx")]
        public string NombreRpx { get; set; }
        [LibGridColum("Nombre Txt")]
        public string NombreTxt { get; set; }
        #endregion Propiedades
    }
}
