/*
 * Holds one location code entry: code, name, an eStatus value, operator, last change date, origin
 * and timestamp. Status and origin each keep one private field, exposed both as a typed enum and
 * as storage text converted through LibConvert. The constructor runs Clear, so the status starts
 * at the enum's default value.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Ubigeo {
        #region Variables
        private string _Codigo;
        private string _Nombre;
        private eStatus _Status;
        private string _NombreOperador;
        private DateTime _FechaUltimaModificacion;
        private eInsertSource _fldOrigen;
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

        /// <summary>
        /// Typed view of the status. A change made here is what Status and StatusAsDB return next.
        /// </summary>
        public eStatus StatusAsEnum {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// Storage text for _Status. The getter returns StatusAsDB and the setter converts with
        /// LibConvert.DbValueToEnum, so it and StatusAsEnum read and write the same field.
        /// </summary>
        public string Status {
            get { return StatusAsDB; }
            set { _Status = (eStatus)LibConvert.DbValueToEnum(value); }
        }

        public string StatusAsDB {
            get { return LibConvert.EnumToDbValue((int)_Status); }
        }

        public string NombreOperador {
            get { return _NombreOperador; }
            set { _NombreOperador = value; }
        }

        public DateTime FechaUltimaModificacion {
            get { return _FechaUltimaModificacion; }
            set { _FechaUltimaModificacion = value; }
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
        public Ubigeo() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Resets every field. Strings become empty, the status default(eStatus), the date
        /// LibDate.Today(), the origin eInsertSource.User and the timestamp 0.
        /// </summary>
        public void Clear() {
            _Codigo = "";
            _Nombre = "";
            _Status = default(eStatus);
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Ubigeo
} //End of namespace Cyretra.Comun.Ccl.TablasGen
