/*
 * Builds the SQL Server objects for the MunicipioCanton table and installs them: the table, one
 * view and seven stored procedures (insert, update, delete, fetch by key, dynamic search, lookup
 * by XML list, and upsert). Each private Sql* method assembles one piece of T-SQL text in a
 * StringBuilder from InsSql type fragments and the DbSchema value. Each procedure body has a
 * matching *Parameters method that supplies its parameter list, and the two are passed together to
 * LibStoredProc. InstalarTabla creates the table first and adds the view and procedures only if
 * that succeeds. InstalarVistasYSps rebuilds the view and procedures over an existing table, and
 * BorrarVistasYSps drops them. Update and delete use fldTimeStamp, passed in as a bigint, to
 * reject rows that changed since the caller read them.
 */
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The attribute carries this class's own type, and the explicit ILibMefDalComponent members
    /// below give code that holds only that interface the schema, name, table and install entry
    /// point.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsMunicipioCantonED))]
    public class clsMunicipioCantonED : LibED, ILibMefDalComponent {
        /// <summary>
        /// Every object name and SQL text below reads DbSchema when it is built, so this value has
        /// to be set before any Sql* or install method runs. The foreign key reference, the view's
        /// EstadoProvincia join and the GET join are written as Comun. directly and do not follow
        /// DbSchema.
        /// </summary>
        public clsMunicipioCantonED() {
            DbSchema = "Comun";
        }
        string ILibMefDalComponent.DbSchema {
            get { return DbSchema; }
        }
        string ILibMefDalComponent.Name {
            // Uses the runtime type, so a subclass would report its own class name rather than
            // clsMunicipioCantonED.
            get { return this.GetType().Name; }
        }
        string ILibMefDalComponent.Table {
            get { return "MunicipioCanton"; }
        }
        /// <summary>
        /// The interface install runs the full path (table, then view and procedures) by delegating
        /// to InstalarTabla.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }
        /// <summary>
        /// The primary key is the pair (CodigoEstadoProvincia, Codigo), so the same two-character
        /// Codigo can appear once under each province. For example, ("01","05") and ("02","05") can
        /// both exist, but a second ("01","05") is rejected.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine(InsSql.CreateTable("MunicipioCanton", DbSchema) + " ( ");
            insSql.AppendLine("CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnMunCanCodigoEsta NOT NULL, ");
            insSql.AppendLine("Codigo" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnMunCanCodigo NOT NULL, ");
            insSql.AppendLine("Nombre" + InsSql.VarCharTypeForDb(50) + " CONSTRAINT nnMunCanNombre NOT NULL, ");
            // When an insert leaves out fldOrigen, the column gets '0'. The INS procedure also
            // defaults its parameter to '0', so callers that omit it end up with the same value
            // either way.
            insSql.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_MunCanflOr DEFAULT ('0'), ");
            insSql.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
            insSql.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
            // Neither INS nor INST writes fldTimeStamp, so its value comes entirely from the
            // column type. UPD and DEL read it into a variable declared as timestamp and compare
            // it against the caller's bigint.
            insSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            insSql.AppendLine("CONSTRAINT p_MunicipioCanton PRIMARY KEY CLUSTERED");
            insSql.AppendLine("(CodigoEstadoProvincia ASC, Codigo ASC)");
            // The foreign key cascades in both directions. Changing a province's Codigo rewrites
            // CodigoEstadoProvincia in its cantons, and deleting a province deletes all of its
            // cantons.
            insSql.AppendLine(", CONSTRAINT fk_MunicipioCantonEstadoProvincia FOREIGN KEY (CodigoEstadoProvincia)");
            insSql.AppendLine("REFERENCES Comun.EstadoProvincia(Codigo)");
            insSql.AppendLine("ON UPDATE CASCADE");
            insSql.AppendLine("ON DELETE CASCADE");
            insSql.AppendLine(")");
            return insSql.ToString();
        }// CreateTable

        /// <summary>
        /// Adds two display columns to each row: fldOrigenStr from Lib.Gv_EnumInsertSource and the
        /// province name from EstadoProvincia. Both are INNER JOINs, so a canton whose fldOrigen
        /// has no DbValue match is missing from this view, and therefore from SCH and GetFk results
        /// too.
        /// </summary>
        private string SqlViewB1() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("SELECT MunicipioCanton.CodigoEstadoProvincia, MunicipioCanton.Codigo, MunicipioCanton.Nombre, MunicipioCanton.fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr");
            insSql.AppendLine(", Comun.EstadoProvincia.Nombre AS NombreEstadoProvincia");
            insSql.AppendLine(", MunicipioCanton.NombreOperador, MunicipioCanton.FechaUltimaModificacion");
            // Exposes the timestamp both raw and cast to bigint. The bigint form is what UPD and
            // DEL expect back in @TimeStampAsInt.
            insSql.AppendLine(", MunicipioCanton.fldTimeStamp, CAST(MunicipioCanton.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            insSql.AppendLine("FROM " + DbSchema + ".MunicipioCanton");
            insSql.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            // The explicit collation makes the match against DbValue case- and accent-sensitive,
            // whatever collation each column has on its own.
            insSql.AppendLine("ON " + DbSchema + ".MunicipioCanton.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            insSql.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            insSql.AppendLine("INNER JOIN Comun.EstadoProvincia ON  " + DbSchema + ".MunicipioCanton.CodigoEstadoProvincia = Comun.EstadoProvincia.Codigo");
            return insSql.ToString();
        }//SqlViewB1       

        /// <summary>
        /// The two key parameters have no default, so a call must supply them. The other four fall
        /// back to an empty string, '0' or a fixed date.
        /// </summary>
        private string SqlSpInsParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(50) + " = '',");
            insSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
            insSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
            insSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
            return insSql.ToString();
        }//SqlSpInsParameters
        private string SqlSpIns() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("   SET NOCOUNT ON;");
            insSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            insSql.AppendLine("        BEGIN TRAN");
            insSql.AppendLine("            INSERT INTO " + DbSchema + ".MunicipioCanton(");
            insSql.AppendLine("            CodigoEstadoProvincia,");
            insSql.AppendLine("            Codigo,");
            insSql.AppendLine("            Nombre,");
            insSql.AppendLine("            fldOrigen,");
            insSql.AppendLine("            NombreOperador,");
            insSql.AppendLine("            FechaUltimaModificacion)");
            insSql.AppendLine("            VALUES(");
            insSql.AppendLine("            @CodigoEstadoProvincia,");
            insSql.AppendLine("            @Codigo,");
            insSql.AppendLine("            @Nombre,");
            insSql.AppendLine("            @fldOrigen,");
            insSql.AppendLine("            @NombreOperador,");
            insSql.AppendLine("            @FechaUltimaModificacion)");
            insSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            insSql.AppendLine("        COMMIT TRAN");
            insSql.AppendLine("        RETURN @ReturnValue ");
            insSql.AppendLine("END");
            return insSql.ToString();
        }//SqlSpIns
        private string SqlSpUpdParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(50) + ",");
            insSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            insSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            insSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
            insSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return insSql.ToString();
        }//SqlSpUpdParameters
        private string SqlSpUpd() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("   SET NOCOUNT ON;");
            insSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            insSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            insSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            insSql.AppendLine("   SET @ReturnValue = -1");
            insSql.AppendLine("   SET @ValidationMsg = ''");
            // The existence check comes first so that a missing row gets its own message, instead
            // of looking like a timestamp mismatch.
            insSql.AppendLine("   IF EXISTS(SELECT CodigoEstadoProvincia FROM " + DbSchema + ".MunicipioCanton WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND Codigo = @Codigo)");
            insSql.AppendLine("   BEGIN");
            insSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".MunicipioCanton WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND Codigo = @Codigo");
            insSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            insSql.AppendLine("      BEGIN");
            // The line begins with --, so the generated procedure carries this text only as a
            // comment and executes nothing from it.
            insSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_MunicipioCantonCanBeUpdated @CodigoEstadoProvincia,@Codigo, @CurrentTimeStamp, @ValidationMsg out");
            insSql.AppendLine("         BEGIN TRAN");
            insSql.AppendLine("         UPDATE " + DbSchema + ".MunicipioCanton");
            insSql.AppendLine("            SET Nombre = @Nombre,");
            insSql.AppendLine("               fldOrigen = @fldOrigen,");
            insSql.AppendLine("               NombreOperador = @NombreOperador,");
            insSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // The timestamp is matched again inside the UPDATE. A write that lands between the
            // SELECT and this statement leaves zero rows affected, which is reported below as the
            // concurrency message.
            insSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            insSql.AppendLine("               AND CodigoEstadoProvincia = @CodigoEstadoProvincia");
            insSql.AppendLine("               AND Codigo = @Codigo");
            insSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            insSql.AppendLine("         IF @@ERROR = 0");
            insSql.AppendLine("         BEGIN");
            insSql.AppendLine("            COMMIT TRAN");
            // The transaction is committed first. A zero row count then raises the "modificado o
            // eliminado" error while @ReturnValue stays 0.
            insSql.AppendLine("            IF @ReturnValue = 0");
            insSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            insSql.AppendLine("         END");
            insSql.AppendLine("         ELSE");
            insSql.AppendLine("         BEGIN");
            insSql.AppendLine("            SET @ReturnValue = -1");
            insSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            insSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            insSql.AppendLine("            ROLLBACK");
            insSql.AppendLine("         END");
            insSql.AppendLine("      END");
            insSql.AppendLine("      ELSE");
            insSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            insSql.AppendLine("   END");
            insSql.AppendLine("   ELSE");
            insSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            insSql.AppendLine("   RETURN @ReturnValue");
            insSql.AppendLine("END");
            return insSql.ToString();
        }//SqlSpUpd
        private string SqlSpDelParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return insSql.ToString();
        }//SqlSpDelParameters
        /// <summary>
        /// Follows the same steps as UPD: existence check, bigint timestamp comparison, then a
        /// DELETE that also filters on the timestamp. The return is -1 for a missing or changed row
        /// and the row count otherwise.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("   SET NOCOUNT ON;");
            insSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            insSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            insSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            insSql.AppendLine("   SET @ReturnValue = -1");
            insSql.AppendLine("   SET @ValidationMsg = ''");
            insSql.AppendLine("   IF EXISTS(SELECT CodigoEstadoProvincia FROM " + DbSchema + ".MunicipioCanton WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND Codigo = @Codigo)");
            insSql.AppendLine("   BEGIN");
            insSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".MunicipioCanton WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia AND Codigo = @Codigo");
            insSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            insSql.AppendLine("      BEGIN");
            // Emitted as a T-SQL comment line, so no extra delete check runs inside the procedure.
            insSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_MunicipioCantonCanBeDeleted @CodigoEstadoProvincia,@Codigo, @CurrentTimeStamp, @ValidationMsg out");
            insSql.AppendLine("         BEGIN TRAN");
            insSql.AppendLine("         DELETE FROM " + DbSchema + ".MunicipioCanton");
            insSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            insSql.AppendLine("               AND CodigoEstadoProvincia = @CodigoEstadoProvincia");
            insSql.AppendLine("               AND Codigo = @Codigo");
            insSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            insSql.AppendLine("         IF @@ERROR = 0");
            insSql.AppendLine("         BEGIN");
            insSql.AppendLine("            COMMIT TRAN");
            // After the commit, zero deleted rows means the row changed or vanished between the
            // read and the DELETE, and the same concurrency message is raised.
            insSql.AppendLine("            IF @ReturnValue = 0");
            insSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            insSql.AppendLine("         END");
            insSql.AppendLine("         ELSE");
            insSql.AppendLine("         BEGIN");
            insSql.AppendLine("            SET @ReturnValue = -1");
            insSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            insSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            insSql.AppendLine("            ROLLBACK");
            insSql.AppendLine("         END");
            insSql.AppendLine("      END");
            insSql.AppendLine("      ELSE");
            insSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            insSql.AppendLine("   END");
            insSql.AppendLine("   ELSE");
            insSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            insSql.AppendLine("   RETURN @ReturnValue");
            insSql.AppendLine("END");
            return insSql.ToString();
        }//SqlSpDel
        /// <summary>
        /// Both key parts are required, and there is no defaulted parameter.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2));
            return insSql.ToString();
        }//SqlSpGetParameters
        private string SqlSpGet() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("   SET NOCOUNT ON;");
            insSql.AppendLine("   SELECT ");
            insSql.AppendLine("         MunicipioCanton.CodigoEstadoProvincia,");
            insSql.AppendLine("         MunicipioCanton.Codigo,");
            insSql.AppendLine("         Gv_EstadoProvincia_B1.Nombre AS NombreEstadoProvincia,");
            insSql.AppendLine("         MunicipioCanton.Nombre,");
            insSql.AppendLine("         MunicipioCanton.fldOrigen,");
            insSql.AppendLine("         MunicipioCanton.NombreOperador,");
            insSql.AppendLine("         MunicipioCanton.FechaUltimaModificacion,");
            insSql.AppendLine("         CAST(MunicipioCanton.fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            insSql.AppendLine("         MunicipioCanton.fldTimeStamp");
            insSql.AppendLine("      FROM " + DbSchema + ".MunicipioCanton");
            // The province name comes from Comun.Gv_EstadoProvincia_B1, so that view has to exist
            // before this procedure can run. Because this is an INNER JOIN, a canton with no row
            // in that view is not returned.
            insSql.AppendLine("             INNER JOIN Comun.Gv_EstadoProvincia_B1 ON " + DbSchema + ".MunicipioCanton.CodigoEstadoProvincia = Comun.Gv_EstadoProvincia_B1.Codigo");
            insSql.AppendLine("      WHERE MunicipioCanton.CodigoEstadoProvincia = @CodigoEstadoProvincia");
            insSql.AppendLine("         AND MunicipioCanton.Codigo = @Codigo");
            insSql.AppendLine("   RETURN @@ROWCOUNT");
            insSql.AppendLine("END");
            return insSql.ToString();
        }//SqlSpGet
        private string SqlSpSearchParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            insSql.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            insSql.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            insSql.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return insSql.ToString();
        }//SqlSpSearchParameters
        private string SqlSpSearch() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("   SET NOCOUNT ON;");
            insSql.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            insSql.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
            insSql.AppendLine("   IF(@UseTopClausule = 'S') ");
            insSql.AppendLine("    SET @TopClausule = 'TOP 500'");
            insSql.AppendLine("   ELSE ");
            insSql.AppendLine("    SET @TopClausule = ''");
            insSql.AppendLine("   SET @strSQL = ");
            // The query text starts with SET DateFormat so that date literals inside @SQLWhere
            // parse in the order the caller passes, such as dmy.
            insSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            // The quote opened after @TopClausule begins one string literal that spans the column
            // list and the FROM line and ends at the first quote of the line that starts with a
            // quote.
            insSql.AppendLine("    ' SELECT ' + @TopClausule + '");
            insSql.AppendLine("      " + DbSchema + ".Gv_MunicipioCanton_B1.CodigoEstadoProvincia,");
            insSql.AppendLine("      " + DbSchema + ".Gv_MunicipioCanton_B1.Codigo,");
            insSql.AppendLine("      " + DbSchema + ".Gv_MunicipioCanton_B1.Nombre,");
            insSql.AppendLine("      " + DbSchema + ".Gv_MunicipioCanton_B1.NombreEstadoProvincia,");
            // The doubled quotes stand for single quotes inside that literal, so the executed
            // query selects the constant 'COLPIVOTE' as ColControl.
            insSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
            insSql.AppendLine("      FROM " + DbSchema + ".Gv_MunicipioCanton_B1");
            insSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            // The WHERE and ORDER BY text is added only when non-null and non-empty, and it is
            // appended exactly as given. For example, @SQLWhere "Codigo = '05'" gives "... FROM
            // Comun.Gv_MunicipioCanton_B1 WHERE Codigo = '05'".
            insSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            insSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            insSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            insSql.AppendLine("   EXEC(@strSQL)");
            insSql.AppendLine("END");
            return insSql.ToString();
        }//SqlSpSearch
        private string SqlSpGetFKParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@XmlData" + InsSql.XmlTypeForDb());
            return insSql.ToString();
        }//SqlSpGetFKParameters

        /// <summary>
        /// Opens the XML with sp_xml_preparedocument and reads each GpData/GpResult element.
        /// OPENXML flag 2 maps by child elements, not attributes. It returns the view rows whose
        /// key matches a pair in the XML. For example, one GpResult holding
        /// CodigoEstadoProvinciaMunicipioCanton 01 and CodigoMunicipioCanton 05 returns the row
        /// ("01","05"), and pairs that match nothing add no rows.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("   SET NOCOUNT ON;");
            insSql.AppendLine("   DECLARE @hdoc " + InsSql.NumericTypeForDb(10, 0));
            insSql.AppendLine("   EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData");
            insSql.AppendLine("   SELECT ");
            insSql.AppendLine("      CodigoEstadoProvincia,");
            insSql.AppendLine("      Codigo,");
            insSql.AppendLine("      Nombre");
            insSql.AppendLine("      ,NombreEstadoProvincia");
            insSql.AppendLine("      FROM " + DbSchema + ".Gv_MunicipioCanton_B1");
            insSql.AppendLine("      INNER JOIN OPENXML( @hdoc, 'GpData/GpResult',2)");
            insSql.AppendLine("      WITH (");
            insSql.AppendLine("      CodigoEstadoProvinciaMunicipioCanton " + InsSql.VarCharTypeForDb(2));
            insSql.AppendLine("      ,CodigoMunicipioCanton " + InsSql.VarCharTypeForDb(2));           
            insSql.AppendLine("      ) AS XmlDocTmp");
            insSql.AppendLine("      ON CodigoEstadoProvincia = XmlDocTmp.CodigoEstadoProvinciaMunicipioCanton");
            insSql.AppendLine("      AND Codigo = XmlDocTmp.CodigoMunicipioCanton");
            // Frees the parsed document handle. sp_xml_preparedocument keeps the document held
            // until this call.
            insSql.AppendLine("	  EXEC sp_xml_removedocument @hdoc");
            insSql.AppendLine("   RETURN @@ROWCOUNT");
            insSql.AppendLine("END");
            return insSql.ToString();
        }//SqlSpGetFK
        /// <summary>
        /// Unlike INS, every parameter here is required, including the audit fields.
        /// </summary>
        private string SqlSpInstParameters() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("@CodigoEstadoProvincia" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
            insSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(50) + ",");
            insSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            insSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            insSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());
            return insSql.ToString();
        }//SqlSpInstParameters
        /// <summary>
        /// Works as an upsert. It updates the row with this key, and if nothing was updated it
        /// inserts a new one. There is no timestamp check, so a changed row is overwritten.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("BEGIN");
            insSql.AppendLine("	BEGIN TRAN");
            insSql.AppendLine("         UPDATE " + DbSchema + ".MunicipioCanton");
            insSql.AppendLine("            SET Nombre = @Nombre,");
            insSql.AppendLine("               fldOrigen = @fldOrigen,");
            insSql.AppendLine("               NombreOperador = @NombreOperador,");
            insSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            insSql.AppendLine("               WHERE CodigoEstadoProvincia = @CodigoEstadoProvincia");
            insSql.AppendLine("               AND Codigo = @Codigo");
            // @@ROWCOUNT is read right after the UPDATE, before any other statement can reset it,
            // so 0 reliably means the key was not found.
            insSql.AppendLine("	IF @@ROWCOUNT = 0");
            insSql.AppendLine("        INSERT INTO " + DbSchema + ".MunicipioCanton(");
            insSql.AppendLine("            CodigoEstadoProvincia,");
            insSql.AppendLine("            Codigo,");
            insSql.AppendLine("            Nombre,");
            insSql.AppendLine("            fldOrigen,");
            insSql.AppendLine("            NombreOperador,");
            insSql.AppendLine("            FechaUltimaModificacion)");
            insSql.AppendLine("        VALUES(");
            insSql.AppendLine("            @CodigoEstadoProvincia,");
            insSql.AppendLine("            @Codigo,");
            insSql.AppendLine("            @Nombre,");
            insSql.AppendLine("            @fldOrigen,");
            insSql.AppendLine("            @NombreOperador,");
            insSql.AppendLine("            @FechaUltimaModificacion)");
            insSql.AppendLine(" 	IF @@ERROR = 0");
            insSql.AppendLine(" 		COMMIT TRAN");
            insSql.AppendLine(" 	ELSE");
            insSql.AppendLine(" 		ROLLBACK");
            insSql.AppendLine("END ");
            return insSql.ToString();
        }//SqlSpInst

        /// <summary>
        /// The result decides whether InstalarTabla goes on to build the view and procedures.
        /// </summary>
        private bool CrearTabla() {
            bool bResult = insDbo.Create(DbSchema + ".MunicipioCanton", SqlCreateTable(), false);
            return bResult;
        }//CrearTabla

        /// <summary>
        /// The view selects from the table, so it can only be created once the table exists. That
        /// is why both install methods check for or create the table first.
        /// </summary>
        private bool CrearVistas() {
            bool bResult = false;
            LibViews vi = new LibViews();            
            bResult = vi.Create(DbSchema + ".Gv_MunicipioCanton_B1", SqlViewB1());
            vi.Dispose();
            return bResult;
        }//CrearVistas
        /// <summary>
        /// Each call is placed before &amp;&amp; bResult, so every procedure is still created after
        /// an earlier one fails. The result is true only when all seven succeed.
        /// </summary>
        private bool CrearProcedimientos() {
            bool bResult = false;
            var sp = new LibStoredProc();
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonINS", SqlSpInsParameters(), SqlSpIns());
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonUPD", SqlSpUpdParameters(), SqlSpUpd()) && bResult;
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonDEL", SqlSpDelParameters(), SqlSpDel()) && bResult;
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonGET", SqlSpGetParameters(), SqlSpGet()) && bResult;
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonSCH", SqlSpSearchParameters(), SqlSpSearch()) && bResult;
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonGetFk", SqlSpGetFKParameters(), SqlSpGetFK()) && bResult;
            bResult = sp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioCantonINST", SqlSpInstParameters(), SqlSpInst()) && bResult;            
            sp.Dispose();
            return bResult;
        }//CrearProcedimientos
        /// <summary>
        /// Returns true as soon as the table is created. The results of CrearVistas and
        /// CrearProcedimientos are ignored, so a failed view or procedure does not change the
        /// return value.
        /// </summary>
        public bool InstalarTabla() {
            bool bResult = false;
            if (CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                bResult = true;
            }
            return bResult;
        }//InstalarTabla
        /// <summary>
        /// Leaves the table and its data as they are and only rebuilds the view and procedures. It
        /// returns false without doing anything when the table does not exist.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool bResult = false;
            if (insDbo.Exists(DbSchema + ".MunicipioCanton")) {
                CrearVistas();
                CrearProcedimientos();
                bResult = true;
            }
            return bResult;
        }//InstalarVistasYSps

        /// <summary>
        /// Each Drop runs no matter how earlier drops went, for the same reason as in
        /// CrearProcedimientos. The result is true only if every drop reports success.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool bResult = false;
            var sp = new LibStoredProc();
            var vi = new LibViews();
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonINS");
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonUPD") && bResult;
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonDEL") && bResult;
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonGET") && bResult;
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonGetFk") && bResult;
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonSCH") && bResult;
            bResult = sp.Drop(DbSchema + ".Gp_MunicipioCantonINST") && bResult;
            bResult = vi.Drop(DbSchema + ".Gv_MunicipioCanton_B1") && bResult;
            bResult = vi.Drop(DbSchema + ".Gv_EnumInsertSource") && bResult;
            sp.Dispose();
            vi.Dispose();
            return bResult;
        }//BorrarVistasYSps
    }//clsMunicipioCantonED
}//namespace
