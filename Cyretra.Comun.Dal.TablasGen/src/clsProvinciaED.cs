/*
 * Builds and installs the database objects behind the Provincia table: the table itself, one view
 * and seven stored procedures. The procedures cover insert, update and delete checked against a
 * timestamp, fetch by code, dynamic search, lookup of codes passed as XML, and insert-or-update.
 * Each private Sql* method only assembles T-SQL text in a StringBuilder from DbSchema and the
 * InsSql type helpers, and the Crear* methods hand that text to insDbo, LibViews and
 * LibStoredProc. InstalarTabla creates the table before the view and procedures,
 * InstalarVistasYSps rebuilds them over an existing table, and BorrarVistasYSps drops them.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Text;
using LibCyretra.Aos.Base.Dlg;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.DefGen.Ccl;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The metadata attribute names this class's own type, and the ILibMefDalComponent members
    /// below report this class's schema, name and table, and route installation to InstalarTabla.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsProvinciaED))]
    public class clsProvinciaED:LibCyretra.Aos.Dal.LibED,ILibMefDalComponent {

        /// <summary>
        /// DbSchema is set here, before any Sql* method runs, so every object name and every
        /// schema-qualified reference in the generated SQL starts with Comun unless the value is
        /// changed afterwards.
        /// </summary>
        public clsProvinciaED(): base() {
            DbSchema = "Comun";
        }

        /// <summary>
        /// Explicit interface implementation, so this member is reachable only through an
        /// ILibMefDalComponent reference; it returns the same DbSchema value that the SQL builders
        /// use.
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get {
                return DbSchema;
            }
        }

        /// <summary>
        /// Reports the runtime class name, so a subclass would report its own name rather than
        /// clsProvinciaED.
        /// </summary>
        string ILibMefDalComponent.Name {
            get {
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// The table name is a literal here and must stay in step with the "Provincia" text
        /// repeated in every SQL builder and object name below.
        /// </summary>
        string ILibMefDalComponent.Table {
            get {
                return "Provincia";
            }
        }

        /// <summary>
        /// Delegates to InstalarTabla, so the interface reports success as soon as the table itself
        /// is created.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return this.InstalarTabla();
        }

        /// <summary>
        /// Produces the CREATE TABLE text: Codigo and Nombre are named NOT NULL constraints, Codigo
        /// is the clustered primary key, and Nombre must be unique, so two provinces cannot share a
        /// name even with different codes.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder strSQL = new StringBuilder();
            strSQL.AppendLine(InsSql.CreateTable("Provincia", DbSchema) + " ( ");
         strSQL.AppendLine("Codigo" + InsSql.VarCharTypeForDb(10) + " CONSTRAINT nnProCodigo NOT NULL, ");
         strSQL.AppendLine("Nombre" + InsSql.VarCharTypeForDb(40) + " CONSTRAINT nnProNombre NOT NULL, ");
         strSQL.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20)+ ", ");
         strSQL.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb()+ ", ");
         // fldTimeStamp is not listed in any INSERT or UPDATE below; the procedures read it back
         // to detect whether another user changed the row in the meantime.
         strSQL.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
         strSQL.AppendLine("CONSTRAINT p_Provincia PRIMARY KEY CLUSTERED");
         strSQL.AppendLine("(Codigo ASC)");
         strSQL.AppendLine(",CONSTRAINT u_ProNombre UNIQUE NONCLUSTERED (Nombre)");
         strSQL.AppendLine(")");
         return strSQL.ToString();
      }//SqlCreateTable

      /// <summary>
      /// The view exposes every column plus the timestamp cast to bigint, which is the form callers
      /// send back to the update and delete procedures; the search procedure selects from this
      /// view.
      /// </summary>
      private string SqlViewB1() {
         StringBuilder strSQl = new StringBuilder();
         strSQl.AppendLine("SELECT Codigo, Nombre, NombreOperador, FechaUltimaModificacion,");
         strSQl.AppendLine("Provincia.fldTimeStamp, CAST(Provincia.fldTimeStamp AS bigint) AS fldTimeStampBigint");
         strSQl.AppendLine("FROM " + DbSchema + ".Provincia");
         return strSQl.ToString();
      }

      private string SqlSpInsParameters() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
         strSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(40)+ " = '',");
         strSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20)+ " = '',");
         strSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb()+ " = '01/01/1900'");
         return strSql.ToString();
      }

      private string SqlSpIns() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
         strSql.AppendLine("   SET NOCOUNT ON;");
         strSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
         strSql.AppendLine("        BEGIN TRAN");
         strSql.AppendLine("            INSERT INTO " + DbSchema + ".Provincia(");
         strSql.AppendLine("            Codigo,");
         strSql.AppendLine("            Nombre,");
         strSql.AppendLine("            NombreOperador,");
         strSql.AppendLine("            FechaUltimaModificacion)");
         strSql.AppendLine("            VALUES(");
         strSql.AppendLine("            @Codigo,");
         strSql.AppendLine("            @Nombre,");
         strSql.AppendLine("            @NombreOperador,");
         strSql.AppendLine("            @FechaUltimaModificacion)");
         // @@ROWCOUNT is captured immediately after the INSERT, because any later statement would
         // overwrite it.
         strSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
         strSql.AppendLine("        COMMIT TRAN");
         strSql.AppendLine("        RETURN @ReturnValue ");
         strSql.AppendLine("END");
         return strSql.ToString();
      } //private string SqlSpIns()

      private string SqlSpUpdParameters() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
         strSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(40)+ ",");
         strSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20)+ ",");
         strSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb()+ ",");
         strSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
         return strSql.ToString();
      } //private string SqlSpUpdParameters()

      /// <summary>
      /// Updates a row only if its timestamp still matches the value the caller read, returning 1
      /// on success and -1 when nothing was done. For example, a caller reads the row with
      /// fldTimeStampBigint 2001; if another session has since updated it, the stored timestamp no
      /// longer casts to 2001 and the procedure raises "modified or deleted by another user"
      /// instead of overwriting that change.
      /// </summary>
      private string SqlSpUpd() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
         strSql.AppendLine("   SET NOCOUNT ON;");
         strSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
         strSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
         strSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
         // -1 is the return value for every path that does not reach the UPDATE: missing row,
         // mismatched timestamp, or the error branch.
         strSql.AppendLine("   SET @ReturnValue = -1");
         strSql.AppendLine("   SET @ValidationMsg = ''");
         strSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Provincia WHERE Codigo = @Codigo)");
         strSql.AppendLine("   BEGIN");
         // The current timestamp is kept in a variable so the UPDATE can filter on the exact value
         // that was just compared, not on a fresh read.
         strSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Provincia WHERE Codigo = @Codigo");
         strSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
         strSql.AppendLine("      BEGIN");
         strSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_ProvinciaCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
         strSql.AppendLine("         BEGIN TRAN");
         strSql.AppendLine("         UPDATE " + DbSchema + ".Provincia");
         strSql.AppendLine("            SET Nombre = @Nombre,");
         strSql.AppendLine("               NombreOperador = @NombreOperador,");
         strSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
         // Filtering on both the timestamp and Codigo means a change committed between the
         // comparison above and this UPDATE leaves zero rows affected rather than overwriting that
         // change.
         strSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
         strSql.AppendLine("               AND Codigo = @Codigo");
         strSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
         strSql.AppendLine("         IF @@ERROR = 0");
         strSql.AppendLine("         BEGIN");
         strSql.AppendLine("            COMMIT TRAN");
         // The transaction is already committed at this point, so a zero row count is reported to
         // the caller as an error of severity 14 without anything to undo.
         strSql.AppendLine("            IF @ReturnValue = 0");
         strSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
         strSql.AppendLine("         END");
         strSql.AppendLine("         ELSE");
         strSql.AppendLine("         BEGIN");
         strSql.AppendLine("            SET @ReturnValue = -1");
         strSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
         strSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
         strSql.AppendLine("            ROLLBACK");
         strSql.AppendLine("         END");
         strSql.AppendLine("      END");
         // Reached when the row exists but its timestamp differs from @TimeStampAsInt.
         strSql.AppendLine("      ELSE");
         strSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
         strSql.AppendLine("   END");
         // Reached when no row has the given Codigo at all, which the caller sees as a separate
         // "record does not exist" error.
         strSql.AppendLine("   ELSE");
         strSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
         strSql.AppendLine("   RETURN @ReturnValue");
         strSql.AppendLine("END");
         return strSql.ToString();
      } //private string SqlSpUpd()

      /// <summary>
      /// Delete needs only the key and the bigint timestamp read earlier, and both are required.
      /// </summary>
      private string SqlSpDelParameters() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
         strSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
         return strSql.ToString();
      } //private string SqlSpDelParameters()

      private string SqlSpDel() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
         strSql.AppendLine("   SET NOCOUNT ON;");
         strSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
         strSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
         strSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
         strSql.AppendLine("   SET @ReturnValue = -1");
         strSql.AppendLine("   SET @ValidationMsg = ''");
         strSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Provincia WHERE Codigo = @Codigo)");
         strSql.AppendLine("   BEGIN");
         strSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Provincia WHERE Codigo = @Codigo");
         strSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
         strSql.AppendLine("      BEGIN");
         strSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_ProvinciaCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
         strSql.AppendLine("         BEGIN TRAN");
         strSql.AppendLine("         DELETE FROM " + DbSchema + ".Provincia");
         // As in the update, a concurrent change between the comparison and this statement leaves
         // @@ROWCOUNT at 0, which then raises the "modified by another user" error after commit.
         strSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
         strSql.AppendLine("               AND Codigo = @Codigo");
         strSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
         strSql.AppendLine("         IF @@ERROR = 0");
         strSql.AppendLine("         BEGIN");
         strSql.AppendLine("            COMMIT TRAN");
         strSql.AppendLine("            IF @ReturnValue = 0");
         strSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
         strSql.AppendLine("         END");
         strSql.AppendLine("         ELSE");
         strSql.AppendLine("         BEGIN");
         strSql.AppendLine("            SET @ReturnValue = -1");
         strSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
         strSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
         strSql.AppendLine("            ROLLBACK");
         strSql.AppendLine("         END");
         strSql.AppendLine("      END");
         strSql.AppendLine("      ELSE");
         strSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
         strSql.AppendLine("   END");
         strSql.AppendLine("   ELSE");
         strSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
         strSql.AppendLine("   RETURN @ReturnValue");
         strSql.AppendLine("END");
         return strSql.ToString();
      } //private string SqlSpDel()

      /// <summary>
      /// The single key parameter of the fetch procedure.
      /// </summary>
      private string SqlSpGetParameters() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(10));
         return strSql.ToString();
      } //private string SqlSpGetParameters()

      /// <summary>
      /// Returns the row for one code together with both forms of its timestamp, so a client can
      /// hold the bigint for a later update or delete.
      /// </summary>
      private string SqlSpGet() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   SELECT ");
            strSql.AppendLine("         Codigo,");
            strSql.AppendLine("         Nombre,");
            strSql.AppendLine("         NombreOperador,");
            strSql.AppendLine("         FechaUltimaModificacion,");
            strSql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            strSql.AppendLine("         fldTimeStamp");
            strSql.AppendLine("      FROM " + DbSchema + ".Provincia");
            strSql.AppendLine("      WHERE Provincia.Codigo = @Codigo");
            // Because Codigo is the primary key, the return value is 1 when the row is found and 0
            // when it is not.
            strSql.AppendLine("   RETURN @@ROWCOUNT");
            strSql.AppendLine("END");
            return strSql.ToString();
        }//private string SqlSpGet()

        private string SqlSpSearchParameters() {
            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            strSql.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
         strSql.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
         strSql.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
         return strSql.ToString();
      }//SqlSpSearchParameters

      /// <summary>
      /// Assembles a SELECT over the Gv_Provincia_B1 view as text, appends the caller's filter and
      /// ordering clauses verbatim, and runs it with EXEC. For example, with DbSchema left at
      /// Comun, 'S', 'dmy', "Nombre LIKE 'A%'" and "Nombre" it runs: SET DateFormat dmy SELECT TOP
      /// 500 Codigo, Nombre, 'COLPIVOTE' AS ColControl FROM Comun.Gv_Provincia_B1 WHERE Nombre LIKE
      /// 'A%' ORDER BY Nombre.
      /// </summary>
      private string SqlSpSearch() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
         strSql.AppendLine("   SET NOCOUNT ON;");
         strSql.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000) + "");
         strSql.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10) + "");
         strSql.AppendLine("   IF(@UseTopClausule = 'S') ");
         strSql.AppendLine("    SET @TopClausule = 'TOP 500'");
         strSql.AppendLine("   ELSE ");
         strSql.AppendLine("    SET @TopClausule = ''");
         strSql.AppendLine("   SET @strSQL = ");
         // The DateFormat setting is placed inside the dynamic text, so it governs how date
         // literals in @SQLWhere are read when EXEC runs.
         strSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
         strSql.AppendLine("    ' SELECT ' + @TopClausule + '");
         strSql.AppendLine("      Codigo,");
         strSql.AppendLine("      Nombre,");
         // The doubled quotes sit inside a T-SQL string literal, so the executed query sees the
         // literal 'COLPIVOTE' as a constant column named ColControl.
         strSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
         strSql.AppendLine("      FROM " + DbSchema + ".Gv_Provincia_B1");
         // The leading quote here closes the T-SQL string literal opened in the SELECT line above,
         // so the lines in between are part of that literal and not separate statements.
         strSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
         strSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
         strSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
         strSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
         // The whole assembled text runs as a separate batch, which is why the column list and
         // view name had to be spliced in as text.
         strSql.AppendLine("   EXEC(@strSQL)");
         strSql.AppendLine("END");
         return strSql.ToString();
      } // SqlSpSearch()

      /// <summary>
      /// The procedure takes one XML document listing the codes to look up.
      /// </summary>
      private string SqlSpGetFKParameters() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("@XmlData" + InsSql.XmlTypeForDb());
         return strSql.ToString();
      } //private string SqlSpGetFKParameters()

      /// <summary>
      /// Returns Codigo and Nombre for each code listed in the XML argument. Given
      /// &lt;GpData&gt;&lt;GpResult&gt;&lt;Codigo&gt;01&lt;/Codigo&gt;&lt;/GpResult&gt;&lt;/GpData&gt;,
      /// it returns the row for code 01, and codes with no matching row are simply left out.
      /// </summary>
      private string SqlSpGetFK() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
            strSql.AppendLine(" DECLARE @hdoc int ");
            // sp_xml_preparedocument parses the XML and yields a handle that OPENXML reads;
            // sp_xml_removedocument at the end releases it.
            strSql.AppendLine(" EXEC sp_xml_preparedocument @hdoc OUTPUT, " + "@XmlData" + " ");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   SELECT ");
            strSql.AppendLine("      " + DbSchema + ".Provincia.Codigo,");
            strSql.AppendLine("      " + DbSchema + ".Provincia.Nombre");
            strSql.AppendLine("      FROM " + DbSchema + ".Provincia");
            strSql.AppendLine("      WHERE ");
            strSql.AppendLine("         Codigo IN (");
            strSql.AppendLine("            SELECT  Codigo ");
            // Flag 2 makes OPENXML read Codigo from a child element of each GpResult node rather
            // than from an attribute.
            strSql.AppendLine("            FROM OPENXML( @hdoc, 'GpData/GpResult',2) ");
            strSql.AppendLine("            WITH (Codigo varchar(10)) AS XmlFKTmp) ");
            strSql.AppendLine(" EXEC sp_xml_removedocument @hdoc");
            strSql.AppendLine("   RETURN @@ROWCOUNT");
            strSql.AppendLine("END");
            return strSql.ToString();
        }//SqlSpGetFK()

      /// <summary>
      /// Parameters for the insert-or-update procedure; none has a default, so callers must pass
      /// all four.
      /// </summary>
      private string SqlSpInstParameters() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
         strSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(40) + ",");
         strSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
         strSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb()+ "");
         return strSql.ToString();
      } //private string SqlSpInstParameters()

      /// <summary>
      /// Writes a row whether or not it exists, with no timestamp check: it first tries to update
      /// the row with this code, and inserts it only when that update touched nothing.
      /// </summary>
      private string SqlSpInst() {
         StringBuilder strSql = new StringBuilder();
         strSql.AppendLine("BEGIN");
         strSql.AppendLine("\tBEGIN TRAN");
         strSql.AppendLine("         UPDATE " + DbSchema + ".Provincia");
         strSql.AppendLine("            SET Nombre = @Nombre,");
         strSql.AppendLine("               NombreOperador = @NombreOperador,");
         strSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
         strSql.AppendLine("               WHERE Codigo = @Codigo");
         // @@ROWCOUNT here still refers to the UPDATE just before, so an existing code is updated
         // in place and a new code is inserted.
         strSql.AppendLine("\tIF @@ROWCOUNT = 0");
         strSql.AppendLine("        INSERT INTO " + DbSchema + ".Provincia(");
         strSql.AppendLine("            Codigo,");
         strSql.AppendLine("            Nombre,");
         strSql.AppendLine("            NombreOperador,");
         strSql.AppendLine("            FechaUltimaModificacion)");
         strSql.AppendLine("        VALUES(");
         strSql.AppendLine("            @Codigo,");
         strSql.AppendLine("            @Nombre,");
         strSql.AppendLine("            @NombreOperador,");
         strSql.AppendLine("            @FechaUltimaModificacion)");
         strSql.AppendLine(" \tIF @@ERROR = 0");
         strSql.AppendLine(" \t\tCOMMIT TRAN");
         strSql.AppendLine(" \tELSE");
         strSql.AppendLine(" \t\tROLLBACK");
         strSql.AppendLine("END ");
         return strSql.ToString();
      } //private string SqlSpInst()

      /// <summary>
      /// The table is created through insDbo with the text from SqlCreateTable under the name
      /// DbSchema + ".Provincia".
      /// </summary>
      private bool CrearTabla() {
         bool result = insDbo.Create(DbSchema + ".Provincia", SqlCreateTable(), false, LibCyretra.Aos.Dal.eDboType.eTable);
         return result;
      }//CrearTabla

      /// <summary>
      /// Creates the only view this class defines; the search procedure selects from it, so the
      /// view should exist before that procedure is called.
      /// </summary>
      private bool CrearVistas() {
         bool result = false;
         LibCyretra.Aos.Dal.LibViews objVw = new LibCyretra.Aos.Dal.LibViews();
            result = objVw.Create(DbSchema + ".Gv_Provincia_B1", SqlViewB1(), true);
         objVw.Dispose();
         return result;
      }//CrearVistas

      /// <summary>
      /// Creates all seven procedures and returns true only when every creation reports success.
      /// </summary>
      private bool CrearProcedimientos() {
         bool result = false;
         LibCyretra.Aos.Dal.LibStoredProc objSp = new LibCyretra.Aos.Dal.LibStoredProc();
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaINS", SqlSpInsParameters(), SqlSpIns(), true);
            // The creation call is the left operand of &&, so it runs even when an earlier one
            // failed; only the combined result reflects that failure.
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaUPD", SqlSpUpdParameters(), SqlSpUpd(), true)  && result ;
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaDEL", SqlSpDelParameters(), SqlSpDel(), true)  && result ;
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaGET", SqlSpGetParameters(), SqlSpGet(), true)  && result ;
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaSCH", SqlSpSearchParameters(), SqlSpSearch(), true)  && result ;
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true)  && result ;
            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_ProvinciaINST", SqlSpInstParameters(), SqlSpInst(), true)  && result ;
         objSp.Dispose();
         return result;
      }//CrearProcedimientos

      /// <summary>
      /// Entry point for a full install. The view and procedures are attempted only after the table
      /// is created, and the return value reflects only the table's creation, not whether the view
      /// or procedures succeeded.
      /// </summary>
      public bool InstalarTabla() {
         bool result = false;
         if (CrearTabla()) {
            CrearVistas();
            CrearProcedimientos();
            result = true;
         }
         return result;
      }//InstalarTabla

      /// <summary>
      /// Rebuilds the view and procedures only when the table already exists, returning false
      /// without touching anything otherwise.
      /// </summary>
      public bool InstalarVistasYSps() {
         bool result = false;
         if (insDbo.Exists(DbSchema + ".Provincia", LibCyretra.Aos.Dal.eDboType.eTable)) {
            CrearVistas();
            CrearProcedimientos();
            result = true;
         }
         return result;
      }

      /// <summary>
      /// Drops the seven procedures and the view, but not the table, returning true only when every
      /// drop reports success.
      /// </summary>
      public bool BorrarVistasYSps(){
         bool result = false;
         LibCyretra.Aos.Dal.LibStoredProc objSp = new LibCyretra.Aos.Dal.LibStoredProc();
         LibCyretra.Aos.Dal.LibViews objVw = new LibCyretra.Aos.Dal.LibViews();
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaINS");
            // As in CrearProcedimientos, the drop is the left operand of &&, so every drop is
            // attempted even after an earlier one fails.
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaUPD") && result ;
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaDEL") && result ;
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaGET") && result ;
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaGetFk") && result ;
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaSCH") && result ;
            result = objSp.Drop(DbSchema + ".Gp_ProvinciaINST") && result ;
            result = objVw.Drop(DbSchema + ".Gv_Provincia_B1") && result ;
         objSp.Dispose();
         objVw.Dispose();
         return result;

      }//BorrarVistasYSps()

   } //clsProvinciaED
} //Cyretra.Comun.Dal.TablasGen
