/*
 * Row shape for lookups linking a city to a municipality. It holds the link's number, the city
 * name, and the municipality's code and name.
 */
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel{
    public class FkMunicipioCiudadViewModel: IFkMunicipioCiudadViewModel{
        #region Propiedades
        [LibGridColum("Consecutivo")]
        public int Consecutivo { get; set;}
        [LibGridColum("Nombre Ciudad")]
        public string NombreCiudad { get; set; }
        [LibGridColum("Código Municipio")]
        public string CodigoMunicipio { get; set;}
        /// <summary>
        /// Unlike the other columns, this one names an explicit DbMemberPath, so the column is tied
        /// to that qualified path rather than only to the property name.
        /// </summary>
        [LibGridColum("Nombre Municipio", DbMemberPath = "Comun.Gv_Municipio_B1.NombreMunicipio")]
        public string NombreMunicipio { get; set; }
        #endregion Propiedades
    }
}
