/*
 * Holds one bracket of the Tarifa N° 2 as plain serializable data: an ordinal, lower and upper
 * bounds in tax units, a percentage, a subtrahend and a timestamp value. The constructor runs
 * Clear, so a new bracket starts with every number at zero. The setters store values exactly as
 * given, with no range or ordering checks between UTDesde and UTHasta.
 */
using System;

namespace Cyretra.Comun.Ccl.TablasLey {
    /// <summary>Un tramo de la Tarifa N° 2 del impuesto sobre la renta, en unidades tributarias.</summary>
    [Serializable]
    public class TarifaN2 {
        #region Variables
        /// <summary>
        /// Position of this bracket among the others; zero until set.
        /// </summary>
        private int _Consecutivo;
        /// <summary>
        /// Lower bound of the bracket, expressed in tax units rather than currency.
        /// </summary>
        private decimal _UTDesde;
        /// <summary>
        /// Upper bound in tax units; after Clear it equals UTDesde, so a fresh bracket spans an
        /// empty range.
        /// </summary>
        private decimal _UTHasta;
        private decimal _Porcentaje;
        private decimal _Sustraendo;
        /// <summary>
        /// Timestamp value carried with the record; Clear resets it to zero.
        /// </summary>
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public int Consecutivo {
            get { return _Consecutivo; }
            set { _Consecutivo = value; }
        }

        public decimal UTDesde {
            get { return _UTDesde; }
            set { _UTDesde = value; }
        }

        public decimal UTHasta {
            get { return _UTHasta; }
            set { _UTHasta = value; }
        }

        public decimal Porcentaje {
            get { return _Porcentaje; }
            set { _Porcentaje = value; }
        }

        public decimal Sustraendo {
            get { return _Sustraendo; }
            set { _Sustraendo = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public TarifaN2() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Puts every field back to zero, the same state the constructor leaves, so a reused
        /// instance carries nothing from its previous values.
        /// </summary>
        public void Clear() {
            _Consecutivo = 0;
            _UTDesde = 0;
            _UTHasta = 0;
            _Porcentaje = 0;
            _Sustraendo = 0;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class TarifaN2
} //End of namespace Cyretra.Comun.Ccl.TablasLey
