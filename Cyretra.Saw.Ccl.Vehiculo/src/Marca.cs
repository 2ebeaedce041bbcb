using System;

namespace Cyretra.Saw.Ccl.Vehiculo {
    [Serializable]
    public class Marca {
        #region Variables
        private string _Nombre;
        private string _NombreOriginal;
        /// <summary>
        /// The stored row's timestamp, sent back on update and delete; 0 for a record not yet
        /// saved.
        /// </summary>
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string Nombre {
            get { return _Nombre; }
            set { _Nombre = value; }
        }

        /// <summary>El nombre con que se leyó el registro: la clave con que se modifica si el nombre cambia.</summary>
        public string NombreOriginal {
            get { return _NombreOriginal; }
            set { _NombreOriginal = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public Marca() {
            // A new record starts with empty strings rather than null, and a timestamp of 0.
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            _Nombre = "";
            _NombreOriginal = "";
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Marca
} //End of namespace Cyretra.Saw.Ccl.Vehiculo
