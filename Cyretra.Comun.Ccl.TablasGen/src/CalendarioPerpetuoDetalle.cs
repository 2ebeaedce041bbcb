/*
 * Holds one detail row: a CodigoCalendarioPerpetuo text, a Consecutivo number, the code and name
 * of an estado, provincia, municipio or canton, the code and name of a municipio or canton, and a
 * timestamp. Properties read and write their fields directly, with no checks. The constructor
 * calls Clear.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class CalendarioPerpetuoDetalle {
        #region Variables
        private string _CodigoCalendarioPerpetuo;
        private int _Consecutivo;
        private string _CodigoEstadoProvinciaMunicipioCanton;
        private string _NombreEstadoProvinciaMunicipioCanton;
        private string _CodigoMunicipioCanton;
        private string _NombreMunicipioCanton;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string CodigoCalendarioPerpetuo {
            get { return _CodigoCalendarioPerpetuo; }
            set { _CodigoCalendarioPerpetuo = value; }
        }

        public int Consecutivo {
            get { return _Consecutivo; }
            set { _Consecutivo = value; }
        }

        public string CodigoEstadoProvinciaMunicipioCanton {
            get { return _CodigoEstadoProvinciaMunicipioCanton; }
            set { _CodigoEstadoProvinciaMunicipioCanton = value; }
        }

        public string NombreEstadoProvinciaMunicipioCanton {
            get { return _NombreEstadoProvinciaMunicipioCanton; }
            set { _NombreEstadoProvinciaMunicipioCanton = value; }
        }

        public string CodigoMunicipioCanton {
            get { return _CodigoMunicipioCanton; }
            set { _CodigoMunicipioCanton = value; }
        }

        public string NombreMunicipioCanton {
            get { return _NombreMunicipioCanton; }
            set { _NombreMunicipioCanton = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public CalendarioPerpetuoDetalle() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            // Every string is reset to empty rather than null, so a cleared row's text fields can
            // be compared or trimmed without null checks.
            _CodigoCalendarioPerpetuo = "";
            // Consecutivo returns to 0 along with the timestamp, so a cleared row carries no
            // number of its own.
            _Consecutivo = 0;
            _CodigoEstadoProvinciaMunicipioCanton = "";
            _NombreEstadoProvinciaMunicipioCanton = "";
            _CodigoMunicipioCanton = "";
            _NombreMunicipioCanton = "";
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class CalendarioPerpetuoDetalle
} //End of namespace Cyretra.Comun.Ccl.TablasGen
