using System;

namespace Cyretra.Comun.Ccl.TablasGen {
    /// <summary>Procesos propios de la tabla de cambio que la capa de negocio ofrece a las pantallas.</summary>
    public interface ICambioPdn {
        Cambio GetCambioSunat();
        bool ExisteTasaDeCambioParaElDia(string valMoneda, DateTime valFecha, out decimal outTasa);
        bool ActualizarTasaDeCambioParaElDia(string valMoneda, DateTime valFecha, decimal valCompra, decimal valVenta);
        bool InsertarTasaDeCambioParaElDia(string valMoneda, DateTime valFecha, decimal valCompra, decimal valVenta);
        bool BuscarUltimoCambioDeMoneda(string valMoneda, ref DateTime refFecha, ref decimal refMonto);
        void GenerarRegistrosAdicionalesParaFinDeSemana(Cambio valRecord);
    }

    public interface IAlicuotaIVAPdn {
        bool InsertDefaultRecord();
    }

    /// <summary>La moneda local vigente en una fecha para el país del programa.</summary>
    public interface IMonedaLocalActual {
        void CargarTodasEnMemoriaYAsignarValoresDeLaActual(string valPais, DateTime valFecha);
        string CodigoMoneda(DateTime valFecha);
    }
}
