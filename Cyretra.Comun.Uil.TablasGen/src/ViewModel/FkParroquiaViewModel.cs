/*
 * Row shape for parish lookups. It carries the state/province and municipality/canton codes and
 * names beside the parish's own code and name.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkParroquiaViewModel : IFkParroquiaViewModel {

        #region Propiedades
        [LibGridColum("Código EstadoProvincia")]
        public string CodigoEstadoProvincia { get; set; }

        [LibGridColum("Código MunicipioCantón")]
        public string CodigoMunicipioCanton { get; set; }

        [LibGridColum("Código")]
        public string Codigo { get; set; }

        [LibGridColum("EstadoProvincia")]
        public string NombreEstadoProvincia { get; set; }

        [LibGridColum("MunicipioCantón")]
        public string NombreMunicipioCanton { get; set; }

        /// <summary>
        /// Nombre holds the parish's own name and is shown under the "Parroquia" heading.
        /// </summary>
        [LibGridColum("Parroquia")]
        public string Nombre { get; set; }
        #endregion //Propiedades
    }
}
