/*
 * Holds a calendar entry with its code, date, description, holiday type, insert source and
 * timestamp, and owns a collection of CalendarioPerpetuoDetalle rows. TipoDeFeriado and fldOrigen
 * are stored as enums and also exposed as database strings converted by LibConvert. The
 * constructor calls Clear, which also gives the detail collection a fresh, empty
 * ObservableCollection.
 */
using System;
using System.Collections.ObjectModel;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Ccl.TablasGen {
    [Serializable]
    public class CalendarioPerpetuo {
        #region Variables
        private string _Codigo;
        private DateTime _Fecha;
        private string _Descripcion;
        private eTipoDeFeriado _TipoDeFeriado;
        private eInsertSource _fldOrigen;
        private ObservableCollection<CalendarioPerpetuoDetalle> _DetailCalendarioPerpetuoDetalle;
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public string Codigo {
            get { return _Codigo; }
            set { _Codigo = value; }
        }

        public DateTime Fecha {
            get { return _Fecha; }
            set { _Fecha = value; }
        }

        public string Descripcion {
            get { return _Descripcion; }
            set { _Descripcion = value; }
        }

        public eTipoDeFeriado TipoDeFeriadoAsEnum {
            get { return _TipoDeFeriado; }
            set { _TipoDeFeriado = value; }
        }

        public string TipoDeFeriado {
            get { return TipoDeFeriadoAsDB; }
            set { _TipoDeFeriado = (eTipoDeFeriado)LibConvert.DbValueToEnum(value); }
        }

        public string TipoDeFeriadoAsDB {
            get { return LibConvert.EnumToDbValue((int)_TipoDeFeriado); }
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

        /// <summary>
        /// The setter accepts any collection, null included; only Clear guarantees a non-null one.
        /// </summary>
        public ObservableCollection<CalendarioPerpetuoDetalle> DetailCalendarioPerpetuoDetalle {
            get { return _DetailCalendarioPerpetuoDetalle; }
            set { _DetailCalendarioPerpetuoDetalle = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public CalendarioPerpetuo() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        public void Clear() {
            _Codigo = "";
            _Fecha = LibDate.Today();
            _Descripcion = "";
            // The 0 member of eTipoDeFeriado is Nacional, so a cleared entry is Nacional.
            _TipoDeFeriado = default(eTipoDeFeriado);
            _fldOrigen = eInsertSource.User;
            // Clear replaces the collection instead of emptying it. Code that still holds the old
            // collection, or is subscribed to its change events, no longer sees this record's
            // rows.
            _DetailCalendarioPerpetuoDetalle = new ObservableCollection<CalendarioPerpetuoDetalle>();
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class CalendarioPerpetuo
} //End of namespace Cyretra.Comun.Ccl.TablasGen
