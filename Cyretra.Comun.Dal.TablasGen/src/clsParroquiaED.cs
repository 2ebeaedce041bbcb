/*
 * Generates and installs the SQL Server objects behind the Parroquia table: the table, one view
 * and seven stored procedures. Each object's text is built by a private method from InsSql type
 * helpers and DbSchema. InstalarTabla creates the table first and, only if that succeeds, the view
 * and then the procedures. InstalarVistasYSps rebuilds the view and procedures over a table that
 * already exists, and BorrarVistasYSps drops them. The update and delete procedures use the
 * fldTimeStamp rowversion for optimistic concurrency: the caller passes back the bigint form it
 * read through the GET procedure or the view, and any mismatch raises an error instead of changing
 * the row.
 */
using System.Text;
using Cyretra.Comun.Dal;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal.Exceptions;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// Data-access component for the Parroquia table, also exposed through ILibMefDalComponent; the
    /// explicit interface members below only forward to the class's own DbSchema and InstalarTabla
    /// or return fixed values.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsParroquiaED))]
    public class clsParroquiaED : LibED, ILibMefDalComponent {
        /// <summary>
        /// Every object name built below is prefixed with DbSchema, so this assignment puts the
        /// table, view and procedures in Comun. The foreign key target and several joins write
        /// Comun literally and would not follow a change made here.
        /// </summary>
        public clsParroquiaED() : base() {
           DbSchema = "Comun";
        }

        string ILibMefDalComponent.DbSchema {
            get {
                return DbSchema;
            }
        }
        
        /// <summary>
        /// Uses the runtime type, so a derived class reports its own name rather than
        /// clsParroquiaED.
        /// </summary>
        string ILibMefDalComponent.Name {
            get {
                return GetType().Name;
            }
        }

        string ILibMefDalComponent.Table {
            get {
                return "Parroquia";
            }
        }

        /// <summary>
        /// Returns the same flag as InstalarTabla: true once the table was created, whatever
        /// happened to the view and procedures.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }

        /// <summary>
        /// Builds the CREATE TABLE text. The three code columns are two-character varchar and NOT
        /// NULL because together they form the key. fldOrigen defaults to '0' when an insert omits
        /// it. fldTimeStamp is a rowversion that the server changes on every write and the
        /// concurrency checks read.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine(InsSql.CreateTable("Parroquia", DbSchema) + " ( ");
            stb.AppendLine("CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnParCodigoEsta NOT NULL, ");
            stb.AppendLine("CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnParCodigoMuni NOT NULL, ");
            stb.AppendLine("Codigo" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnParCodigo NOT NULL, ");
            stb.AppendLine("Nombre" + InsSql.VarCharTypeForDb(50) + " CONSTRAINT nnParNombre NOT NULL, ");
            stb.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_ParflOr DEFAULT ('0'), ");
            stb.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
            stb.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
            stb.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            // The key is the whole province, municipality, parish triple, so the same
            // two-character parish code may repeat under different municipalities.
            stb.AppendLine("CONSTRAINT p_Parroquia PRIMARY KEY CLUSTERED");
            stb.AppendLine("(CodigoEstadoProvincia ASC, CodigoMunicipioCanton ASC, Codigo ASC)");
            // The foreign key targets MunicipioCanton by province code plus municipality code.
            // Because of the cascades, deleting or re-coding a municipality deletes or re-codes
            // its parishes with no check here.
            stb.AppendLine(", CONSTRAINT fk_ParroquiaMunicipioCanton FOREIGN KEY (CodigoEstadoProvincia,CodigoMunicipioCanton)");
            stb.AppendLine("REFERENCES Comun.MunicipioCanton(CodigoEstadoProvincia,Codigo)");
            stb.AppendLine("ON UPDATE CASCADE");
            stb.AppendLine("ON DELETE CASCADE");
            stb.AppendLine(")");
            return stb.ToString();
        } // SqlCreateTable
          
        /// <summary>
        /// Body of Gv_Parroquia_B1. It adds the text of the origin flag and the province and
        /// municipality names, plus the bigint form of the rowversion that callers hand back to the
        /// UPD and DEL procedures.
        /// </summary>
        private string SqlViewB1() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("SELECT Parroquia.CodigoEstadoProvincia, Parroquia.CodigoMunicipioCanton, Parroquia.Codigo, Parroquia.Nombre");
            stb.AppendLine(", Parroquia.fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, Parroquia.NombreOperador, Parroquia.FechaUltimaModificacion");
            stb.AppendLine(", Comun.EstadoProvincia.Nombre AS NombreEstadoProvincia");
            stb.AppendLine(", Comun.MunicipioCanton.Nombre AS NombreMunicipioCanton");
            stb.AppendLine(", Parroquia.fldTimeStamp, CAST(Parroquia.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            stb.AppendLine("FROM " + DbSchema + ".Parroquia");
            // Inner joins: a parish whose fldOrigen has no matching DbValue in
            // Lib.Gv_EnumInsertSource, or whose parent rows are missing, does not appear in the
            // view or in the search that reads it.
            stb.AppendLine("INNER JOIN  Lib.Gv_EnumInsertSource");
            // The case- and accent-sensitive collation is applied to the parish column for this
            // comparison only, so the flag must match DbValue exactly.
            stb.AppendLine("ON " + DbSchema + ".Parroquia.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            stb.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            stb.AppendLine("INNER JOIN Comun.EstadoProvincia ON  " + DbSchema + ".Parroquia.CodigoEstadoProvincia = Comun.EstadoProvincia.Codigo");
            // Municipality codes only identify a row together with the province code, so both
            // columns are joined. Joining on Codigo alone could pair a parish with same-coded
            // municipalities of other provinces.
            stb.AppendLine("INNER JOIN Comun.MunicipioCanton ON  " + DbSchema + ".Parroquia.CodigoMunicipioCanton = Comun.MunicipioCanton.Codigo");
            stb.AppendLine("AND  " + DbSchema + ".Parroquia.CodigoEstadoProvincia = Comun.MunicipioCanton.CodigoEstadoProvincia");
            return stb.ToString();
        } // SqlViewB1

        /// <summary>
        /// Parameter list for Gp_ParroquiaINS. The three codes are required. Nombre, NombreOperador
        /// and the date get defaults, so a call with codes only inserts empty strings and origin
        /// '0'.
        /// </summary>
        private string SqlSpInsParameters() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(50) + " = '',");
            stb.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
            stb.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
            stb.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
            return stb.ToString();
        }

        private string SqlSpIns() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("   SET NOCOUNT ON;");
            stb.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10,0));
            stb.AppendLine("        BEGIN TRAN");
            stb.AppendLine("            INSERT INTO " + DbSchema + ".Parroquia(");
            stb.AppendLine("            CodigoEstadoProvincia,");
            stb.AppendLine("            CodigoMunicipioCanton,");
            stb.AppendLine("            Codigo,");
            stb.AppendLine("            Nombre,");
            stb.AppendLine("            fldOrigen,");
            stb.AppendLine("            NombreOperador,");
            stb.AppendLine("            FechaUltimaModificacion)");
            stb.AppendLine("            VALUES(");
            stb.AppendLine("            @CodigoEstadoProvincia,");
            stb.AppendLine("            @CodigoMunicipioCanton,");
            stb.AppendLine("            @Codigo,");
            stb.AppendLine("            @Nombre,");
            stb.AppendLine("            @fldOrigen,");
            stb.AppendLine("            @NombreOperador,");
            stb.AppendLine("            @FechaUltimaModificacion)");
            stb.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            stb.AppendLine("        COMMIT TRAN");
            stb.AppendLine("        RETURN @ReturnValue ");
            stb.AppendLine("END");
            return stb.ToString();
        } // SqlSpIns

        private string SqlSpUpdParameters() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(50) + ",");
            stb.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            stb.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            stb.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
            stb.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return stb.ToString();
        }

        private string SqlSpUpd() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("   SET NOCOUNT ON;");
            stb.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            stb.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            stb.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            stb.AppendLine("   SET @ReturnValue = -1");
            stb.AppendLine("   SET @ValidationMsg = ''");
            // Severity 14 in the RAISERROR calls below is passed to the client as an error, so
            // callers see the Spanish message text as an exception, not just the return value.
            stb.AppendLine("   IF EXISTS(SELECT CodigoEstadoProvincia FROM " + DbSchema + ".Parroquia WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND CodigoMunicipioCanton = @CodigoMunicipioCanton AND Codigo = @Codigo)");
            stb.AppendLine("   BEGIN");
            stb.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Parroquia WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND CodigoMunicipioCanton = @CodigoMunicipioCanton AND Codigo = @Codigo");
            // Worked case: a client reads the row when fldTimeStampBigint is 2005. Another user
            // then updates it, moving the rowversion to, say, 2010. The cast gives 2010, which is
            // not 2005, so the ELSE branch raises the modified-by-another-user error and nothing
            // is written.
            stb.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            stb.AppendLine("      BEGIN");
            // Emitted as a SQL comment, so the generated procedure runs no
            // Gp_ParroquiaCanBeUpdated check. Only the text of the comment lands in the procedure
            // body.
            stb.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_ParroquiaCanBeUpdated @CodigoEstadoProvincia,@CodigoMunicipioCanton,@Codigo, @CurrentTimeStamp, @ValidationMsg out");
            stb.AppendLine("         BEGIN TRAN");
            stb.AppendLine("         UPDATE " + DbSchema + ".Parroquia");
            // The key columns are not in the SET list, so this procedure cannot re-code a parish;
            // that needs a delete and a new insert.
            stb.AppendLine("            SET Nombre = @Nombre,");
            stb.AppendLine("               fldOrigen = @fldOrigen,");
            stb.AppendLine("               NombreOperador = @NombreOperador,");
            stb.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // The timestamp is tested again in the WHERE clause. A write that lands between the
            // SELECT above and this UPDATE leaves zero rows affected, which the branch below
            // reports.
            stb.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            stb.AppendLine("               AND CodigoEstadoProvincia = @CodigoEstadoProvincia");
            stb.AppendLine("               AND CodigoMunicipioCanton = @CodigoMunicipioCanton");
            stb.AppendLine("               AND Codigo = @Codigo");
            stb.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            stb.AppendLine("         IF @@ERROR = 0");
            stb.AppendLine("         BEGIN");
            stb.AppendLine("            COMMIT TRAN");
            // The transaction is committed before the zero-row check, so the error is raised after
            // the commit. The caller still receives 0 and the error message.
            stb.AppendLine("            IF @ReturnValue = 0");
            stb.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            stb.AppendLine("         END");
            stb.AppendLine("         ELSE");
            stb.AppendLine("         BEGIN");
            stb.AppendLine("            SET @ReturnValue = -1");
            stb.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            stb.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            stb.AppendLine("            ROLLBACK");
            stb.AppendLine("         END");
            stb.AppendLine("      END");
            stb.AppendLine("      ELSE");
            stb.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            stb.AppendLine("   END");
            stb.AppendLine("   ELSE");
            stb.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            // Possible results: 1 when updated, 0 when the row changed between check and update,
            // -1 for a missing row, a stale timestamp or the error branch.
            stb.AppendLine("   RETURN @ReturnValue");
            stb.AppendLine("END");
            return stb.ToString();
        } // SqlSpUpd

        /// <summary>
        /// Delete takes only the key and the bigint timestamp, since no column values are written.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return stb.ToString();
        }
        
        /// <summary>
        /// Same flow as the update body: existence check, timestamp comparison, re-check in the
        /// WHERE clause, and a -1/0/1 return. The only difference is that the row is deleted.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("   SET NOCOUNT ON;");
            stb.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            stb.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            stb.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            stb.AppendLine("   SET @ReturnValue = -1");
            stb.AppendLine("   SET @ValidationMsg = ''");
            stb.AppendLine("   IF EXISTS(SELECT CodigoEstadoProvincia FROM " + DbSchema + ".Parroquia WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND CodigoMunicipioCanton = @CodigoMunicipioCanton AND Codigo = @Codigo)");
            stb.AppendLine("   BEGIN");
            stb.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Parroquia WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND CodigoMunicipioCanton = @CodigoMunicipioCanton AND Codigo = @Codigo");
            stb.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            stb.AppendLine("      BEGIN");
            // Like the update body, this is only a SQL comment, so no Gp_ParroquiaCanBeDeleted
            // check runs.
            stb.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_ParroquiaCanBeDeleted @CodigoEstadoProvincia,@CodigoMunicipioCanton,@Codigo, @CurrentTimeStamp, @ValidationMsg out");
            stb.AppendLine("         BEGIN TRAN");
            stb.AppendLine("         DELETE FROM " + DbSchema + ".Parroquia");
            stb.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            stb.AppendLine("               AND CodigoEstadoProvincia = @CodigoEstadoProvincia");
            stb.AppendLine("               AND CodigoMunicipioCanton = @CodigoMunicipioCanton");
            stb.AppendLine("               AND Codigo = @Codigo");
            stb.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            stb.AppendLine("         IF @@ERROR = 0");
            stb.AppendLine("         BEGIN");
            stb.AppendLine("            COMMIT TRAN");
            stb.AppendLine("            IF @ReturnValue = 0");
            stb.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            stb.AppendLine("         END");
            stb.AppendLine("         ELSE");
            stb.AppendLine("         BEGIN");
            stb.AppendLine("            SET @ReturnValue = -1");
            stb.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            stb.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            stb.AppendLine("            ROLLBACK");
            stb.AppendLine("         END");
            stb.AppendLine("      END");
            stb.AppendLine("      ELSE");
            stb.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            stb.AppendLine("   END");
            stb.AppendLine("   ELSE");
            stb.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            stb.AppendLine("   RETURN @ReturnValue");
            stb.AppendLine("END");
            return stb.ToString();
        } // SqlSpDel
        
        /// <summary>
        /// GET takes the full three-part key, so it returns at most one row.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2));
            return stb.ToString();
        }

        private string SqlSpGet() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("   SET NOCOUNT ON;");
            stb.AppendLine("   SELECT ");
            stb.AppendLine("         Parroquia.CodigoEstadoProvincia,");
            stb.AppendLine("         Parroquia.CodigoMunicipioCanton,");
            stb.AppendLine("         Parroquia.Codigo,");
            stb.AppendLine("         Gv_EstadoProvincia_B1.Nombre AS NombreEstadoProvincia,");
            stb.AppendLine("         Gv_MunicipioCanton_B1.Nombre AS NombreMunicipioCanton,");
            stb.AppendLine("         Parroquia.Nombre,");
            stb.AppendLine("         Parroquia.fldOrigen,");
            stb.AppendLine("         Parroquia.NombreOperador,");
            stb.AppendLine("         Parroquia.FechaUltimaModificacion,");
            stb.AppendLine("         CAST(Parroquia.fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            stb.AppendLine("         Parroquia.fldTimeStamp");
            stb.AppendLine("      FROM " + DbSchema + ".Parroquia");
            // Joins the Comun views Gv_EstadoProvincia_B1 and Gv_MunicipioCanton_B1, not the base
            // tables, so those views must exist when this procedure runs. As in the view, the
            // municipality join uses both codes.
            stb.AppendLine("             INNER JOIN Comun.Gv_EstadoProvincia_B1 ON " + DbSchema + ".Parroquia.CodigoEstadoProvincia = Comun.Gv_EstadoProvincia_B1.Codigo");
            stb.AppendLine("             INNER JOIN Comun.Gv_MunicipioCanton_B1 ON " + DbSchema + ".Parroquia.CodigoMunicipioCanton = Comun.Gv_MunicipioCanton_B1.Codigo");
            stb.AppendLine("             AND  " + DbSchema + ".Parroquia.CodigoEstadoProvincia = Comun.Gv_MunicipioCanton_B1.CodigoEstadoProvincia");
            stb.AppendLine("      WHERE Parroquia.CodigoEstadoProvincia = @CodigoEstadoProvincia");
            stb.AppendLine("         AND Parroquia.CodigoMunicipioCanton = @CodigoMunicipioCanton");
            stb.AppendLine("         AND Parroquia.Codigo = @Codigo");
            // The return value is the number of rows selected: 1 when the key exists, 0 otherwise.
            stb.AppendLine("   RETURN @@ROWCOUNT");
            stb.AppendLine("END");
            return stb.ToString();
        } // SqlSpGet

        private string SqlSpSearchParameters() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            stb.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            stb.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            stb.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return stb.ToString();
        }

        /// <summary>
        /// Builds the search as dynamic SQL over Gv_Parroquia_B1 and runs it with EXEC. Because of
        /// this, the fragments are evaluated inside the generated statement, and column names in
        /// them refer to the view's columns.
        /// </summary>
        private string SqlSpSearch() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("   SET NOCOUNT ON;");
            stb.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            stb.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
            // Only the exact value 'S' turns on the TOP clause. With 'N', or any other value,
            // @TopClausule is empty and the SELECT has no row limit.
            stb.AppendLine("   IF(@UseTopClausule = 'S') ");
            stb.AppendLine("    SET @TopClausule = 'TOP 500'");
            stb.AppendLine("   ELSE ");
            stb.AppendLine("    SET @TopClausule = ''");
            stb.AppendLine("   SET @strSQL = ");
            // SET DateFormat runs inside the dynamic batch, so date literals in @SQLWhere are read
            // in the caller's format, for example 'dmy'.
            stb.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            stb.AppendLine("    ' SELECT ' + @TopClausule + '");
            stb.AppendLine("      " + DbSchema + ".Gv_Parroquia_B1.CodigoEstadoProvincia,");
            stb.AppendLine("      " + DbSchema + ".Gv_Parroquia_B1.CodigoMunicipioCanton,");
            stb.AppendLine("      " + DbSchema + ".Gv_Parroquia_B1.Codigo,");
            stb.AppendLine("      " + DbSchema + ".Gv_Parroquia_B1.Nombre,");
            stb.AppendLine("      " + DbSchema + ".Gv_Parroquia_B1.NombreEstadoProvincia,");
            stb.AppendLine("      " + DbSchema + ".Gv_Parroquia_B1.NombreMunicipioCanton,");
            // Inside the dynamic string, the doubled quotes produce the literal 'COLPIVOTE',
            // returned as a constant ColControl column on every row.
            stb.AppendLine("      ''COLPIVOTE'' AS ColControl");
            stb.AppendLine("      FROM " + DbSchema + ".Gv_Parroquia_B1");
            // The leading quote closes the string literal opened in the SELECT line. The column
            // list and FROM clause spanning the lines in between are all part of @strSQL's text.
            stb.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            stb.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            stb.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            stb.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            // The WHERE clause is added before ORDER BY, in the order SQL requires. Empty or null
            // fragments are skipped, so the plain search lists the whole view.
            stb.AppendLine("   EXEC(@strSQL)");
            stb.AppendLine("END");
            return stb.ToString();
        } // SqlSpSearch

        /// <summary>
        /// Gp_ParroquiaGetFk takes no parameters, so its parameter list is the empty string.
        /// </summary>
        private string SqlSpGetFKParameters() {
            StringBuilder stb = new StringBuilder();
            return stb.ToString();
        }

        /// <summary>
        /// Returns the key and name of every parish, unfiltered and in no stated order, with the
        /// row count as the return value.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("   SET NOCOUNT ON;");
            stb.AppendLine("   SELECT ");
            stb.AppendLine("      " + DbSchema + ".Parroquia.CodigoEstadoProvincia,");
            stb.AppendLine("      " + DbSchema + ".Parroquia.CodigoMunicipioCanton,");
            stb.AppendLine("      " + DbSchema + ".Parroquia.Codigo,");
            stb.AppendLine("      " + DbSchema + ".Parroquia.Nombre");
            stb.AppendLine("      FROM " + DbSchema + ".Parroquia");
            stb.AppendLine("   RETURN @@ROWCOUNT");
            stb.AppendLine("END");
            return stb.ToString();
        } // SqlSpGetFK 

        /// <summary>
        /// Parameters for Gp_ParroquiaINST. Unlike INS, none has a default, and no timestamp is
        /// taken because this procedure does not check concurrency.
        /// </summary>
        private string SqlSpInstParameters() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            stb.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(50) + ",");
            stb.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            stb.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            stb.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());
            return stb.ToString();
        }
        
        /// <summary>
        /// Insert-or-update body. It first tries an UPDATE by key; when that touches no row, it
        /// inserts. Calling it repeatedly with the same key overwrites the name, origin, operator
        /// and date without any rowversion check.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder stb = new StringBuilder();
            stb.AppendLine("BEGIN");
            stb.AppendLine("\tBEGIN TRAN");
            stb.AppendLine("         UPDATE " + DbSchema + ".Parroquia");
            stb.AppendLine("            SET Nombre = @Nombre,");
            stb.AppendLine("               fldOrigen = @fldOrigen,");
            stb.AppendLine("               NombreOperador = @NombreOperador,");
            stb.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            stb.AppendLine("               WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia");
            stb.AppendLine("               AND CodigoMunicipioCanton = @CodigoMunicipioCanton");
            stb.AppendLine("               AND Codigo = @Codigo");
            // @@ROWCOUNT here still refers to the UPDATE just above, so this test decides between
            // update and insert.
            stb.AppendLine("\tIF @@ROWCOUNT = 0");
            stb.AppendLine("        INSERT INTO " + DbSchema + ".Parroquia(");
            stb.AppendLine("            CodigoEstadoProvincia,");
            stb.AppendLine("            CodigoMunicipioCanton,");
            stb.AppendLine("            Codigo,");
            stb.AppendLine("            Nombre,");
            stb.AppendLine("            fldOrigen,");
            stb.AppendLine("            NombreOperador,");
            stb.AppendLine("            FechaUltimaModificacion)");
            stb.AppendLine("        VALUES(");
            stb.AppendLine("            @CodigoEstadoProvincia,");
            stb.AppendLine("            @CodigoMunicipioCanton,");
            stb.AppendLine("            @Codigo,");
            stb.AppendLine("            @Nombre,");
            stb.AppendLine("            @fldOrigen,");
            stb.AppendLine("            @NombreOperador,");
            stb.AppendLine("            @FechaUltimaModificacion)");
            // A failure in the INSERT rolls back the whole transaction; otherwise the update or
            // insert is committed. The procedure returns no explicit value.
            stb.AppendLine(" \tIF @@ERROR = 0");
            stb.AppendLine(" \t\tCOMMIT TRAN");
            stb.AppendLine(" \tELSE");
            stb.AppendLine(" \t\tROLLBACK");
            stb.AppendLine("END ");
            return stb.ToString();
        }
        /// <summary>
        /// Passes the qualified name Comun.Parroquia and the CREATE text to insDbo.Create. Its
        /// boolean becomes the gate for the rest of InstalarTabla.
        /// </summary>
        private bool CrearTabla() {
            bool result = insDbo.Create(DbSchema + ".Parroquia", SqlCreateTable());
            return result;
        } // CrearTabla
        
        /// <summary>
        /// Creates only Gv_Parroquia_B1, passing true as the third argument. Its result reaches
        /// InstalarVistasYSps and InstalarTabla, which do not use it.
        /// </summary>
        private bool CrearVistas() {
            bool result = false;
            LibViews viewsDb = new LibViews();
            result = viewsDb.Create(DbSchema + ".Gv_Parroquia_B1", SqlViewB1(), true);
            viewsDb.Dispose();
            return result;
        }

        /// <summary>
        /// Each create call is the left operand of &amp;&amp;, so all seven procedures are
        /// attempted even after one fails. The result is true only when every one succeeded.
        /// </summary>
        private bool CrearProcedimientos() {
            bool result = false;
            LibStoredProc sp = new LibStoredProc();
            // The first assignment seeds result, and each later line ANDs its own outcome into it.
            result = sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaINS", SqlSpInsParameters(), SqlSpIns());
            result = (sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaUPD", SqlSpUpdParameters(), SqlSpUpd()) && result);
            result = (sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaDEL", SqlSpDelParameters(), SqlSpDel())&& result);
            result = (sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaGET", SqlSpGetParameters(), SqlSpGet())&& result);
            result = (sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaSCH", SqlSpSearchParameters(), SqlSpSearch())&& result);
            result = (sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaGetFk", SqlSpGetFKParameters(), SqlSpGetFK())&& result);
            result = (sp.CreateStoredProcedure(DbSchema + ".Gp_ParroquiaINST", SqlSpInstParameters(), SqlSpInst())&& result);
            sp.Dispose();
            return result;
        } // CrearProcedimientos

        /// <summary>
        /// Order matters: the view and procedures reference Parroquia, so they are built only after
        /// the table exists. The search procedure reads the view, which is why views come before
        /// procedures.
        /// </summary>
        public bool InstalarTabla() {
            bool result = false;
            // The return value reflects only table creation. The outcomes of CrearVistas and
            // CrearProcedimientos are discarded, so true does not prove the view and procedures
            // exist.
            if ( CrearTabla() ) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// For a database that already has the table, this rebuilds the view and procedures. It
        /// returns false, doing nothing, when Comun.Parroquia does not exist, and true otherwise,
        /// whatever the view and procedure calls returned.
        /// </summary>
        public bool InstalarVistasYSps(){
            bool result = false;
            if (insDbo.Exists(DbSchema + ".Parroquia")) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops the seven procedures and two views with the same &amp;&amp; pattern, so every drop
        /// is attempted. The result is true only if all nine succeed. The table and its data are
        /// left in place.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool result = false;
            LibStoredProc sp = new LibStoredProc();
            LibViews views = new LibViews();
            result = sp.Drop(DbSchema + ".Gp_ParroquiaINS");
            result = (sp.Drop(DbSchema + ".Gp_ParroquiaUPD") && result);
            result = (sp.Drop(DbSchema + ".Gp_ParroquiaDEL") && result);
            result = (sp.Drop(DbSchema + ".Gp_ParroquiaGET") && result);
            result = (sp.Drop(DbSchema + ".Gp_ParroquiaGetFk") && result);
            result = (sp.Drop(DbSchema + ".Gp_ParroquiaSCH") && result);
            result = (sp.Drop(DbSchema + ".Gp_ParroquiaINST") && result);
            result = (views.Drop(DbSchema + ".Gv_Parroquia_B1") && result);    
            // Besides the parish view, this also drops a Gv_EnumInsertSource view in the Comun
            // schema. The parish view itself joins Lib.Gv_EnumInsertSource in the Lib schema.
            result = (views.Drop(DbSchema + ".Gv_EnumInsertSource") && result);   
            sp.Dispose();
            views.Dispose();
            return result;
        }
    }
}
