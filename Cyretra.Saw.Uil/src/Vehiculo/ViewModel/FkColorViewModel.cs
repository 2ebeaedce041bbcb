/*
 * Describes one color row for lookup grids. Code and description carry grid-column attributes with
 * widths of 200 and 300, while the company number has none.
 */
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Saw.Ccl.Inventario;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
{
    public class FkColorViewModel : IFkColorViewModel
    {
        public int ConsecutivoCompania{get; set;}
        [LibGridColum("Código", Width = 200)]
        public string CodigoColor{get; set;}
        [LibGridColum("Descripción", Width = 300)]
        public string DescripcionColor{get; set;}
    } 
} 
