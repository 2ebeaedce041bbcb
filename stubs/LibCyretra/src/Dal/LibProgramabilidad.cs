// Sustituto del marco de trabajo: creación de tablas, vistas y procedimientos (LibDbo, LibViews,
// LibStoredProc), el generador de SQL de los tipos de columna (LibInsSql), la vista estándar de
// una enumeración (LibTpvCreator) y la base de las clases ED (LibED). Todo queda en el catálogo en
// memoria; el texto SQL se guarda tal cual, sin interpretarlo.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LibCyretra.Aos.Dal {
    public enum eDboType {
        Table = 0, Tabla = 0, eTable = 0,
        SP = 1, StoreProcedure = 1,
        View = 2
    }

    public class LibDbo {
        public bool Create(string valName, string valSql) {
            return Create(valName, valSql, false, eDboType.Table);
        }

        public bool Create(string valName, string valSql, bool valReplace) {
            return Create(valName, valSql, valReplace, eDboType.Table);
        }

        /// <summary>Crea el objeto; una tabla que ya existe sólo se vuelve a crear si se pide reemplazarla.</summary>
        public bool Create(string valName, string valSql, bool valReplace, eDboType valType) {
            return valType == eDboType.Table ? LibCatalogo.CrearTabla(valName, valSql, valReplace) : LibCatalogo.Crear(valType, valName, valSql);
        }

        public bool Exists(string valName) {
            return Exists(valName, eDboType.Table);
        }

        public bool Exists(string valName, eDboType valType) {
            return LibCatalogo.Existe(valType, valName);
        }
    }

    public class LibDBProgrammability : IDisposable {
        public void Dispose() {
        }
    }

    public class LibStoredProc : LibDBProgrammability {
        public bool CreateStoredProcedure(string valName, string valParameters, string valBody) {
            return CreateStoredProcedure(valName, valParameters, valBody, true);
        }

        public bool CreateStoredProcedure(string valName, string valParameters, string valBody, bool valReplace) {
            return LibCatalogo.Crear(eDboType.SP, valName, "CREATE PROCEDURE " + valName + Environment.NewLine + valParameters + "AS" + Environment.NewLine + valBody);
        }

        /// <summary>Falso si el procedimiento no existía.</summary>
        public bool Drop(string valName) {
            return LibCatalogo.Borrar(eDboType.SP, valName);
        }
    }

    public class LibViews : IDisposable {
        public bool Create(string valName, string valSql) {
            return Create(valName, valSql, true);
        }

        public bool Create(string valName, string valSql, bool valReplace) {
            return LibCatalogo.Crear(eDboType.View, valName, "CREATE VIEW " + valName + " AS " + valSql);
        }

        public bool Create(string valName, string valSql, bool valReplace, bool valIsEnumView) {
            return Create(valName, valSql, valReplace);
        }

        /// <summary>Falso si la vista no existía.</summary>
        public bool Drop(string valName) {
            return LibCatalogo.Borrar(eDboType.View, valName);
        }

        /// <summary>Vista en dbo con el nombre de una tabla que pasó a otro esquema, para las consultas viejas.</summary>
        public static bool CreateCompatibilityView(string valName, string valSql, bool valReplace) {
            return new LibViews().Create("dbo." + valName, valSql, valReplace);
        }

        public void Dispose() {
        }
    }

    public class LibInsSql {
        public string CreateTable(string valName, string valSchema) {
            return "CREATE TABLE " + valSchema + "." + valName;
        }

        public string NumericTypeForDb(int valPrecision, int valScale) {
            return " NUMERIC(" + valPrecision + "," + valScale + ")";
        }

        public string DecimalTypeForDb(int valPrecision, int valScale) {
            return " DECIMAL(" + valPrecision + "," + valScale + ")";
        }

        public string VarCharTypeForDb(int valLength) {
            return " VARCHAR(" + valLength + ")";
        }

        public string CharTypeForDb(int valLength) {
            return " CHAR(" + valLength + ")";
        }

        public string DateTypeForDb() {
            return " SMALLDATETIME";
        }

        public string TimeStampTypeForDb() {
            return " TIMESTAMP";
        }

        public string BigintTypeForDb() {
            return " BIGINT";
        }

        public string XmlTypeForDb() {
            return " XML";
        }

        public string ToSqlValue(string valValue) {
            return "'" + (valValue ?? "").Replace("'", "''") + "'";
        }

        public string ToSqlValue(int valValue) {
            return valValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class LibTpvCreator {
        /// <summary>SELECT con el valor en la base de datos (DbValue) y el nombre (StrValue) de cada miembro.</summary>
        public static string SqlViewStandardEnum(Type valEnum, LibInsSql valInsSql) {
            return string.Join(Environment.NewLine + "UNION ALL ", Enum.GetValues(valEnum).Cast<object>().Distinct().Select(vItem =>
                "SELECT " + valInsSql.ToSqlValue(Convert.ToInt32(vItem).ToString(CultureInfo.InvariantCulture)) + " AS DbValue, " + valInsSql.ToSqlValue(vItem.ToString()) + " AS StrValue"));
        }
    }

    public abstract class LibED {
        protected readonly LibDbo insDbo = new LibDbo();

        public string DbSchema { get; set; }

        public LibInsSql InsSql { get; } = new LibInsSql();
    }

    public static class LibResMsg {
        public static string InfoForeignKeyCanNotBeDeleted(string valTables) {
            return "No se puede eliminar el registro porque está siendo usado en: " + Environment.NewLine + valTables;
        }

        public static string InfoForeignKeyCanNotBeModified(string valTables) {
            return "No se puede modificar el registro porque está siendo usado en: " + Environment.NewLine + valTables;
        }
    }
}
