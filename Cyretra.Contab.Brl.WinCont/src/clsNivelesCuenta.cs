using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Contab.Brl.WinCont {
    /// <summary>
    /// La estructura de niveles de los códigos de cuenta de la compañía en uso: el largo y el nombre de cada nivel
    /// (grupo "Niveles" de los valores globales, que el programa anfitrión carga del período escogido) y si sus
    /// códigos llevan ceros a la derecha ("Compania", "UsaCeroALaDerecha").
    /// </summary>
    public class clsNivelesCuenta {
        #region Variables
        private readonly LibLevel _Niveles;
        #endregion //Variables

        private clsNivelesCuenta() {
            LibXmlMemInfo vValores = LibGlobalValues.Instance.GetAppMemInfo();
            _Niveles = new LibLevel(10, 2, 3, 20, vValores.GlobalValuesGetBool("Compania", "UsaCeroALaDerecha"));
            _Niveles.FillArraysOfLevelsAndNames(Enumerable.Range(1, 10).Select(vN => vValores.GlobalValuesGetInt("Niveles", "Nivel" + vN)).ToArray(),
                Enumerable.Range(1, 10).Select(vN => vValores.GlobalValuesGetString("Niveles", "NombreNivel" + vN)).ToArray());
        }

        /// <summary>La estructura como está ahora en los valores globales.</summary>
        public static clsNivelesCuenta Instance {
            get { return new clsNivelesCuenta(); }
        }

        /// <summary>Instance lee siempre los valores globales de ahora: no hay nada que volver a leer.</summary>
        public static void RefreshDefinition() {
        }

        public static int[] BuildSetOfLevels(int valNivel1, int valNivel2, int valNivel3, int valNivel4, int valNivel5, int valNivel6, int valNivel7, int valNivel8, int valNivel9, int valNivel10) {
            return new[] { valNivel1, valNivel2, valNivel3, valNivel4, valNivel5, valNivel6, valNivel7, valNivel8, valNivel9, valNivel10 };
        }

        public static string[] BuildSetOfNames(string valNombre1, string valNombre2, string valNombre3, string valNombre4, string valNombre5, string valNombre6, string valNombre7, string valNombre8, string valNombre9, string valNombre10) {
            return new[] { valNombre1, valNombre2, valNombre3, valNombre4, valNombre5, valNombre6, valNombre7, valNombre8, valNombre9, valNombre10 };
        }

        /// <summary>
        /// El código ajustado a la estructura. Para buscar (valParaBuscar), sin los ceros que completan un código con
        /// ceros a la derecha, de modo que la búsqueda halle los códigos que empiezan con lo escrito.
        /// </summary>
        public string AdjustCode(string valCodigo, bool valParaBuscar) {
            string vResult = _Niveles.AdjustCode(valCodigo);
            return valParaBuscar && _Niveles.UseZeroAtRigth ? vResult.TrimEnd('0') : vResult;
        }

        /// <summary>El nivel (desde 1) del código.</summary>
        public int CodeLevel(string valCodigo) {
            return _Niveles.CodeLevel(valCodigo);
        }

        /// <summary>El código cortado en el largo de su nivel (sin los ceros que lo completan a la derecha): el inicio de los códigos de sus subcuentas.</summary>
        public string CodeOfItsLevel(string valCodigo) {
            string vCodigo = (valCodigo ?? string.Empty).Trim();
            int vLargo = _Niveles.ArrayOfLevels.Where(vL => vL > 0).Take(CodeLevel(vCodigo)).Sum();
            return vCodigo.Substring(0, System.Math.Min(vLargo, vCodigo.Length));
        }

        /// <summary>La posición (desde 0) del último nivel con largo; el primero siempre está (un período no lo acepta en cero).</summary>
        public int LastLevelIndexWithInformation() {
            int vResult = 0;
            for (int vI = 0; vI < _Niveles.ArrayOfLevels.Length; vI++) {
                if (_Niveles.ArrayOfLevels[vI] > 0) {
                    vResult = vI;
                }
            }
            return vResult;
        }

        public string LevelNameValueAtPosition(int valPosicion) {
            return _Niveles.ArrayOfNames[valPosicion];
        }
    }
}
