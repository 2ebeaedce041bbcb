using System;

namespace Cyretra.Saw.Ccl.Vehiculo {
    /// <summary>Un modelo de vehículo y la marca a la que pertenece.</summary>
    [Serializable]
    public class Modelo {
        #region Variables
        private string _Nombre;
        private string _NombreMarca;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string Nombre {
            get { return _Nombre; }
            set { _Nombre = value; }
        }

        public string NombreMarca {
            get { return _NombreMarca; }
            set { _NombreMarca = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public Modelo() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            _Nombre = "";
            _NombreMarca = "";
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Modelo
} //End of namespace Cyretra.Saw.Ccl.Vehiculo
