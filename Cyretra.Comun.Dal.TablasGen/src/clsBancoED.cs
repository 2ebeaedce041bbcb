/*
 * Builds and installs the SQL objects behind the Banco table: the table itself, two views and
 * seven stored procedures, all in the schema held in DbSchema, which the constructor sets to
 * Comun. Each private Sql* method returns one piece of T-SQL text assembled in a StringBuilder,
 * with column types supplied by InsSql. The Crear* methods pass those texts to insDbo, LibViews
 * and LibStoredProc to create the objects. InstalarTabla creates the table and, only if that
 * succeeds, the views and procedures; InstalarVistasYSps recreates views and procedures on an
 * existing table; BorrarVistasYSps drops them. The update and delete procedures use fldTimeStamp
 * for optimistic concurrency, comparing it, cast to bigint, with the value the caller read
 * earlier.
 */
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The attribute carries this class's own type. The interface members below are implemented
    /// explicitly, so they are reachable only through an ILibMefDalComponent reference;
    /// InstalarTabla stays public as well.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsBancoED))]
    public class clsBancoED: LibED, ILibMefDalComponent {

        /// <summary>
        /// Every SQL text built below concatenates DbSchema, so it has to be set here before any
        /// Sql* or Crear* method runs; changing this value moves every table, view and procedure
        /// into another schema.
        /// </summary>
        public clsBancoED() : base() {
            DbSchema = "Comun";
        }

        string ILibMefDalComponent.DbSchema {
            get {
                return DbSchema;
            }
        }
        /// <summary>
        /// Returns the runtime type name, so an instance of a derived class would report that
        /// class's name rather than clsBancoED.
        /// </summary>
        string ILibMefDalComponent.Name {
            get {
                return this.GetType().Name;
            }
        }
        /// <summary>
        /// Must match the table name hard-coded in SqlCreateTable and in every procedure and view
        /// text; renaming one without the others makes the generated SQL refer to a missing table.
        /// </summary>
        string ILibMefDalComponent.Table {
            get {
                return "Banco";
            }
        }
        /// <summary>
        /// Delegates to the public InstalarTabla, so the interface reports success based only on
        /// whether the table itself was created.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }

        /// <summary>
        /// Consecutivo is the clustered primary key, and Codigo and Nombre each carry a unique
        /// constraint, so inserting a second bank with an existing code or name fails at the
        /// database. Column sizes here (4, 40, 20) must stay in step with the parameter lists of
        /// the INS, UPD and INST procedures.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine(this.InsSql.CreateTable("Banco", DbSchema) + " ( ");
            vSql.AppendLine("Consecutivo" + this.InsSql.NumericTypeForDb(10, 0) + " CONSTRAINT nnBanConsecutiv NOT NULL, ");
            vSql.AppendLine("Codigo" + this.InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnBanCodigo NOT NULL, ");
            vSql.AppendLine("Nombre" + this.InsSql.VarCharTypeForDb(40) + " CONSTRAINT nnBanNombre NOT NULL, ");
            // Status and fldOrigen default to '0' when an insert omits them; the B1 view joins
            // both columns to enum views, so these defaults need a matching DbValue there.
            vSql.AppendLine("Status" + this.InsSql.CharTypeForDb(1) + " CONSTRAINT d_BanStatus DEFAULT ('0'), ");
            vSql.AppendLine("fldOrigen" + this.InsSql.CharTypeForDb(1) + " CONSTRAINT d_BanfldOrigen DEFAULT ('0'), ");
            vSql.AppendLine("NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ", ");
            vSql.AppendLine("FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ", ");
            // fldTimeStamp is never written by any procedure here; the database sets it. UPD and
            // DEL read it back to detect concurrent changes.
            vSql.AppendLine("fldTimeStamp" + this.InsSql.TimeStampTypeForDb() + ",");
            vSql.AppendLine("CONSTRAINT p_Banco PRIMARY KEY CLUSTERED");
            vSql.AppendLine("(Consecutivo ASC)");
            vSql.AppendLine(",CONSTRAINT u_BanCodigo UNIQUE NONCLUSTERED (Codigo)");
            vSql.AppendLine(",CONSTRAINT u_BanNombre UNIQUE NONCLUSTERED (Nombre)");
            vSql.AppendLine(")");
            return vSql.ToString();
        }
        private string SqlViewB1() {
            StringBuilder vSql = new StringBuilder();

            vSql.AppendLine("SELECT Consecutivo, Codigo, Nombre, Status, " + DbSchema + ".Gv_EnumStatusBanco.StrValue AS StatusStr"); 
            vSql.AppendLine(", fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador, FechaUltimaModificacion");
            vSql.AppendLine(", Banco.fldTimeStamp, CAST(Banco.fldTimeStamp AS bigint) AS fldTimeStampBigint");

			vSql.AppendLine("FROM " + DbSchema + ".Banco");
            // Both joins are INNER, so a Banco row whose Status or fldOrigen has no matching
            // DbValue in the enum view does not appear in this view or in the search procedure
            // built on it.
            vSql.AppendLine("INNER JOIN " + DbSchema + ".Gv_EnumStatusBanco");
            // The explicit case-sensitive collation makes both sides compare under the same rules;
            // with it, a stored 'a' does not match an enum DbValue 'A'.
            vSql.AppendLine("ON " + DbSchema + ".Banco.Status COLLATE MODERN_SPANISH_CS_AS");
            vSql.AppendLine(" = " + DbSchema + ".Gv_EnumStatusBanco.DbValue");
            vSql.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            vSql.AppendLine("ON " + DbSchema + ".Banco.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            vSql.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return vSql.ToString();
        }
				 
       private string SqlSpInsParameters() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("@Consecutivo" + this.InsSql.NumericTypeForDb(10, 0) + ",");
            vSql.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(4) + " = '',");
            vSql.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(40) + " = '',");
            vSql.AppendLine("@Status" + this.InsSql.CharTypeForDb(1) + " = '0',");
            vSql.AppendLine("@fldOrigen" + this.InsSql.CharTypeForDb(1) + " = '0',");
            vSql.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + " = '',");
            vSql.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + " = '01/01/1900'");
            return vSql.ToString();
        }
        private string SqlSpIns() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("   SET NOCOUNT ON;");
            vSql.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            vSql.AppendLine("   BEGIN TRAN");
            vSql.AppendLine("   INSERT INTO " + DbSchema + ".Banco(");
            vSql.AppendLine("         Consecutivo,");
            vSql.AppendLine("         Codigo,");
            vSql.AppendLine("         Nombre,");
            vSql.AppendLine("         Status,");
            vSql.AppendLine("         fldOrigen,");
            vSql.AppendLine("         NombreOperador,");
            vSql.AppendLine("         FechaUltimaModificacion)");
            vSql.AppendLine("      VALUES(");
            vSql.AppendLine("         @Consecutivo,");
            vSql.AppendLine("         @Codigo,");
            vSql.AppendLine("         @Nombre,");
            vSql.AppendLine("         @Status,");
            vSql.AppendLine("         @fldOrigen,");
            vSql.AppendLine("         @NombreOperador,");
            vSql.AppendLine("         @FechaUltimaModificacion)");
            vSql.AppendLine("   SET @ReturnValue = @@ROWCOUNT");
            vSql.AppendLine("   COMMIT TRAN");
            vSql.AppendLine("   RETURN @ReturnValue "); 
            vSql.AppendLine("END");
            return vSql.ToString();
        }
								 
        /// <summary>
        /// Unlike the insert list, none of these parameters has a default, so every call to the
        /// update procedure must pass all columns plus the timestamp the caller read earlier.
        /// </summary>
        private string SqlSpUpdParameters() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("@Consecutivo" + this.InsSql.NumericTypeForDb(10, 0) + ",");
            vSql.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(4) + ",");
            vSql.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(40) + ",");
            vSql.AppendLine("@Status" + this.InsSql.CharTypeForDb(1) + ",");
            vSql.AppendLine("@fldOrigen" + this.InsSql.CharTypeForDb(1) + ",");
            vSql.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ",");
            vSql.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ",");
            // The row version travels as a bigint, matching the fldTimeStampBigint column returned
            // by the view and by the GET procedure.
            vSql.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
            return vSql.ToString();
        }
        /// <summary>
        /// Update with optimistic concurrency. Example: a client reads row 7 with
        /// fldTimeStampBigint 2001; if another user updates it first, the stored value becomes
        /// larger, the comparison with 2001 fails and the procedure raises the "modified or deleted
        /// by another user" error without writing anything.
        /// </summary>
        private string SqlSpUpd() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("   SET NOCOUNT ON;");
            vSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            vSql.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            vSql.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            // -1 is what the caller gets back when the row is missing or the timestamp differs; a
            // successful update replaces it with the row count.
            vSql.AppendLine("   SET @ReturnValue = -1");
            vSql.AppendLine("   SET @ValidationMsg = ''");
            vSql.AppendLine("   IF EXISTS(SELECT Consecutivo FROM " + DbSchema + ".Banco WHERE Consecutivo = @Consecutivo)");
            vSql.AppendLine("   BEGIN");
            // The current row version is read into a variable so the UPDATE below can filter on
            // exactly that value as well as on the key.
            vSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Banco WHERE Consecutivo = @Consecutivo");
            vSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            vSql.AppendLine("      BEGIN");
            vSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_BancoCanBeUpdated @Consecutivo, @CurrentTimeStamp, @ValidationMsg out");
            vSql.AppendLine("         BEGIN TRAN");
            vSql.AppendLine("         UPDATE " + DbSchema + ".Banco");
            vSql.AppendLine("            SET Codigo = @Codigo,");
            vSql.AppendLine("               Nombre = @Nombre,");
            vSql.AppendLine("               Status = @Status,");
            vSql.AppendLine("               fldOrigen = @fldOrigen,");
            vSql.AppendLine("               NombreOperador = @NombreOperador,");
            vSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // Filtering on the timestamp read just above means that if the row changed between
            // that read and this statement, no row matches, @ReturnValue becomes 0 and the error
            // in the branch below is raised.
            vSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            vSql.AppendLine("               AND Consecutivo = @Consecutivo");
            vSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            vSql.AppendLine("         IF @@ERROR = 0");
            vSql.AppendLine("         BEGIN");
            vSql.AppendLine("            COMMIT TRAN");
            vSql.AppendLine("            IF @ReturnValue = 0");
            vSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            vSql.AppendLine("         END");
            vSql.AppendLine("         ELSE");
            vSql.AppendLine("         BEGIN");
            vSql.AppendLine("            SET @ReturnValue = -1");
            vSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            vSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            vSql.AppendLine("            ROLLBACK");
            vSql.AppendLine("         END");
            vSql.AppendLine("      END");
            vSql.AppendLine("      ELSE");
            // Reached when the row exists but its cast timestamp differs from @TimeStampAsInt; the
            // procedure then returns -1.
            vSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            vSql.AppendLine("   END");
            vSql.AppendLine("   ELSE");
            // Reached when no row has this Consecutivo; severity 14 surfaces it to the client as
            // an error and the procedure returns -1.
            vSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            vSql.AppendLine("   RETURN @ReturnValue");
            vSql.AppendLine("END");
            return vSql.ToString();
        }
								 
        /// <summary>
        /// Delete needs only the key and the row version the caller read; both are required.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("@Consecutivo" + this.InsSql.NumericTypeForDb(10, 0) + ",");
            vSql.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
            return vSql.ToString();
        }
        /// <summary>
        /// Same flow as the update procedure: existence check, timestamp comparison, then a DELETE
        /// filtered on both key and timestamp, returning the deleted row count, or -1 when the row
        /// is missing or changed.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("   SET NOCOUNT ON;");
            vSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            vSql.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            vSql.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            vSql.AppendLine("   SET @ReturnValue = -1");
            vSql.AppendLine("   SET @ValidationMsg = ''");
            vSql.AppendLine("   IF EXISTS(SELECT Consecutivo FROM " + DbSchema + ".Banco WHERE Consecutivo = @Consecutivo)");
            vSql.AppendLine("   BEGIN");
            vSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Banco WHERE Consecutivo = @Consecutivo");
            vSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            vSql.AppendLine("      BEGIN");
            vSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_BancoCanBeDeleted @Consecutivo, @CurrentTimeStamp, @ValidationMsg out");
            vSql.AppendLine("         BEGIN TRAN");
            vSql.AppendLine("         DELETE FROM " + DbSchema + ".Banco");
            // As in the update, a row changed after the timestamp was read no longer matches, so
            // nothing is deleted and the concurrency error is raised.
            vSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            vSql.AppendLine("               AND Consecutivo = @Consecutivo");
            vSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            vSql.AppendLine("         IF @@ERROR = 0");
            vSql.AppendLine("         BEGIN");
            vSql.AppendLine("            COMMIT TRAN");
            vSql.AppendLine("            IF @ReturnValue = 0");
            vSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            vSql.AppendLine("         END");
            vSql.AppendLine("         ELSE");
            vSql.AppendLine("         BEGIN");
            vSql.AppendLine("            SET @ReturnValue = -1");
            vSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            vSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            vSql.AppendLine("            ROLLBACK");
            vSql.AppendLine("         END");
            vSql.AppendLine("      END");
            vSql.AppendLine("      ELSE");
            vSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            vSql.AppendLine("   END");
            vSql.AppendLine("   ELSE");
            vSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            vSql.AppendLine("   RETURN @ReturnValue");
            vSql.AppendLine("END");
            return vSql.ToString();
        }
				 
        private string SqlSpGetParameters() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("@Consecutivo" + this.InsSql.NumericTypeForDb(10, 0));
            return vSql.ToString();
        }
        private string SqlSpGet() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("   SET NOCOUNT ON;");
            vSql.AppendLine("   SELECT "); 
            vSql.AppendLine("         Consecutivo,");
            vSql.AppendLine("         Codigo,");
            vSql.AppendLine("         Nombre,");
            vSql.AppendLine("         Status,");
            vSql.AppendLine("         fldOrigen,");
            vSql.AppendLine("         NombreOperador,");
            vSql.AppendLine("         FechaUltimaModificacion,");
            vSql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            vSql.AppendLine("         fldTimeStamp");
            vSql.AppendLine("      FROM " + DbSchema + ".Banco");
            vSql.AppendLine("      WHERE Banco.Consecutivo = @Consecutivo");            
            vSql.AppendLine("   RETURN @@ROWCOUNT");
            vSql.AppendLine("END");
            return vSql.ToString();
        }

        /// <summary>
        /// All four parameters have defaults, so a call without arguments searches the whole view
        /// with no ordering and no row limit.
        /// </summary>
        private string SqlSpSearchParameters() {
            StringBuilder vSql = new StringBuilder();          
            vSql.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            vSql.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            vSql.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            vSql.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return vSql.ToString();
        }
        private string SqlSpSearch() {
            StringBuilder vSql = new StringBuilder();            
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("   SET NOCOUNT ON;");
            vSql.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            vSql.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
            // Only the exact value 'S' limits the result; 'N', the default, or any other value
            // leaves @TopClausule empty and returns every matching row.
            vSql.AppendLine("   IF(@UseTopClausule = 'S') "); 
            vSql.AppendLine("    SET @TopClausule = 'TOP 500'");
            vSql.AppendLine("   ELSE "); 
            vSql.AppendLine("    SET @TopClausule = ''");
            vSql.AppendLine("   SET @strSQL = ");           
            // The caller's date format is applied inside the dynamic batch, so date literals in
            // @SQLWhere are read with that format.
            vSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            vSql.AppendLine("    ' SELECT ' + @TopClausule + '");
            vSql.AppendLine("      Consecutivo,");
            vSql.AppendLine("      Codigo,");
            vSql.AppendLine("      Nombre,");
            vSql.AppendLine("      StatusStr,");
            // The doubled quotes become one pair of quotes in the executed text, so ColControl is
            // the constant string COLPIVOTE on every row.
            vSql.AppendLine("      ''COLPIVOTE'' AS ColControl,");
            vSql.AppendLine("      Status");
            vSql.AppendLine("      FROM " + DbSchema + ".Gv_Banco_B1'");
            // A null or empty filter skips the WHERE clause entirely. Example: @SQLWhere = 'Status
            // = ''0''' adds WHERE Status = '0' to the text.
            vSql.AppendLine("   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            vSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            vSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            vSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
           
            vSql.AppendLine("   EXEC(@strSQL)");
            vSql.AppendLine("END");
            return vSql.ToString();
        }
        /// <summary>
        /// Returns an empty string, so the GetFk procedure is created without parameters.
        /// </summary>
        private string SqlSpGetFKParameters() {
            StringBuilder vSql = new StringBuilder();
            return vSql.ToString();
        }
        /// <summary>
        /// Returns the key, code, name and status of every Banco row, with no filter and no
        /// ordering, followed by the row count.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("   SET NOCOUNT ON;");
            vSql.AppendLine("   SELECT "); 
            vSql.AppendLine("      " + DbSchema + ".Banco.Consecutivo,");
            vSql.AppendLine("      " + DbSchema + ".Banco.Codigo,");
            vSql.AppendLine("      " + DbSchema + ".Banco.Nombre,");
            vSql.AppendLine("      " + DbSchema + ".Banco.Status");
            vSql.AppendLine("      FROM " + DbSchema + ".Banco");
            vSql.AppendLine("   RETURN @@ROWCOUNT");
            vSql.AppendLine("END");
            return vSql.ToString();
        }
        /// <summary>
        /// Same columns as the insert list but with no defaults, so the INST procedure must receive
        /// every value.
        /// </summary>
        private string SqlSpInstParameters() {
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("@Consecutivo" + this.InsSql.NumericTypeForDb(10, 0) + ",");
            vSql.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(4) + ",");
            vSql.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(40) + ",");
            vSql.AppendLine("@Status" + this.InsSql.CharTypeForDb(1) + ",");
            vSql.AppendLine("@fldOrigen" + this.InsSql.CharTypeForDb(1) + ",");
            vSql.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ",");
            vSql.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb());
            return vSql.ToString();
        }
        private string SqlSpInst() {            
            StringBuilder vSql = new StringBuilder();
            vSql.AppendLine("BEGIN");
            vSql.AppendLine("	BEGIN TRAN");
            vSql.AppendLine("         UPDATE " + DbSchema + ".Banco");
            vSql.AppendLine("            SET Codigo = @Codigo,");
            vSql.AppendLine("               Nombre = @Nombre,");
            vSql.AppendLine("               Status = @Status,");
            vSql.AppendLine("               fldOrigen = @fldOrigen,");
            vSql.AppendLine("               NombreOperador = @NombreOperador,");
            vSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            vSql.AppendLine("               WHERE Nombre = @Nombre");
            // Checked right after the UPDATE, so it reflects how many rows that statement matched.
            vSql.AppendLine("	IF @@ROWCOUNT = 0");
            vSql.AppendLine("        INSERT INTO " + DbSchema + ".Banco(");
            vSql.AppendLine("            Consecutivo,");
            vSql.AppendLine("            Codigo,");
            vSql.AppendLine("            Nombre,");
            vSql.AppendLine("            Status,");
            vSql.AppendLine("            fldOrigen,");
            vSql.AppendLine("            NombreOperador,");
            vSql.AppendLine("            FechaUltimaModificacion)");
            vSql.AppendLine("        VALUES(");
            vSql.AppendLine("            @Consecutivo,");
            vSql.AppendLine("            @Codigo,");
            vSql.AppendLine("            @Nombre,");
            vSql.AppendLine("            @Status,");
            vSql.AppendLine("            @fldOrigen,");
            vSql.AppendLine("            @NombreOperador,");
            vSql.AppendLine("            @FechaUltimaModificacion)");
            vSql.AppendLine(" 	IF @@ERROR = 0");
            vSql.AppendLine(" 		COMMIT TRAN");
            vSql.AppendLine(" 	ELSE");
            vSql.AppendLine(" 		ROLLBACK");
            vSql.AppendLine("END ");
            return vSql.ToString();
        }
				 
        /// <summary>
        /// Creation goes through insDbo with the qualified name, and the result decides whether
        /// InstalarTabla continues with views and procedures.
        /// </summary>
        private bool CrearTabla() {
            bool result = insDbo.Create(DbSchema + ".Banco", SqlCreateTable());
            return result;
        }

        /// <summary>
        /// Order matters: Gv_Banco_B1 joins Gv_EnumStatusBanco, so the enum view is created first.
        /// The returned value is assigned by each call in turn, so it reports the last creation.
        /// </summary>
        private bool CrearVistas() {
            bool res = false;
            LibViews insViews = new LibViews();
            // The status labels come from the eStatusBanco enum, turned into a view by
            // LibTpvCreator, and B1 joins to that view's DbValue and StrValue columns.
            res = insViews.Create(DbSchema + ".Gv_EnumStatusBanco", LibTpvCreator.SqlViewStandardEnum(typeof(eStatusBanco), InsSql), true, true);
            res = insViews.Create(DbSchema + ".Gv_Banco_B1", SqlViewB1(), true);
            insViews.Dispose();
            return res;
        }
        /// <summary>
        /// Each call runs before its result is ANDed with the running value, so all seven
        /// procedures are attempted even after one fails, and the method returns true only when
        /// every creation succeeds.
        /// </summary>
        private bool CrearProcedimientos() {
            bool res = false;
            LibStoredProc insStoreProc = new LibStoredProc();
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoINS", SqlSpInsParameters(), SqlSpIns(), true);
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && res;
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoDEL", SqlSpDelParameters(), SqlSpDel(), true) && res;
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoGET", SqlSpGetParameters(), SqlSpGet(), true) && res;
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && res;
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && res;
            res = insStoreProc.CreateStoredProcedure(DbSchema + ".Gp_BancoINST", SqlSpInstParameters(), SqlSpInst(), true) && res;
            insStoreProc.Dispose();
            return res;
        }
        /// <summary>
        /// Views and procedures are created only after the table exists because B1 and the
        /// procedures reference it. Their results are ignored, so true means only that the table
        /// was created.
        /// </summary>
        public bool InstalarTabla() {
            bool res = false;
            if (CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                res = true;
            }
            return res;
        }
        /// <summary>
        /// Rebuilds views and procedures without touching the table or its data, and does nothing,
        /// returning false, when the table is absent. Their creation results do not affect the
        /// return value.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool res = false;
            if (insDbo.Exists(DbSchema + ".Banco")) {
                CrearVistas();
                CrearProcedimientos();
                res = true;
            }
            return res;
        }
        /// <summary>
        /// Drops all seven procedures and both views, attempting every drop and returning true only
        /// if each one succeeds. The table and its rows are left in place.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool res = false;
            LibStoredProc insStoreProc = new LibStoredProc();
            LibViews insViews = new LibViews();

            res = insStoreProc.Drop(DbSchema + ".Gp_BancoINS");
            res = insStoreProc.Drop(DbSchema + ".Gp_BancoUPD") && res;
            res = insStoreProc.Drop(DbSchema + ".Gp_BancoDEL") && res;
            res = insStoreProc.Drop(DbSchema + ".Gp_BancoGET") && res;
            res = insStoreProc.Drop(DbSchema + ".Gp_BancoGetFk") && res;
            res = insStoreProc.Drop(DbSchema + ".Gp_BancoSCH") && res;
            res = insStoreProc.Drop(DbSchema + ".Gp_BancoINST") && res;
            // Gv_Banco_B1 is dropped before Gv_EnumStatusBanco because B1 joins the enum view, the
            // reverse of the creation order.
            res = insViews.Drop(DbSchema + ".Gv_Banco_B1") && res;
            res = insViews.Drop(DbSchema + ".Gv_EnumStatusBanco") && res;
            insStoreProc.Dispose();
            insViews.Dispose();
            return res;
        }

    }

}
