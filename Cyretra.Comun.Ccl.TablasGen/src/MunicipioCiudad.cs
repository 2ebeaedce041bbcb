/*
 * Links a city name to a municipality under an integer Consecutivo, with the municipality's code
 * and name stored beside the city name. It also stores the operator, last change date, origin and
 * timestamp. The origin has an enum property and a string one over the same field. The constructor
 * runs Clear, so Consecutivo starts at 0.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class MunicipioCiudad {
        #region Variables
        /// <summary>
        /// Integer key that Clear leaves at 0. Nothing in this class assigns it otherwise, so it
        /// stays 0 until a caller or the data layer sets it.
        /// </summary>
        private int _Consecutivo;
        private string _NombreCiudad;
        private string _CodigoMunicipio;
        /// <summary>
        /// A separate copy of the municipality name next to CodigoMunicipio, which this class does
        /// not look up from the code.
        /// </summary>
        private string _NombreMunicipio;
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

        public string NombreCiudad {
            get { return _NombreCiudad; }
            set { _NombreCiudad = value; }
        }

        public string CodigoMunicipio {
            get { return _CodigoMunicipio; }
            set { _CodigoMunicipio = value; }
        }

        public string NombreMunicipio {
            get { return _NombreMunicipio; }
            set { _NombreMunicipio = value; }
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
        /// Converts through LibConvert in both directions, so the stored text and fldOrigenAsEnum
        /// stay one value.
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
        public MunicipioCiudad() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Returns every field to its empty value, takes the date from LibDate.Today() and sets
        /// Consecutivo to 0.
        /// </summary>
        public void Clear() {
            _Consecutivo = 0;
            _NombreCiudad = "";
            _CodigoMunicipio = "";
            _NombreMunicipio = "";
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class MunicipioCiudad
} //End of namespace Cyretra.Comun.Ccl.TablasGen
