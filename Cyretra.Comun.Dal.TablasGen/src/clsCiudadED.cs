/*
 * Builds the SQL Server definitions for a city table keyed by name in the "Comun" schema, plus one
 * browse view and seven stored procedures over it, and installs or drops them through the
 * library's table, view and procedure helpers. The Sql* methods only return text built from
 * DbSchema. The Crear* methods hand that text to the helpers, and InstalarTabla creates the table
 * before the view and procedures. The update and delete procedures use optimistic concurrency: the
 * caller sends the row's timestamp as a bigint, and the change applies only while it still matches
 * the stored value.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// Explicitly implements the component contract, which reports schema, component name and table
    /// name and installs the table; the public methods below serve direct callers.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsCiudadED))]
    public class clsCiudadED : LibED, ILibMefDalComponent{
        public clsCiudadED():base(){
            // Every SQL builder and object name below reads DbSchema when it runs, so this value
            // decides where the table, the view and the procedures live.
            DbSchema = "Comun";
        }

        #region ILibMefDalComponent Members
        string ILibMefDalComponent.DbSchema{
            get { return DbSchema; }
        }
        string ILibMefDalComponent.Name{
            // Returns the runtime type name, so a subclass would report its own name rather than
            // clsCiudadED.
            get { return GetType().Name; }
        }
        string ILibMefDalComponent.Table{
            get { return "Ciudad"; }
        }
        bool ILibMefDalComponent.InstallTable() {
            // The contract's install delegates to InstalarTabla, so it reports only whether the
            // table was created.
            return InstalarTabla();
        }
        #endregion //ILibMefDalComponent Members

        #region Querys
        /// <summary>
        /// Builds the CREATE TABLE text. NombreCiudad is both the clustered primary key and NOT
        /// NULL, so inserting a name that already exists fails on p_Ciudad. fldOrigen falls back to
        /// '0' when omitted. fldTimeStamp is the column that the update and delete procedures
        /// compare against the caller's value.
        /// </summary>
        string SqlCreateTable(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine(InsSql.CreateTable("Ciudad",DbSchema) + " ( ");
            titleDefinition.AppendLine("NombreCiudad" + InsSql.VarCharTypeForDb(100) + " CONSTRAINT nnCiuNombreCiud NOT NULL, ");
            titleDefinition.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_CiufldOrigen DEFAULT ('0'), ");
            titleDefinition.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            titleDefinition.AppendLine("CONSTRAINT p_Ciudad PRIMARY KEY CLUSTERED");
            titleDefinition.AppendLine("(NombreCiudad ASC)");
            titleDefinition.AppendLine(")");
            return titleDefinition.ToString();
        }
        string SqlViewB1(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("SELECT NombreCiudad, fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr");
			titleDefinition.AppendLine(", fldTimeStamp, CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint");
            titleDefinition.AppendLine("FROM " + DbSchema + ".Ciudad");
            // An inner join, so a city whose fldOrigen has no matching DbValue in
            // Lib.Gv_EnumInsertSource is left out of the view and of the search that reads it.
            titleDefinition.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            // The comparison uses the case-sensitive collation MODERN_SPANISH_CS_AS, so the origin
            // code must match DbValue exactly, including letter case.
            titleDefinition.AppendLine("ON " + DbSchema + ".Ciudad.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            titleDefinition.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return titleDefinition.ToString();
        }
        string SqlSpInsParameters(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("@NombreCiudad" + InsSql.VarCharTypeForDb(100) + ",");
            // @fldOrigen defaults to '0', the same value as the column default, so callers may
            // pass only the name.
            titleDefinition.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0'");
            return titleDefinition.ToString();
        }
        string SqlSpIns(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("   SET NOCOUNT ON;");
            titleDefinition.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            titleDefinition.AppendLine("        BEGIN TRAN");
            titleDefinition.AppendLine("            INSERT INTO " + DbSchema + ".Ciudad(");
            titleDefinition.AppendLine("            NombreCiudad,");
            titleDefinition.AppendLine("            fldOrigen)");
            titleDefinition.AppendLine("            VALUES(");
            titleDefinition.AppendLine("            @NombreCiudad,");
            titleDefinition.AppendLine("            @fldOrigen)");
            titleDefinition.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            titleDefinition.AppendLine("        COMMIT TRAN");
            titleDefinition.AppendLine("        RETURN @ReturnValue ");
            titleDefinition.AppendLine("END");
            return titleDefinition.ToString();
        }

        string SqlSpUpdParameters(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("@NombreCiudad" + InsSql.VarCharTypeForDb(100) + ",");
            titleDefinition.AppendLine("@NombreCiudadOriginal" + InsSql.VarCharTypeForDb(100) + ",");
            titleDefinition.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            titleDefinition.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return titleDefinition.ToString();
        }
        string SqlSpUpd(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("   SET NOCOUNT ON;");
            titleDefinition.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            titleDefinition.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            titleDefinition.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            titleDefinition.AppendLine("   SET @ReturnValue = -1");
            titleDefinition.AppendLine("   SET @ValidationMsg = ''");
            titleDefinition.AppendLine("   IF EXISTS(SELECT NombreCiudad FROM " + DbSchema + ".Ciudad WHERE NombreCiudad = @NombreCiudadOriginal)");
            titleDefinition.AppendLine("   BEGIN");
            titleDefinition.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Ciudad WHERE NombreCiudad = @NombreCiudadOriginal");
            // Example: a caller that read fldTimeStampBigint = 2005 passes 2005; if another
            // session has updated the row since then, the stored value is now higher, the
            // comparison fails and no update runs.
            titleDefinition.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            titleDefinition.AppendLine("      BEGIN");
            // This line is emitted as a T-SQL comment, so no validation procedure is called from
            // the generated body.
            titleDefinition.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_CiudadCanBeUpdated @NombreCiudad, @CurrentTimeStamp, @ValidationMsg out");
            titleDefinition.AppendLine("         BEGIN TRAN");
            titleDefinition.AppendLine("         UPDATE " + DbSchema + ".Ciudad");
            titleDefinition.AppendLine("            SET NombreCiudad = @NombreCiudad,");
            titleDefinition.AppendLine("               fldOrigen = @fldOrigen");
            titleDefinition.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            titleDefinition.AppendLine("               AND NombreCiudad = @NombreCiudadOriginal");
            titleDefinition.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            titleDefinition.AppendLine("         IF @@ERROR = 0");
            titleDefinition.AppendLine("         BEGIN");
            titleDefinition.AppendLine("            COMMIT TRAN");
            titleDefinition.AppendLine("            IF @ReturnValue = 0");
            titleDefinition.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            titleDefinition.AppendLine("         END");
            titleDefinition.AppendLine("         ELSE");
            titleDefinition.AppendLine("         BEGIN");
            titleDefinition.AppendLine("            SET @ReturnValue = -1");
            titleDefinition.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            titleDefinition.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            titleDefinition.AppendLine("            ROLLBACK");
            titleDefinition.AppendLine("         END");
            titleDefinition.AppendLine("      END");
            titleDefinition.AppendLine("      ELSE");
            titleDefinition.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            titleDefinition.AppendLine("   END");
            titleDefinition.AppendLine("   ELSE");
            titleDefinition.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            titleDefinition.AppendLine("   RETURN @ReturnValue");
            titleDefinition.AppendLine("END");
            return titleDefinition.ToString();
        }
        /// <summary>
        /// Delete needs only the name and the timestamp as bigint, obtained from the view or from
        /// the get procedure.
        /// </summary>
        string SqlSpDelParameters(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("@NombreCiudad" + InsSql.VarCharTypeForDb(100) + ",");
            titleDefinition.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return titleDefinition.ToString();
        }
        /// <summary>
        /// Mirrors the update procedure: an existence check, a timestamp comparison, then a DELETE
        /// filtered on both name and timestamp, with the same return values and severity-14
        /// messages, worded for deletion.
        /// </summary>
        string SqlSpDel(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("   SET NOCOUNT ON;");
            titleDefinition.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            titleDefinition.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            titleDefinition.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            titleDefinition.AppendLine("   SET @ReturnValue = -1");
            titleDefinition.AppendLine("   SET @ValidationMsg = ''");
            titleDefinition.AppendLine("   IF EXISTS(SELECT NombreCiudad FROM " + DbSchema + ".Ciudad WHERE NombreCiudad = @NombreCiudad)");
            titleDefinition.AppendLine("   BEGIN");
            titleDefinition.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Ciudad WHERE NombreCiudad = @NombreCiudad");
            titleDefinition.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            titleDefinition.AppendLine("      BEGIN");
            // Emitted as a T-SQL comment like the one in the update procedure, so the deletion
            // check it names is not executed.
            titleDefinition.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_CiudadCanBeDeleted @NombreCiudad, @CurrentTimeStamp, @ValidationMsg out");
            titleDefinition.AppendLine("         BEGIN TRAN");
            titleDefinition.AppendLine("         DELETE FROM " + DbSchema + ".Ciudad");
            titleDefinition.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            titleDefinition.AppendLine("               AND NombreCiudad = @NombreCiudad");
            titleDefinition.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            titleDefinition.AppendLine("         IF @@ERROR = 0");
            titleDefinition.AppendLine("         BEGIN");
            titleDefinition.AppendLine("            COMMIT TRAN");
            titleDefinition.AppendLine("            IF @ReturnValue = 0");
            titleDefinition.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            titleDefinition.AppendLine("         END");
            titleDefinition.AppendLine("         ELSE");
            titleDefinition.AppendLine("         BEGIN");
            titleDefinition.AppendLine("            SET @ReturnValue = -1");
            titleDefinition.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            titleDefinition.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            titleDefinition.AppendLine("            ROLLBACK");
            titleDefinition.AppendLine("         END");
            titleDefinition.AppendLine("      END");
            titleDefinition.AppendLine("      ELSE");
            titleDefinition.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            titleDefinition.AppendLine("   END");
            titleDefinition.AppendLine("   ELSE");
            titleDefinition.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            titleDefinition.AppendLine("   RETURN @ReturnValue");
            titleDefinition.AppendLine("END");
            return titleDefinition.ToString();
        }

        string SqlSpGetParameters(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("@NombreCiudad" + InsSql.VarCharTypeForDb(100));
            return titleDefinition.ToString();
        }
        string SqlSpGet(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("   SET NOCOUNT ON;");
            titleDefinition.AppendLine("   SELECT ");
            titleDefinition.AppendLine("         NombreCiudad,");
            titleDefinition.AppendLine("         fldOrigen,");
			titleDefinition.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            titleDefinition.AppendLine("         fldTimeStamp");
            titleDefinition.AppendLine("      FROM " + DbSchema + ".Ciudad");
            titleDefinition.AppendLine("      WHERE NombreCiudad = @NombreCiudad");
            titleDefinition.AppendLine("   RETURN @@ROWCOUNT");
            titleDefinition.AppendLine("END");
            return titleDefinition.ToString();
        }
        string SqlSpSearchParameters(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            titleDefinition.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            titleDefinition.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            titleDefinition.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return titleDefinition.ToString();
        }
        string SqlSpSearch(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("   SET NOCOUNT ON;");
            titleDefinition.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000) + "");
            titleDefinition.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10) + "");
            titleDefinition.AppendLine("   IF(@UseTopClausule = 'S') ");
            titleDefinition.AppendLine("    SET @TopClausule = 'TOP 500'");
            titleDefinition.AppendLine("   ELSE ");
            titleDefinition.AppendLine("    SET @TopClausule = ''");
            titleDefinition.AppendLine("   SET @strSQL = ");
            titleDefinition.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            titleDefinition.AppendLine("    ' SELECT ' + @TopClausule + '");
            titleDefinition.AppendLine("      NombreCiudad,");
            // Inside the string literal the doubled quotes produce the literal 'COLPIVOTE', so
            // every result row carries a constant ColControl column.
            titleDefinition.AppendLine("      ''COLPIVOTE'' AS ColControl,");
            titleDefinition.AppendLine("         fldOrigen");
            // The search reads from the view rather than from the table, so the view must exist
            // when the procedure runs, and its join rule on fldOrigen also applies here.
            titleDefinition.AppendLine("      FROM " + DbSchema + ".Gv_Ciudad_B1");
            // The leading quote closes the literal opened at SELECT. The WHERE and ORDER BY
            // clauses are then added only when their parameter is non-null and not empty.
            titleDefinition.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            titleDefinition.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            titleDefinition.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            titleDefinition.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            titleDefinition.AppendLine("   EXEC(@strSQL)");
            titleDefinition.AppendLine("END");
            return titleDefinition.ToString();
        }
        /// <summary>
        /// The lookup procedure takes no parameters, so an empty list is returned.
        /// </summary>
        string SqlSpGetFKParameters(){
            return "";
        }
        /// <summary>
        /// Returns every city name with no filter, and returns the row count.
        /// </summary>
        string SqlSpGetFK(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("   SET NOCOUNT ON;");
            titleDefinition.AppendLine("   SELECT ");
            titleDefinition.AppendLine("      " + DbSchema + ".Ciudad.NombreCiudad");
            titleDefinition.AppendLine("      FROM " + DbSchema + ".Ciudad");
            titleDefinition.AppendLine("   RETURN @@ROWCOUNT");
            titleDefinition.AppendLine("END");
            return titleDefinition.ToString();
        }
        string SqlSpInstParameters(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("@NombreCiudad" + InsSql.VarCharTypeForDb(100) + ",");
            titleDefinition.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + "");
            return titleDefinition.ToString();
        }
        /// <summary>
        /// Insert-or-update by name: it updates the row with that name and inserts only when no row
        /// was affected. The body sets no NOCOUNT and has no RETURN, unlike the other procedures.
        /// The timestamp is not checked, so this path skips the concurrency rule used by the update
        /// procedure.
        /// </summary>
        string SqlSpInst(){
            System.Text.StringBuilder titleDefinition = new System.Text.StringBuilder();
            titleDefinition.AppendLine("BEGIN");
            titleDefinition.AppendLine("	BEGIN TRAN");
            titleDefinition.AppendLine("         UPDATE " + DbSchema + ".Ciudad");
            titleDefinition.AppendLine("	        SET NombreCiudad = @NombreCiudad,");
            titleDefinition.AppendLine("                fldOrigen = @fldOrigen");
            // Setting NombreCiudad to the same value it is matched on changes only fldOrigen; the
            // name itself is kept.
            titleDefinition.AppendLine("               WHERE NombreCiudad = @NombreCiudad");
            titleDefinition.AppendLine("	IF @@ROWCOUNT = 0");
            titleDefinition.AppendLine("        INSERT INTO " + DbSchema + ".Ciudad(");
            titleDefinition.AppendLine("            NombreCiudad,");
            titleDefinition.AppendLine("            fldOrigen)");
            titleDefinition.AppendLine("        VALUES(");
            titleDefinition.AppendLine("            @NombreCiudad,");
            titleDefinition.AppendLine("            @fldOrigen)");
            titleDefinition.AppendLine(" 	IF @@ERROR = 0");
            titleDefinition.AppendLine(" 		COMMIT TRAN");
            titleDefinition.AppendLine(" 	ELSE");
            titleDefinition.AppendLine(" 		ROLLBACK");
            titleDefinition.AppendLine("END ");
            return titleDefinition.ToString();
        }
        #endregion //Querys

         #region DBPrograms
        /// <summary>
        /// Creates only the table; views and procedures depend on it and are created by the callers
        /// of this method.
        /// </summary>
        bool CrearTabla(){
            bool bResult = insDbo.Create(DbSchema + ".Ciudad", SqlCreateTable(), false);
            return bResult;
        }
        /// <summary>
        /// Creates or replaces Gv_Ciudad_B1 from SqlViewB1 and reports the helper's result.
        /// </summary>
        bool CrearVistas(){
            bool bResult = false;
            LibViews insView = new LibViews();
            bResult = insView.Create(DbSchema + ".Gv_Ciudad_B1", SqlViewB1(), true);
            insView.Dispose();
            return bResult;
        }
        /// <summary>
        /// The create call sits on the left of each &amp;&amp;, so every procedure is attempted
        /// even after an earlier failure. The result is true only if all seven succeed; for
        /// example, if only GET fails, the rest are still created and the method returns false.
        /// </summary>
        bool CrearProcedimientos(){
            bool bResult = false;
            LibStoredProc insSp = new LibStoredProc();
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadINS", SqlSpInsParameters(), SqlSpIns(), true);
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadUPD", SqlSpUpdParameters(), SqlSpUpd(), true)&& bResult;
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadDEL", SqlSpDelParameters(), SqlSpDel(), true)&& bResult;
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadGET", SqlSpGetParameters(), SqlSpGet(), true)&& bResult;
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadSCH", SqlSpSearchParameters(), SqlSpSearch(), true)&& bResult;
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true)&& bResult;
            bResult = insSp.CreateStoredProcedure(DbSchema + ".Gp_CiudadINST", SqlSpInstParameters(), SqlSpInst(), true) && bResult;
            insSp.Dispose();
            return bResult;
        }

        /// <summary>
        /// The view and the procedures are created only after the table succeeds. Their results are
        /// ignored, so true means only that the table was created.
        /// </summary>
        public bool InstalarTabla(){
            bool bResult = false;
            if(CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Rebuilds the view and the procedures over an existing table without touching the table
        /// or its data. It returns false, creating nothing, when the table is absent, and otherwise
        /// true whatever the view and procedure helpers report.
        /// </summary>
        public bool InstalarVistasYSps(){
            bool bResult = false;
            if (insDbo.Exists(DbSchema + ".Ciudad")) {
                CrearVistas();
                CrearProcedimientos(); 
                bResult = true;
            }
            return bResult;
        }
        /// <summary>
        /// Drops the seven procedures and then the view, leaving the table and its rows in place.
        /// Each drop call is placed before the &amp;&amp;, so all are attempted; the result is true
        /// only if every one reports success.
        /// </summary>
        public bool BorrarVistasYSps(){
            bool bResult = false;
            LibStoredProc insSp = new LibStoredProc();
            LibViews insView = new LibViews();
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadINST");
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadINS") && bResult;
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadUPD") && bResult;
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadDEL") && bResult;
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadGET") && bResult;
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadGetFk") && bResult;
            bResult = insSp.Drop(DbSchema + ".Gp_CiudadSCH") && bResult;
            bResult = insView.Drop(DbSchema + ".Gv_Ciudad_B1") && bResult;
            insSp.Dispose();
            insView.Dispose();
            return bResult;
        }
        #endregion //DBPrograms
    }
}
