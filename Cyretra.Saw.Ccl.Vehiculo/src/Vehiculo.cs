/*
 * Holds one vehicle row as a plain serializable record that clsVehiculoNav fills, validates and
 * sends to the database. The constructor calls Clear, so a new record starts with empty strings
 * and zero numbers instead of nulls. NombreModelo links the vehicle to a Modelo by name.
 * CodigoCliente and NombreCliente identify the owner as text.
 */
using System;

namespace Cyretra.Saw.Ccl.Vehiculo {
    /// <summary>Un vehículo de un cliente: placa, seriales, modelo, año y póliza.</summary>
    [Serializable]
    public class Vehiculo {
        #region Variables
        /// <summary>
        /// Stays zero until clsVehiculoNav.AsignarClave sets it from the table's next consecutive
        /// number. It is the record's key.
        /// </summary>
        private int _Consecutivo;
        /// <summary>
        /// Must not repeat across vehicles, which clsVehiculoNav.Validate checks. The column allows
        /// 10 characters.
        /// </summary>
        private string _Placa;
        private string _SerialVIN;
        private string _NombreModelo;
        /// <summary>
        /// Sent as an integer into a four-digit numeric column.
        /// </summary>
        private int _Ano;
        private string _CodigoCliente;
        private string _NombreCliente;
        private string _NumeroPoliza;
        private string _SerialMotor;
        /// <summary>
        /// Sent as TimeStampAsInt on every action except insert, and also with the key.
        /// </summary>
        private long _fldTimeStamp;
        #endregion //Variables

        #region Propiedades
        public int Consecutivo {
            get { return _Consecutivo; }
            set { _Consecutivo = value; }
        }

        public string Placa {
            get { return _Placa; }
            set { _Placa = value; }
        }

        public string SerialVIN {
            get { return _SerialVIN; }
            set { _SerialVIN = value; }
        }

        public string NombreModelo {
            get { return _NombreModelo; }
            set { _NombreModelo = value; }
        }

        public int Ano {
            get { return _Ano; }
            set { _Ano = value; }
        }

        public string CodigoCliente {
            get { return _CodigoCliente; }
            set { _CodigoCliente = value; }
        }

        public string NombreCliente {
            get { return _NombreCliente; }
            set { _NombreCliente = value; }
        }

        public string NumeroPoliza {
            get { return _NumeroPoliza; }
            set { _NumeroPoliza = value; }
        }

        public string SerialMotor {
            get { return _SerialMotor; }
            set { _SerialMotor = value; }
        }

        public long fldTimeStamp {
            get { return _fldTimeStamp; }
            set { _fldTimeStamp = value; }
        }
        #endregion //Propiedades

        #region Constructores
        public Vehiculo() {
            Clear();
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// Resets every field, including the key and timestamp, so a cleared record carries
        /// neither.
        /// </summary>
        public void Clear() {
            _Consecutivo = 0;
            _Placa = "";
            _SerialVIN = "";
            _NombreModelo = "";
            _Ano = 0;
            _CodigoCliente = "";
            _NombreCliente = "";
            _NumeroPoliza = "";
            _SerialMotor = "";
            _fldTimeStamp = 0;
        }
        #endregion //Metodos Generados
    } //End of class Vehiculo
} //End of namespace Cyretra.Saw.Ccl.Vehiculo
