/*
 * Gives clsTablaNav the rules of the withholding-concept table: the parameter list for writing a
 * record, the key parameters for looking one up, and the checks on the current record. Validate
 * runs every check without stopping at the first failure, so one call can report several problems
 * together.
 */
using System.Text;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasLey;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Brl.TablasLey {
    /// <summary>Conceptos de la tabla de retenciones del ISLR; el código del concepto es la clave.</summary>
    public class clsTablaRetencionNav : clsTablaNav<TablaRetencion> {
        public clsTablaRetencionNav() : base(new clsTablaRetencionED()) {
        }

        /// <summary>
        /// Insert sends only the fields; every other action also appends TimeStampAsInt from the
        /// record.
        /// </summary>
        protected override StringBuilder ParametrosActualizacion(TablaRetencion valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            // The string lengths 6, 100 and 4 match the VarChar sizes that clsTablaRetencionED
            // declares for these columns.
            vParams.AddInString("Codigo", valRecord.Codigo, 6);
            vParams.AddInString("Concepto", valRecord.Concepto, 100);
            vParams.AddInString("TipoDePersona", valRecord.TipoDePersona, 4);
            vParams.AddInDecimal("PorcentajeBaseImponible", valRecord.PorcentajeBaseImponible, 2);
            vParams.AddInDecimal("PorcentajeRetencion", valRecord.PorcentajeRetencion, 2);
            vParams.AddInBoolean("UsaTarifaN2", valRecord.UsaTarifaN2);
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        /// <summary>
        /// Code plus timestamp, which Validate passes to KeyExists to look for a duplicate code.
        /// </summary>
        protected override StringBuilder ParametrosClave(TablaRetencion valRecord) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("Codigo", valRecord.Codigo, 6);
            vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            return vParams.Get();
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            ClearValidationInfo();
            bool vResult = true;
            if (LibString.IsNullOrEmpty(CurrentRecord.Codigo, true)) {
                BuildValidationInfo(MsgRequiredField("Código"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists("Codigo", ParametrosClave(CurrentRecord))) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", CurrentRecord.Codigo));
                vResult = false;
            }
            if (LibString.IsNullOrEmpty(CurrentRecord.TipoDePersona, true)) {
                BuildValidationInfo(MsgRequiredField("Tipo de Persona"));
                vResult = false;
            }
            // A zero or negative percentage is accepted only when the concept uses Tarifa N° 2;
            // for example, UsaTarifaN2 false with 0 fails, and true with 0 passes.
            if (!CurrentRecord.UsaTarifaN2 && CurrentRecord.PorcentajeRetencion <= 0) {
                BuildValidationInfo("El Porcentaje de Retención debe ser mayor a cero (0)");
                vResult = false;
            }
            outErrorMessage = Information.ToString();
            return vResult;
        }
    }
}
