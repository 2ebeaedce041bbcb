/*
 * Row shape for CIIU lookup lists with a code, a description, a title flag and the table type.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class FkCIIUViewModel: IFkCIIUViewModel {
        #region Propiedades
        /// <summary>
        /// The code and description get 300-wide columns, while the flag and table type get 100.
        /// </summary>
        [LibGridColum("Codigo", Width = 300)]
        public string  Codigo {get;set;}
        [LibGridColum("Descripcion", Width = 300)]
        public string  Descripcion {get;set;}
        [LibGridColum("EsTitulo", Width = 100)]
        public bool  EsTitulo {get;set;}
        [LibGridColum("TipoTabla", Width = 100)]
        public eTablaCiiu  TipoTabla {get;set;}
        #endregion Propiedades
    }
}
