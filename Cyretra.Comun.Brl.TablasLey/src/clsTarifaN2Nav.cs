/*
 * Maintains the tramos of the Tarifa N° 2 table through the clsTablaNav base, which is built over
 * a clsTarifaN2ED. The overrides supply what the base asks for. AsignarClave fills Consecutivo
 * from the database. ParametrosActualizacion and ParametrosClave turn a TarifaN2 into parameter
 * lists. Validate checks CurrentRecord and returns every message it gathers as one string. Rows
 * are identified by Consecutivo, and every action other than an insert also carries the record's
 * fldTimeStamp.
 */
using System.Text;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasLey;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Brl.TablasLey {
    /// <summary>Tramos de la Tarifa N° 2; cada tramo nuevo toma el consecutivo siguiente.</summary>
    public class clsTarifaN2Nav : clsTablaNav<TarifaN2> {
        public clsTarifaN2Nav() : base(new clsTarifaN2ED()) {
        }

        protected override void AsignarClave(TarifaN2 refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                // NextLngConsecutive is asked about the Consecutivo column of the TarifaN2 table
                // under DbSchema, with an empty third argument. The LibDatabase is disposed as
                // soon as the value has been assigned.
                refRecord.Consecutivo = vDb.NextLngConsecutive(DbSchema + ".TarifaN2", "Consecutivo", "");
            }
        }

        protected override StringBuilder ParametrosActualizacion(TarifaN2 valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
            // All four amounts are sent with 2 as the decimal argument.
            vParams.AddInDecimal("UTDesde", valRecord.UTDesde, 2);
            vParams.AddInDecimal("UTHasta", valRecord.UTHasta, 2);
            vParams.AddInDecimal("Porcentaje", valRecord.Porcentaje, 2);
            vParams.AddInDecimal("Sustraendo", valRecord.Sustraendo, 2);
            // Only inserts leave out TimeStampAsInt; every other action sends the record's
            // fldTimeStamp.
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        protected override StringBuilder ParametrosClave(TarifaN2 valRecord) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            // Unlike the update list, this key list always includes TimeStampAsInt, since it has
            // no action to tell an insert apart.
            vParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
            vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            return vParams.Get();
        }

        /// <summary>Un tramo nuevo no empieza donde empieza otro; termina después de donde empieza, y su porcentaje es mayor que cero.</summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            ClearValidationInfo();
            bool vResult = true;
            LibGpParams vDesde = new LibGpParams();
            vDesde.AddInDecimal("UTDesde", CurrentRecord.UTDesde, 2);
            // The duplicate check runs only on Insertar, so editing a tramo never tests its
            // UTDesde against the other tramos.
            if (valAction == eAccionSR.Insertar && KeyExists("UTDesde", vDesde.Get())) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("U. T. Desde", CurrentRecord.UTDesde));
                vResult = false;
            }
            // Equal bounds fail too: UTDesde 10 with UTHasta 10 is rejected, while 10 to 10.01
            // passes.
            if (CurrentRecord.UTHasta <= CurrentRecord.UTDesde) {
                BuildValidationInfo("U. T. Hasta debe ser mayor que U. T. Desde");
                vResult = false;
            }
            if (CurrentRecord.Porcentaje <= 0) {
                BuildValidationInfo("El Porcentaje debe ser mayor a cero (0)");
                vResult = false;
            }
            // No check returns early; each failure only adds its message. So a tramo with UTHasta
            // below UTDesde and Porcentaje 0 reports both messages here.
            outErrorMessage = Information.ToString();
            return vResult;
        }
    }
}
