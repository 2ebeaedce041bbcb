namespace Cyretra.Saw.Ccl.Inventario {
    /// <summary>Las columnas de un color de la compañía en la búsqueda de una conexión.</summary>
    public interface IFkColorViewModel {
        int ConsecutivoCompania { get; set; }
        string CodigoColor { get; set; }
        string DescripcionColor { get; set; }
    }
}
