/*
 * Holds one published tax-unit value as serializable data: the gazette date, the date it takes
 * effect, the amount, a currency code, an operator name, the last-change date and a timestamp
 * value. The constructor runs Clear, so a new record already has today's date in all three date
 * fields, a zero amount and empty strings. Nothing here relates the two dates to each other; they
 * are stored exactly as set.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasLey {
    /// <summary>El valor de la unidad tributaria publicado en cada Gaceta Oficial.</summary>
    [Serializable]
    public class ValorUT {
        #region Variables
        /// <summary>
        /// Date of publication in the gazette; defaults to today through Clear.
        /// </summary>
        private DateTime _FechaEnGacetaOficial;
        /// <summary>
        /// Date from which the amount applies, kept apart from the publication date; also defaults
        /// to today.
        /// </summary>
        private DateTime _FechaDeInicioDeVigencia;
        /// <summary>
        /// Value of one tax unit in currency; zero until set.
        /// </summary>
        private decimal _MontoUnidadTributaria;
        private string _CodigoMoneda;
        private string _NombreOperador;
        /// <summary>
        /// Last-change date; Clear sets it to today rather than leaving the default DateTime value.
        /// </summary>
        private DateTime _FechaUltimaModificacion;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public DateTime FechaEnGacetaOficial {
            get { return _FechaEnGacetaOficial; }
            set { _FechaEnGacetaOficial = value; }
        }

        public DateTime FechaDeInicioDeVigencia {
            get { return _FechaDeInicioDeVigencia; }
            set { _FechaDeInicioDeVigencia = value; }
        }

        public decimal MontoUnidadTributaria {
            get { return _MontoUnidadTributaria; }
            set { _MontoUnidadTributaria = value; }
        }

        public string CodigoMoneda {
            get { return _CodigoMoneda; }
            set { _CodigoMoneda = value; }
        }

        public string NombreOperador {
            get { return _NombreOperador; }
            set { _NombreOperador = value; }
        }

        public DateTime FechaUltimaModificacion {
            get { return _FechaUltimaModificacion; }
            set { _FechaUltimaModificacion = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public ValorUT() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Restores the defaults: LibDate.Today for the three dates, zero for the amount and
        /// timestamp, and empty strings instead of null for the currency code and operator name.
        /// </summary>
        public void Clear() {
            _FechaEnGacetaOficial = LibDate.Today();
            _FechaDeInicioDeVigencia = LibDate.Today();
            _MontoUnidadTributaria = 0;
            _CodigoMoneda = "";
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class ValorUT
} //End of namespace Cyretra.Comun.Ccl.TablasLey
