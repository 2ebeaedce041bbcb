/*
 * Holds one rate for a currency from FechaDeVigencia onward: the currency's code and name,
 * CambioAMonedaLocal and a separate CambioAMonedaLocalVenta, an XmlDocument of extra data, and the
 * operator, last-change date, insert source and timestamp. fldOrigen is stored as an enum and also
 * exposed as a database string through LibConvert. The constructor calls Clear.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class Cambio {
        #region Variables
        private string _CodigoMoneda;
        private string _NombreMoneda;
        private DateTime _FechaDeVigencia;
        private decimal _CambioAMonedaLocal;
        private decimal _CambioAMonedaLocalVenta;
        private string _NombreOperador;
        private DateTime _FechaUltimaModificacion;
        private System.Xml.XmlDocument _Datos;
        private eInsertSource _fldOrigen;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string CodigoMoneda {
            get { return _CodigoMoneda; }
            set { _CodigoMoneda = value; }
        }

        public string NombreMoneda {
            get { return _NombreMoneda; }
            set { _NombreMoneda = value; }
        }

        public DateTime FechaDeVigencia {
            get { return _FechaDeVigencia; }
            set { _FechaDeVigencia = value; }
        }

        public decimal CambioAMonedaLocal {
            get { return _CambioAMonedaLocal; }
            set { _CambioAMonedaLocal = value; }
        }

        public decimal CambioAMonedaLocalVenta {
            get { return _CambioAMonedaLocalVenta; }
            set { _CambioAMonedaLocalVenta = value; }
        }

        public string NombreOperador {
            get { return _NombreOperador; }
            set { _NombreOperador = value; }
        }

        public DateTime FechaUltimaModificacion {
            get { return _FechaUltimaModificacion; }
            set { _FechaUltimaModificacion = value; }
        }

        /// <summary>
        /// Clear sets this field to null rather than to an empty value, so readers of Datos must
        /// allow for null.
        /// </summary>
        public System.Xml.XmlDocument Datos {
            get { return _Datos; }
            set { _Datos = value; }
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
        public Cambio() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            _CodigoMoneda = "";
            _NombreMoneda = "";
            // Both dates start at LibDate.Today(), so a new record is already dated today rather
            // than DateTime.MinValue.
            _FechaDeVigencia = LibDate.Today();
            // Both rates start at 0, and nothing in this class requires either of them to be
            // positive.
            _CambioAMonedaLocal = 0;
            _CambioAMonedaLocalVenta = 0;
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _Datos = null;
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Cambio
} //End of namespace Cyretra.Comun.Ccl.TablasGen
