using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Saw.Ccl.Vehiculo;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
{
    /// <summary>
    /// Describes one brand row for selection; its only field, Nombre, appears as a 300-wide grid
    /// column.
    /// </summary>
    public class FkMarcaViewModel : IFkMarcaViewModel
    {
        [LibGridColum("Nombre", Width = 300)]
        public string Nombre{get; set;}
    } 
} 
