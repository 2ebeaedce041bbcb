/*
 * Holds one country record: code, name, operator, last change date, origin and timestamp. The
 * origin is kept once in _fldOrigen and exposed both as an eInsertSource and as the text
 * LibConvert produces for storage. The constructor clears each new instance.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Pais {
        #region Variables
        private string _Codigo;
        private string _Nombre;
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

        /// <summary>
        /// The setter parses stored text with LibConvert.DbValueToEnum and casts it to
        /// eInsertSource. The getter returns fldOrigenAsDB, so reading and writing use the same
        /// pair of conversions.
        /// </summary>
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
        public Pais() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Empties the code, name and operator and stamps the date with LibDate.Today(). It also
        /// sets the origin to eInsertSource.User and the timestamp to 0.
        /// </summary>
        public void Clear() {
            _Codigo = "";
            _Nombre = "";
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Pais
} //End of namespace Cyretra.Comun.Ccl.TablasGen
