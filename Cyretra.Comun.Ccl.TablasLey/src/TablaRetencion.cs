using System;

namespace Cyretra.Comun.Ccl.TablasLey {
    /// <summary>
    /// Un concepto de la tabla de retenciones del impuesto sobre la renta para un tipo de persona (PNR, PNNR, PJD, PJND):
    /// el porcentaje del pago que es base imponible y el de la retención, o la Tarifa N° 2 en su lugar.
    /// </summary>
    [Serializable]
    public class TablaRetencion {
        #region Variables
        private string _Codigo;
        private string _Concepto;
        private string _TipoDePersona;
        private decimal _PorcentajeBaseImponible;
        private decimal _PorcentajeRetencion;
        private bool _UsaTarifaN2;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string Codigo {
            get { return _Codigo; }
            set { _Codigo = value; }
        }

        public string Concepto {
            get { return _Concepto; }
            set { _Concepto = value; }
        }

        public string TipoDePersona {
            get { return _TipoDePersona; }
            set { _TipoDePersona = value; }
        }

        public decimal PorcentajeBaseImponible {
            get { return _PorcentajeBaseImponible; }
            set { _PorcentajeBaseImponible = value; }
        }

        public decimal PorcentajeRetencion {
            get { return _PorcentajeRetencion; }
            set { _PorcentajeRetencion = value; }
        }

        public bool UsaTarifaN2 {
            get { return _UsaTarifaN2; }
            set { _UsaTarifaN2 = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public TablaRetencion() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            _Codigo = "";
            _Concepto = "";
            _TipoDePersona = "";
            _PorcentajeBaseImponible = 100;
            _PorcentajeRetencion = 0;
            _UsaTarifaN2 = false;
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class TablaRetencion
} //End of namespace Cyretra.Comun.Ccl.TablasLey
