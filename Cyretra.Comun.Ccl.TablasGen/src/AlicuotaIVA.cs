/*
 * Holds one set of rate values that take effect on FechaDeInicioDeVigencia: a general rate, two
 * further rates and a PorcentajePasajeAereo, plus who last changed the record and when. Each
 * property reads and writes its private field directly, with no checks. The constructor calls
 * Clear, so a new instance starts with today's date in both date fields, zero rates, an empty
 * operator name and a zero timestamp.
 */
using System;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class AlicuotaIVA {
        #region Variables
        private DateTime _FechaDeInicioDeVigencia;
        private decimal _MontoAlicuotaGeneral;
        private decimal _MontoAlicuota2;
        private decimal _MontoAlicuota3;
        private decimal _PorcentajePasajeAereo;
        private string _NombreOperador;
        private DateTime _FechaUltimaModificacion;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public DateTime FechaDeInicioDeVigencia {
            get { return _FechaDeInicioDeVigencia; }
            set { _FechaDeInicioDeVigencia = value; }
        }

        public decimal MontoAlicuotaGeneral {
            get { return _MontoAlicuotaGeneral; }
            set { _MontoAlicuotaGeneral = value; }
        }

        public decimal MontoAlicuota2 {
            get { return _MontoAlicuota2; }
            set { _MontoAlicuota2 = value; }
        }

        public decimal MontoAlicuota3 {
            get { return _MontoAlicuota3; }
            set { _MontoAlicuota3 = value; }
        }

        public decimal PorcentajePasajeAereo {
            get { return _PorcentajePasajeAereo; }
            set { _PorcentajePasajeAereo = value; }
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
        public AlicuotaIVA() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            // Both dates come from LibDate.Today() rather than DateTime.MinValue, so an untouched
            // record already carries a current date.
            _FechaDeInicioDeVigencia = LibDate.Today();
            _MontoAlicuotaGeneral = 0;
            _MontoAlicuota2 = 0;
            _MontoAlicuota3 = 0;
            _PorcentajePasajeAereo = 0;
            _NombreOperador = "";
            _FechaUltimaModificacion = LibDate.Today();
            // fldTimeStamp goes back to 0 on every Clear, so calling Clear on a loaded record also
            // drops its timestamp.
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class AlicuotaIVA
} //End of namespace Cyretra.Comun.Ccl.TablasGen
