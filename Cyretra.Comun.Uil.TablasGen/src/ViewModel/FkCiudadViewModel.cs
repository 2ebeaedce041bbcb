/*
 * Row shape for city lookups. The city name is its only property and its only column.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    public class FkCiudadViewModel:IFkCiudadViewModel
    {
	         #region Propiedades
        [LibGridColum("Nombre Ciudad")]
        public string NombreCiudad {get;set;}
        #endregion Propiedades
    }
}
