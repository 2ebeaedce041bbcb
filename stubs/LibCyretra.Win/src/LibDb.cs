// Sustituto del marco de trabajo (generación anterior): el texto SQL de los filtros y de las tablas
// (LibDb.Sql) y las órdenes a la base de datos (LibDb.Db), sobre la base de datos en memoria.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using LibCyretra.Aos.Dal;

namespace LibDb {
    public static class Sql {
        private static readonly LibInsSql _InsSql = new LibInsSql();

        public static string CurrentDateFormat = "yyyyMMdd";

        #region Tipos de columna
        public static string CreateTable(string valName) {
            return "CREATE TABLE " + valName;
        }

        public static string NumericTypeForDb(int valPrecision, int valScale) {
            return _InsSql.NumericTypeForDb(valPrecision, valScale);
        }

        public static string VarCharTypeForDb(int valLength) {
            return _InsSql.VarCharTypeForDb(valLength);
        }

        public static string CharTypeForDb(int valLength) {
            return _InsSql.CharTypeForDb(valLength);
        }

        public static string DateTypeForDb() {
            return _InsSql.DateTypeForDb();
        }

        public static string TimeStampTypeForDb() {
            return _InsSql.TimeStampTypeForDb();
        }
        #endregion Tipos de columna

        #region Filtros
        public static string ToSqlValue(string valValue) {
            return _InsSql.ToSqlValue(valValue);
        }

        public static string Mid(string valField, int valStart, int valLength) {
            return "SUBSTRING(" + valField + ", " + valStart.ToString(CultureInfo.InvariantCulture) + ", " + valLength.ToString(CultureInfo.InvariantCulture) + ")";
        }

        /// <summary>"WHERE filtro", o vacío si no hay filtro.</summary>
        public static string WhereSql(string valFilter) {
            return string.IsNullOrWhiteSpace(valFilter) ? string.Empty : " WHERE " + valFilter;
        }

        /// <summary>valFilter con "campo operador valor" agregado con valConnector (el primero va solo).</summary>
        private static string Agregar(string valFilter, string valField, string valSqlValue, string valConnector, string valOperator) {
            string vCondicion = valField + " " + valOperator + " " + valSqlValue;
            return string.IsNullOrWhiteSpace(valFilter) ? vCondicion : valFilter + " " + valConnector + " " + vCondicion;
        }

        public static string SqlValueWithAnd(string valFilter, string valField, string valValue) {
            return Agregar(valFilter, valField, ToSqlValue(valValue), "AND", "=");
        }

        public static string SqlValueWithOperators(string valFilter, string valField, string valValue, bool valUseQuotes, string valConnector, string valOperator) {
            return Agregar(valFilter, valField, valUseQuotes ? ToSqlValue(valValue) : valValue, valConnector, valOperator);
        }

        public static string SqlIntValueWithAnd(string valFilter, string valField, int valValue) {
            return SqlIntValueWithOperators(valFilter, valField, valValue, "AND", "=");
        }

        public static string SqlIntValueWithOperators(string valFilter, string valField, int valValue, string valConnector, string valOperator) {
            return Agregar(valFilter, valField, valValue.ToString(CultureInfo.InvariantCulture), valConnector, valOperator);
        }

        public static string SqlIntValueWithOperators(string valFilter, string valField, int valValue, bool valUseParenthesis, string valConnector, string valOperator) {
            return SqlIntValueWithOperators(valFilter, valField, valValue, valConnector, valOperator);
        }

        public static string SqlBoolValueWithAnd(string valFilter, string valField, bool valValue) {
            return Agregar(valFilter, valField, ToSqlValue(valValue ? "S" : "N"), "AND", "=");
        }

        public static string SqlEnumValueWithAnd(string valFilter, string valField, int valValue) {
            return SqlEnumValueWithOperators(valFilter, valField, valValue, "AND", "=");
        }

        public static string SqlEnumValueWithOperators(string valFilter, string valField, int valValue, string valConnector, string valOperator) {
            return Agregar(valFilter, valField, ToSqlValue(LibCyretra.Aos.Base.LibConvert.EnumToDbValue(valValue)), valConnector, valOperator);
        }
        #endregion Filtros
    }

    public static class Db {
        public static LibCyretra.DbAdo.LibAdoCmd InstanceAdoCmd() {
            return new LibCyretra.DbAdo.LibAdoCmd();
        }

        public static bool TableExists(string valName) {
            return new LibDbo().Exists(valName, eDboType.Table);
        }

        public static bool StoredProcedureExists(string valName) {
            return new LibDbo().Exists(valName, eDboType.SP);
        }

        /// <summary>Las claves foráneas creadas.</summary>
        public static readonly List<LibForeignKey> ForeignKeys = new List<LibForeignKey>();

        public static bool AddForeignKey(string valParentTable, string valChildTable, string[] valParentColumns, string[] valChildColumns, bool valCascade) {
            bool vResult = TableExists(valParentTable) && TableExists(valChildTable);
            if (vResult) {
                ForeignKeys.RemoveAll(vFk => vFk.ChildTable == valChildTable && vFk.ParentTable == valParentTable);
                ForeignKeys.Add(new LibForeignKey { ParentTable = valParentTable, ChildTable = valChildTable, ParentColumns = valParentColumns, ChildColumns = valChildColumns, Cascade = valCascade });
            }
            return vResult;
        }

        /// <summary>
        /// "DELETE FROM tabla [WHERE filtro]" sobre la tabla de un navegador borra sus filas que cumplen el
        /// filtro; cualquier otro SQL va a la base de datos en memoria.
        /// </summary>
        public static int Execute(string valSql) {
            Match vM = Regex.Match(valSql ?? string.Empty, @"^\s*DELETE\s+FROM\s+([\w.]+)\s*(?:WHERE\s+(.*?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            DataTable vTabla = vM.Success ? LibCyretra.Navigator.LibTablas.Tabla(vM.Groups[1].Value) : null;
            if (vTabla != null) {
                DataRow[] vFilas = vTabla.Select(vM.Groups[2].Value);
                foreach (DataRow vFila in vFilas) {
                    vTabla.Rows.Remove(vFila);
                }
                return vFilas.Length;
            }
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.Execute(valSql);
            }
        }
    }

    /// <summary>Una clave foránea: las columnas de la tabla hija que apuntan a las del padre.</summary>
    public class LibForeignKey {
        public string ParentTable { get; set; }
        public string ChildTable { get; set; }
        public string[] ParentColumns { get; set; }
        public string[] ChildColumns { get; set; }
        public bool Cascade { get; set; }
    }
}
