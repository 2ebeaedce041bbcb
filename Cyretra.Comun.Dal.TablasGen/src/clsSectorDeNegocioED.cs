/*
 * Installs the SectorDeNegocio table in the Comun schema, together with one view and six stored
 * procedures, all produced as T-SQL text. Each Sql* method builds one script fragment with a
 * StringBuilder and the InsSql type helpers. The Crear* methods pass those fragments to insDbo,
 * LibViews and LibStoredProc. InstalarTabla, also reached through
 * ILibMefDalComponent.InstallTable, creates the table first and only then the view and procedures,
 * because those objects read from the table. InstalarVistasYSps rebuilds them on an existing
 * table, and BorrarVistasYSps drops them. Every object name and script reference is prefixed with
 * DbSchema, which is set in the constructor.
 */
using System.Text;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// Data-access component for the SectorDeNegocio table. It carries its own type as component
    /// metadata and exposes installation through ILibMefDalComponent.
    /// </summary>
    [LibMefDalComponentMetadataAttribute(typeof(clsSectorDeNegocioED))]
    public class clsSectorDeNegocioED : LibED,ILibMefDalComponent {
        #region Constructor

        /// <summary>
        /// DbSchema must be set here, before any Sql* or Crear* method runs, because every
        /// generated name and script reference is built from it.
        /// </summary>
        public clsSectorDeNegocioED() {
            DbSchema = "Comun";
        }
        #endregion Constructor

        #region ILibMefDalComponent Members

        /// <summary>
        /// The interface members are implemented explicitly, so they can only be reached through an
        /// ILibMefDalComponent reference; this one returns the DbSchema set in the constructor.
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get { return DbSchema; }
        }

        /// <summary>
        /// Uses the runtime type, so a derived class would report its own name rather than
        /// clsSectorDeNegocioED.
        /// </summary>
        string ILibMefDalComponent.Name {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// The same table name is written by hand into every script below, so renaming the table
        /// means changing all of those strings as well.
        /// </summary>
        string ILibMefDalComponent.Table {
            get { return "SectorDeNegocio"; }
        }

        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }

        #endregion ILibMefDalComponent Members

        #region Sentencias SQL

        /// <summary>
        /// Descripcion, at most 20 characters and not null, is both the only data column and the
        /// clustered primary key. fldTimeStamp is the row version that the UPD and DEL procedures
        /// compare for optimistic concurrency. The last column line ends with a comma because the
        /// PRIMARY KEY constraint follows inside the same parentheses.
        /// </summary>
        private string SqlCreateTable() {

            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine(InsSql.CreateTable("SectorDeNegocio", DbSchema) + " ( ");
            mBuild.AppendLine("Descripcion" + InsSql.VarCharTypeForDb(20) + " CONSTRAINT nnSecDeNegDescripcio NOT NULL, ");
            mBuild.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");

            mBuild.AppendLine("CONSTRAINT p_SectorDeNegocio PRIMARY KEY CLUSTERED");
            mBuild.AppendLine("(Descripcion ASC)");
            mBuild.AppendLine(")");

            return mBuild.ToString();
        }

        private string SqlViewB1() {
            StringBuilder mBuild = new StringBuilder();
            mBuild.AppendLine("SELECT Descripcion");
            mBuild.AppendLine(", fldTimeStamp, CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint");
            mBuild.AppendLine("FROM " + DbSchema + ".SectorDeNegocio");

            return mBuild.ToString();
        }

        /// <summary>
        /// Only the key is passed, because the server fills fldTimeStamp itself.
        /// </summary>
        private string SqlSpInsParameters() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(20));

            return mBuild.ToString();
        }

        private string SqlSpIns() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("BEGIN");
            mBuild.AppendLine("   SET NOCOUNT ON;");
            mBuild.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10,0));
            mBuild.AppendLine("        BEGIN TRAN");
            mBuild.AppendLine("            INSERT INTO " + DbSchema + ".SectorDeNegocio(");
            mBuild.AppendLine("            Descripcion)");
            mBuild.AppendLine("            VALUES(");
            mBuild.AppendLine("            @Descripcion)");
            mBuild.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            mBuild.AppendLine("        COMMIT TRAN");
            mBuild.AppendLine("        RETURN @ReturnValue ");
            mBuild.AppendLine("END");

            return mBuild.ToString();
        }

        private string SqlSpUpdParameters() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(20) + ",");
            mBuild.AppendLine("@DescripcionOriginal" + InsSql.VarCharTypeForDb(20) + ",");
            mBuild.AppendLine(" @TimeStampAsInt " + InsSql.BigintTypeForDb());

            return mBuild.ToString();
        }

        /// <summary>
        /// The return value starts at -1. A missing row raises 'El registro no existe.' A stored
        /// version that differs from the caller's raises the another-user message. Otherwise the
        /// update runs in a transaction and returns the rows changed. Example: a caller reads
        /// fldTimeStampBigint 2001, another user then saves the row and its version moves past
        /// 2001, so the caller's update with 2001 fails the comparison and nothing is written.
        /// </summary>
        private string SqlSpUpd() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("BEGIN");
            mBuild.AppendLine("   SET NOCOUNT ON;");
            mBuild.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            mBuild.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            mBuild.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            mBuild.AppendLine("   SET @ReturnValue = -1");
            mBuild.AppendLine("   SET @ValidationMsg = ''");
            // The existence check comes first so that a missing row gets its own message, distinct
            // from a version conflict.
            mBuild.AppendLine("   IF EXISTS(SELECT Descripcion FROM " + DbSchema + ".SectorDeNegocio WHERE Descripcion = @DescripcionOriginal)");
            mBuild.AppendLine("   BEGIN");
            mBuild.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".SectorDeNegocio WHERE Descripcion = @DescripcionOriginal");
            // The comparison is done in bigint form because that is the form callers receive from
            // the view and from the GET procedure.
            mBuild.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            mBuild.AppendLine("      BEGIN");
            // This line is emitted as a T-SQL comment, so nothing runs at this point of the
            // procedure.
            mBuild.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_SectorDeNegocioCanBeUpdated @Descripcion, @CurrentTimeStamp, @ValidationMsg out");
            mBuild.AppendLine("         BEGIN TRAN");
            mBuild.AppendLine("         UPDATE " + DbSchema + ".SectorDeNegocio");
            mBuild.AppendLine("            SET Descripcion = @Descripcion");
            // Matching on the version again means that a change made between the check and the
            // update leaves 0 rows. That case is reported after the commit on the next lines.
            mBuild.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            mBuild.AppendLine("               AND Descripcion = @DescripcionOriginal");
            mBuild.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            mBuild.AppendLine("         IF @@ERROR = 0");
            mBuild.AppendLine("         BEGIN");
            mBuild.AppendLine("            COMMIT TRAN");
            mBuild.AppendLine("            IF @ReturnValue = 0");
            mBuild.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            mBuild.AppendLine("         END");
            mBuild.AppendLine("         ELSE");
            mBuild.AppendLine("         BEGIN");
            // On an error the procedure returns -1 and raises a message that includes the error
            // number.
            mBuild.AppendLine("            SET @ReturnValue = -1");
            mBuild.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            mBuild.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            mBuild.AppendLine("            ROLLBACK");
            mBuild.AppendLine("         END");
            mBuild.AppendLine("      END");
            mBuild.AppendLine("      ELSE");
            mBuild.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            mBuild.AppendLine("   END");
            mBuild.AppendLine("   ELSE");
            mBuild.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            mBuild.AppendLine("   RETURN @ReturnValue");
            mBuild.AppendLine("END");

            return mBuild.ToString();
        }

        private string SqlSpDelParameters() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(20) + ",");
            mBuild.AppendLine(" @TimeStampAsInt " + InsSql.BigintTypeForDb());

            return mBuild.ToString();
        }

        /// <summary>
        /// Same flow as SqlSpUpd, with a DELETE instead of an UPDATE. Missing rows, version
        /// mismatches and rows lost to a concurrent change each raise an error, and the return
        /// value is the count of deleted rows or -1.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("BEGIN");
            mBuild.AppendLine("   SET NOCOUNT ON;");
            mBuild.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            mBuild.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            mBuild.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10,0));
            mBuild.AppendLine("   SET @ReturnValue = -1");
            mBuild.AppendLine("   SET @ValidationMsg = ''");
            mBuild.AppendLine("   IF EXISTS(SELECT Descripcion FROM " + DbSchema + ".SectorDeNegocio WHERE Descripcion = @Descripcion)");
            mBuild.AppendLine("   BEGIN");
            mBuild.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".SectorDeNegocio WHERE Descripcion = @Descripcion");
            mBuild.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            mBuild.AppendLine("      BEGIN");
            mBuild.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_SectorDeNegocioCanBeDeleted @Descripcion, @CurrentTimeStamp, @ValidationMsg out");
            mBuild.AppendLine("         BEGIN TRAN");
            mBuild.AppendLine("         DELETE FROM " + DbSchema + ".SectorDeNegocio");
            mBuild.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            mBuild.AppendLine("               AND Descripcion = @Descripcion");
            mBuild.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            mBuild.AppendLine("         IF @@ERROR = 0");
            mBuild.AppendLine("         BEGIN");
            mBuild.AppendLine("            COMMIT TRAN");
            mBuild.AppendLine("            IF @ReturnValue = 0");
            mBuild.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            mBuild.AppendLine("         END");
            mBuild.AppendLine("         ELSE");
            mBuild.AppendLine("         BEGIN");
            mBuild.AppendLine("            SET @ReturnValue = -1");
            mBuild.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            mBuild.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            mBuild.AppendLine("            ROLLBACK");
            mBuild.AppendLine("         END");
            mBuild.AppendLine("      END");
            mBuild.AppendLine("      ELSE");
            mBuild.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            mBuild.AppendLine("   END");
            mBuild.AppendLine("   ELSE");
            mBuild.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            mBuild.AppendLine("   RETURN @ReturnValue");
            mBuild.AppendLine("END");

            return mBuild.ToString();
        }

        /// <summary>
        /// The single key parameter of the GET procedure.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(20));

            return mBuild.ToString();
        }

        private string SqlSpGet() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("BEGIN");
            mBuild.AppendLine("   SET NOCOUNT ON;");
            mBuild.AppendLine("   SELECT ");
            mBuild.AppendLine("         Descripcion,");
            mBuild.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            mBuild.AppendLine("         fldTimeStamp");
            mBuild.AppendLine("      FROM " + DbSchema + ".SectorDeNegocio");
            mBuild.AppendLine("      WHERE Descripcion = @Descripcion");
            mBuild.AppendLine("   RETURN @@ROWCOUNT");
            mBuild.AppendLine("END");

            return mBuild.ToString();
        }

        private string SqlSpSearchParameters() {

            StringBuilder mBuild = new StringBuilder();
            mBuild.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            mBuild.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            mBuild.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            mBuild.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return mBuild.ToString();
        }

        private string SqlSpSearch() {

            StringBuilder mBuild = new StringBuilder();
            mBuild.AppendLine("BEGIN");
            mBuild.AppendLine("   SET NOCOUNT ON;");
            mBuild.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            mBuild.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
            mBuild.AppendLine("   IF(@UseTopClausule = 'S') ");
            mBuild.AppendLine("    SET @TopClausule = 'TOP 500'");
            mBuild.AppendLine("   ELSE ");
            mBuild.AppendLine("    SET @TopClausule = ''");
            mBuild.AppendLine("   SET @strSQL = ");
            mBuild.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            // This string literal stays open until the quote after the view name, so the column
            // list and the FROM clause are all part of @strSQL.
            mBuild.AppendLine("    ' SELECT ' + @TopClausule + '");
            mBuild.AppendLine("      Descripcion,");
            // The doubled quotes become a string literal inside the dynamic SQL, which gives every
            // row a constant ColControl column.
            mBuild.AppendLine("      ''COLPIVOTE'' AS ColControl");
            mBuild.AppendLine("      FROM " + DbSchema + ".Gv_SectorDeNegocio_B1'");
            mBuild.AppendLine("   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            mBuild.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            mBuild.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            mBuild.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            mBuild.AppendLine("   EXEC(@strSQL)");
            mBuild.AppendLine("END");
            return mBuild.ToString();
        }


        /// <summary>
        /// Returns an empty parameter list, so the GetFk procedure takes no arguments.
        /// </summary>
        private string SqlSpGetFKParameters() {
            StringBuilder mBuild = new StringBuilder();
            return mBuild.ToString();
        }

        /// <summary>
        /// Lists every Descripcion, with no filter and no ordering. The return value is the number
        /// of rows.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder mBuild = new StringBuilder();

            mBuild.AppendLine("BEGIN");
            mBuild.AppendLine("   SET NOCOUNT ON;");
            mBuild.AppendLine("   SELECT ");
            mBuild.AppendLine("      " + DbSchema + ".SectorDeNegocio.Descripcion");
            mBuild.AppendLine("      FROM " + DbSchema + ".SectorDeNegocio");
            mBuild.AppendLine("   RETURN @@ROWCOUNT");
            mBuild.AppendLine("END");

            return mBuild.ToString();
        }

        #endregion Sentencias SQL

        #region Procedimientos de Insatalación

        /// <summary>
        /// The result of this call decides whether InstalarTabla goes on to create the view and
        /// procedures.
        /// </summary>
        private bool CrearTabla() {
            bool bResult;
            bResult = insDbo.Create(DbSchema + ".SectorDeNegocio", SqlCreateTable(), false, eDboType.Table);
            return bResult;
        }

        /// <summary>
        /// Creates the single view and releases the LibViews helper before returning its result.
        /// </summary>
        private bool CrearVistas() {
            bool bResult = false;
            LibCyretra.Aos.Dal.LibViews vwTmp = new LibCyretra.Aos.Dal.LibViews();
            bResult = vwTmp.Create(DbSchema + ".Gv_SectorDeNegocio_B1", SqlViewB1(), true);
            vwTmp.Dispose();
            return bResult;
        }

        /// <summary>
        /// Each CreateStoredProcedure call sits to the left of &amp;&amp; and so is evaluated
        /// before bResult. Every procedure is therefore attempted even after an earlier one fails,
        /// and the method returns true only if all six succeed.
        /// </summary>
        private bool CrearProcedimientos() {
            bool bResult = false;
            LibCyretra.Aos.Dal.LibStoredProc spTmp = new LibCyretra.Aos.Dal.LibStoredProc();
            bResult = spTmp.CreateStoredProcedure(DbSchema + ".Gp_SectorDeNegocioINS", SqlSpInsParameters(), SqlSpIns(), true);
            bResult = spTmp.CreateStoredProcedure(DbSchema + ".Gp_SectorDeNegocioUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && bResult;
            bResult = spTmp.CreateStoredProcedure(DbSchema + ".Gp_SectorDeNegocioDEL", SqlSpDelParameters(), SqlSpDel(), true) && bResult;
            bResult = spTmp.CreateStoredProcedure(DbSchema + ".Gp_SectorDeNegocioGET", SqlSpGetParameters(), SqlSpGet(), true) && bResult;
            bResult = spTmp.CreateStoredProcedure(DbSchema + ".Gp_SectorDeNegocioSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && bResult;
            bResult = spTmp.CreateStoredProcedure(DbSchema + ".Gp_SectorDeNegocioGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && bResult;
            spTmp.Dispose();
            return bResult;
        }

        /// <summary>
        /// If the table cannot be created, nothing else is attempted. Once the table is created the
        /// method returns true, and the results of CrearVistas and CrearProcedimientos do not
        /// change that value.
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
        /// Rebuilds the view and procedures only when the table already exists; otherwise it does
        /// nothing and returns false. As in InstalarTabla, their individual results are not part of
        /// the returned value.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool bResult = false;

            if (insDbo.Exists(DbSchema + ".SectorDeNegocio", eDboType.Table)) {
                CrearVistas();
                CrearProcedimientos();
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Drops all six procedures and then the view, so the search procedure that reads the view
        /// is removed first. The same accumulation as in CrearProcedimientos attempts every drop
        /// and returns true only if all seven succeed. The table and its data are left untouched.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool bResult = false;
            LibCyretra.Aos.Dal.LibStoredProc spTmp = new LibCyretra.Aos.Dal.LibStoredProc();
            LibCyretra.Aos.Dal.LibViews vwTmp = new LibCyretra.Aos.Dal.LibViews();

            bResult = spTmp.Drop(DbSchema + ".Gp_SectorDeNegocioINS");
            bResult = spTmp.Drop(DbSchema + ".Gp_SectorDeNegocioUPD") && bResult;
            bResult = spTmp.Drop(DbSchema + ".Gp_SectorDeNegocioDEL") && bResult;
            bResult = spTmp.Drop(DbSchema + ".Gp_SectorDeNegocioGET") && bResult;
            bResult = spTmp.Drop(DbSchema + ".Gp_SectorDeNegocioGetFk") && bResult;
            bResult = spTmp.Drop(DbSchema + ".Gp_SectorDeNegocioSCH") && bResult;
            bResult = vwTmp.Drop(DbSchema + ".Gv_SectorDeNegocio_B1") && bResult;
            spTmp.Dispose();
            vwTmp.Dispose();
            return bResult;
        }

        #endregion Procedimientos de Insatalación
    }
}
