using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
{
    /// <summary>
    /// A vehicle row in lookup grids: its number, plate, model and owner.
    /// </summary>
    public class FkVehiculoViewModel
    {
        [LibGridColum("Consecutivo", Width = 100)]
        public int Consecutivo{get; set;}
        [LibGridColum("Placa", Width = 100)]
        public string Placa{get; set;}
        [LibGridColum("Modelo", Width = 200)]
        public string NombreModelo{get; set;}
        [LibGridColum("Nombre Cliente", Width = 300)]
        public string NombreCliente{get; set;}
    }
}
