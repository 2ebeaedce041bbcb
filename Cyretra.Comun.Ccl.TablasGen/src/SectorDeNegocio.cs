/*
 * Holds one business sector as a description, a second description field named
 * DescripcionOriginal, and a timestamp. The constructor clears all three.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class SectorDeNegocio {
        #region Variables
        private string _Descripcion;
        private string _DescripcionOriginal;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string Descripcion {
            get { return _Descripcion; }
            set { _Descripcion = value; }
        }

        /// <summary>
        /// Kept separate from Descripcion. No property here copies one into the other, so setting
        /// Descripcion leaves this value unchanged.
        /// </summary>
        public string DescripcionOriginal {
            get { return _DescripcionOriginal; }
            set { _DescripcionOriginal = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public SectorDeNegocio() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Empties both descriptions and sets the timestamp to 0, so neither string starts null.
        /// </summary>
        public void Clear() {
            _Descripcion = "";
            _DescripcionOriginal = "";
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class SectorDeNegocio
} //End of namespace Cyretra.Comun.Ccl.TablasGen
