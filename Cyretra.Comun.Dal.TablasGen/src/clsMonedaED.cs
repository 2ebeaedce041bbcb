/*
 * Builds, as T-SQL text, and installs or removes the SQL Server objects behind the Moneda table:
 * the table, two views and seven stored procedures, each named under DbSchema. The Sql* methods
 * only return strings, with column types from InsSql. CrearTabla, CrearVistas and
 * CrearProcedimientos pass those strings to insDbo, LibViews and LibStoredProc. Installation runs
 * in the order table, views, procedures, and the B1 view must come after the enum view it joins.
 * The update and delete procedures refuse to write when the row's timestamp, cast to bigint,
 * differs from the value the caller read earlier through the GET procedure or the B1 view.
 */
using System.Text;
using System.Xml.Serialization;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.Cnf;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Catching;


namespace Cyretra.Comun.Dal.TablasGen
{
    /// <summary>
    /// Exposes its schema, name, table and install entry point through explicit ILibMefDalComponent
    /// members, which forward to the class's own members.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsMonedaED))]
    public class clsMonedaED : LibED, ILibMefDalComponent
    {
        #region Constructor

        public clsMonedaED()
            : base()
        {
            // Every object name built below is prefixed with this schema, so changing it moves the
            // table, views and procedures together.
            DbSchema = "dbo";
        }

        #endregion //Constructor

        #region ILibMefDalComponent Members


        string ILibMefDalComponent.DbSchema
        {
            get { return DbSchema; }
        }


        string ILibMefDalComponent.Name
        {
            // Uses the runtime type, so a derived class reports its own name rather than
            // clsMonedaED.
            get { return this.GetType().Name; }
        }
        string ILibMefDalComponent.Table
        {
            // Must match the table name written into the Sql* strings and the object names passed
            // to insDbo, LibViews and LibStoredProc.
            get { return "Moneda"; }
        }


        bool ILibMefDalComponent.InstallTable()
        {
            // Forwards to InstalarTabla so interface callers and direct callers follow the same
            // install path.
            return InstalarTabla();
        }


        public bool InstalarTabla()
        {
            bool result = false;
            // The result reflects only table creation: once CrearTabla succeeds, views and
            // procedures are attempted and true is returned whatever they report. If the table is
            // not created, neither views nor procedures are attempted.
            if (CrearTabla())
            {
                // Views are created before procedures; Gp_MonedaSCH selects from Gv_Moneda_B1.
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }

            return result;
        }


        public bool InstalarVistasYSps()
        {
            bool result = false;
            // Rebuilds views and procedures over an existing table without issuing CREATE TABLE,
            // so stored rows are left alone; when the table is missing nothing is created and
            // false is returned.
            if (insDbo.Exists(DbSchema + ".Moneda", eDboType.Tabla))
            {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }


        private bool CrearTabla()
        {
            // The CREATE TABLE text comes from SqlCreateTable, and the name passed here must agree
            // with the one written inside that text.
            bool result = insDbo.Create(DbSchema + ".Moneda", SqlCreateTable(), false, eDboType.Tabla);

            return result;
        }


        private bool CrearVistas()
        {
            bool result = false;

            LibViews lib = new LibViews();
            // The enum view is built from eTipoDeMoneda and supplies the DbValue and StrValue
            // columns that Gv_Moneda_B1 joins on, so it has to exist before the next call creates
            // B1. The returned value reflects only the second Create.
            result = lib.Create(DbSchema + ".Gv_EnumTipoDeMoneda", LibTpvCreator.SqlViewStandardEnum(typeof(Cyretra.Comun.Ccl.TablasGen.eTipoDeMoneda), InsSql), true, true);
            result = lib.Create(DbSchema + ".Gv_Moneda_B1", SqlViewB1(), true);

            lib.Dispose();
            return result;
        }


        private bool CrearProcedimientos()
        {
            bool result = false;


            LibStoredProc lib = new LibStoredProc();
            // Every procedure is attempted even after an earlier one fails; a failed creation sets
            // result to false and nothing sets it back.
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaINS", SqlSpInsParameters(), SqlSpIns(), true) ? false : result;
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaUPD", SqlSpUpdParameters(), SqlSpUpd(), true) ? false : result;
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaDEL", SqlSpDelParameters(), SqlSpDel(), true) ? false : result;
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaGET", SqlSpGetParameters(), SqlSpGet(), true) ? false : result;
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaSCH", SqlSpSearchParameters(), SqlSpSearch(), true) ? false : result;
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) ? false : result;
            result = !lib.CreateStoredProcedure(DbSchema + ".Gp_MonedaINST", SqlSpInstParameters(), SqlSpInst(), true) ? false : result;

            lib.Dispose();

            return result;
        }


        public bool BorrarVistasYSps()
        {
            bool result = false;

            LibStoredProc lib = new LibStoredProc();
            LibViews viewsLib = new LibViews();
            // Procedures are dropped first, then Gv_Moneda_B1 before Gv_EnumTipoDeMoneda, the
            // reverse of the creation order, since B1 depends on the enum view.
            result = !lib.Drop(DbSchema + ".Gp_MonedaINS") ? false : result;
            result = !lib.Drop(DbSchema + ".Gp_MonedaUPD") ? false : result;
            result = !lib.Drop(DbSchema + ".Gp_MonedaDEL") ? false : result;
            result = lib.Drop(DbSchema + ".Gp_MonedaGET");
            result = !lib.Drop(DbSchema + ".Gp_MonedaGetFk") ? false : result;
            result = !lib.Drop(DbSchema + ".Gp_MonedaSCH") ? false : result;
            result = !lib.Drop(DbSchema + ".Gp_MonedaINST") ? false : result;
            result = !viewsLib.Drop(DbSchema + ".Gv_Moneda_B1") ? false : result;
            result = !viewsLib.Drop(DbSchema + ".Gv_EnumTipoDeMoneda") ? false : result;

            lib.Dispose();
            viewsLib.Dispose();
            return result;
        }

        #endregion // ILibMefDalComponent Members


        #region SQL Sentences (Queries)

        private string SqlCreateTable()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine(InsSql.CreateTable("Moneda", DbSchema) + " ( ");
            // Codigo holds at most 4 characters and is the clustered primary key, so inserting a
            // second row with the same Codigo is rejected by the database.
            strSql.AppendLine("Codigo" + InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnMonCodigo NOT NULL, ");
            strSql.AppendLine("Nombre" + InsSql.VarCharTypeForDb(80) + " CONSTRAINT nnMonNombre NOT NULL, ");
            // Simbolo carries no NOT NULL constraint and defaults to an empty string when an
            // INSERT omits it.
            strSql.AppendLine("Simbolo" + InsSql.VarCharTypeForDb(20) + " CONSTRAINT d_MonSi DEFAULT (''), ");
            // Activa and TipoDeMoneda are one character each; the insert procedure defaults them
            // to 'N' and '0'.
            strSql.AppendLine("Activa" + InsSql.CharTypeForDb(1) + " CONSTRAINT nnMonActiva NOT NULL, ");
            strSql.AppendLine("TipoDeMoneda" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_MonTipoDeMoneda NOT NULL, ");
            // The database changes fldTimeStamp on every write to the row; the update and delete
            // procedures compare it to detect a write made by someone else since the caller read
            // the row.
            strSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            strSql.AppendLine("CONSTRAINT p_Moneda PRIMARY KEY CLUSTERED");
            strSql.AppendLine("(Codigo ASC)");
            strSql.AppendLine(")");

            return strSql.ToString();
        }

        private string SqlViewB1()
        {
            StringBuilder strSql = new StringBuilder();

            // Joins each row to the enum view to add TipoDeMonedaStr, the text for the stored
            // code. Because the join is inner, a row whose TipoDeMoneda has no match in the enum
            // view is absent from this view and therefore from searches.
            strSql.AppendLine("SELECT Codigo, Nombre, Simbolo, Activa, TipoDeMoneda, " + DbSchema + ".Gv_EnumTipoDeMoneda.StrValue AS TipoDeMonedaStr");
            // fldTimeStampBigint gives clients the row version as a number, the value the update
            // and delete procedures take in @TimeStampAsInt.
            strSql.AppendLine(", Moneda.fldTimeStamp, CAST(Moneda.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            strSql.AppendLine("FROM " + DbSchema + ".Moneda");
            strSql.AppendLine("INNER JOIN " + DbSchema + ".Gv_EnumTipoDeMoneda");
            // The case-sensitive collation means codes that differ only by letter case do not
            // match.
            strSql.AppendLine("ON " + DbSchema + ".Moneda.TipoDeMoneda COLLATE MODERN_SPANISH_CS_AS");
            strSql.AppendLine(" = " + DbSchema + ".Gv_EnumTipoDeMoneda.DbValue");
            
            return strSql.ToString();
        }

        private string SqlSpInsParameters()
        {
            StringBuilder strSql = new StringBuilder();

            // Only @Codigo has no default. Example: calling with just @Codigo = 'ABC' inserts
            // Nombre '', Simbolo '', Activa 'N' and TipoDeMoneda '0'.
            strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            strSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(80) + " = '',");
            strSql.AppendLine("@Simbolo" + InsSql.VarCharTypeForDb(20) + " = '',");
            strSql.AppendLine("@Activa" + InsSql.CharTypeForDb(1) + " = 'N',");
            strSql.AppendLine("@TipoDeMoneda" + InsSql.CharTypeForDb(1) + " = '0'");
            
            return strSql.ToString();
        }


        private string SqlSpIns()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            strSql.AppendLine("        BEGIN TRAN");
            strSql.AppendLine("            INSERT INTO " + DbSchema + ".Moneda(");
            strSql.AppendLine("            Codigo,");
            strSql.AppendLine("            Nombre,");
            strSql.AppendLine("            Simbolo,");
            strSql.AppendLine("            Activa,");
            strSql.AppendLine("            TipoDeMoneda)");
            strSql.AppendLine("            VALUES(");
            strSql.AppendLine("            @Codigo,");
            strSql.AppendLine("            @Nombre,");
            strSql.AppendLine("            @Simbolo,");
            strSql.AppendLine("            @Activa,");
            strSql.AppendLine("            @TipoDeMoneda)");
            
            // Returns the INSERT row count, 1 when the row is added; a duplicate Codigo fails on
            // the primary key p_Moneda instead.
            strSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            strSql.AppendLine("        COMMIT TRAN");
            strSql.AppendLine("        RETURN @ReturnValue ");
            strSql.AppendLine("END");
            
            return strSql.ToString();
        }


        private string SqlSpUpdParameters()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            strSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(80) + ",");
            strSql.AppendLine("@Simbolo" + InsSql.VarCharTypeForDb(20) + ",");
            strSql.AppendLine("@Activa" + InsSql.CharTypeForDb(1) + ",");
            strSql.AppendLine("@TipoDeMoneda" + InsSql.CharTypeForDb(1) + ",");
            // @TimeStampAsInt is the fldTimeStampBigint value the caller read for this Codigo
            // before editing.
            strSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            
            return strSql.ToString();
        }


        private string SqlSpUpd()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            strSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            strSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            // @ReturnValue stays -1 on each path that does not reach the UPDATE, that is a missing
            // row or a stale version, and both paths also raise an error.
            strSql.AppendLine("   SET @ReturnValue = -1");
            strSql.AppendLine("   SET @ValidationMsg = ''");
            strSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Moneda WHERE Codigo = @Codigo)");
            strSql.AppendLine("   BEGIN");
            strSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Moneda WHERE Codigo = @Codigo");
            // Example: the caller read fldTimeStampBigint 5000; if another session wrote the row
            // since, its version no longer casts to 5000, this test fails and the stale-record
            // error is raised with nothing changed.
            strSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            strSql.AppendLine("      BEGIN");
            // Emitted as a T-SQL comment line inside the procedure body, so it does nothing when
            // the procedure runs.
            strSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_MonedaCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            strSql.AppendLine("         BEGIN TRAN");
            strSql.AppendLine("         UPDATE " + DbSchema + ".Moneda");
            strSql.AppendLine("            SET Nombre = @Nombre,");
            strSql.AppendLine("               Simbolo = @Simbolo,");
            strSql.AppendLine("               Activa = @Activa,");
            strSql.AppendLine("               TipoDeMoneda = @TipoDeMoneda");
            // Repeating the timestamp in the WHERE means a write landing between the check above
            // and this UPDATE leaves zero rows affected, which then raises the stale-record error
            // after the commit.
            strSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            strSql.AppendLine("               AND Codigo = @Codigo");
            strSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            strSql.AppendLine("         IF @@ERROR = 0");
            strSql.AppendLine("         BEGIN");
            strSql.AppendLine("            COMMIT TRAN");
            strSql.AppendLine("            IF @ReturnValue = 0");
            // Severity 14 reaches the client as an error rather than as an informational message,
            // so the calling code sees the failure as an exception.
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
            strSql.AppendLine("      ELSE");
            strSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            strSql.AppendLine("   END");
            strSql.AppendLine("   ELSE");
            strSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            // Returns 1 after a successful update, 0 when the row changed between the check and
            // the UPDATE, and -1 otherwise.
            strSql.AppendLine("   RETURN @ReturnValue");
            strSql.AppendLine("END");
            
            return strSql.ToString();
        }


        private string SqlSpDelParameters()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            // Delete needs only the key and the version read by the caller; no other column is
            // checked.
            strSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            
            return strSql.ToString();
        }


        private string SqlSpDel()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            strSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            strSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            strSql.AppendLine("   SET @ReturnValue = -1");
            strSql.AppendLine("   SET @ValidationMsg = ''");
            strSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".Moneda WHERE Codigo = @Codigo)");
            strSql.AppendLine("   BEGIN");
            strSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Moneda WHERE Codigo = @Codigo");
            // Applies the same version comparison as Gp_MonedaUPD, so a row changed since the
            // caller read it is not deleted.
            strSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            strSql.AppendLine("      BEGIN");
            // Emitted as a T-SQL comment line; no dependency check runs before the delete.
            strSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_MonedaCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            strSql.AppendLine("         BEGIN TRAN");
            strSql.AppendLine("         DELETE FROM " + DbSchema + ".Moneda");
            strSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            strSql.AppendLine("               AND Codigo = @Codigo");
            // 1 when the row is deleted, 0 when it changed after the version check.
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
        }


        private string SqlSpGetParameters()
        {
            StringBuilder strSql = new StringBuilder();

            // The only parameter, with no default, so every call must name a Codigo.
            strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4));
            
            return strSql.ToString();
        }


        private string SqlSpGet()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   SELECT ");
            strSql.AppendLine("         Codigo,");
            strSql.AppendLine("         Nombre,");
            strSql.AppendLine("         Simbolo,");
            strSql.AppendLine("         Activa,");
            strSql.AppendLine("         TipoDeMoneda,");
            // Returns both the raw timestamp and its bigint form; the bigint is what the update
            // and delete procedures expect in @TimeStampAsInt.
            strSql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            strSql.AppendLine("         fldTimeStamp");
            strSql.AppendLine("      FROM " + DbSchema + ".Moneda");
            strSql.AppendLine("      WHERE Moneda.Codigo = @Codigo");
            // Returns the number of rows read: 1 when Codigo exists and 0 otherwise, since Codigo
            // is the primary key.
            strSql.AppendLine("   RETURN @@ROWCOUNT");
            strSql.AppendLine("END");
            
            return strSql.ToString();
        }


        private string SqlSpSearchParameters()
        {
            StringBuilder strSql = new StringBuilder();

            // All four parameters are optional; @SQLWhere and @SQLOrderBy are SQL fragments given
            // without the WHERE and ORDER BY keywords, up to 2000 and 500 characters.
            strSql.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            strSql.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            strSql.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            strSql.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'"); 
            
            return strSql.ToString();
        }


        private string SqlSpSearch()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");

            strSql.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            strSql.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10) );
            // Only 'S' enables TOP 500; any other value, including the default 'N', returns every
            // matching row.
            strSql.AppendLine("   IF(@UseTopClausule = 'S') ");
            strSql.AppendLine("    SET @TopClausule = 'TOP 500'");
            strSql.AppendLine("   ELSE ");
            strSql.AppendLine("    SET @TopClausule = ''");
            strSql.AppendLine("   SET @strSQL = ");
            // @DateFormat is placed directly after SET DateFormat, so the caller passes a format
            // name such as dmy, which governs how date literals in @SQLWhere are read.
            strSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            strSql.AppendLine("    ' SELECT ' + @TopClausule + '");
            strSql.AppendLine("      Codigo,");
            strSql.AppendLine("      Nombre,");
            strSql.AppendLine("      Simbolo,");
            strSql.AppendLine("      TipoDeMoneda,");

            // The doubled quotes are escapes inside the T-SQL literal, so the executed query
            // selects the constant 'COLPIVOTE' as ColControl.
            strSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
            strSql.AppendLine("      FROM " + DbSchema + ".Gv_Moneda_B1");
            // The leading quote closes the literal begun at SET @strSQL; the IF that follows is
            // procedure code, not part of the dynamic query.
            strSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            // The fragments are appended verbatim and may name any column of Gv_Moneda_B1, not
            // only the selected ones. Example: @DateFormat dmy, @UseTopClausule 'S', @SQLWhere
            // Activa = 'S', @SQLOrderBy Nombre yields SET DateFormat dmy SELECT TOP 500 Codigo,
            // Nombre, Simbolo, TipoDeMoneda, 'COLPIVOTE' AS ColControl FROM dbo.Gv_Moneda_B1 WHERE
            // Activa = 'S' ORDER BY Nombre.
            strSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            strSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            strSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            strSql.AppendLine("   EXEC(@strSQL)");
            strSql.AppendLine("END");
            
            return strSql.ToString();
        }


        private string SqlSpGetFKParameters()
        {
            StringBuilder strSql = new StringBuilder();

            // Returns an empty string, so Gp_MonedaGetFk is created with no parameters.
            return strSql.ToString();
        }


        private string SqlSpGetFK()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   SELECT ");
            // Returns every row of the table with no filter and without the timestamp columns.
            strSql.AppendLine("      " + DbSchema + ".Moneda.Codigo,");
            strSql.AppendLine("      " + DbSchema + ".Moneda.Nombre,");
            strSql.AppendLine("      " + DbSchema + ".Moneda.Simbolo,");
            strSql.AppendLine("      " + DbSchema + ".Moneda.Activa,");
            strSql.AppendLine("      " + DbSchema + ".Moneda.TipoDeMoneda");
            strSql.AppendLine("      FROM " + DbSchema + ".Moneda");
            strSql.AppendLine("   RETURN @@ROWCOUNT");
            strSql.AppendLine("END");
            
            return strSql.ToString();
        }


        private string SqlSpInstParameters()
        {
            StringBuilder strSql = new StringBuilder();

            // Unlike the insert procedure, every parameter here is required and no version value
            // is taken.
            strSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            strSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(80) + ",");
            strSql.AppendLine("@Simbolo" + InsSql.VarCharTypeForDb(20) + ",");
            strSql.AppendLine("@Activa" + InsSql.CharTypeForDb(1) + ",");
            strSql.AppendLine("@TipoDeMoneda" + InsSql.CharTypeForDb(1));
            
            return strSql.ToString();
        }


        private string SqlSpInst()
        {
            StringBuilder strSql = new StringBuilder();

            strSql.AppendLine("BEGIN");
            strSql.AppendLine("	BEGIN TRAN");
            // Works as an upsert keyed on Codigo: the UPDATE runs first and the INSERT only when
            // it matched no row, so repeated calls with one Codigo leave a single row. No version
            // check is made, so it writes over whatever the row holds.
            strSql.AppendLine("         UPDATE " + DbSchema + ".Moneda");
            strSql.AppendLine("            SET Nombre = @Nombre,");
            strSql.AppendLine("               Simbolo = @Simbolo,");
            strSql.AppendLine("               Activa = @Activa,");
            strSql.AppendLine("               TipoDeMoneda = @TipoDeMoneda");
            strSql.AppendLine("               WHERE Codigo = @Codigo");
            // Read right after the UPDATE, so @@ROWCOUNT counts the rows it changed and 0 means
            // the Codigo is new.
            strSql.AppendLine("	IF @@ROWCOUNT = 0");
            strSql.AppendLine("        INSERT INTO " + DbSchema + ".Moneda(");
            strSql.AppendLine("            Codigo,");
            strSql.AppendLine("            Nombre,");
            strSql.AppendLine("            Simbolo,");
            strSql.AppendLine("            Activa,");
            strSql.AppendLine("            TipoDeMoneda)");
            strSql.AppendLine("        VALUES(");
            strSql.AppendLine("            @Codigo,");
            strSql.AppendLine("            @Nombre,");
            strSql.AppendLine("            @Simbolo,");
            strSql.AppendLine("            @Activa,");
            strSql.AppendLine("            @TipoDeMoneda)");
            strSql.AppendLine(" 	IF @@ERROR = 0");
            strSql.AppendLine(" 		COMMIT TRAN");
            strSql.AppendLine(" 	ELSE");
            strSql.AppendLine(" 		ROLLBACK");
            strSql.AppendLine("END ");
            return strSql.ToString();
        }
        #endregion
    }
}
