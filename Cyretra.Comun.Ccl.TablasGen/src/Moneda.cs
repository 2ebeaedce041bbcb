/*
 * Holds one currency record: code, name, symbol, an active flag, a currency type, and the origin
 * and timestamp columns. The flag and the two enums each have a typed property for code and a
 * string property for storage. Both properties read and write the same private field. The
 * constructor clears every field of a new instance.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Moneda {
        #region Variables
        private string _Codigo;
        private string _Nombre;
        private string _Simbolo;
        private bool _Activa;
        private eTipoDeMoneda _TipoDeMoneda;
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

        public string Simbolo {
            get { return _Simbolo; }
            set { _Simbolo = value; }
        }

        public bool ActivaAsBool {
            get { return _Activa; }
            set { _Activa = value; }
        }

        /// <summary>
        /// String view of _Activa for storage. The getter goes through LibConvert.BoolToSN. The
        /// setter stores true only when the value matches "S" under LibString.S1IsEqualToS2, so
        /// other text such as "N" leaves it false.
        /// </summary>
        public string Activa {
            get { return LibConvert.BoolToSN(_Activa); }
            set { _Activa = LibString.S1IsEqualToS2(value, "S"); }
        }

        public eTipoDeMoneda TipoDeMonedaAsEnum {
            get { return _TipoDeMoneda; }
            set { _TipoDeMoneda = value; }
        }

        /// <summary>
        /// Reads and writes the same field as TipoDeMonedaAsEnum. The setter turns a stored value
        /// into the enum with LibConvert.DbValueToEnum, and the getter returns TipoDeMonedaAsDB.
        /// </summary>
        public string TipoDeMoneda {
            get { return TipoDeMonedaAsDB; }
            set { _TipoDeMoneda = (eTipoDeMoneda)LibConvert.DbValueToEnum(value); }
        }

        public string TipoDeMonedaAsDB {
            get { return LibConvert.EnumToDbValue((int)_TipoDeMoneda); }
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
        public Moneda() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Resets every field. Strings become empty and the flag false, the currency type takes the
        /// enum's default, the origin becomes eInsertSource.User and the timestamp 0.
        /// </summary>
        public void Clear() {
            _Codigo = "";
            _Nombre = "";
            _Simbolo = "";
            _Activa = false;
            _TipoDeMoneda = default(eTipoDeMoneda);
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Moneda
} //End of namespace Cyretra.Comun.Ccl.TablasGen
