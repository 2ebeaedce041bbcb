/*
 * Builds and installs the database objects behind the CIIU table in the schema held by DbSchema:
 * the table, two views and seven stored procedures. Most of them are produced as T-SQL text by
 * private methods and handed to the library's view and stored-procedure creators. InstalarTabla
 * creates the table and then the views and procedures, InstalarVistasYSps rebuilds the views and
 * procedures on a table that already exists, and BorrarVistasYSps drops them. Rows are keyed by
 * TipoTabla plus Codigo. The update and delete procedures compare the fldTimeStamp row version,
 * which the get procedure hands out as a bigint, so that a row changed by someone else is not
 * overwritten.
 */
using System.Linq;
using System.Text;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;
namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The component attribute carries this class's own type, and the ILibMefDalComponent members
    /// below are implemented explicitly. They are reachable only through that interface, while
    /// InstalarTabla stays public on the class.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsCIIUED))]
    public class clsCIIUED : LibED, ILibMefDalComponent  { 
            public clsCIIUED() {
                // Every generated object name and SQL statement prefixes its objects with
                // DbSchema, so it must be set before any Sql method runs; with "Comun" the table
                // becomes Comun.CIIU and the insert procedure Comun.Gp_CIIUINS.
                DbSchema = "Comun";
            }
            #region Ensamblado
            string ILibMefDalComponent.DbSchema { 
                get { return DbSchema; } 
            }
            string ILibMefDalComponent.Name {
                get { return this.GetType().Name; }
            }
            string ILibMefDalComponent.Table {
                // This literal must stay in step with the "CIIU" table name hard-coded in the SQL
                // text and object names below, which do not read this property.
                get { return "CIIU"; }
            }
            bool ILibMefDalComponent.InstallTable() {
                // Through the interface, installing the component means the full install: the
                // table first, then the views and procedures.
                return InstalarTabla();
            }
            #endregion Ensamblado
            #region Creacion de Tabla
            /// <summary>
            /// The primary key p_CIIU is clustered on (TipoTabla, Codigo), so inserting a pair that
            /// already exists fails at the server. NombreOperador, FechaUltimaModificacion and
            /// fldTimeStamp accept nulls, and fldOrigen falls back to '0' when omitted.
            /// </summary>
            private string SqlCreateTable() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine(InsSql.CreateTable("CIIU", DbSchema) + " ( ");
                sbText.AppendLine("TipoTabla" + InsSql.CharTypeForDb(1) + " CONSTRAINT nnCIIUTipoTabla NOT NULL, ");
                sbText.AppendLine("Codigo" + InsSql.VarCharTypeForDb(6) + " CONSTRAINT nnCIIUCodigo NOT NULL, ");
                sbText.AppendLine("Descripcion" + InsSql.VarCharTypeForDb(255) + " CONSTRAINT nnCIIUDescripcio NOT NULL, ");
                sbText.AppendLine("EsTitulo" + InsSql.CharTypeForDb(1) + " CONSTRAINT nnCIIUEsTitulo NOT NULL, ");
                sbText.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_CIIUfldOrigen DEFAULT ('0'), ");
                sbText.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
                sbText.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
                // fldTimeStamp is the row-version column the update and delete procedures compare
                // against to detect that a row changed after it was read.
                sbText.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
                sbText.AppendLine("CONSTRAINT p_CIIU PRIMARY KEY CLUSTERED");
                sbText.AppendLine("(TipoTabla ASC, Codigo ASC)");
                sbText.AppendLine(")");
                return sbText.ToString();
            }
            #endregion Creacion de Tabla
            #region Vistas 
            /// <summary>
            /// Supplies the body of the Gv_CIIU_B1 view, which the search procedure reads. It adds
            /// readable text for TipoTabla and fldOrigen and a bigint copy of the row version.
            /// Because both joins are inner joins, a row whose TipoTabla or fldOrigen has no match
            /// in its enum view does not appear in the view.
            /// </summary>
            private string SqlViewB1() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("SELECT TipoTabla, " + DbSchema + ".Gv_EnumTablaCiiu.StrValue AS TipoTablaStr, Codigo, Descripcion, EsTitulo");
                sbText.AppendLine(", fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador, FechaUltimaModificacion");
                sbText.AppendLine(", fldTimeStamp, CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint");
                sbText.AppendLine("FROM " + DbSchema + ".CIIU");
                sbText.AppendLine("INNER JOIN " + DbSchema + ".Gv_EnumTablaCiiu");
                // Both join conditions apply a case- and accent-sensitive collation to the
                // comparison, so a stored code only matches an enum DbValue with exactly the same
                // letter case.
                sbText.AppendLine("ON " + DbSchema + ".CIIU.TipoTabla COLLATE MODERN_SPANISH_CS_AS");
                sbText.AppendLine(" = " + DbSchema + ".Gv_EnumTablaCiiu.DbValue");
                sbText.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
                sbText.AppendLine("ON " + DbSchema + ".CIIU.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
                sbText.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
                return sbText.ToString();
            }
        #endregion Vistas
            #region Procedimientos Almacenados
            #region Insert
            private string SqlSpInsParameters() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("@TipoTabla" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(6) + ",");
                sbText.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(255) + " = '',");
                sbText.AppendLine("@EsTitulo" + InsSql.CharTypeForDb(1) + " = 'N',");
                sbText.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
                sbText.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
                sbText.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
                return sbText.ToString();
            }
            private string SqlSpIns() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("   SET NOCOUNT ON;");
                sbText.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
                sbText.AppendLine("   BEGIN TRAN");
                sbText.AppendLine("   INSERT INTO " + DbSchema + ".CIIU(");
                sbText.AppendLine("         TipoTabla,");
                sbText.AppendLine("         Codigo,");
                sbText.AppendLine("         Descripcion,");
                sbText.AppendLine("         EsTitulo,");
                sbText.AppendLine("         fldOrigen,");
                sbText.AppendLine("         NombreOperador,");
                sbText.AppendLine("         FechaUltimaModificacion)");
                sbText.AppendLine("      VALUES(");
                sbText.AppendLine("         @TipoTabla,");
                sbText.AppendLine("         @Codigo,");
                sbText.AppendLine("         @Descripcion,");
                sbText.AppendLine("         @EsTitulo,");
                sbText.AppendLine("         @fldOrigen,");
                sbText.AppendLine("         @NombreOperador,");
                sbText.AppendLine("         @FechaUltimaModificacion)");
                sbText.AppendLine("   SET @ReturnValue = @@ROWCOUNT");
                sbText.AppendLine("   COMMIT TRAN");
                sbText.AppendLine("   RETURN @ReturnValue ");
                sbText.AppendLine("END");
                return sbText.ToString();
            }
            #endregion
            #region Update
            private string SqlSpUpdParameters() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("@TipoTabla" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(6) + ",");
                sbText.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(255) + ",");
                sbText.AppendLine("@EsTitulo" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
                sbText.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
                sbText.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
                return sbText.ToString();
            }
            private string SqlSpUpd() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("   SET NOCOUNT ON;");
                sbText.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
                // The inline SQL comment becomes part of the procedure text and has no effect at
                // run time.
                sbText.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
                sbText.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
                sbText.AppendLine("   SET @ReturnValue = -1");
                sbText.AppendLine("   SET @ValidationMsg = ''");
                sbText.AppendLine("   IF EXISTS(SELECT TipoTabla FROM " + DbSchema + ".CIIU WHERE TipoTabla = @TipoTabla AND Codigo = @Codigo)");
                sbText.AppendLine("   BEGIN");
                sbText.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".CIIU WHERE TipoTabla = @TipoTabla AND Codigo = @Codigo");
                sbText.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
                sbText.AppendLine("      BEGIN");
                // This line is emitted as a SQL comment inside the procedure, so no foreign-key
                // check runs here.
                sbText.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_CIIUCanBeUpdated @TipoTabla,@Codigo, @CurrentTimeStamp, @ValidationMsg out");
                sbText.AppendLine("         BEGIN TRAN");
                // The key columns are not in the SET list; this procedure only changes
                // Descripcion, EsTitulo, fldOrigen, NombreOperador and FechaUltimaModificacion.
                sbText.AppendLine("         UPDATE " + DbSchema + ".CIIU");
                sbText.AppendLine("            SET Descripcion = @Descripcion,");
                sbText.AppendLine("               EsTitulo = @EsTitulo,");
                sbText.AppendLine("               fldOrigen = @fldOrigen,");
                sbText.AppendLine("               NombreOperador = @NombreOperador,");
                sbText.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
                // Matching on the row version read a moment earlier as well as the key means a
                // change made between that read and this statement leaves zero rows affected. That
                // zero is caught just below and reported as a concurrent change.
                sbText.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
                sbText.AppendLine("               AND TipoTabla = @TipoTabla");
                sbText.AppendLine("               AND Codigo = @Codigo");
                sbText.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
                sbText.AppendLine("         IF @@ERROR = 0");
                sbText.AppendLine("         BEGIN");
                sbText.AppendLine("            COMMIT TRAN");
                sbText.AppendLine("            IF @ReturnValue = 0");
                // Severity 14 makes RAISERROR send the message to the caller as an error, while
                // the procedure carries on to its RETURN.
                sbText.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
                sbText.AppendLine("         END");
                sbText.AppendLine("         ELSE");
                sbText.AppendLine("         BEGIN");
                sbText.AppendLine("            SET @ReturnValue = -1");
                sbText.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
                sbText.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
                sbText.AppendLine("            ROLLBACK");
                sbText.AppendLine("         END");
                sbText.AppendLine("      END");
                sbText.AppendLine("      ELSE");
                sbText.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
                sbText.AppendLine("   END");
                sbText.AppendLine("   ELSE");
                sbText.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
                sbText.AppendLine("   RETURN @ReturnValue");
                sbText.AppendLine("END");
                return sbText.ToString();
            }
            #endregion
            #region Delete
            /// <summary>
            /// Deletion needs the same key and row-version pair as the update, so it is guarded the
            /// same way against rows changed since they were read.
            /// </summary>
            private string SqlSpDelParameters() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("@TipoTabla" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(6) + ",");
                sbText.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
                return sbText.ToString();
            }
            /// <summary>
            /// Follows the same sequence as the update procedure: check the key exists, compare the
            /// row version, delete inside a transaction, and raise the same messages. It returns
            /// -1, or the number of rows deleted.
            /// </summary>
            private string SqlSpDel() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("   SET NOCOUNT ON;");
                sbText.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
                sbText.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
                sbText.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
                sbText.AppendLine("   SET @ReturnValue = -1");
                sbText.AppendLine("   SET @ValidationMsg = ''");
                sbText.AppendLine("   IF EXISTS(SELECT TipoTabla FROM " + DbSchema + ".CIIU WHERE TipoTabla = @TipoTabla AND Codigo = @Codigo)");
                sbText.AppendLine("   BEGIN");
                sbText.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".CIIU WHERE TipoTabla = @TipoTabla AND Codigo = @Codigo");
                sbText.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
                sbText.AppendLine("      BEGIN");
                // Like the update procedure, this line is only a SQL comment in the generated
                // body; nothing checks other tables before the delete.
                sbText.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_CIIUCanBeDeleted @TipoTabla,@Codigo, @CurrentTimeStamp, @ValidationMsg out");
                sbText.AppendLine("         BEGIN TRAN");
                sbText.AppendLine("         DELETE FROM " + DbSchema + ".CIIU");
                sbText.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
                sbText.AppendLine("               AND TipoTabla = @TipoTabla");
                sbText.AppendLine("               AND Codigo = @Codigo");
                sbText.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
                sbText.AppendLine("         IF @@ERROR = 0");
                sbText.AppendLine("         BEGIN");
                sbText.AppendLine("            COMMIT TRAN");
                sbText.AppendLine("            IF @ReturnValue = 0");
                sbText.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
                sbText.AppendLine("         END");
                sbText.AppendLine("         ELSE");
                sbText.AppendLine("         BEGIN");
                sbText.AppendLine("            SET @ReturnValue = -1");
                sbText.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
                sbText.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
                sbText.AppendLine("            ROLLBACK");
                sbText.AppendLine("         END");
                sbText.AppendLine("      END");
                sbText.AppendLine("      ELSE");
                sbText.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
                sbText.AppendLine("   END");
                sbText.AppendLine("   ELSE");
                sbText.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
                sbText.AppendLine("   RETURN @ReturnValue");
                sbText.AppendLine("END");
                return sbText.ToString();
            }
            #endregion
            #region Get
            private string SqlSpGetParameters() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("@TipoTabla" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(6));
                return sbText.ToString();
            }
            /// <summary>
            /// Returns the row for one key pair, including the bigint row version that update and
            /// delete expect back. Because the key is the primary key, the return value is 1 when
            /// the row exists and 0 when it does not.
            /// </summary>
            private string SqlSpGet() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("   SET NOCOUNT ON;");
                sbText.AppendLine("   SELECT ");
                sbText.AppendLine("         TipoTabla,");
                sbText.AppendLine("         Codigo,");
                sbText.AppendLine("         Descripcion,");
                sbText.AppendLine("         EsTitulo,");
                sbText.AppendLine("         fldOrigen,");
                sbText.AppendLine("         NombreOperador,");
                sbText.AppendLine("         FechaUltimaModificacion,");
                sbText.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
                sbText.AppendLine("         fldTimeStamp");
                sbText.AppendLine("      FROM " + DbSchema + ".CIIU");
                sbText.AppendLine("      WHERE CIIU.TipoTabla = @TipoTabla");
                sbText.AppendLine("         AND CIIU.Codigo = @Codigo");
                sbText.AppendLine("   RETURN @@ROWCOUNT");
                sbText.AppendLine("END");
                return sbText.ToString();
            }
            #endregion
            #region Search
            private string SqlSpSearchParameters() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
                sbText.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
                sbText.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
                sbText.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
                return sbText.ToString();
            }
            private string SqlSpSearch() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("   SET NOCOUNT ON;");
                sbText.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
                sbText.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
                sbText.AppendLine("   IF(@UseTopClausule = 'S') ");
                sbText.AppendLine("    SET @TopClausule = 'TOP 500'");
                sbText.AppendLine("   ELSE ");
                sbText.AppendLine("    SET @TopClausule = ''");
                sbText.AppendLine("   SET @strSQL = ");
                sbText.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
                sbText.AppendLine("    ' SELECT ' + @TopClausule + '");
                sbText.AppendLine("      TipoTablaStr,");
                sbText.AppendLine("      Codigo,");
                sbText.AppendLine("      Descripcion,");
                sbText.AppendLine("      EsTitulo,");
                // The doubled quotes are how a single quote is written inside the T-SQL string
                // literal, so the executed query returns the constant text COLPIVOTE as
                // ColControl.
                sbText.AppendLine("      ''COLPIVOTE'' AS ColControl,");
                sbText.AppendLine("      fldOrigen,");
                sbText.AppendLine("      TipoTabla");
                sbText.AppendLine("      FROM " + DbSchema + ".Gv_CIIU_B1");
                // The leading quote on this line closes the string literal that opened at SELECT,
                // so everything from IF onward is procedure code again, not query text.
                sbText.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
                sbText.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
                sbText.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
                sbText.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
                sbText.AppendLine("   EXEC(@strSQL)");
                sbText.AppendLine("END");
                return sbText.ToString();
            }
            #endregion
            #region GetFK
            /// <summary>
            /// Returns an empty string because the GetFk procedure takes no parameters.
            /// </summary>
            private string SqlSpGetFKParameters() {
                StringBuilder sbText = new StringBuilder();
                return sbText.ToString();
            }
            private string SqlSpGetFK() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("   SET NOCOUNT ON;");
                sbText.AppendLine("   SELECT ");
                sbText.AppendLine("      " + DbSchema + ".CIIU.TipoTabla,");
                sbText.AppendLine("      " + DbSchema + ".CIIU.Codigo,");
                sbText.AppendLine("      " + DbSchema + ".CIIU.Descripcion,");
                sbText.AppendLine("      " + DbSchema + ".CIIU.EsTitulo");
                sbText.AppendLine("      FROM " + DbSchema + ".CIIU");
                sbText.AppendLine("   RETURN @@ROWCOUNT");
                sbText.AppendLine("END");
                return sbText.ToString();
            }
            #endregion
            #region Inst
            /// <summary>
            /// Unlike the insert procedure, every column here is required, and there is no
            /// row-version parameter, so this path never checks for concurrent changes.
            /// </summary>
            private string SqlSpInstParameters() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("@TipoTabla" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(6) + ",");
                sbText.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(255) + ",");
                sbText.AppendLine("@EsTitulo" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
                sbText.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
                sbText.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());
                return sbText.ToString();
            }
            private string SqlSpInst() {
                StringBuilder sbText = new StringBuilder();
                sbText.AppendLine("BEGIN");
                sbText.AppendLine("	BEGIN TRAN");
                sbText.AppendLine("	UPDATE " + DbSchema + ".CIIU");
                sbText.AppendLine("	SET TipoTabla = @TipoTabla,");
                sbText.AppendLine("	    Codigo = @Codigo,");
                sbText.AppendLine("	    Descripcion = @Descripcion,");
                sbText.AppendLine("	    EsTitulo = @EsTitulo,");
                sbText.AppendLine("	    fldOrigen = @fldOrigen,");
                sbText.AppendLine("	    NombreOperador = @NombreOperador,");
                sbText.AppendLine("	    FechaUltimaModificacion = @FechaUltimaModificacion");
                sbText.AppendLine(" 	WHERE TipoTabla = @TipoTabla");
                sbText.AppendLine(" 	AND Codigo = @Codigo");
                sbText.AppendLine("	IF @@ROWCOUNT = 0");
                sbText.AppendLine("	    INSERT INTO " + DbSchema + ".CIIU (");
                sbText.AppendLine(" 			TipoTabla,");
                sbText.AppendLine(" 			Codigo,");
                sbText.AppendLine(" 			Descripcion,");
                sbText.AppendLine(" 			EsTitulo,");
                sbText.AppendLine(" 			fldOrigen,");
                sbText.AppendLine("            NombreOperador,");
                sbText.AppendLine("            FechaUltimaModificacion)");
                sbText.AppendLine("		VALUES(");
                sbText.AppendLine("			@TipoTabla,");
                sbText.AppendLine("			@Codigo,");
                sbText.AppendLine("			@Descripcion,");
                sbText.AppendLine("			@EsTitulo,");
                sbText.AppendLine("			@fldOrigen,");
                sbText.AppendLine("            @NombreOperador,");
                sbText.AppendLine("            @FechaUltimaModificacion)");
                sbText.AppendLine(" 	IF @@ERROR = 0");
                sbText.AppendLine(" 		COMMIT TRAN");
                sbText.AppendLine(" 	ELSE");
                sbText.AppendLine(" 		ROLLBACK");
                sbText.AppendLine("END ");
                return sbText.ToString();
            }
            #endregion
            #endregion Procedimientos Almacenados
            #region Contruccion de la Tabla, Procedimientos Almacenados y Vistas
            private bool CrearTabla () {
                // The table object name passed here must match the one BorrarVistasYSps and
                // InstalarVistasYSps look for, since all three build it from DbSchema plus CIIU.
                bool bResult = insDbo.Create(DbSchema + ".CIIU", SqlCreateTable());
                return bResult;
            }
            /// <summary>
            /// The enum view is created before Gv_CIIU_B1 because B1 joins it, and SQL Server
            /// refuses a view whose referenced objects do not yet exist. The value returned comes
            /// from the B1 creation alone, since it replaces the first result.
            /// </summary>
            private bool CrearVistas() {
                bool bResult = false;
                LibViews InsViews = new LibViews();
                // This enum view is built from eTablaCiiu by the library rather than by a method
                // in this class, and it provides the DbValue and StrValue pairs that B1 joins on.
                bResult = InsViews.Create(string.Concat(DbSchema, ".Gv_EnumTablaCiiu"), LibTpvCreator.SqlViewStandardEnum(typeof(eTablaCiiu), InsSql), true, true);
                bResult = InsViews.Create(DbSchema + ".Gv_CIIU_B1", SqlViewB1(), true);
                InsViews.Dispose();
                return bResult;
            }
            private bool CrearProcedimientos() {
                bool bResult = false;
                LibStoredProc InsSp = new LibStoredProc();
                // Each later call is written as create && bResult with the create first, so every
                // procedure is still attempted after an earlier one fails, while the combined
                // result stays true only if all seven succeed.
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUINS", SqlSpInsParameters(), SqlSpIns(), true);
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && bResult;
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUDEL", SqlSpDelParameters(), SqlSpDel(), true) && bResult;
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUGET", SqlSpGetParameters(), SqlSpGet(), true) && bResult;
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && bResult;
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && bResult;
                bResult = InsSp.CreateStoredProcedure(DbSchema + ".Gp_CIIUINST", SqlSpInstParameters(), SqlSpInst(), true) && bResult;
                InsSp.Dispose();
                return bResult;
            }
            /// <summary>
            /// Views and procedures are attempted only when the table was created. The result
            /// reflects only the table creation; whatever the view and procedure steps return does
            /// not change it.
            /// </summary>
            public bool InstalarTabla() {
                bool bResult = false;
                if (CrearTabla()) {
                    CrearVistas();
                    CrearProcedimientos();
                    bResult = true;
                }
                return bResult;
            }
            /// <summary>
            /// For a table that is already installed: the views and procedures are rebuilt only if
            /// Comun.CIIU, or whichever schema DbSchema holds, exists. The result is false only
            /// when the table is missing.
            /// </summary>
            public bool InstalarVistasYSps() {
                bool bResult = false;
                if (insDbo.Exists(DbSchema + ".CIIU")) {
                    CrearVistas();
                    CrearProcedimientos();
                    bResult = true;
                }
                return bResult;
            }
            /// <summary>
            /// Drops the seven procedures first and then the views, with B1 going before the enum
            /// view it joins. Each drop runs even if an earlier one failed, and the result is true
            /// only if every drop succeeded.
            /// </summary>
            public bool BorrarVistasYSps() {
                bool bResult = false;
                LibStoredProc insStoredProc = new LibStoredProc();
                LibViews insLibViews = new LibViews();
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUINST");
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUINS") && bResult;
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUUPD") && bResult;
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUDEL") && bResult;
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUGET") && bResult;
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUGetFk") && bResult;
                bResult = insStoredProc.Drop(DbSchema + ".Gp_CIIUSCH") && bResult;
                bResult = insLibViews.Drop(DbSchema + ".Gv_CIIU_B1") && bResult;
                bResult = insLibViews.Drop(DbSchema + ".Gv_EnumTablaCiiu") && bResult;
                insStoredProc.Dispose();
                insLibViews.Dispose();
                return bResult;
            }
            #endregion
    }
}
