/*
 * Holds a country's local currency over a span of dates. It stores the country and currency codes,
 * a conversion factor, a number of decimals, the previous currency code, and the dates the span
 * runs from and to. It also stores the operator, the last change date, the origin and the
 * timestamp. Bool and enum fields each have a typed property beside a string one, both over one
 * private field. Construction calls Clear, so all three dates start at LibDate.Today().
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class MonedaLocal {
        #region Variables
        private string _CodigoPais;
        private string _CodigoMoneda;
        /// <summary>
        /// Clear sets this to 0, so a record nobody has filled in carries a zero factor.
        /// </summary>
        private decimal _FactorDeConversion;
        private int _NumeroDeDecimales;
        /// <summary>
        /// Held as a plain code string, empty after Clear, and not as a reference to another
        /// record.
        /// </summary>
        private string _CodigoDeMonedaAnterior;
        private DateTime _FechaDeVigenciaDesde;
        private DateTime _FechaDeVigenciaHasta;
        private bool _MostrarEtiquetaMoneda;
        private string _NombreOperador;
        private DateTime _FechaUltimaModificacion;
        private eInsertSource _fldOrigen;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string CodigoPais {
            get { return _CodigoPais; }
            set { _CodigoPais = value; }
        }

        public string CodigoMoneda {
            get { return _CodigoMoneda; }
            set { _CodigoMoneda = value; }
        }

        public decimal FactorDeConversion {
            get { return _FactorDeConversion; }
            set { _FactorDeConversion = value; }
        }

        public int NumeroDeDecimales {
            get { return _NumeroDeDecimales; }
            set { _NumeroDeDecimales = value; }
        }

        public string CodigoDeMonedaAnterior {
            get { return _CodigoDeMonedaAnterior; }
            set { _CodigoDeMonedaAnterior = value; }
        }

        /// <summary>
        /// After Clear both ends of the span come from LibDate.Today(), so a new record covers only
        /// the current day until a caller sets the dates.
        /// </summary>
        public DateTime FechaDeVigenciaDesde {
            get { return _FechaDeVigenciaDesde; }
            set { _FechaDeVigenciaDesde = value; }
        }

        public DateTime FechaDeVigenciaHasta {
            get { return _FechaDeVigenciaHasta; }
            set { _FechaDeVigenciaHasta = value; }
        }

        public bool MostrarEtiquetaMonedaAsBool {
            get { return _MostrarEtiquetaMoneda; }
            set { _MostrarEtiquetaMoneda = value; }
        }

        /// <summary>
        /// Storage form of _MostrarEtiquetaMoneda. Reading goes through BoolToSN, and writing
        /// stores true only when the value matches "S".
        /// </summary>
        public string MostrarEtiquetaMoneda {
            get { return LibConvert.BoolToSN(_MostrarEtiquetaMoneda); }
            set { _MostrarEtiquetaMoneda = LibString.S1IsEqualToS2(value, "S"); }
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
        public MonedaLocal() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Resets every field. Strings become empty, the factor and decimals 0, the three dates
        /// LibDate.Today(), the origin eInsertSource.User and the timestamp 0.
        /// </summary>
        public void Clear() {
            _CodigoPais = "";
            _CodigoMoneda = "";
            _FactorDeConversion = 0;
            _NumeroDeDecimales = 0;
            _CodigoDeMonedaAnterior = "";
            _FechaDeVigenciaDesde = LibDate.Today();
            _FechaDeVigenciaHasta = LibDate.Today();
            _MostrarEtiquetaMoneda = false;
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _fldOrigen = eInsertSource.User;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class MonedaLocal
} //End of namespace Cyretra.Comun.Ccl.TablasGen
