/*
 * Defines the business navigators for the brand, model and vehicle tables, each built on
 * clsTablaNav with its table description from clsTablaVehiculoED. Each navigator builds the
 * parameter list its stored procedures receive and validates the current record before saving.
 * Each also lists the tables that still reference a record, so a referenced record is not removed.
 * The tables form a chain: a model names its brand, a vehicle names its model, and NavDeConexion
 * returns the navigator of the referenced table for that link check.
 */
using System.Text;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Saw.Ccl.Vehiculo;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace Cyretra.Saw.Brl.Vehiculo {
    /// <summary>Marcas de vehículo; el nombre es la clave. Una marca con modelos no se elimina.</summary>
    public class clsMarcaNav : clsTablaNav<Marca> {
        public clsMarcaNav() : base(new clsMarcaED()) {
        }

        /// <summary>
        /// On insert only the name is sent. On any other action the name as read and the timestamp
        /// are added, so a renamed brand is still found by NombreOriginal.
        /// </summary>
        protected override StringBuilder ParametrosActualizacion(Marca valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("Nombre", valRecord.Nombre, 20);
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInString("NombreOriginal", valRecord.NombreOriginal, 20);
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            ClearValidationInfo();
            // Information collects the messages of every check. It is cleared first so messages
            // from an earlier validation do not carry over into outErrorMessage.
            bool vResult = IsValidUnico(valAction, "Nombre", "Nombre", CurrentRecord.Nombre);
            outErrorMessage = Information.ToString();
            return vResult;
        }

        protected override StringBuilder ValidateFK(Marca valRecord) {
            StringBuilder vResult = new StringBuilder();
            // An empty result means no model uses this brand name. Otherwise it holds "Modelo" as
            // one line naming the referencing table.
            if (ExisteValor("Modelo", "NombreMarca", valRecord.Nombre)) {
                vResult.AppendLine("Modelo");
            }
            return vResult;
        }
    }

    /// <summary>Modelos de vehículo, cada uno de una marca registrada; el nombre es la clave.</summary>
    public class clsModeloNav : clsTablaNav<Modelo> {
        public clsModeloNav() : base(new clsModeloED()) {
        }

        protected override StringBuilder ParametrosActualizacion(Modelo valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("Nombre", valRecord.Nombre, 20);
            vParams.AddInString("NombreMarca", valRecord.NombreMarca, 20);
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInString("NombreOriginal", valRecord.NombreOriginal, 20);
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        /// <summary>
        /// A model's key is its current name plus the timestamp. Unlike ParametrosActualizacion,
        /// this does not send NombreOriginal.
        /// </summary>
        protected override StringBuilder ParametrosClave(Modelo valRecord) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("Nombre", valRecord.Nombre, 20);
            vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            return vParams.Get();
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            ClearValidationInfo();
            bool vResult = IsValidUnico(valAction, "Nombre", "Nombre", CurrentRecord.Nombre);
            // IsValidConexion sits to the left of &&, so it runs even when the uniqueness check
            // has already failed, and both messages reach Information. Swapping the operands would
            // skip it.
            vResult = IsValidConexion("Marca", "Marca", "Nombre", CurrentRecord.NombreMarca) && vResult;
            outErrorMessage = Information.ToString();
            return vResult;
        }

        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            // Only the "Marca" link has a navigator; any other module name gets null.
            return LibString.S1IsEqualToS2(valModule, "Marca") ? new clsMarcaNav() : null;
        }

        protected override StringBuilder ValidateFK(Modelo valRecord) {
            StringBuilder vResult = new StringBuilder();
            if (ExisteValor("Vehiculo", "NombreModelo", valRecord.Nombre)) {
                vResult.AppendLine("Vehículo");
            }
            return vResult;
        }
    }

    /// <summary>Vehículos de los clientes; el consecutivo es la clave, la placa no se repite y el modelo debe estar registrado.</summary>
    public class clsVehiculoNav : clsTablaNav<Cyretra.Saw.Ccl.Vehiculo.Vehiculo> {
        public clsVehiculoNav() : base(new clsVehiculoED()) {
        }

        /// <summary>
        /// Reads the next consecutive number of the Vehiculo table in the current schema. The
        /// LibDatabase is disposed as soon as the number is read.
        /// </summary>
        protected override void AsignarClave(Cyretra.Saw.Ccl.Vehiculo.Vehiculo refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                refRecord.Consecutivo = vDb.NextLngConsecutive(DbSchema + ".Vehiculo", "Consecutivo", "");
            }
        }

        protected override StringBuilder ParametrosActualizacion(Cyretra.Saw.Ccl.Vehiculo.Vehiculo valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
            vParams.AddInString("Placa", valRecord.Placa, 10);
            vParams.AddInString("SerialVIN", valRecord.SerialVIN, 20);
            vParams.AddInString("NombreModelo", valRecord.NombreModelo, 20);
            vParams.AddInInteger("Ano", valRecord.Ano);
            vParams.AddInString("CodigoCliente", valRecord.CodigoCliente, 10);
            vParams.AddInString("NombreCliente", valRecord.NombreCliente, 80);
            vParams.AddInString("NumeroPoliza", valRecord.NumeroPoliza, 20);
            vParams.AddInString("SerialMotor", valRecord.SerialMotor, 20);
            // The consecutive number is the key and is not renamed, so no original-value parameter
            // exists. Only the timestamp is added outside inserts.
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        protected override StringBuilder ParametrosClave(Cyretra.Saw.Ccl.Vehiculo.Vehiculo valRecord) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
            vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            return vParams.Get();
        }

        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            return LibString.S1IsEqualToS2(valModule, "Modelo") ? new clsModeloNav() : null;
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            ClearValidationInfo();
            // Repeats are checked on Placa. As in clsModeloNav, the model check still runs when
            // the plate is already taken.
            bool vResult = IsValidUnico(valAction, "Placa", "Placa", CurrentRecord.Placa);
            vResult = IsValidConexion("Modelo", "Modelo", "Nombre", CurrentRecord.NombreModelo) && vResult;
            outErrorMessage = Information.ToString();
            return vResult;
        }
    }
}
