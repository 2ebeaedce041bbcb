/*
 * Installs the database objects behind the Ubigeo table in the Comun schema. Each private Sql*
 * method returns one piece of T-SQL text, built with InsSql helpers for the column types. The
 * Crear* methods pass that text to insDbo, LibViews and LibStoredProc to create the table, two
 * views and seven stored procedures. InstalarTabla runs table, views and procedures in that order,
 * InstalarVistasYSps rebuilds only the views and procedures over an existing table, and
 * BorrarVistasYSps drops them. The update and delete procedures share one concurrency rule: the
 * caller sends back the bigint form of fldTimeStamp it read earlier, and the row changes only
 * while that value still matches.
 */
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Text;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    [LibMefDalComponentMetadata(typeof(clsUbigeoED))]
    public class clsUbigeoED : LibED, ILibMefDalComponent {
        /// <summary>
        /// Every object name built below is prefixed with DbSchema, so setting it here decides
        /// where the table, views and procedures are created and where the procedures look for
        /// them.
        /// </summary>
        public clsUbigeoED() {
            this.DbSchema = "Comun";
        }

        /// <summary>
        /// The interface members are implemented explicitly, so they are reachable only through an
        /// ILibMefDalComponent reference; this one just exposes the schema set in the constructor.
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get {return base.DbSchema;        }
        }

        /// <summary>
        /// GetType() returns the runtime type, so for an instance of this class the name is
        /// "clsUbigeoED", and for a derived class it would be the derived class's name.
        /// </summary>
        string ILibMefDalComponent.Name {
            get {return this.GetType().Name;        }
        }

        string ILibMefDalComponent.Table {
            get {return "Ubigeo";        }
        }

        /// <summary>
        /// Delegates to InstalarTabla, so installing through the interface creates the table, views
        /// and procedures with the same success rule.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }

        /// <summary>
        /// Codigo is the clustered primary key and Nombre carries a unique constraint, so two rows
        /// may share neither. Status and fldOrigen default to '0' when an insert omits them.
        /// fldTimeStamp is never written by the procedures; they only read and compare it.
        /// </summary>
        private string SqlCreateTable() {
           StringBuilder SqlScr = new StringBuilder();
           SqlScr.AppendLine(this.InsSql.CreateTable("Ubigeo", this.DbSchema)+" ( ");
            SqlScr.AppendLine("Codigo" + this.InsSql.VarCharTypeForDb(10) + " CONSTRAINT nnUbiCodigo NOT NULL, ");
            SqlScr.AppendLine("Nombre" + this.InsSql.VarCharTypeForDb(40) + " CONSTRAINT nnUbiNombre NOT NULL, ");
            SqlScr.AppendLine("Status" + this.InsSql.CharTypeForDb(1) + " CONSTRAINT d_UbiSt DEFAULT ('0'), ");
            SqlScr.AppendLine("fldOrigen" + this.InsSql.CharTypeForDb(1) + " CONSTRAINT d_UbiflOr DEFAULT ('0'), ");
            SqlScr.AppendLine("NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ", ");
            SqlScr.AppendLine("FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ", ");
            SqlScr.AppendLine("fldTimeStamp" + this.InsSql.TimeStampTypeForDb() + ",");
            // The primary key is on Codigo alone, which is why every procedure below locates a row
            // by @Codigo.
            SqlScr.AppendLine("CONSTRAINT p_Ubigeo PRIMARY KEY CLUSTERED");
            SqlScr.AppendLine("(Codigo ASC)");
            SqlScr.AppendLine(",CONSTRAINT u_UbiNombre UNIQUE NONCLUSTERED (Nombre)");
            SqlScr.AppendLine(")");
            return SqlScr.ToString();
        }


        /// <summary>
        /// Both joins are INNER, so a row whose Status or fldOrigen has no matching DbValue in the
        /// lookup view is left out of this view, and therefore out of the search procedure, which
        /// reads from it.
        /// </summary>
        private string SqlViewB1() {
           StringBuilder SqlScr = new StringBuilder();
            // StatusStr and fldOrigenStr replace the one-character codes with the StrValue text of
            // the matching lookup row.
            SqlScr.AppendLine("SELECT Codigo, Nombre, Status, " + this.DbSchema + ".Gv_EnumStatus.StrValue AS StatusStr, fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr");
            SqlScr.AppendLine(", NombreOperador, FechaUltimaModificacion");
            // The bigint cast gives callers a number they can pass back as @TimeStampAsInt to the
            // update and delete procedures.
            SqlScr.AppendLine(", Ubigeo.fldTimeStamp, CAST(Ubigeo.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            SqlScr.AppendLine("FROM " + this.DbSchema + ".Ubigeo");
            SqlScr.AppendLine("INNER JOIN " + this.DbSchema + ".Gv_EnumStatus");
            // The collation is stated explicitly so the join compares the char codes with the same
            // case- and accent-sensitive rules whatever collation the lookup view's DbValue column
            // carries.
            SqlScr.AppendLine("ON " + this.DbSchema + ".Ubigeo.Status COLLATE MODERN_SPANISH_CS_AS");
            SqlScr.AppendLine(" = " + this.DbSchema + ".Gv_EnumStatus.DbValue");
            SqlScr.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            SqlScr.AppendLine("ON " + this.DbSchema + ".Ubigeo.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            SqlScr.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return SqlScr.ToString();
        }


        private string SqlSpInsParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(10) + ",");
            SqlScr.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(40) + " = '',");
            SqlScr.AppendLine("@Status" + this.InsSql.CharTypeForDb(1) + " = '0',");
            SqlScr.AppendLine("@fldOrigen" + this.InsSql.CharTypeForDb(1) + " = '0',");
            SqlScr.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + " = '',");
            // Day and month are both 01, so this literal reads as the same date under either mdy
            // or dmy format.
            SqlScr.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + " = '01/01/1900'");
            return SqlScr.ToString();
        }

        /// <summary>
        /// The INSERT lists no fldTimeStamp column, so the database supplies it. RETURN passes back
        /// the row count, 1 for a successful single-row insert.
        /// </summary>
        private string SqlSpIns() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine("   SET NOCOUNT ON;");
            SqlScr.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            SqlScr.AppendLine("        BEGIN TRAN");
            SqlScr.AppendLine("            INSERT INTO " + this.DbSchema + ".Ubigeo(");
            SqlScr.AppendLine("            Codigo,");
            SqlScr.AppendLine("            Nombre,");
            SqlScr.AppendLine("            Status,");
            SqlScr.AppendLine("            fldOrigen,");
            SqlScr.AppendLine("            NombreOperador,");
            SqlScr.AppendLine("            FechaUltimaModificacion)");
            SqlScr.AppendLine("            VALUES(");
            SqlScr.AppendLine("            @Codigo,");
            SqlScr.AppendLine("            @Nombre,");
            SqlScr.AppendLine("            @Status,");
            SqlScr.AppendLine("            @fldOrigen,");
            SqlScr.AppendLine("            @NombreOperador,");
            SqlScr.AppendLine("            @FechaUltimaModificacion)");
            SqlScr.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            SqlScr.AppendLine("        COMMIT TRAN");
            SqlScr.AppendLine("        RETURN @ReturnValue ");
            SqlScr.AppendLine("END");
            return SqlScr.ToString();
        }

        private string SqlSpUpdParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(10) + ","); 
            SqlScr.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(40) + ",");
            SqlScr.AppendLine("@Status" + this.InsSql.CharTypeForDb(1) + ",");
            SqlScr.AppendLine("@fldOrigen" + this.InsSql.CharTypeForDb(1) + ",");
            SqlScr.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ",");
            SqlScr.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ",");
            SqlScr.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
            return SqlScr.ToString();
        }
        private string SqlSpUpd() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine("   SET NOCOUNT ON;");
            SqlScr.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            SqlScr.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            SqlScr.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            SqlScr.AppendLine("   SET @ReturnValue = -1");
            SqlScr.AppendLine("   SET @ValidationMsg = ''");
            // The existence check comes first so that a missing key raises 'El registro no
            // existe.' rather than the concurrency message.
            SqlScr.AppendLine("   IF EXISTS(SELECT Codigo FROM " + this.DbSchema + ".Ubigeo WHERE Codigo = @Codigo)");
            SqlScr.AppendLine("   BEGIN");
            SqlScr.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + this.DbSchema + ".Ubigeo WHERE Codigo = @Codigo");
            // This is the optimistic check. If another writer has changed the row since the caller
            // read it, the stored timestamp no longer equals the number passed in, and the ELSE
            // branch further down raises the 'modificado o eliminado' message without updating.
            SqlScr.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            SqlScr.AppendLine("      BEGIN");
            // This appended line begins with a double dash, so the created procedure contains it
            // only as a comment and runs no Gp_UbigeoCanBeUpdated call.
            SqlScr.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + this.DbSchema + ".Gp_UbigeoCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            SqlScr.AppendLine("         BEGIN TRAN");
            SqlScr.AppendLine("         UPDATE " + this.DbSchema + ".Ubigeo");
            SqlScr.AppendLine("            SET Nombre = @Nombre,");
            SqlScr.AppendLine("               Status = @Status,");
            SqlScr.AppendLine("               fldOrigen = @fldOrigen,");
            SqlScr.AppendLine("               NombreOperador = @NombreOperador,");
            SqlScr.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // Filtering again on the timestamp read just above keeps the update from touching a
            // row that changed between that read and this statement; in that case the row count is
            // 0.
            SqlScr.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            SqlScr.AppendLine("               AND Codigo = @Codigo");
            SqlScr.AppendLine("         SET @ReturnValue = @@ROWCOUNT");            
            SqlScr.AppendLine("         IF @@ERROR = 0");
            SqlScr.AppendLine("         BEGIN");
            SqlScr.AppendLine("            COMMIT TRAN");
            // A row count of 0 here means the row changed or vanished after the timestamp check.
            // The empty transaction is committed, the same concurrency message is raised and 0 is
            // returned.
            SqlScr.AppendLine("            IF @ReturnValue = 0");
            // Severity 14 is above 10, so the message reaches the client as an error rather than
            // as an informational message.
            SqlScr.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            SqlScr.AppendLine("         END");
            SqlScr.AppendLine("         ELSE");
            SqlScr.AppendLine("         BEGIN");
            SqlScr.AppendLine("            SET @ReturnValue = -1");
            SqlScr.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            SqlScr.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            SqlScr.AppendLine("            ROLLBACK");
            SqlScr.AppendLine("         END");
            SqlScr.AppendLine("      END");
            SqlScr.AppendLine("      ELSE");
            SqlScr.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            SqlScr.AppendLine("   END");
            SqlScr.AppendLine("   ELSE");
            SqlScr.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            SqlScr.AppendLine("   RETURN @ReturnValue");
            SqlScr.AppendLine("END");
            return SqlScr.ToString();
        }

        /// <summary>
        /// Delete needs only the key and the bigint timestamp the caller last read for that row.
        /// </summary>
        private string SqlSpDelParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(10) + ","); 
            SqlScr.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
            return SqlScr.ToString();
        }
        /// <summary>
        /// Follows the same sequence as the update procedure: existence check, timestamp
        /// comparison, delete filtered on both key and timestamp, then the row-count check. It
        /// returns -1 for a missing key or a stale timestamp, and otherwise the number of deleted
        /// rows.
        /// </summary>
        private string SqlSpDel() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine("   SET NOCOUNT ON;");
            SqlScr.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            SqlScr.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            SqlScr.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            SqlScr.AppendLine("   SET @ReturnValue = -1");
            SqlScr.AppendLine("   SET @ValidationMsg = ''");
            SqlScr.AppendLine("   IF EXISTS(SELECT Codigo FROM " + this.DbSchema + ".Ubigeo WHERE Codigo = @Codigo)");
            SqlScr.AppendLine("   BEGIN");
            SqlScr.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + this.DbSchema + ".Ubigeo WHERE Codigo = @Codigo");
            SqlScr.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            SqlScr.AppendLine("      BEGIN");
            // As in the update procedure, this line is SQL comment text, so no
            // Gp_UbigeoCanBeDeleted call is made.
            SqlScr.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + this.DbSchema + ".Gp_UbigeoCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            SqlScr.AppendLine("         BEGIN TRAN");
            SqlScr.AppendLine("         DELETE FROM " + this.DbSchema + ".Ubigeo");
            SqlScr.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            SqlScr.AppendLine("               AND Codigo = @Codigo");
            SqlScr.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            SqlScr.AppendLine("         IF @@ERROR = 0");
            SqlScr.AppendLine("         BEGIN");
            SqlScr.AppendLine("            COMMIT TRAN");
            SqlScr.AppendLine("            IF @ReturnValue = 0");
            SqlScr.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            SqlScr.AppendLine("         END");
            SqlScr.AppendLine("         ELSE");
            SqlScr.AppendLine("         BEGIN");
            SqlScr.AppendLine("            SET @ReturnValue = -1");
            SqlScr.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            SqlScr.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            SqlScr.AppendLine("            ROLLBACK");
            SqlScr.AppendLine("         END");
            SqlScr.AppendLine("      END");
            SqlScr.AppendLine("      ELSE");
            SqlScr.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            SqlScr.AppendLine("   END");
            SqlScr.AppendLine("   ELSE");
            SqlScr.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            SqlScr.AppendLine("   RETURN @ReturnValue");
            SqlScr.AppendLine("END");
            return SqlScr.ToString();
        }


        private string SqlSpGetParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(10));
            return SqlScr.ToString();
        }

        private string SqlSpGet() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine("   SET NOCOUNT ON;");
            SqlScr.AppendLine("   SELECT ");
            SqlScr.AppendLine("         Codigo,");
            SqlScr.AppendLine("         Nombre,");
            SqlScr.AppendLine("         Status,");
            SqlScr.AppendLine("         fldOrigen,");
            SqlScr.AppendLine("         NombreOperador,");
            SqlScr.AppendLine("         FechaUltimaModificacion,");            
            SqlScr.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint," );
            SqlScr.AppendLine("         fldTimeStamp");
            SqlScr.AppendLine("      FROM " + this.DbSchema + ".Ubigeo");
            SqlScr.AppendLine("      WHERE Ubigeo.Codigo = @Codigo");
            SqlScr.AppendLine("   RETURN @@ROWCOUNT");
            SqlScr.AppendLine("END");
            return SqlScr.ToString();
        }

        private string SqlSpSearchParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@SQLWhere" + this.InsSql.VarCharTypeForDb(2000) + " = null,");
            SqlScr.AppendLine("@SQLOrderBy" + this.InsSql.VarCharTypeForDb(500) + " = null,");
            SqlScr.AppendLine("@DateFormat" + this.InsSql.VarCharTypeForDb(3) + " = null,");
            SqlScr.AppendLine("@UseTopClausule" + this.InsSql.VarCharTypeForDb(1) + " = \'N\'");
            return SqlScr.ToString();
        }

        private string SqlSpSearch() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine("   SET NOCOUNT ON;");
            SqlScr.AppendLine("   DECLARE @strSQL AS " + this.InsSql.VarCharTypeForDb(7000));
            SqlScr.AppendLine("   DECLARE @TopClausule AS " + this.InsSql.VarCharTypeForDb(10));
            // Only the exact value 'S' limits the result to 500 rows; 'N', null or any other value
            // returns every matching row.
            SqlScr.AppendLine("   IF(@UseTopClausule = 'S') ");
            SqlScr.AppendLine("    SET @TopClausule = 'TOP 500'");
            SqlScr.AppendLine("   ELSE ");
            SqlScr.AppendLine("    SET @TopClausule = ''");
            SqlScr.AppendLine("   SET @strSQL = ");
            SqlScr.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            // The string literal opened here runs over the next lines, newlines included, until
            // the quote that starts the appended line reading IF (NOT @SQLWhere. So the column
            // list and FROM clause are part of @strSQL, not code of the procedure.
            SqlScr.AppendLine("    ' SELECT ' + @TopClausule + '");
            SqlScr.AppendLine("      Codigo,");
            SqlScr.AppendLine("      Nombre,");
            // The doubled quotes are escapes inside the outer literal, so the executed query
            // selects the constant 'COLPIVOTE' as column ColControl on every row.
            SqlScr.AppendLine("      ''COLPIVOTE'' AS ColControl");
            // The query reads the B1 view rather than the table, so a WHERE or ORDER BY fragment
            // may use any view column, such as StatusStr, even though only Codigo and Nombre are
            // returned.
            SqlScr.AppendLine("      FROM " + this.DbSchema + ".Gv_Ubigeo_B1");
            SqlScr.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            // Example: @SQLWhere = Nombre LIKE 'A%' gives ... FROM Comun.Gv_Ubigeo_B1 WHERE Nombre
            // LIKE 'A%'. An empty or null fragment adds nothing.
            SqlScr.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            SqlScr.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            SqlScr.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            SqlScr.AppendLine("   EXEC(@strSQL)");
            SqlScr.AppendLine("END");
            return SqlScr.ToString();
        }


        private string SqlSpGetFKParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@XmlData" + this.InsSql.XmlTypeForDb());
            return SqlScr.ToString();
        }

        /// <summary>
        /// Returns Codigo and Nombre for every code listed in the XML parameter. The document is
        /// parsed into a handle, read with OPENXML and then released with sp_xml_removedocument.
        /// </summary>
        private string SqlSpGetFK() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine(" DECLARE @hdoc int ");
            SqlScr.AppendLine(" EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData ");
            SqlScr.AppendLine("   SET NOCOUNT ON;");
            SqlScr.AppendLine("   SELECT ");
            SqlScr.AppendLine("      " + this.DbSchema + ".Ubigeo.Codigo,");
            SqlScr.AppendLine("      " + this.DbSchema + ".Ubigeo.Nombre");
            SqlScr.AppendLine("      FROM " + this.DbSchema + ".Ubigeo");
            SqlScr.AppendLine("      WHERE ");
            SqlScr.AppendLine("         Codigo IN (");
            SqlScr.AppendLine("            SELECT  Codigo ");
            // Flag 2 selects element-centric mapping, so each code must be a Codigo child element,
            // as in <GpData><GpResult><Codigo>A1</Codigo></GpResult></GpData>. Codes that match no
            // row are simply absent from the result.
            SqlScr.AppendLine("            FROM OPENXML( @hdoc, 'GpData/GpResult',2) ");
            SqlScr.AppendLine("            WITH (Codigo varchar(10)) AS XmlFKTmp) ");
            SqlScr.AppendLine(" EXEC sp_xml_removedocument @hdoc");
            SqlScr.AppendLine("   RETURN @@ROWCOUNT");
            SqlScr.AppendLine("END");
            return SqlScr.ToString();
        }

        /// <summary>
        /// None of these has a default, so all six column values must be supplied; no timestamp is
        /// taken because the procedure does no concurrency check.
        /// </summary>
        private string SqlSpInstParameters() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("@Codigo" + this.InsSql.VarCharTypeForDb(10) + ",");
            SqlScr.AppendLine("@Nombre" + this.InsSql.VarCharTypeForDb(40) + ",");
            SqlScr.AppendLine("@Status" + this.InsSql.CharTypeForDb(1) + ",");
            SqlScr.AppendLine("@fldOrigen" + this.InsSql.CharTypeForDb(1) + ",");
            SqlScr.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ",");
            SqlScr.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb());
            return SqlScr.ToString();
        }

        private string SqlSpInst() {
           StringBuilder SqlScr = new StringBuilder();
            SqlScr.AppendLine("BEGIN");
            SqlScr.AppendLine("	BEGIN TRAN");
            SqlScr.AppendLine("         UPDATE " + this.DbSchema + ".Ubigeo");
            SqlScr.AppendLine("            SET Nombre = @Nombre,");
            SqlScr.AppendLine("               Status = @Status,");
            SqlScr.AppendLine("               fldOrigen = @fldOrigen,");
            SqlScr.AppendLine("               NombreOperador = @NombreOperador,");
            SqlScr.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            SqlScr.AppendLine("               WHERE Codigo = @Codigo");
            // @@ROWCOUNT is read immediately after the UPDATE, before any other statement can
            // reset it; 0 means the key did not exist yet.
            SqlScr.AppendLine("	IF @@ROWCOUNT = 0");
            SqlScr.AppendLine("        INSERT INTO " + this.DbSchema + ".Ubigeo(");
            SqlScr.AppendLine("            Codigo,");
            SqlScr.AppendLine("            Nombre,");
            SqlScr.AppendLine("            Status,");
            SqlScr.AppendLine("            fldOrigen,");
            SqlScr.AppendLine("            NombreOperador,");
            SqlScr.AppendLine("            FechaUltimaModificacion)");
            SqlScr.AppendLine("        VALUES(");
            SqlScr.AppendLine("            @Codigo,");
            SqlScr.AppendLine("            @Nombre,");
            SqlScr.AppendLine("            @Status,");
            SqlScr.AppendLine("            @fldOrigen,");
            SqlScr.AppendLine("            @NombreOperador,");
            SqlScr.AppendLine("            @FechaUltimaModificacion)");
            SqlScr.AppendLine(" 	IF @@ERROR = 0");
            SqlScr.AppendLine(" 		COMMIT TRAN");
            SqlScr.AppendLine(" 	ELSE");
            SqlScr.AppendLine(" 		ROLLBACK");
            SqlScr.AppendLine("END ");
            return SqlScr.ToString();
        }

        /// <summary>
        /// Returns whatever insDbo.Create reports for Comun.Ubigeo; InstalarTabla goes on to the
        /// views and procedures only when this is true.
        /// </summary>
        private bool CrearTabla() {
           bool blnResult = false;
            string SqlScript = this.SqlCreateTable(); 
            blnResult = insDbo.Create(  this.DbSchema+".Ubigeo",SqlScript,false);
            return blnResult;
        }

        /// <summary>
        /// Gv_EnumStatus is created before Gv_Ubigeo_B1 because the B1 view joins it, so the B1
        /// definition needs it to exist when the view is created.
        /// </summary>
        private bool CrearVistas() {
            bool blnResult = false; 
            string nameView = "";
            string SqlScript = "";
            LibViews myViews = new LibViews();
            nameView = this.DbSchema + ".Gv_EnumStatus";
            // The status lookup view's text comes from the eStatus enum rather than a Sql* method
            // here; B1 relies on it having DbValue and StrValue columns.
            SqlScript = LibTpvCreator.SqlViewStandardEnum(typeof(eStatus), InsSql);
            blnResult = myViews.Create(nameView, SqlScript, true, true);
            nameView = this.DbSchema + ".Gv_Ubigeo_B1";
            SqlScript = this.SqlViewB1();
            // blnResult is overwritten here, so the method's result reflects only the creation of
            // Gv_Ubigeo_B1.
            blnResult = myViews.Create(nameView, SqlScript, true);
            myViews.Dispose();
            return blnResult;
        }

        /// <summary>
        /// All seven procedures are attempted even after one fails. The first result sets
        /// blnResult, and each later ternary keeps it only when that creation succeeds, so the
        /// method returns true only if all seven succeeded.
        /// </summary>
        private bool CrearProcedimientos() {
            bool blnResult = false;
            string nameSP = ""; 
            string SqlParam = "";
            string SqlBody = "";
            LibStoredProc mySp = new LibStoredProc();

            nameSP = this.DbSchema + ".Gp_UbigeoINS";
            SqlParam = this.SqlSpInsParameters();
            SqlBody = this.SqlSpIns();
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true);

            nameSP = this.DbSchema + ".Gp_UbigeoUPD";
            SqlParam = this.SqlSpUpdParameters();
            SqlBody = this.SqlSpUpd();
            // The ternary is a logical AND that still runs CreateStoredProcedure: if this call
            // fails the result becomes false, and otherwise it keeps its earlier value.
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true) ? blnResult : false;

            nameSP = this.DbSchema + ".Gp_UbigeoDEL";
            SqlParam = this.SqlSpDelParameters();
            SqlBody = this.SqlSpDel();
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true) ? blnResult : false;

            nameSP = this.DbSchema + ".Gp_UbigeoGET";
            SqlParam = this.SqlSpGetParameters();
            SqlBody = this.SqlSpGet();
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true) ? blnResult : false;

            nameSP = this.DbSchema + ".Gp_UbigeoSCH";
            SqlParam = this.SqlSpSearchParameters();
            SqlBody = this.SqlSpSearch();
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true) ? blnResult : false;

            nameSP = this.DbSchema + ".Gp_UbigeoGetFk";
            SqlParam = this.SqlSpGetFKParameters();
            SqlBody = this.SqlSpGetFK();
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true) ? blnResult : false;

            nameSP = this.DbSchema + ".Gp_UbigeoINST";
            SqlParam = this.SqlSpInstParameters();
            SqlBody = this.SqlSpInst();
            blnResult = mySp.CreateStoredProcedure(nameSP, SqlParam, SqlBody, true) ? blnResult : false;
            mySp.Dispose();
            return blnResult;
        }

        /// <summary>
        /// Views and procedures are built only after the table is created, because they reference
        /// it. The return value depends only on the table step, so it is true even if a view or
        /// procedure creation reports failure.
        /// </summary>
        public bool InstalarTabla() {
            bool blnResult = false;
            if (this.CrearTabla()) {
                this.CrearVistas();
                this.CrearProcedimientos();
                blnResult = true;
            }
            return blnResult;
        }

        /// <summary>
        /// Rebuilds the views and procedures only when Comun.Ubigeo already exists, and returns
        /// false without changes otherwise. As in InstalarTabla, the view and procedure results do
        /// not affect the return value.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool blnResult = false;
            if (insDbo.Exists(this.DbSchema + ".Ubigeo"))
            {
                this.CrearVistas();
                this.CrearProcedimientos();
                blnResult = true;
            }
            return blnResult;
        }

        /// <summary>
        /// Drops the seven procedures and then the two views with the same AND-accumulation as
        /// CrearProcedimientos, so it returns true only if every drop reports success. The table
        /// itself is left in place.
        /// </summary>
        public bool BorrarVistasYSps(){
            bool blnResult = false;
            string nameSP = "";
            string nameView = "";
            LibStoredProc mySp = new LibStoredProc();
            LibViews myViews = new LibViews();
            nameSP = this.DbSchema + ".Gp_UbigeoINS";
            blnResult = mySp.Drop(nameSP);
            nameSP = this.DbSchema + ".Gp_UbigeoUPD";
            blnResult = mySp.Drop(nameSP) ? blnResult : false;
            nameSP = this.DbSchema + ".Gp_UbigeoDEL";
            blnResult = mySp.Drop(nameSP) ? blnResult : false;
            nameSP = this.DbSchema + ".Gp_UbigeoGET";
            blnResult = mySp.Drop(nameSP) ? blnResult : false;
            nameSP = this.DbSchema + ".Gp_UbigeoGetFk";
            blnResult = mySp.Drop(nameSP) ? blnResult : false;
            nameSP = this.DbSchema + ".Gp_UbigeoSCH";
            blnResult = mySp.Drop(nameSP) ? blnResult : false;
            nameSP = this.DbSchema + ".Gp_UbigeoINST";
            blnResult = mySp.Drop(nameSP) ? blnResult : false;
            // Gv_Ubigeo_B1 is dropped before Gv_EnumStatus, the reverse of creation order, so the
            // view that joins the status view is removed first.
            nameView = this.DbSchema + ".Gv_Ubigeo_B1";
            blnResult = myViews.Drop(nameView) ? blnResult : false;
            nameView = this.DbSchema + ".Gv_EnumStatus";
            blnResult = myViews.Drop(nameView) ? blnResult : false;
            mySp.Dispose();
            myViews.Dispose();
            return blnResult;
        }
    } //End of class clsUbigeoED

} //End of namespace Cyretra.Comun.Dal.TablasGen
