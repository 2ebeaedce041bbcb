/*
 * Holds a bank record with its code, name, status, operator, last-change date, insert source and
 * timestamp. Status and fldOrigen are each kept once as an enum field and exposed several ways: an
 * AsEnum property, and a string property that reads and writes the database form through
 * LibConvert. Status also has StatusAsString, which gives the enum member's name. The constructor
 * calls Clear, which resets every field.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Banco {
        #region Variables
        private int _Consecutivo;
        private string _Codigo;
        private string _Nombre;
        private eStatusBanco _Status;
        private string _NombreOperador;
        private DateTime _FechaUltimaModificacion;
        private eInsertSource _fldOrigen;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public int Consecutivo {
            get { return _Consecutivo; }
            set { _Consecutivo = value; }
        }

        public string Codigo {
            get { return _Codigo; }
            set { _Codigo = value; }
        }

        public string Nombre {
            get { return _Nombre; }
            set { _Nombre = value; }
        }

        public eStatusBanco StatusAsEnum {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// Setting Status converts the incoming string with LibConvert.DbValueToEnum. Reading it
        /// returns StatusAsDB, so the two string properties always agree.
        /// </summary>
        public string Status {
            get { return StatusAsDB; }
            set { _Status = (eStatusBanco)LibConvert.DbValueToEnum(value); }
        }

        public string StatusAsDB {
            get { return LibConvert.EnumToDbValue((int)_Status); }
        }

        /// <summary>
        /// Gives the member name, such as Activo, rather than the database value.
        /// </summary>
        public string StatusAsString {
            get { return _Status.ToString(); }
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
        public Banco() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            _Consecutivo = 0;
            _Codigo = "";
            _Nombre = "";
            // default(eStatusBanco) is the member with value 0, Activo, so a cleared bank is
            // active.
            _Status = default(eStatusBanco);
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            // The insert source is set to eInsertSource.User explicitly rather than left at the
            // enum's default.
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Banco
} //End of namespace Cyretra.Comun.Ccl.TablasGen
