namespace Cyretra.Saw.Ccl.Vehiculo {
    /// <summary>Las columnas de una marca en la búsqueda de una conexión.</summary>
    public interface IFkMarcaViewModel {
        string Nombre { get; set; }
    }
}
