using System.Linq;
using LibCyretra.Aos.Base;

namespace Cyretra.Contab.Brl.WinCont {
    /// <summary>
    /// La estructura de los códigos de cuenta del período en uso: cuántos caracteres agrega cada uno de sus diez niveles
    /// y su nombre, como el programa los tiene en memoria (grupo "Niveles": Nivel1..Nivel10, NombreNivel1..NombreNivel10).
    /// </summary>
    public class clsNivelesCuenta {
        #region Variables
        private static clsNivelesCuenta _Instance;
        private readonly int[] _Largos;
        private readonly string[] _Nombres;
        #endregion //Variables

        private clsNivelesCuenta() {
            LibXmlMemInfo vMemoria = LibGlobalValues.Instance.GetAppMemInfo();
            _Largos = Enumerable.Range(1, 10).Select(vI => vMemoria.GlobalValuesGetInt("Niveles", "Nivel" + vI)).ToArray();
            _Nombres = Enumerable.Range(1, 10).Select(vI => vMemoria.GlobalValuesGetString("Niveles", "NombreNivel" + vI)).ToArray();
        }

        /// <summary>La estructura leída la última vez (RefreshDefinition), o la de ahora si no se ha leído.</summary>
        public static clsNivelesCuenta Instance {
            get { return _Instance ?? (_Instance = new clsNivelesCuenta()); }
        }

        /// <summary>Vuelve a leer la estructura de la memoria del programa (al escoger otro período o cambiar sus niveles).</summary>
        public static void RefreshDefinition() {
            _Instance = new clsNivelesCuenta();
        }

        /// <summary>El código escrito, sin espacios, para buscarlo: las cuentas que empiezan con él.</summary>
        public string AdjustCode(string valCodigo, bool valParaBuscar) {
            return LibString.Trim(valCodigo);
        }

        /// <summary>El nivel (desde 1) del código: el primero cuyo largo acumulado lo alcanza; 0 para un código vacío.</summary>
        public int CodeLevel(string valCodigo) {
            int vLargo = LibString.Trim(valCodigo ?? string.Empty).Length;
            int vAcumulado = 0;
            for (int vI = 0; vI < _Largos.Length && vLargo > 0; vI++) {
                vAcumulado += _Largos[vI];
                if (_Largos[vI] > 0 && vAcumulado >= vLargo) {
                    return vI + 1;
                }
            }
            return vLargo == 0 ? 0 : LastLevelIndexWithInformation() + 1;
        }

        /// <summary>La posición (desde 0) del último nivel con largo; el primero siempre está (un período no lo acepta en cero).</summary>
        public int LastLevelIndexWithInformation() {
            int vResult = 0;
            for (int vI = 0; vI < _Largos.Length; vI++) {
                if (_Largos[vI] > 0) {
                    vResult = vI;
                }
            }
            return vResult;
        }

        public string LevelNameValueAtPosition(int valPosicion) {
            return _Nombres[valPosicion];
        }
    }
}
