/*
 * Plain row shape for bank lookup lists, holding a sequence number, a code and a name.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    public class FkBancoViewModel:IFkBancoViewModel
    {
	         #region Propiedades
        /// <summary>
        /// Consecutivo carries no column attribute, unlike Codigo and Nombre.
        /// </summary>
        public int Consecutivo {get;set;}
        [LibGridColum("Código")]
        public string Codigo {get;set;}
        [LibGridColum("Nombre")]
        public string Nombre {get;set;}
        #endregion Propiedades
    }
}
