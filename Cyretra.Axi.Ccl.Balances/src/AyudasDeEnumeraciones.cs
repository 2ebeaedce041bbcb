// Ayudas de las enumeraciones de los balances: el nombre de un valor, el valor de un nombre o de su
// valor en la base de datos, y la lista de nombres para las búsquedas.
using System;
using System.Linq;
using LibCyretra.Aos.Base;

namespace Cyretra.Axi.Ccl.Balances {
    public abstract class clsEAyuda<T> where T : struct {
        #region Metodos
        /// <summary>El nombre del valor (el primero de los nombres que lo comparten).</summary>
        public static string ToString(T valValue) {
            return Enum.GetName(typeof(T), valValue) ?? valValue.ToString();
        }

        /// <summary>El valor de un nombre o de un valor en la base de datos ("2", ":").</summary>
        public static T ToEnum(string valValue) {
            T vResult;
            int vNumero;
            if ((valValue ?? string.Empty).Trim().Length == 1) {
                return (T)Enum.ToObject(typeof(T), LibConvert.DbValueToEnum(valValue.Trim()));
            }
            if (int.TryParse((valValue ?? string.Empty).Trim(), out vNumero)) {
                return (T)Enum.ToObject(typeof(T), vNumero);
            }
            if (Enum.TryParse((valValue ?? string.Empty).Trim(), true, out vResult)) {
                return vResult;
            }
            return default(T);
        }

        public string ToString(int valValue) {
            return ToString((T)Enum.ToObject(typeof(T), valValue));
        }

        public int ToInt(string valValue) {
            return Convert.ToInt32(ToEnum(valValue));
        }

        public int ToInt(string valValue, bool valTrim) {
            return ToInt(valTrim ? LibString.Trim(valValue) : valValue);
        }

        /// <summary>Los nombres de los valores, uno por valor; con valIncluirTodos, primero uno vacío.</summary>
        public string[] EnumItemsArray(bool valIncluirTodos) {
            string[] vItems = Enum.GetValues(typeof(T)).Cast<T>().Distinct().Select(ToString).ToArray();
            return valIncluirTodos ? new[] { string.Empty }.Concat(vItems).ToArray() : vItems;
        }
        #endregion Metodos
    }

    public class clsEAccionBalances : clsEAyuda<eAccionBalances> {
        public static eAccionSR ToAccionSR(string valAction) {
            return (eAccionSR)(int)ToEnum(valAction);
        }

        public static eAccionBalances FromAccionSR(eAccionSR valAction) {
            return (eAccionBalances)(int)valAction;
        }
    }

    public class clsETipoEsquemaDeBalance : clsEAyuda<eTipoEsquemaDeBalance> { }

    public class clsETipoEsquemaDeBalanceMov : clsEAyuda<eTipoEsquemaDeBalanceMov> { }

    public class clsEDescripcionDefCuenta : clsEAyuda<eDescripcionDefCuenta> { }

    public class clsENivelDeDetalle : clsEAyuda<eNivelDeDetalle> { }

    public class clsENaturaleza : clsEAyuda<eNaturaleza> { }

    public class clsETipoInforme : clsEAyuda<eTipoInforme> { }

    public class clsEMetodoDeReexpresionDPC10 : clsEAyuda<eMetodoDeReexpresionDPC10> { }
}
