// Quienes firman los informes del período: el contador y el representante legal, leídos con los
// procedimientos DatosContador y DatosRepresentanteLegal (parámetro ConsecutivoPeriodo).
using System.Collections.Generic;
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace Cyretra.Axi.Ccl.Balances {
    /// <summary>
    /// clsLeerFirmas.Leer creates instances of this class through its new() constraint and returns
    /// one for each entry the procedure yields.
    /// </summary>
    public class clsDatosContador {
        #region Propiedades
        public string Nombre { get; set; }
        public string NumeroRUC { get; set; }
        public string NumeroRNC { get; set; }
        #endregion Propiedades

        #region Metodos
        /// <summary>
        /// The three accessor methods return the properties unchanged, so they return null when a
        /// property was never set.
        /// </summary>
        public string NombreContador() {
            return Nombre;
        }

        public string NumeroRUCContador() {
            return NumeroRUC;
        }

        public string NumeroRNCContador() {
            return NumeroRNC;
        }

        /// <summary>
        /// The result can hold any number of contadores for the period, including none. Callers
        /// must not assume exactly one.
        /// </summary>
        public static List<clsDatosContador> ObtenerContadorDeCompania(int valConsecutivoPeriodo, LibProgressManager valManager) {
            return clsLeerFirmas.Leer<clsDatosContador>(clsBalanceSpNames.DatosContador, valConsecutivoPeriodo);
        }
        #endregion Metodos
    }

    public class clsDatosRepresentanteLegal {
        #region Propiedades
        public string Nombre { get; set; }
        public string NoDeIdentificacion { get; set; }
        #endregion Propiedades

        #region Metodos
        public string NombreRepresentante() {
            return Nombre;
        }

        /// <summary>
        /// This method works like the contador lookup, with a different procedure name and row
        /// type.
        /// </summary>
        public static List<clsDatosRepresentanteLegal> ObtenerRepresentanteLegalDeCompania(int valConsecutivoPeriodo, LibProgressManager valManager) {
            return clsLeerFirmas.Leer<clsDatosRepresentanteLegal>(clsBalanceSpNames.DatosRepresentanteLegal, valConsecutivoPeriodo);
        }
        #endregion Metodos
    }

    internal static class clsLeerFirmas {
        /// <summary>
        /// Both Obtener methods go through here. The new() constraint lets LoadFromSp create each
        /// T. The using block disposes the LibDatabase after the list has been returned.
        /// </summary>
        internal static List<T> Leer<T>(string valSpName, int valConsecutivoPeriodo) where T : new() {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInInteger("ConsecutivoPeriodo", valConsecutivoPeriodo);
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.LoadFromSp<T>(vDb.ToSpName("dbo", valSpName), vParams.Get(), 0);
            }
        }
    }
}
