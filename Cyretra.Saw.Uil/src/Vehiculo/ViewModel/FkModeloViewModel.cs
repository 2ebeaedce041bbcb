using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
{
    /// <summary>
    /// A model row in lookup grids: its name and its brand.
    /// </summary>
    public class FkModeloViewModel
    {
        [LibGridColum("Nombre", Width = 200)]
        public string Nombre{get; set;}
        [LibGridColum("Marca", Width = 200)]
        public string NombreMarca{get; set;}
    }
}
