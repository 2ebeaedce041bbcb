/*
 * Builds and installs the database objects for the Pais table: the table itself, a lookup view and
 * seven stored procedures (insert, update, delete, get, search, foreign-key list and upsert), each
 * written as a T-SQL script. The SqlXxx methods only assemble script text, with column types
 * supplied by InsSql and the schema taken from DbSchema, which the constructor sets to "Comun".
 * CrearTabla, CrearVistas and CrearProcedimientos send those scripts to the database helpers.
 * InstalarTabla runs them in that order, and InstalarVistasYSps reruns the last two when the table
 * already exists. Update and delete use optimistic concurrency: the caller passes back the row's
 * fldTimeStamp as a bigint, read earlier through Gp_PaisGET or the view.
 */
using System;
using System.Data.Common;
using LibCyretra.Aos.BaseDeDatos;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using System.Text;
using LibCyretra.Aos.Cross;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The attribute passes this class's own type, and the class implements ILibMefDalComponent so
    /// that it can be found as an installable data component.
    /// </summary>
    [LibMefDalComponentMetadataAttribute(typeof(clsPaisED))]
    public class clsPaisED:LibED,ILibMefDalComponent {
        public clsPaisED()
            : base() {
                // Every script and object name below is built from DbSchema, so it must be set
                // here before any SqlXxx method runs.
                DbSchema = "Comun";
            }

        /// <summary>
        /// The ILibMefDalComponent members are explicit implementations, so they can be reached
        /// only through an interface reference.
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get { return DbSchema; }
        }

        string ILibMefDalComponent.Name {
            // This uses the runtime type, so a derived class would report its own name rather than
            // clsPaisED.
            get { return this.GetType().Name; }
        }

        string ILibMefDalComponent.Table {
            // This must match the literal "Pais" used in every script below.
            get { return "Pais"; }
        }

        /// <summary>
        /// Installing through the interface does the same as calling InstalarTabla directly.
        /// </summary>
        Boolean ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }

        /// <summary>
        /// Codigo is the clustered primary key and Nombre has its own unique constraint, so two
        /// countries may not share a name even with different codes. fldOrigen defaults to '0' when
        /// omitted.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine(InsSql.CreateTable("Pais",DbSchema) + " ( ");
            SQLScript.AppendLine("Codigo" + this.InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnPaiCodigo NOT NULL, ");
            SQLScript.AppendLine("Nombre" + this.InsSql.VarCharTypeForDb(80) + " CONSTRAINT nnPaiNombre NOT NULL, ");
            SQLScript.AppendLine("fldOrigen" +this.InsSql.CharTypeForDb(1)+ " CONSTRAINT d_PaifldOrigen DEFAULT ('0'), ");
            SQLScript.AppendLine("NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ", ");
            SQLScript.AppendLine("FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ", ");
            // The insert scripts never write fldTimeStamp; UPD and DEL read it back as the row
            // version for their concurrency check.
            SQLScript.AppendLine("fldTimeStamp" + this.InsSql.TimeStampTypeForDb() + ",");
            SQLScript.AppendLine("CONSTRAINT p_Pais PRIMARY KEY CLUSTERED");
            SQLScript.AppendLine("(Codigo ASC)");
            SQLScript.AppendLine(",CONSTRAINT u_PaiNombre UNIQUE NONCLUSTERED (Nombre)");
            SQLScript.AppendLine(")");
            return SQLScript.ToString();
        }

        /// <summary>
        /// The inner join drops any row whose fldOrigen has no matching DbValue in
        /// Lib.Gv_EnumInsertSource, so such rows are missing from the view and from the search
        /// procedure that reads it. fldTimeStampBigint exposes the version in the numeric form that
        /// UPD and DEL expect.
        /// </summary>
        private string SqlViewB1() {
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("SELECT Codigo, Nombre, fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador");
            SQLScript.AppendLine(", FechaUltimaModificacion");
            SQLScript.AppendLine(", fldTimeStamp, CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint");
            SQLScript.AppendLine("FROM "+DbSchema+".Pais");
            SQLScript.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            // The COLLATE clause makes the comparison case- and accent-sensitive under the Modern
            // Spanish collation.
            SQLScript.AppendLine("ON " + DbSchema + ".Pais.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            SQLScript.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return SQLScript.ToString();
        }
        
        private string SqlSpInsParameters(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("@Codigo" +this.InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(80)+ " = '',");
            SQLScript.AppendLine("@fldOrigen" +this.InsSql.CharTypeForDb(1)+ " = '0',");
            SQLScript.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20)+ " = '',");
            SQLScript.AppendLine("@FechaUltimaModificacion" +this.InsSql.DateTypeForDb()+ " = '01/01/1900'");
        return SQLScript.ToString();
        }

        /// <summary>
        /// Returns the inserted row count, 1 on success. A duplicate Codigo or Nombre breaks the
        /// primary key or unique constraint and raises a server error instead.
        /// </summary>
        private string SqlSpIns(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0) + "");
            SQLScript.AppendLine("        BEGIN TRAN");
            SQLScript.AppendLine("            INSERT INTO " + DbSchema + ".Pais(");
            SQLScript.AppendLine("            Codigo,");
            SQLScript.AppendLine("            Nombre,");
            SQLScript.AppendLine("            fldOrigen,");
            SQLScript.AppendLine("            NombreOperador,");
            SQLScript.AppendLine("            FechaUltimaModificacion)");
            SQLScript.AppendLine("            VALUES(");
            SQLScript.AppendLine("            @Codigo,");
            SQLScript.AppendLine("            @Nombre,");
            SQLScript.AppendLine("            @fldOrigen,");
            SQLScript.AppendLine("            @NombreOperador,");
            SQLScript.AppendLine("            @FechaUltimaModificacion)");
            SQLScript.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            SQLScript.AppendLine("        COMMIT TRAN");
            SQLScript.AppendLine("        RETURN @ReturnValue ");
            SQLScript.AppendLine("END");
            return SQLScript.ToString();
        }

        /// <summary>
        /// Unlike the insert parameters, none of these have defaults, so callers must pass every
        /// value, including the bigint form of the row version they last read.
        /// </summary>
        private string SqlSpUpdParameters(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("@Codigo" +this.InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@Nombre" +this.InsSql.VarCharTypeForDb(80)+ ",");
            SQLScript.AppendLine("@fldOrigen" +this.InsSql.CharTypeForDb(1)+ ",");
            SQLScript.AppendLine("@NombreOperador" +this.InsSql.VarCharTypeForDb(20)+ ",");
            SQLScript.AppendLine("@FechaUltimaModificacion" +this.InsSql.DateTypeForDb()+ ",");
            SQLScript.AppendLine("@TimeStampAsInt" +this.InsSql.BigintTypeForDb());
        return SQLScript.ToString();
        }

        private string SqlSpUpd(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            SQLScript.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            SQLScript.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0) + " ");
            SQLScript.AppendLine("   SET @ReturnValue = -1");
            SQLScript.AppendLine("   SET @ValidationMsg = ''");
            SQLScript.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Pais WHERE Codigo = @Codigo)");
            SQLScript.AppendLine("   BEGIN");
            SQLScript.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Pais WHERE Codigo = @Codigo");
            // The rowversion is cast to bigint so it can be compared with the numeric value the
            // client holds, such as fldTimeStampBigint from the GET procedure or the view.
            SQLScript.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            SQLScript.AppendLine("      BEGIN");
            // This line is written into the procedure as a T-SQL comment, so it shows a hook for
            // logical foreign-key checks that is never executed.
            SQLScript.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_PaisCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            SQLScript.AppendLine("         BEGIN TRAN");
            SQLScript.AppendLine("         UPDATE " + DbSchema + ".Pais");
            SQLScript.AppendLine("            SET Nombre = @Nombre,");
            SQLScript.AppendLine("               fldOrigen = @fldOrigen,");
            SQLScript.AppendLine("               NombreOperador = @NombreOperador,");
            SQLScript.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // Repeating the version test in the WHERE clause means a change made between the check
            // above and this UPDATE leaves zero rows affected, which is reported below as a
            // concurrent modification.
            SQLScript.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            SQLScript.AppendLine("               AND Codigo = @Codigo");
            // On success this is 1, because Codigo is the primary key and matches at most one row.
            SQLScript.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            SQLScript.AppendLine("         IF @@ERROR = 0");
            SQLScript.AppendLine("         BEGIN");
            SQLScript.AppendLine("            COMMIT TRAN");
            // The transaction is committed first and the error raised afterwards, so a zero-row
            // update ends with no change and an error to the caller.
            SQLScript.AppendLine("            IF @ReturnValue = 0");
            SQLScript.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            SQLScript.AppendLine("         END");
            SQLScript.AppendLine("         ELSE");
            SQLScript.AppendLine("         BEGIN");
            SQLScript.AppendLine("            SET @ReturnValue = -1");
            SQLScript.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            SQLScript.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            SQLScript.AppendLine("            ROLLBACK");
            SQLScript.AppendLine("         END");
            SQLScript.AppendLine("      END");
            SQLScript.AppendLine("      ELSE");
            SQLScript.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            SQLScript.AppendLine("   END");
            SQLScript.AppendLine("   ELSE");
            SQLScript.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            SQLScript.AppendLine("   RETURN @ReturnValue");
            SQLScript.AppendLine("END");
        return SQLScript.ToString();
        }
        			
        /// <summary>
        /// Delete needs only the key and the version the caller last read.
        /// </summary>
        private string SqlSpDelParameters(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("@Codigo" +this.InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
        return SQLScript.ToString();
        }

        /// <summary>
        /// Follows the same existence, version and error steps as the update procedure, but removes
        /// the row. A successful call returns 1; a stale version or a missing code returns -1 with
        /// an error.
        /// </summary>
        private string SqlSpDel(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            SQLScript.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            SQLScript.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0) + " ");
            SQLScript.AppendLine("   SET @ReturnValue = -1");
            SQLScript.AppendLine("   SET @ValidationMsg = ''");
            SQLScript.AppendLine("   IF EXISTS(SELECT Codigo FROM "+DbSchema+".Pais WHERE Codigo = @Codigo)");
            SQLScript.AppendLine("   BEGIN");
            SQLScript.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM "+DbSchema+".Pais WHERE Codigo = @Codigo");
            SQLScript.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            SQLScript.AppendLine("      BEGIN");
            // Written into the procedure as a T-SQL comment only, showing where a logical
            // foreign-key check before deletion would go.
            SQLScript.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = "+DbSchema+".Gp_PaisCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            SQLScript.AppendLine("         BEGIN TRAN");
            SQLScript.AppendLine("         DELETE FROM "+DbSchema+".Pais");
            SQLScript.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            SQLScript.AppendLine("               AND Codigo = @Codigo");
            SQLScript.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            SQLScript.AppendLine("         IF @@ERROR = 0");
            SQLScript.AppendLine("         BEGIN");
            SQLScript.AppendLine("            COMMIT TRAN");
            SQLScript.AppendLine("            IF @ReturnValue = 0");
            SQLScript.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            SQLScript.AppendLine("         END");
            SQLScript.AppendLine("         ELSE");
            SQLScript.AppendLine("         BEGIN");
            SQLScript.AppendLine("            SET @ReturnValue = -1");
            SQLScript.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            SQLScript.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            SQLScript.AppendLine("            ROLLBACK");
            SQLScript.AppendLine("         END");
            SQLScript.AppendLine("      END");
            SQLScript.AppendLine("      ELSE");
            SQLScript.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            SQLScript.AppendLine("   END");
            SQLScript.AppendLine("   ELSE");
            SQLScript.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            SQLScript.AppendLine("   RETURN @ReturnValue");
            SQLScript.AppendLine("END");
        return SQLScript.ToString();
        }


        private string SqlSpGetParameters() {
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(4));
            return SQLScript.ToString();
        }

        /// <summary>
        /// Returns both the raw rowversion and its bigint cast; callers hold on to the bigint for a
        /// later UPD or DEL.
        /// </summary>
        private string SqlSpGet() {
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SELECT ");
            SQLScript.AppendLine("         Codigo,");
            SQLScript.AppendLine("         Nombre,");
            SQLScript.AppendLine("         fldOrigen,");
            SQLScript.AppendLine("         NombreOperador,");
            SQLScript.AppendLine("         FechaUltimaModificacion,");
            SQLScript.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            SQLScript.AppendLine("         fldTimeStamp");
            SQLScript.AppendLine("      FROM " + DbSchema + ".Pais");
            SQLScript.AppendLine("      WHERE Codigo = @Codigo");
            // With Codigo as the primary key the return value is 1 when the country exists and 0
            // when it does not.
            SQLScript.AppendLine("   RETURN @@ROWCOUNT");
            SQLScript.AppendLine("END");
            return SQLScript.ToString();
        }

        private string SqlSpSearchParameters(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("@SQLWhere" + this.InsSql.VarCharTypeForDb(2000) + " = null,");
            SQLScript.AppendLine("@SQLOrderBy" + this.InsSql.VarCharTypeForDb(500) + " = null,");
            SQLScript.AppendLine("@DateFormat" + this.InsSql.VarCharTypeForDb(3) + " = null,");
            SQLScript.AppendLine("@UseTopClausule" + this.InsSql.VarCharTypeForDb(1) + " = 'N'");
        return SQLScript.ToString();
        }

        private string SqlSpSearch(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   DECLARE @strSQL AS " + this.InsSql.VarCharTypeForDb(7000) + "");
            SQLScript.AppendLine("   DECLARE @TopClausule AS " + this.InsSql.VarCharTypeForDb(10) + "");
            SQLScript.AppendLine("   IF(@UseTopClausule = 'S') ");
            SQLScript.AppendLine("    SET @TopClausule = 'TOP 500'");
            SQLScript.AppendLine("   ELSE ");
            SQLScript.AppendLine("    SET @TopClausule = ''");
            SQLScript.AppendLine("   SET @strSQL = ");
            SQLScript.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            // The T-SQL string literal opened here runs over several C# lines and closes with the
            // quote at the start of the FROM ... line after it, so the column list is part of one
            // string.
            SQLScript.AppendLine("    ' SELECT ' + @TopClausule + '");
            SQLScript.AppendLine("      Codigo,");
            SQLScript.AppendLine("      Nombre,");
            // Doubled quotes inside the T-SQL literal produce the constant text 'COLPIVOTE' as
            // ColControl in each result row.
            SQLScript.AppendLine("      ''COLPIVOTE'' AS ColControl");
            SQLScript.AppendLine("      FROM " + DbSchema + ".Gv_Pais_B1");
            // WHERE and ORDER BY are appended only when their parameter is neither null nor empty,
            // so the defaults return the whole view unfiltered and in no set order.
            SQLScript.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            SQLScript.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            SQLScript.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            SQLScript.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            SQLScript.AppendLine("   EXEC(@strSQL)");
            SQLScript.AppendLine("END");
        return SQLScript.ToString();
        }

        /// <summary>
        /// The FK procedure takes no parameters, so an empty parameter list is passed when it is
        /// created.
        /// </summary>
        private string SqlSpGetFKParameters(){
            return "";
        }

        /// <summary>
        /// Lists the code and name of every country with no filter, and returns the number of rows
        /// read.
        /// </summary>
        private string SqlSpGetFK(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SELECT ");
            SQLScript.AppendLine("      "+DbSchema+".Pais.Codigo,");
            SQLScript.AppendLine("      "+DbSchema+".Pais.Nombre");
            SQLScript.AppendLine("      FROM "+DbSchema+".Pais");
            SQLScript.AppendLine("   RETURN @@ROWCOUNT");
            SQLScript.AppendLine("END");
            return SQLScript.ToString();
        }
		
        private string SqlSpInstParameters(){
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("@Codigo" +this.InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(80)+ " = '',");
            SQLScript.AppendLine("@fldOrigen" +this.InsSql.CharTypeForDb(1)+ " = '0',");
            SQLScript.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20)+ " = '',");
            SQLScript.AppendLine("@FechaUltimaModificacion" +this.InsSql.DateTypeForDb()+ " = '01/01/1900'");
        return SQLScript.ToString();
        }
		
        /// <summary>
        /// Works as an upsert: it updates the row with the given Codigo and inserts one only when
        /// that update touched no rows. Calling it twice with the same code leaves one row holding
        /// the second call's values. Unlike UPD, it makes no version check.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder SQLScript = new StringBuilder();
            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("	BEGIN TRAN");
            SQLScript.AppendLine("	UPDATE "+DbSchema+".Pais");
            SQLScript.AppendLine("	SET Codigo = @Codigo,");
            SQLScript.AppendLine("	    Nombre = @Nombre,");
            SQLScript.AppendLine("	    fldOrigen = @fldOrigen,");
            SQLScript.AppendLine("	    NombreOperador = @NombreOperador,");
            SQLScript.AppendLine("	    FechaUltimaModificacion = @FechaUltimaModificacion");
            SQLScript.AppendLine(" 	WHERE Codigo = @Codigo");
            // @@ROWCOUNT is read right after the UPDATE, so it counts the rows that statement
            // matched.
            SQLScript.AppendLine("	IF @@ROWCOUNT = 0");
            SQLScript.AppendLine("    INSERT INTO "+DbSchema+".Pais(");
            SQLScript.AppendLine("         Codigo,");
            SQLScript.AppendLine("         Nombre,");
            SQLScript.AppendLine("         fldOrigen,");
            SQLScript.AppendLine("         NombreOperador,");
            SQLScript.AppendLine("         FechaUltimaModificacion)");
            SQLScript.AppendLine("      VALUES(");
            SQLScript.AppendLine("         @Codigo,");
            SQLScript.AppendLine("         @Nombre,");
            SQLScript.AppendLine("         @fldOrigen,");
            SQLScript.AppendLine("         @NombreOperador,");
            SQLScript.AppendLine("         @FechaUltimaModificacion)");
            SQLScript.AppendLine(" 	IF @@ERROR = 0");
            SQLScript.AppendLine(" 		COMMIT TRAN");
            SQLScript.AppendLine(" 	ELSE");
            SQLScript.AppendLine(" 		ROLLBACK");
            SQLScript.AppendLine("END ");
            return SQLScript.ToString();
        }
		
        /// <summary>
        /// The third argument is false here, while views and procedures below are created with
        /// true.
        /// </summary>
        private Boolean CrearTabla() {
            Boolean result = insDbo.Create(DbSchema + ".Pais", SqlCreateTable(), false);
            return result;
        }

        /// <summary>
        /// The view is created alone, and its helper object is disposed as soon as the call
        /// returns.
        /// </summary>
        private Boolean CrearVistas() {
            Boolean result = false;
            LibViews localview = new LibViews();
            result = localview.Create(DbSchema + ".Gv_Pais_B1", SqlViewB1(), true);
            localview.Dispose();
            return result;
        }

        /// <summary>
        /// Each call comes before "&amp;&amp; result", so every procedure is still created after an
        /// earlier one fails, and result ends true only if all seven succeed. Putting result first
        /// would stop the remaining calls after the first failure.
        /// </summary>
        private Boolean CrearProcedimientos() {
            Boolean result = false;
            LibStoredProc localStoredProc = new LibStoredProc();
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisINS", SqlSpInsParameters(), SqlSpIns(), true);
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && result;
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisDEL", SqlSpDelParameters(), SqlSpDel(), true) && result;
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisGET", SqlSpGetParameters(), SqlSpGet(), true) && result;
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && result;
            // SqlSpGetFKParameters returns an empty string, so Gp_PaisGetFk is created without
            // parameters.
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && result;
            result = localStoredProc.CreateStoredProcedure(DbSchema + ".Gp_PaisINST", SqlSpInstParameters(), SqlSpInst(), true) && result;
            localStoredProc.Dispose();
            return result;
        }

        /// <summary>
        /// The view must exist before Gp_PaisSCH is used, since that procedure queries Gv_Pais_B1.
        /// The returned value reflects only table creation; the results of creating the view and
        /// procedures are not checked.
        /// </summary>
        public Boolean InstalarTabla() {
            Boolean result = false;
            if (CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Recreates the view and procedures on an existing table without touching its data. It
        /// returns false, creating nothing, when the Pais table is missing.
        /// </summary>
        public Boolean InstalarVistasYSps() {
            Boolean result = false;
            if (insDbo.Exists(DbSchema + ".Pais")) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops all seven procedures and the view, with each Drop called even after an earlier one
        /// fails, because of the same "call &amp;&amp; result" order as in CrearProcedimientos. The
        /// table and its rows are left in place.
        /// </summary>
        public Boolean BorrarVistasYSps() {
            Boolean result = false;
            LibStoredProc localStoredProc = new LibStoredProc();
            LibViews localview = new LibViews();
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisINST");
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisINS") && result;
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisUPD") && result;
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisDEL") && result;
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisGET") && result;
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisGetFk") && result;
            result = localStoredProc.Drop(DbSchema + ".Gp_PaisSCH") && result;
            result = localview.Drop(DbSchema + ".Gv_Pais_B1") && result;
            localStoredProc.Dispose();
            localview.Dispose();
            return result;
        }

    }
}
