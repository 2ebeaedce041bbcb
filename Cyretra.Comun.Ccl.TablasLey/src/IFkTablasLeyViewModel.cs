using System;

namespace Cyretra.Comun.Ccl.TablasLey {
    /// <summary>Las columnas de la unidad tributaria en la búsqueda de una conexión.</summary>
    public interface IFkValorUTViewModel {
        DateTime FechaEnGacetaOficial { get; set; }
        DateTime FechaDeInicioDeVigencia { get; set; }
        decimal MontoUnidadTributaria { get; set; }
    }

    /// <summary>Las columnas de un tramo de la Tarifa N° 2 en la búsqueda de una conexión.</summary>
    public interface IFkTarifaN2ViewModel {
        int Consecutivo { get; set; }
        decimal UTDesde { get; set; }
        decimal UTHasta { get; set; }
        decimal Porcentaje { get; set; }
        decimal Sustraendo { get; set; }
    }
}
