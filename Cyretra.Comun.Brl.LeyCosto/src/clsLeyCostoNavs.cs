/*
 * Defines the cost-distribution criteria table and the cost-element table for each company,
 * together with their navigators. Each ED class supplies the schema, table and column types. Each
 * navigator assigns Consecutivo from the database before an insert, validates the current record,
 * and reports in ValidateFK whether any row in Contab.Cuenta holds the record's Consecutivo. Both
 * navigators share the UsadoEnCuenta check and differ only in the column they pass to it.
 */
using System.ComponentModel.Composition;
using System.Text;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.LeyCosto;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Brl.LeyCosto {
    [LibMefDalComponentMetadata(typeof(clsCriterioDeDistribucionED))]
    public class clsCriterioDeDistribucionED : clsTablaED {
        /// <summary>
        /// The base arguments are the schema, the table name and the display name, followed by the
        /// value 2.
        /// </summary>
        public clsCriterioDeDistribucionED() : base("Comun", "CriterioDeDistribucion", "Criterio de Distribución", 2) {
        }

        /// <summary>
        /// Each inner array pairs a column name with its SQL type text from InsSql. Codigo is 10
        /// characters wide, which matches the length 10 given to the Codigo parameter in
        /// ParametrosCodigo.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoCompania", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Codigo", InsSql.VarCharTypeForDb(10) },
                new[] { "Descripcion", InsSql.VarCharTypeForDb(60) },
                new[] { "PorcentajeNoDeducible", InsSql.DecimalTypeForDb(25, 4) },
                new[] { "PorcentajeGasto", InsSql.DecimalTypeForDb(25, 4) }
            };
        }
    }

    [LibMefDalComponentMetadata(typeof(clsElementoDelCostoED))]
    public class clsElementoDelCostoED : clsTablaED {
        public clsElementoDelCostoED() : base("Comun", "ElementoDelCosto", "Elemento del Costo", 2) {
        }

        /// <summary>
        /// Tipo is a single character.
        /// </summary>
        public override string[][] Columnas() {
            return new[] {
                new[] { "ConsecutivoCompania", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Consecutivo", InsSql.NumericTypeForDb(10, 0) },
                new[] { "Nombre", InsSql.VarCharTypeForDb(60) },
                new[] { "Tipo", InsSql.CharTypeForDb(1) }
            };
        }
    }

    /// <summary>Criterios de distribución de cada compañía; el código es requerido y no se repite en la compañía.</summary>
    public class clsCriterioDeDistribucionNav : clsTablaNav<CriterioDeDistribucion> {
        public clsCriterioDeDistribucionNav() : base(new clsCriterioDeDistribucionED()) {
        }

        protected override void AsignarClave(CriterioDeDistribucion refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                // Consecutivo is read from NextLngConsecutive on the table named by DbSchema and
                // Tabla, so each insert costs an extra database call for the key.
                refRecord.Consecutivo = vDb.NextLngConsecutive(DbSchema + "." + Tabla, "Consecutivo", "");
            }
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            // The required check on Codigo runs first. The duplicate lookup runs only if Codigo is
            // present and only when the action is Insertar.
            bool vResult = IsValidRequerido("Código", CurrentRecord.Codigo);
            // Filas searches Tabla with the text built by ParametrosCodigo. For example, if
            // company 1 already has code "A1", inserting "A1" for company 1 finds 1 row, so the
            // message is recorded and validation fails.
            if (vResult && valAction == eAccionSR.Insertar && Filas(Tabla, new StringBuilder(ParametrosCodigo(CurrentRecord))).Count > 0) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", CurrentRecord.Codigo));
                vResult = false;
            }
            // outErrorMessage is set on both outcomes, from whatever Information has collected.
            outErrorMessage = Information.ToString();
            return vResult;
        }

        private static string ParametrosCodigo(CriterioDeDistribucion valRecord) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInInteger("ConsecutivoCompania", valRecord.ConsecutivoCompania);
            vParams.AddInString("Codigo", valRecord.Codigo, 10);
            return vParams.Get().ToString();
        }

        protected override StringBuilder ValidateFK(CriterioDeDistribucion valRecord) {
            // Each navigator passes its own column: ConsecutivoCriterioDeDistribucion here, and
            // ConsecutivoElementoDelCosto for cost elements.
            return UsadoEnCuenta("ConsecutivoCriterioDeDistribucion", valRecord.Consecutivo);
        }

        /// <summary>Si alguna cuenta de Contabilidad tiene asignado el registro en su estructura de costo.</summary>
        internal static StringBuilder UsadoEnCuenta(string valColumna, int valConsecutivo) {
            // An empty builder means no account holds the value. Otherwise the builder holds one
            // line, "Cuenta". Only the column and the value are given to ExistsValue, so the
            // lookup does not filter by ConsecutivoCompania.
            StringBuilder vResult = new StringBuilder();
            using (LibDatabase vDb = new LibDatabase()) {
                if (vDb.ExistsValue("Contab.Cuenta", valColumna, vDb.InsSql.ToSqlValue(valConsecutivo))) {
                    vResult.AppendLine("Cuenta");
                }
            }
            return vResult;
        }
    }

    /// <summary>Elementos del costo de cada compañía; el nombre es requerido.</summary>
    public class clsElementoDelCostoNav : clsTablaNav<ElementoDelCosto> {
        public clsElementoDelCostoNav() : base(new clsElementoDelCostoED()) {
        }

        protected override void AsignarClave(ElementoDelCosto refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                refRecord.Consecutivo = vDb.NextLngConsecutive(DbSchema + "." + Tabla, "Consecutivo", "");
            }
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            // Only the required-name check applies here. No duplicate lookup is made for cost
            // elements.
            bool vResult = IsValidRequerido("Nombre", CurrentRecord.Nombre);
            outErrorMessage = Information.ToString();
            return vResult;
        }

        protected override StringBuilder ValidateFK(ElementoDelCosto valRecord) {
            // This reuses the criteria navigator's shared lookup, with the cost-element column.
            return clsCriterioDeDistribucionNav.UsadoEnCuenta("ConsecutivoElementoDelCosto", valRecord.Consecutivo);
        }
    }
}
