/*
 * Holds one CIIU entry: the table it belongs to, its code and description, whether it is a title,
 * and the operator, last-change date, insert source and timestamp. The enum and bool fields each
 * have a typed property plus a string property for the database form. Those strings are converted
 * through LibConvert in both directions. The constructor calls Clear.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class CIIU {
        #region Variables
        private eTablaCiiu _TipoTabla;
        private string _Codigo;
        private string _Descripcion;
        private bool _EsTitulo;
        private string _NombreOperador;
        private DateTime _FechaUltimaModificacion;
        private eInsertSource _fldOrigen;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public eTablaCiiu TipoTablaAsEnum {
            get { return _TipoTabla; }
            set { _TipoTabla = value; }
        }

        /// <summary>
        /// Reads give the same value as TipoTablaAsDB; writes go through LibConvert.DbValueToEnum
        /// and a cast to eTablaCiiu.
        /// </summary>
        public string TipoTabla {
            get { return TipoTablaAsDB; }
            set { _TipoTabla = (eTablaCiiu)LibConvert.DbValueToEnum(value); }
        }

        public string TipoTablaAsDB {
            get { return LibConvert.EnumToDbValue((int)_TipoTabla); }
        }

        public string Codigo {
            get { return _Codigo; }
            set { _Codigo = value; }
        }

        public string Descripcion {
            get { return _Descripcion; }
            set { _Descripcion = value; }
        }

        public bool EsTituloAsBool {
            get { return _EsTitulo; }
            set { _EsTitulo = value; }
        }

        /// <summary>
        /// The getter gives LibConvert.BoolToSN of the flag. The setter sets true only when
        /// S1IsEqualToS2 matches the value with "S", so "N", an empty string or any other text
        /// clears the flag.
        /// </summary>
        public string EsTitulo {
            get { return LibConvert.BoolToSN(_EsTitulo); }
            set { _EsTitulo = LibString.S1IsEqualToS2(value, "S"); }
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
        public CIIU() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            // The 0 member of eTablaCiiu is NoAsignado, so a cleared entry is assigned to no
            // table.
            _TipoTabla = default(eTablaCiiu);
            _Codigo = "";
            _Descripcion = "";
            _EsTitulo = false;
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class CIIU
} //End of namespace Cyretra.Comun.Ccl.TablasGen
