/*
 * Row shape for state or province lookups, with an 80-wide code column and a 250-wide name column.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkEstadoProvinciaViewModel : IFkEstadoProvinciaViewModel  {        
        #region Properties

        [LibGridColum("Código", Width = 80)]
        public string Codigo { get; set; }

        [LibGridColum("Nombre", Width = 250)]
        public string Nombre { get; set; }

        #endregion //Propiedades
    }
}
