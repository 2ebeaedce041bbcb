/*
 * Maintains the ValorUT records through the clsTablaNav base, which is built over a clsValorUTED
 * and keyed by FechaEnGacetaOficial. ParametrosActualizacion stamps each saved record with the
 * login of the current thread's identity and with today's date. ParametrosClave sends the key date
 * together with the timestamp. NavDeConexion hands out a clsMonedaNav for the Moneda module.
 * Validate runs two date checks, an amount check and a required CodigoMoneda check, and collects
 * every message before returning.
 */
using System.Text;
using System.Threading;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasLey;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Brl.TablasLey {
    /// <summary>Valores de la unidad tributaria; la fecha de la Gaceta Oficial es la clave.</summary>
    public class clsValorUTNav : clsTablaNav<ValorUT> {
        public clsValorUTNav() : base(new clsValorUTED()) {
        }

        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            // Any module name that S1IsEqualToS2 does not match with "Moneda" gets null.
            return LibString.S1IsEqualToS2(valModule, "Moneda") ? new clsMonedaNav() : null;
        }

        protected override StringBuilder ParametrosActualizacion(ValorUT valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInDateTime("FechaEnGacetaOficial", valRecord.FechaEnGacetaOficial, false);
            vParams.AddInDateTime("FechaDeInicioDeVigencia", valRecord.FechaDeInicioDeVigencia, false);
            // The amount is sent with 4 as the decimal argument, and the currency code with 4 as
            // its length argument.
            vParams.AddInDecimal("MontoUnidadTributaria", valRecord.MontoUnidadTributaria, 4);
            vParams.AddInString("CodigoMoneda", valRecord.CodigoMoneda, 4);
            // The operator name comes from the thread's current principal, not from the record.
            // The identity must be a CustomIdentity, or the cast throws InvalidCastException.
            vParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 20);
            // FechaUltimaModificacion is likewise set to LibDate.Today() on every save, regardless
            // of the record's own value.
            vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        protected override StringBuilder ParametrosClave(ValorUT valRecord) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInDateTime("FechaEnGacetaOficial", valRecord.FechaEnGacetaOficial, false);
            vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            return vParams.Get();
        }

        #region Validaciones
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            ClearValidationInfo();
            bool vResult = IsValidFechaEnGacetaOficial(valAction, CurrentRecord.FechaEnGacetaOficial);
            // Each check is called on the left of && vResult so it always runs and adds its
            // message. With vResult first, short-circuiting would skip the later checks once one
            // had failed.
            vResult = IsValidFechaDeInicioDeVigencia(valAction, CurrentRecord.FechaDeInicioDeVigencia) && vResult;
            vResult = IsValidMontoUnidadTributaria(CurrentRecord.MontoUnidadTributaria) && vResult;
            // A null or empty currency code fails and adds the required-field message.
            if (LibString.IsNullOrEmpty(CurrentRecord.CodigoMoneda, true)) {
                BuildValidationInfo(MsgRequiredField("Código de Moneda"));
                vResult = false;
            }
            outErrorMessage = Information.ToString();
            return vResult;
        }

        private bool IsValidFechaEnGacetaOficial(eAccionSR valAction, System.DateTime valFecha) {
            // The date-limit check comes first and returns at once, so a date past the limit never
            // reaches the duplicate lookup.
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFecha, false, valAction)) {
                BuildValidationInfo(LibDefGen.MessageDateRestrictionDemoProgram());
                return false;
            }
            LibGpParams vClave = new LibGpParams();
            vClave.AddInDateTime("FechaEnGacetaOficial", valFecha, false);
            // Duplicate dates are checked only on Insertar. The message shows the date as a
            // two-digit day, a two-digit month and a four-digit year.
            if (valAction == eAccionSR.Insertar && KeyExists("FechaEnGacetaOficial", vClave.Get())) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Fecha en Gaceta Oficial", valFecha.ToString("dd/MM/yyyy")));
                return false;
            }
            return true;
        }

        private bool IsValidFechaDeInicioDeVigencia(eAccionSR valAction, System.DateTime valFecha) {
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFecha, false, valAction)) {
                BuildValidationInfo(LibDefGen.MessageDateRestrictionDemoProgram());
                return false;
            }
            // Only the date parts are compared, so a start date on the same day as the gazette
            // date passes whatever the times are. The gazette date is read from CurrentRecord, not
            // passed in.
            if (valFecha.Date < CurrentRecord.FechaEnGacetaOficial.Date) {
                BuildValidationInfo("Fecha de Inicio de Vigencia no puede ser menor que la Fecha Gaceta Oficial");
                return false;
            }
            return true;
        }

        private bool IsValidMontoUnidadTributaria(decimal valMonto) {
            // Zero is rejected along with negatives, so 0.0001 is the smallest amount that passes
            // at four decimals.
            if (valMonto <= 0) {
                BuildValidationInfo("El Monto debe ser mayor a cero (0)");
                return false;
            }
            return true;
        }
        #endregion //Validaciones
    }
}
