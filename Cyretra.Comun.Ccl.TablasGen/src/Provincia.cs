/*
 * Holds one province as only a code, a name and a timestamp, without the operator, date or origin
 * fields the other tables here carry. The constructor clears it.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Provincia {
        #region Variables
        private string _Codigo;
        private string _Nombre;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string Codigo {
            get { return _Codigo; }
            set { _Codigo = value; }
        }

        public string Nombre {
            get { return _Nombre; }
            set { _Nombre = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public Provincia() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Sets the code and name to empty and the timestamp to 0, so a new instance has no null
        /// strings.
        /// </summary>
        public void Clear() {
            _Codigo = "";
            _Nombre = "";
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Provincia
} //End of namespace Cyretra.Comun.Ccl.TablasGen
