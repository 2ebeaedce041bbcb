// Sustituto del marco de trabajo: la estructura de niveles de los códigos de cuenta (LibLevel: cuántos
// caracteres agrega cada nivel, y cómo se ajusta un código a ella) y el par texto/valor de las listas de
// escoger (LibItemRelatedStrings). La generación anterior (LibCyretra.CommonModules, LibCyretra.Base)
// los hereda de aquí.
using System;
using System.Linq;

namespace LibCyretra.Aos.DefGen {
    public class LibItemRelatedStrings {
        public string DisplayValue { get; set; }
        public string DbValue { get; set; }
    }

    /// <summary>Los niveles de los códigos de cuenta: cuántos caracteres agrega cada nivel.</summary>
    public class LibLevel {
        public LibLevel(int initMaxLevels, int initFirstLevelLength, int initLevelLength, int initMaxLength, bool initUseZeroAtRight) {
            ArrayOfLevels = Enumerable.Range(0, initMaxLevels).Select(vI => vI == 0 ? initFirstLevelLength : initLevelLength).ToArray();
            ArrayOfNames = new string[initMaxLevels];
            MaxLength = initMaxLength;
            UseZeroAtRigth = initUseZeroAtRight;
        }

        public int[] ArrayOfLevels { get; set; }
        public string[] ArrayOfNames { get; set; }
        public int MaxLength { get; private set; }
        public bool UseZeroAtRigth { get; set; }

        public void FillArraysOfLevelsAndNames(int[] valLevels, string[] valNames) {
            ArrayOfLevels = valLevels;
            ArrayOfNames = valNames;
        }

        /// <summary>El largo de un código completo: la suma de los largos de los niveles.</summary>
        public int CodeLength() {
            return ArrayOfLevels.Where(vL => vL > 0).Sum();
        }

        /// <summary>La forma del código: una X por carácter, los niveles separados por un punto ("X.XX.XXX").</summary>
        public string CodeMask() {
            return string.Join(".", ArrayOfLevels.Where(vL => vL > 0).Select(vL => new string('X', vL)));
        }

        /// <summary>
        /// El código ajustado a la estructura: sin blancos y no más largo que un código completo; con ceros a la
        /// derecha, completado con ceros hasta ese largo. Un código vacío queda vacío.
        /// </summary>
        public string AdjustCode(string valCode) {
            string vCode = (valCode ?? string.Empty).Trim();
            if (vCode.Length > CodeLength()) {
                vCode = vCode.Substring(0, CodeLength());
            }
            return UseZeroAtRigth && vCode.Length > 0 ? vCode.PadRight(CodeLength(), '0') : vCode;
        }

        /// <summary>El nivel del código: el primero cuyo largo acumulado lo alcanza.</summary>
        public int CodeLevel(string valCode) {
            string vCode = (valCode ?? string.Empty).Trim();
            string vSignificativo = UseZeroAtRigth ? vCode.TrimEnd('0') : vCode;
            int vAcumulado = 0;
            int vNivel = 0;
            foreach (int vLargo in ArrayOfLevels.Where(vL => vL > 0)) {
                vNivel++;
                vAcumulado += vLargo;
                if (vAcumulado >= vSignificativo.Length) {
                    break;
                }
            }
            return vNivel;
        }

        /// <summary>
        /// El código del nivel anterior: el código cortado en el largo acumulado del nivel anterior al suyo
        /// (con ceros a la derecha, completado con ceros hasta su largo). Un código del primer nivel no tiene anterior.
        /// </summary>
        public string CodeOfPreviousLevel(string valCode) {
            string vCode = (valCode ?? string.Empty).Trim();
            string vSignificativo = UseZeroAtRigth ? vCode.TrimEnd('0') : vCode;
            int vAcumulado = 0;
            int vAnterior = 0;
            foreach (int vLargo in ArrayOfLevels.Where(vL => vL > 0)) {
                vAnterior = vAcumulado;
                vAcumulado += vLargo;
                if (vAcumulado >= vSignificativo.Length) {
                    break;
                }
            }
            string vResult = vCode.Substring(0, Math.Min(vAnterior, vCode.Length));
            return UseZeroAtRigth && vResult.Length > 0 ? vResult.PadRight(vCode.Length, '0') : vResult;
        }
    }
}
