using System;

namespace Cyretra.Comun.Ccl.LeyCosto {
    /// <summary>Si un elemento del costo se imputa directo al producto o se distribuye.</summary>
    public enum eTipo {
        Directo = 0,
        Indirecto
    }

    /// <summary>Criterio con que se distribuye un costo indirecto entre las cuentas de la compañía.</summary>
    [Serializable]
    public class CriterioDeDistribucion {
        #region Propiedades
        public int ConsecutivoCompania { get; set; }
        public int Consecutivo { get; set; }
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public decimal PorcentajeNoDeducible { get; set; }
        public decimal PorcentajeGasto { get; set; }
        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    /// <summary>Elemento del costo de la compañía (materia prima, mano de obra...).</summary>
    [Serializable]
    public class ElementoDelCosto {
        #region Propiedades
        public int ConsecutivoCompania { get; set; }
        public int Consecutivo { get; set; }
        public string Nombre { get; set; }
        public eTipo TipoAsEnum { get; set; }

        public string Tipo {
            get { return ((int)TipoAsEnum).ToString(); }
            set { TipoAsEnum = (eTipo)LibCyretra.Aos.Base.LibConvert.DbValueToEnum(value); }
        }

        public long fldTimeStamp { get; set; }
        #endregion //Propiedades
    }

    // Lo que las pantallas muestran de un registro cuando lo escogen desde otra tabla; lo implementa
    // el FkXxxViewModel de su tabla.
    public interface IFkCriterioDeDistribucionViewModel {
        int ConsecutivoCompania { get; set; }
        int Consecutivo { get; set; }
        string Codigo { get; set; }
        string Descripcion { get; set; }
    }

    public interface IFkElementoDelCostoViewModel {
        int ConsecutivoCompania { get; set; }
        int Consecutivo { get; set; }
        string Nombre { get; set; }
        eTipo Tipo { get; set; }
    }
}
