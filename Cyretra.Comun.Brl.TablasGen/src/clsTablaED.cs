/*
 * Creates the database objects of a simple table from one column list. A subclass supplies the
 * schema, the table, a display name, the count of key columns and Columnas; InstallTable builds
 * the table and its five Gp_ procedures from them. Each entry of Columnas pairs a name with SQL
 * type text that is appended right after the name. The first _ColumnasClave entries form the
 * primary key, the WHERE clauses and the sort order of searches. The explicit interface members
 * hand the schema, name and table to ILibMefDalComponent callers.
 */
using System;
using System.Linq;
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>
    /// Una tabla sin clase de datos y sus procedimientos Gp_ (INS, UPD, DEL, GET, SCH); el programa la instala con
    /// las demás tablas. Las primeras columnas forman la clave. La usan las tablas de ley, de vehículos, de
    /// costos y de Contabilidad.
    /// </summary>
    public abstract class clsTablaED : LibED, ILibMefDalComponent {
        #region Variables
        /// <summary>
        /// Display name given through ILibMefDalComponent.Name, separate from the table name.
        /// </summary>
        private readonly string _Nombre;
        /// <summary>
        /// How many leading entries of Columnas make up the key; for example, 2 makes the first two
        /// columns the primary key.
        /// </summary>
        private readonly int _ColumnasClave;
        #endregion //Variables

        protected clsTablaED(string initDbSchema, string initTabla, string initNombre, int initColumnasClave) {
            DbSchema = initDbSchema;
            Tabla = initTabla;
            _Nombre = initNombre;
            _ColumnasClave = initColumnasClave;
        }

        public string Tabla { get; private set; }

        /// <summary>Nombre y tipo SQL de cada columna; las primeras son la clave.</summary>
        public abstract string[][] Columnas();

        /// <summary>
        /// Key column names only, in column order; Columnas is called again on each use.
        /// </summary>
        public string[] ColumnasDeLaClave() {
            return Columnas().Take(_ColumnasClave).Select(vC => vC[0]).ToArray();
        }

        string ILibMefDalComponent.DbSchema {
            get { return DbSchema; }
        }

        string ILibMefDalComponent.Name {
            get { return _Nombre; }
        }

        string ILibMefDalComponent.Table {
            get { return Tabla; }
        }

        /// <summary>
        /// True only if the table exists or is created and all five procedures are created. Because
        /// of how the results are joined below, every step runs even after an earlier step fails.
        /// </summary>
        public virtual bool InstallTable() {
            string[][] vColumnas = Columnas();
            string[] vNombres = vColumnas.Select(vC => vC[0]).ToArray();
            string vTabla = DbSchema + "." + Tabla;
            string vSp = DbSchema + ".Gp_" + Tabla;
            // Key parameters as "@" plus name plus type text. The type text follows the name
            // directly, so it must bring its own leading space.
            string vClave = string.Join(", ", vColumnas.Take(_ColumnasClave).Select(vC => "@" + vC[0] + vC[1]));
            string vTimeStamp = ", @TimeStampAsInt" + InsSql.BigintTypeForDb() + Environment.NewLine;
            // Key columns A and B give " WHERE A = @A AND B = @B".
            string vWhere = " WHERE " + string.Join(" AND ", ColumnasDeLaClave().Select(vN => vN + " = @" + vN));
            // Update and delete also match the timestamp read with the row, so a row changed since
            // then matches no row.
            string vWhereTimeStamp = vWhere + " AND CAST(fldTimeStamp AS BIGINT) = @TimeStampAsInt";
            string vParametros = string.Join(", ", vColumnas.Select(vC => "@" + vC[0] + vC[1]));
            // An existing table is left untouched; Create runs only when Exists is false.
            bool vResult = insDbo.Exists(vTabla) || insDbo.Create(vTabla, SqlCreateTable(vColumnas));
            using (LibStoredProc vProc = new LibStoredProc()) {
                // The call comes before the "&& vResult", so it runs even when vResult is already
                // false.
                vResult = vProc.CreateStoredProcedure(vSp + "INS", vParametros + Environment.NewLine, "INSERT INTO " + vTabla + " (" + string.Join(", ", vNombres) + ") VALUES (@" + string.Join(", @", vNombres) + ")") && vResult;
                // Una tabla que sólo tiene la clave (Marca) la cambia en su UPD.
                vResult = vProc.CreateStoredProcedure(vSp + "UPD", vParametros + vTimeStamp, "UPDATE " + vTabla + " SET " + string.Join(", ", vNombres.Skip(vNombres.Length > _ColumnasClave ? _ColumnasClave : 0).Select(vN => vN + " = @" + vN)) + vWhereTimeStamp) && vResult;
                // Delete takes only the key parameters and the timestamp.
                vResult = vProc.CreateStoredProcedure(vSp + "DEL", vClave + vTimeStamp, "DELETE FROM " + vTabla + vWhereTimeStamp) && vResult;
                // Also returns the timestamp cast to BIGINT, the form that update and delete
                // compare against @TimeStampAsInt.
                vResult = vProc.CreateStoredProcedure(vSp + "GET", vClave + Environment.NewLine, "SELECT *, CAST(fldTimeStamp AS BIGINT) AS fldTimeStampBigint FROM " + vTabla + vWhere) && vResult;
                // The search appends @SQLWhere to the query text and sorts by the key columns in
                // their order.
                vResult = vProc.CreateStoredProcedure(vSp + "SCH", "@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = NULL" + Environment.NewLine, "EXEC ('SELECT * FROM " + vTabla + " ' + @SQLWhere + ' ORDER BY " + string.Join(", ", ColumnasDeLaClave()) + "')") && vResult;
            }
            return vResult;
        }

        /// <summary>
        /// Every column gets a NOT NULL constraint named nn plus the table name plus the column
        /// name. The timestamp column follows, then a clustered primary key on the key columns, all
        /// ascending.
        /// </summary>
        private string SqlCreateTable(string[][] valColumnas) {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine(InsSql.CreateTable(Tabla, DbSchema) + " ( ");
            foreach (string[] vColumna in valColumnas) {
                vSql.AppendLine(vColumna[0] + vColumna[1] + " CONSTRAINT nn" + Tabla + vColumna[0] + " NOT NULL, ");
            }
            vSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ", ");
            vSql.AppendLine("CONSTRAINT p_" + Tabla + " PRIMARY KEY CLUSTERED (" + string.Join(" ASC, ", ColumnasDeLaClave()) + " ASC))");
            return vSql.ToString();
        }
    }
}
