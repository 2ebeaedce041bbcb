/*
 * Holds a city record as two names, NombreCiudad and NombreCiudadOriginal, plus an insert source
 * and a timestamp. fldOrigen is kept as an enum and also read and written as a database string
 * through LibConvert. The constructor calls Clear.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Ciudad {
        #region Variables
        private string _NombreCiudad;
        private string _NombreCiudadOriginal;
        private eInsertSource _fldOrigen;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string NombreCiudad {
            get { return _NombreCiudad; }
            set { _NombreCiudad = value; }
        }

        public string NombreCiudadOriginal {
            get { return _NombreCiudadOriginal; }
            set { _NombreCiudadOriginal = value; }
        }

        public eInsertSource fldOrigenAsEnum {
            get { return _fldOrigen; }
            set { _fldOrigen = value; }
        }

        public string fldOrigen {
            get { return fldOrigenAsDB; }
            set { _fldOrigen = (eInsertSource)LibConvert.DbValueToEnum(value); }
        }

        public string fldOrigenAsDB {
            get { return LibConvert.EnumToDbValue((int)_fldOrigen); }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public Ciudad() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            // Both names are cleared to empty, and nothing in this class keeps
            // NombreCiudadOriginal in step with NombreCiudad.
            _NombreCiudad = "";
            _NombreCiudadOriginal = "";
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Ciudad
} //End of namespace Cyretra.Comun.Ccl.TablasGen
