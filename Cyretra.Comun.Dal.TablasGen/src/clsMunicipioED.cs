/*
 * Builds and installs the SQL Server objects for a municipality table in the "Comun" schema: the
 * table, one lookup view and seven stored procedures, each generated as T-SQL text by a private
 * method. The constructor sets DbSchema, and every generated string is built with it, so all
 * objects follow that schema. InstalarTabla creates the table first and only then the view and
 * procedures; InstalarVistasYSps rebuilds the view and procedures over an existing table;
 * BorrarVistasYSps drops them and leaves the table. Updates and deletes use optimistic
 * concurrency: callers read the row version as a bigint from GET or the view and pass it back, and
 * the procedure rejects the change if the version has moved.
 */
using System.Data.SqlClient;
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;



namespace Cyretra.Comun.Dal.TablasGen {
    [LibMefDalComponentMetadata(typeof(clsMunicipioED))]
    public class clsMunicipioED : LibED , ILibMefDalComponent {
        public clsMunicipioED(): base() {
            // Every SQL text and object name below concatenates DbSchema, so changing this value
            // moves the table, view and procedures together.
            DbSchema = "Comun";
        }

        #region Implementacion ILibMefDalComponent
        /// <summary>
        /// Explicit interface members forward to the class's own state, so the component reports
        /// the same schema the SQL is generated with.
        /// </summary>
        string ILibMefDalComponent.DbSchema { 
            get { 
                return DbSchema;
            }
        }
        string ILibMefDalComponent.Name { 
            get {
                // Uses the runtime type, so a derived class would report its own name rather than
                // clsMunicipioED.
                return this.GetType().Name;
            }
        }
        string ILibMefDalComponent.Table { 
            get {
                return "Municipio";
            }
        }
        /// <summary>
        /// Installation through the interface runs the same path as the public InstalarTabla,
        /// including its rule that the result reflects only the table creation.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }
        #endregion //Implementacion ILibMefDalComponent

        #region Metodos paraInstalacion

        //Sql
        #region DDL Install Methods
        //Para cada elemento a crear: esquema->tablas->values:otros, vistas, funciones, procedimientos->values
        #region Sql Tablas
        #region SqlCreateTable
        private string SqlCreateTable() {
            // Builds CREATE TABLE text: the InsSql prefix plus " ( ", then one column per line
            // ending in a comma, the key constraints, and the closing parenthesis. A new column
            // must keep the trailing comma so the PRIMARY KEY clause still follows a comma.
            StringBuilder sqlCreateTableMunicipio = new StringBuilder();
            sqlCreateTableMunicipio.AppendLine(InsSql.CreateTable("Municipio", DbSchema) + " ( ");
            
            // Codigo and NombreMunicipio are the only columns declared NOT NULL; the procedures
            // treat Codigo as the row key.
            sqlCreateTableMunicipio.AppendLine("Codigo" + InsSql.VarCharTypeForDb(10) + " CONSTRAINT nnMunCodigo NOT NULL, ");
            sqlCreateTableMunicipio.AppendLine("NombreMunicipio" + InsSql.VarCharTypeForDb(100) + " CONSTRAINT nnMunNombreMuni NOT NULL, ");
            // NombreRpx, NombreTxt and fldOrigen carry defaults, so an INSERT that omits them
            // stores '' or '0'. An INSERT that passes a value, even '', stores that value instead
            // of the default.
            sqlCreateTableMunicipio.AppendLine("NombreRpx" + InsSql.VarCharTypeForDb(100) + " CONSTRAINT d_MunNoRp DEFAULT (''), ");
            sqlCreateTableMunicipio.AppendLine("NombreTxt" + InsSql.VarCharTypeForDb(100) + " CONSTRAINT d_MunNoTx DEFAULT (''), ");
            sqlCreateTableMunicipio.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_MunflOr DEFAULT ('0'), ");
            // NombreOperador and FechaUltimaModificacion have no default and no NOT NULL, so they
            // may be NULL when a row is written outside the procedures.
            sqlCreateTableMunicipio.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
            sqlCreateTableMunicipio.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
            // The row-version column that UPD, DEL and GET cast to bigint; no procedure writes it,
            // so it is left to the server.
            sqlCreateTableMunicipio.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            // Codigo is the clustered primary key, so GET and the WHERE Codigo = @Codigo checks in
            // UPD and DEL match at most one row.
            sqlCreateTableMunicipio.AppendLine("CONSTRAINT p_Municipio PRIMARY KEY CLUSTERED");
            sqlCreateTableMunicipio.AppendLine("(Codigo ASC)");
            sqlCreateTableMunicipio.AppendLine (",CONSTRAINT u_MunCodigo UNIQUE NONCLUSTERED (Codigo)");
			// Municipality names must be unique too: an INSERT or UPDATE that repeats an existing
			// NombreMunicipio fails on u_Munpio even when Codigo is new.
			sqlCreateTableMunicipio.AppendLine (",CONSTRAINT u_Munpio UNIQUE NONCLUSTERED (NombreMunicipio)");
			
            sqlCreateTableMunicipio.AppendLine(")");
            return sqlCreateTableMunicipio.ToString();
        }
        #endregion
        #endregion

        #region Sql Vistas
        /// <summary>
        /// Body of the Gv_Municipio_B1 view, which adds a readable text for fldOrigen and the row
        /// version as a bigint; the search procedure selects from this view.
        /// </summary>
        private string SqlViewB1() {
            StringBuilder sqlCreateViewB1 = new StringBuilder();
            sqlCreateViewB1.AppendLine("SELECT Codigo, NombreMunicipio, NombreRpx, NombreTxt");
            // fldOrigenStr comes from the joined Lib.Gv_EnumInsertSource row whose DbValue equals
            // this row's fldOrigen.
            sqlCreateViewB1.AppendLine(", fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador, FechaUltimaModificacion");
            // fldTimeStampBigint is the same number UPD and DEL expect in @TimeStampAsInt, so a
            // client can take it straight from a search or lookup result.
            sqlCreateViewB1.AppendLine(", Municipio.fldTimeStamp, CAST(Municipio.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            sqlCreateViewB1.AppendLine("FROM " + DbSchema + ".Municipio");
            // An INNER JOIN, so a Municipio row whose fldOrigen has no matching DbValue is absent
            // from the view and therefore from search results.
            sqlCreateViewB1.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            // Comparing under one stated case- and accent-sensitive collation lets the two columns
            // be compared even if their own collations differ; '0' and a lowercase or accented
            // variant would not match.
            sqlCreateViewB1.AppendLine("ON " + DbSchema + ".Municipio.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            sqlCreateViewB1.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return sqlCreateViewB1.ToString();
        }
        #endregion //Sql Vistas

        #region Sql Procedimientos Almacenados

        #region SqlSpIns
        private string SqlSpInsParameters() {
            StringBuilder sqlSpInsParameters = new StringBuilder();
            sqlSpInsParameters.AppendLine ("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
            sqlSpInsParameters.AppendLine("@NombreMunicipio" + InsSql.VarCharTypeForDb(100) + " = '',");
            sqlSpInsParameters.AppendLine("@NombreRpx" + InsSql.VarCharTypeForDb(100) + " = '',");
            sqlSpInsParameters.AppendLine("@NombreTxt" + InsSql.VarCharTypeForDb(100) + " = '',");
            sqlSpInsParameters.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
            sqlSpInsParameters.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
            // '01/01/1900' reads as January 1 whether the session date order is month-first or
            // day-first, so the default does not depend on SET DATEFORMAT.
            sqlSpInsParameters.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
            return sqlSpInsParameters.ToString();
        }

        /// <summary>
        /// Body of Gp_MunicipioINS: a plain INSERT in a transaction. It does not check whether
        /// Codigo exists first, so duplicates are left to the p_Municipio and u_Munpio constraints.
        /// </summary>
        private string SqlSpIns() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            sqlMagaSp.AppendLine("   BEGIN TRAN");
            // fldTimeStamp is not in the column list because the server assigns row-version values
            // itself.
            sqlMagaSp.AppendLine("   INSERT INTO " + DbSchema + ".Municipio(");
            sqlMagaSp.AppendLine("         Codigo,");
            sqlMagaSp.AppendLine("         NombreMunicipio,");
            sqlMagaSp.AppendLine("         NombreRpx,");
            sqlMagaSp.AppendLine("         NombreTxt,");
            sqlMagaSp.AppendLine("         fldOrigen,");
            sqlMagaSp.AppendLine("         NombreOperador,");
            sqlMagaSp.AppendLine("         FechaUltimaModificacion)");
            sqlMagaSp.AppendLine("      VALUES(");
            sqlMagaSp.AppendLine("         @Codigo,");
            sqlMagaSp.AppendLine("         @NombreMunicipio,");
            sqlMagaSp.AppendLine("         @NombreRpx,");
            sqlMagaSp.AppendLine("         @NombreTxt,");
            sqlMagaSp.AppendLine("         @fldOrigen,");
            sqlMagaSp.AppendLine("         @NombreOperador,");
            sqlMagaSp.AppendLine("         @FechaUltimaModificacion)");
            // After a one-row INSERT @@ROWCOUNT is 1, so a successful call returns 1.
            sqlMagaSp.AppendLine("   SET @ReturnValue = @@ROWCOUNT");
            sqlMagaSp.AppendLine("   COMMIT TRAN");
            sqlMagaSp.AppendLine("   RETURN @ReturnValue ");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }
        #endregion //SqlSpIns

        #region SqlSpUpd
        private string SqlSpUpdParameters() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine ("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
            sqlMagaSp.AppendLine("@NombreMunicipio" + InsSql.VarCharTypeForDb(100) + ",");
            sqlMagaSp.AppendLine("@NombreRpx" + InsSql.VarCharTypeForDb(100) + ",");
            sqlMagaSp.AppendLine("@NombreTxt" + InsSql.VarCharTypeForDb(100) + ",");
            sqlMagaSp.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            sqlMagaSp.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            sqlMagaSp.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
            sqlMagaSp.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return sqlMagaSp.ToString();
        }

        private string SqlSpUpd() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            sqlMagaSp.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            sqlMagaSp.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            sqlMagaSp.AppendLine("   SET @ReturnValue = -1");
            sqlMagaSp.AppendLine("   SET @ValidationMsg = ''");
            // The existence test comes first, so a missing row gets its own message rather than
            // the concurrency message.
            sqlMagaSp.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Municipio WHERE Codigo = @Codigo)");
            sqlMagaSp.AppendLine("   BEGIN");
            sqlMagaSp.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Municipio WHERE Codigo = @Codigo");
            // Example: GET returned fldTimeStampBigint 2001 and another user has since saved,
            // making it 2005; passing 2001 fails this test, raises the 'modificado o eliminado'
            // error and returns -1.
            sqlMagaSp.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            sqlMagaSp.AppendLine("      BEGIN");
            sqlMagaSp.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_MunicipioCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            sqlMagaSp.AppendLine("         BEGIN TRAN");
            sqlMagaSp.AppendLine("         UPDATE " + DbSchema + ".Municipio");
            // Codigo is not in the SET list; it identifies the row and cannot be changed through
            // this procedure.
            sqlMagaSp.AppendLine("            SET NombreMunicipio = @NombreMunicipio,");
            sqlMagaSp.AppendLine("               NombreRpx = @NombreRpx,");
            sqlMagaSp.AppendLine("               NombreTxt = @NombreTxt,");
            sqlMagaSp.AppendLine("               fldOrigen = @fldOrigen,");
            sqlMagaSp.AppendLine("               NombreOperador = @NombreOperador,");
            sqlMagaSp.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // Repeats the version test inside the statement. If the row changes between the SELECT
            // above and this UPDATE, no row matches, @ReturnValue becomes 0, and the branch after
            // COMMIT raises the same concurrency message.
            sqlMagaSp.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            sqlMagaSp.AppendLine("               AND Codigo = @Codigo");
            sqlMagaSp.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            // On success the transaction commits first and only then checks the row count, so a
            // zero-row outcome commits nothing and still reports an error.
            sqlMagaSp.AppendLine("         IF @@ERROR = 0");
            sqlMagaSp.AppendLine("         BEGIN");
            sqlMagaSp.AppendLine("            COMMIT TRAN");
            sqlMagaSp.AppendLine("            IF @ReturnValue = 0");
            sqlMagaSp.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            sqlMagaSp.AppendLine("         END");
            sqlMagaSp.AppendLine("         ELSE");
            sqlMagaSp.AppendLine("         BEGIN");
            sqlMagaSp.AppendLine("            SET @ReturnValue = -1");
            // Builds the message with the error number cast to NVARCHAR(8) before raising it and
            // rolling back.
            sqlMagaSp.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            sqlMagaSp.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            sqlMagaSp.AppendLine("            ROLLBACK");
            sqlMagaSp.AppendLine("         END");
            sqlMagaSp.AppendLine("      END");
            sqlMagaSp.AppendLine("      ELSE");
            sqlMagaSp.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            sqlMagaSp.AppendLine("   END");
            sqlMagaSp.AppendLine("   ELSE");
            sqlMagaSp.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            sqlMagaSp.AppendLine("   RETURN @ReturnValue");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }
        #endregion //SqlSpUpd

        #region SqlSpDel
        /// <summary>
        /// Parameter list for Gp_MunicipioDEL: the key plus the bigint row version the caller last
        /// read.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine ("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
            sqlMagaSp.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return sqlMagaSp.ToString();
        }

        /// <summary>
        /// Body of Gp_MunicipioDEL. It follows the same steps as UPD: existence check, version
        /// comparison, then a DELETE that repeats the version test. It returns 1 when the row is
        /// removed, and -1 or 0 along with a raised message otherwise.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            sqlMagaSp.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            sqlMagaSp.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            sqlMagaSp.AppendLine("   SET @ReturnValue = -1");
            sqlMagaSp.AppendLine("   SET @ValidationMsg = ''");
            sqlMagaSp.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Municipio WHERE Codigo = @Codigo)");
            sqlMagaSp.AppendLine("   BEGIN");
            sqlMagaSp.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Municipio WHERE Codigo = @Codigo");
            sqlMagaSp.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            sqlMagaSp.AppendLine("      BEGIN");
            sqlMagaSp.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_MunicipioCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            sqlMagaSp.AppendLine("         BEGIN TRAN");
            sqlMagaSp.AppendLine("         DELETE FROM " + DbSchema + ".Municipio");
            // Matching on both fldTimeStamp and Codigo means a row changed by someone else after
            // the version was read is left in place, and the count of 0 triggers the message.
            sqlMagaSp.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            sqlMagaSp.AppendLine("               AND Codigo = @Codigo");
            sqlMagaSp.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            sqlMagaSp.AppendLine("         IF @@ERROR = 0");
            sqlMagaSp.AppendLine("         BEGIN");
            sqlMagaSp.AppendLine("            COMMIT TRAN");
            sqlMagaSp.AppendLine("            IF @ReturnValue = 0");
            sqlMagaSp.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            sqlMagaSp.AppendLine("         END");
            sqlMagaSp.AppendLine("         ELSE");
            sqlMagaSp.AppendLine("         BEGIN");
            sqlMagaSp.AppendLine("            SET @ReturnValue = -1");
            sqlMagaSp.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            sqlMagaSp.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            sqlMagaSp.AppendLine("            ROLLBACK");
            sqlMagaSp.AppendLine("         END");
            sqlMagaSp.AppendLine("      END");
            sqlMagaSp.AppendLine("      ELSE");
            sqlMagaSp.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            sqlMagaSp.AppendLine("   END");
            sqlMagaSp.AppendLine("   ELSE");
            sqlMagaSp.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            sqlMagaSp.AppendLine("   RETURN @ReturnValue");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }
        #endregion //SqlSpDel

        #region SqlSpGet
        /// <summary>
        /// A single required key parameter, so GET looks up exactly one Codigo.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine ("@Codigo" + InsSql.VarCharTypeForDb(10));
            return sqlMagaSp.ToString();
        }

        private string SqlSpGet() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   SELECT ");
            sqlMagaSp.AppendLine("         Codigo,");
            sqlMagaSp.AppendLine("         NombreMunicipio,");
            sqlMagaSp.AppendLine("         NombreRpx,");
            sqlMagaSp.AppendLine("         NombreTxt,");
            sqlMagaSp.AppendLine("         fldOrigen,");
            sqlMagaSp.AppendLine("         NombreOperador,");
            sqlMagaSp.AppendLine("         FechaUltimaModificacion,");
            // This bigint is what a caller passes back as @TimeStampAsInt to UPD or DEL.
            sqlMagaSp.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            sqlMagaSp.AppendLine("         fldTimeStamp");
            sqlMagaSp.AppendLine("      FROM " + DbSchema + ".Municipio");
            sqlMagaSp.AppendLine("      WHERE Municipio.Codigo = @Codigo");
            sqlMagaSp.AppendLine("   RETURN @@ROWCOUNT");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }
        #endregion //SqlSpGet

       #region SqlSpSearch
        private string SqlSpSearchParameters()  {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            sqlMagaSp.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            sqlMagaSp.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            sqlMagaSp.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return sqlMagaSp.ToString();
        }

        /// <summary>
        /// Body of Gp_MunicipioSCH. It builds a SELECT over Gv_Municipio_B1 as text, adds the
        /// caller's WHERE and ORDER BY fragments when they are non-empty, and runs it with EXEC.
        /// </summary>
        private string SqlSpSearch() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            sqlMagaSp.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
            // Only the exact value 'S' limits the result to 500 rows; any other value, including
            // the default 'N', leaves @TopClausule empty.
            sqlMagaSp.AppendLine("   IF(@UseTopClausule = 'S') ");
            sqlMagaSp.AppendLine("    SET @TopClausule = 'TOP 500'");
            sqlMagaSp.AppendLine("   ELSE ");
            sqlMagaSp.AppendLine("    SET @TopClausule = ''");
            sqlMagaSp.AppendLine("   SET @strSQL = ");
            // The text starts with SET DateFormat so that date literals inside @SQLWhere are read
            // in the caller's order within the EXEC batch.
            sqlMagaSp.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            // The quoted literal opened here continues across the following lines and closes at
            // the leading quote of the IF line, so the column list and FROM clause are part of
            // @strSQL, newlines included.
            sqlMagaSp.AppendLine("    ' SELECT ' + @TopClausule + '");
            sqlMagaSp.AppendLine("      Codigo,");
            sqlMagaSp.AppendLine("      NombreMunicipio,");
            sqlMagaSp.AppendLine("      NombreRpx,");
            sqlMagaSp.AppendLine("      NombreTxt,");
            // Inside the literal the doubled quotes become single quotes, so every row gets the
            // constant text COLPIVOTE in a column named ColControl.
            sqlMagaSp.AppendLine("      ''COLPIVOTE'' AS ColControl");
            sqlMagaSp.AppendLine("      FROM " + DbSchema + ".Gv_Municipio_B1");
            // Example: @SQLWhere "Codigo = '01'" and @SQLOrderBy "NombreMunicipio" turn the text
            // into "... FROM Comun.Gv_Municipio_B1 WHERE Codigo = '01' ORDER BY NombreMunicipio".
            // Both fragments are appended verbatim.
            sqlMagaSp.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            sqlMagaSp.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            sqlMagaSp.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            sqlMagaSp.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            sqlMagaSp.AppendLine("   EXEC(@strSQL)");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }
        #endregion //SqlSpSearch

        #region SqlSpGetFK
        /// <summary>
        /// Returns an empty string, so Gp_MunicipioGetFk is created with no parameters.
        /// </summary>
        private string SqlSpGetFKParameters() {
            StringBuilder sqlMagaSp = new StringBuilder();
            return sqlMagaSp.ToString();
        }
        /// <summary>
        /// Body of Gp_MunicipioGetFk. It returns the code and the three name columns for every row,
        /// with no filter or ordering, and returns the row count.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   SELECT ");
            sqlMagaSp.AppendLine("      " + DbSchema + ".Municipio.Codigo,");
            sqlMagaSp.AppendLine("      " + DbSchema + ".Municipio.NombreMunicipio,");
            sqlMagaSp.AppendLine("      " + DbSchema + ".Municipio.NombreRpx,");
            sqlMagaSp.AppendLine("      " + DbSchema + ".Municipio.NombreTxt");
            sqlMagaSp.AppendLine("      FROM " + DbSchema + ".Municipio");
            sqlMagaSp.AppendLine("   RETURN @@ROWCOUNT");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }
        #endregion //SqlSpGetFK
        #endregion //Sql Procedimientos Almacenados
        #endregion  //DDL Install Methods

        #region Metodos de Instalacion y desinstalacion de tabla
        //Para cada elemento a crear: esquema->tablas->values:otros, vistas, funciones, procedimientos->values

        #region Metodos de Creacion e instalacion de tablas
        private bool CrearTabla()  {
            // The table DDL goes to insDbo with the schema-qualified name, and its boolean answer
            // is passed back unchanged.
            bool result = insDbo.Create(DbSchema + ".Municipio", SqlCreateTable());
            return result;
        }
        #endregion //Metodos de Creacion e instalacion de tablas

        #region Metodos de Creacion de visatas y funciones
        /// <summary>
        /// Creates Gv_Municipio_B1 from SqlViewB1. The using block disposes the LibViews instance
        /// once the call returns.
        /// </summary>
        private bool CrearVistas() {
            bool result = false;
            using (LibViews createView = new LibViews()) {
                result = createView.Create(DbSchema + ".Gv_Municipio_B1", SqlViewB1(), true);
            }
            return result;
        } //CrearVistas
        #endregion //Metodos de Creacion e instalacion de Vistas y funciones
        
        #region Metodos de Creacion de procedimientos
        /// <summary>
        /// Creates the seven procedures in order. Each call sits to the left of &amp;&amp; result,
        /// so every procedure is attempted even after an earlier failure, and the method returns
        /// true only if all seven calls returned true.
        /// </summary>
        private bool CrearProcedimientos() {
            bool result = false;
            using(LibStoredProc createSp = new LibStoredProc()){
            result = createSp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioINS", SqlSpInsParameters(), SqlSpIns(), true);
            result = createSp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && result;
            result = createSp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioDEL", SqlSpDelParameters(), SqlSpDel(), true) && result;
            result = createSp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioGET", SqlSpGetParameters(), SqlSpGet(), true) && result;
            result = createSp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && result;
            result = createSp.CreateStoredProcedure(DbSchema + ".Gp_MunicipioGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && result;
            // Gp_MunicipioINST is an insert-or-update. Unlike UPD it takes no row version and does
            // no concurrency check.
            result = createSp.CreateStoredProcedure (DbSchema + ".Gp_MunicipioINST", SqlSpInstParameters(), SqlSpInst(), true) && result; 
            }
            return result;
        }
        #endregion //Metodos de Creacion de procedimientos


        #region Metodos publicos de instalación de elementos de la tabla
        //Se expone el método para crear la tabla solamente, para los casos de las reinstalación
        //de las vistas y sps en reinstalaciones de la aplicación de base de datos incluida con Cyretra Proyecto
        public bool InstalarTabla() {
            // The table is created before the view and procedures because the view's SELECT and
            // every procedure name Municipio.
            bool result = false;
            if (CrearTabla()) { //Si se crea la tabla, se crean las vistas y los procedimientos
                // The outcomes of CrearVistas and CrearProcedimientos are not checked: the method
                // returns true whenever the table was created, even if a view or procedure failed.
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        //Se expone el método para crear vistas y procedimientos solamente
        public bool InstalarVistasYSps() {
            // Rebuilds the view and procedures without touching the table or its data. It returns
            // false without doing anything when the table is absent.
            bool result = false;
            if (insDbo.Exists(DbSchema + ".Municipio")) { //Si existe la tabla, se crean las vistas y los procedimientos
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops all seven procedures and then the view, leaving the table and its rows. Each Drop
        /// runs regardless of earlier results, and the method returns true only if every Drop
        /// returned true.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool result = false;
            using(LibStoredProc drop = new LibStoredProc()) {
                using(LibViews dropView = new LibViews()) {
                    // The first assignment sets result outright, and every later one ANDs onto it.
                    result = drop.Drop(DbSchema + ".Gp_MunicipioINS");
                    result = drop.Drop(DbSchema + ".Gp_MunicipioUPD") && result;
                    result = drop.Drop(DbSchema + ".Gp_MunicipioDEL") && result;
                    result = drop.Drop(DbSchema + ".Gp_MunicipioGET") && result;
                    result = drop.Drop(DbSchema + ".Gp_MunicipioGetFk") && result;
                    result = drop.Drop(DbSchema + ".Gp_MunicipioSCH") && result;
                    result = drop.Drop (DbSchema + ".Gp_MunicipioINST") && result; 
                    // The view is dropped last, after the search procedure that reads it is gone.
                    result = dropView.Drop(DbSchema + ".Gv_Municipio_B1") && result;
                }
            }
            return result;
        }
        #endregion //Metodos de Creacion
        #endregion Metodos de Instalacion y desinstalacion de tabla

        private string SqlSpInstParameters() {   StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(10) + ",");
            sqlMagaSp.AppendLine("@NombreMunicipio" + InsSql.VarCharTypeForDb(100) + " = '',");
            sqlMagaSp.AppendLine("@NombreRpx" + InsSql.VarCharTypeForDb(100) + " = '',");
            sqlMagaSp.AppendLine("@NombreTxt" + InsSql.VarCharTypeForDb(100) + " = '',");
            sqlMagaSp.AppendLine("@fldOrigen" + InsSql.VarCharTypeForDb(1) + " = '',");
            sqlMagaSp.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
            sqlMagaSp.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
            return sqlMagaSp.ToString();
        }

        private string SqlSpInst() {   StringBuilder sqlMagaSp = new StringBuilder();
            sqlMagaSp.AppendLine("BEGIN");
            sqlMagaSp.AppendLine("   SET NOCOUNT ON;");
            sqlMagaSp.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            sqlMagaSp.AppendLine("   BEGIN TRAN");
            sqlMagaSp.AppendLine("         UPDATE " + DbSchema + ".Municipio");
            sqlMagaSp.AppendLine("            SET NombreMunicipio = @NombreMunicipio,");
            sqlMagaSp.AppendLine("               NombreRpx = @NombreRpx,");
            sqlMagaSp.AppendLine("               NombreTxt = @NombreTxt,");
            sqlMagaSp.AppendLine("               fldOrigen = @fldOrigen,");
            sqlMagaSp.AppendLine("               NombreOperador = @NombreOperador,");
            sqlMagaSp.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // Matches on Codigo alone, so a row is overwritten whatever its current version.
            sqlMagaSp.AppendLine("            WHERE  Codigo = @Codigo");
            // The test reads the UPDATE's row count: 0 means the Codigo is new and the INSERT
            // branch runs.
            sqlMagaSp.AppendLine("	     IF @@ROWCOUNT = 0");
            sqlMagaSp.AppendLine("               BEGIN");
            sqlMagaSp.AppendLine("               INSERT INTO " + DbSchema + ".Municipio(");
            sqlMagaSp.AppendLine("               Codigo,");
            sqlMagaSp.AppendLine("               NombreMunicipio,");
            sqlMagaSp.AppendLine("               NombreRpx,");
            sqlMagaSp.AppendLine("               NombreTxt,");
            sqlMagaSp.AppendLine("               fldOrigen,");
            sqlMagaSp.AppendLine("               NombreOperador,");
            sqlMagaSp.AppendLine("               FechaUltimaModificacion)");
            sqlMagaSp.AppendLine("               VALUES(");
            sqlMagaSp.AppendLine("               @Codigo,");
            sqlMagaSp.AppendLine("               @NombreMunicipio,");
            sqlMagaSp.AppendLine("               @NombreRpx,");
            sqlMagaSp.AppendLine("               @NombreTxt,");
            sqlMagaSp.AppendLine("               @fldOrigen,");
            sqlMagaSp.AppendLine("               @NombreOperador,");
            sqlMagaSp.AppendLine("               @FechaUltimaModificacion)");
            // Example: for a new Codigo the INSERT adds one row and the call returns 1; for an
            // existing Codigo the ELSE branch also returns 1, so the return value does not show
            // which path ran.
            sqlMagaSp.AppendLine(" 	           SET @ReturnValue = @@ROWCOUNT");
            sqlMagaSp.AppendLine(" 	           END                          ");
            sqlMagaSp.AppendLine(" 	      ELSE                              ");
            sqlMagaSp.AppendLine(" 	           SET @ReturnValue = 1         ");
            sqlMagaSp.AppendLine("   COMMIT TRAN                               ");
            sqlMagaSp.AppendLine("   RETURN @ReturnValue                      ");
            sqlMagaSp.AppendLine("END");
            return sqlMagaSp.ToString();
        }

    } //clsMunicipioED
    #endregion //Metodos para Instalaciones
}
