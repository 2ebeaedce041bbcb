/*
 * Builds and installs the SQL Server objects behind the Cambio table of exchange rates, which is
 * keyed by currency code and effective date: the table itself, the Gv_Cambio_B1 view and seven
 * Gp_Cambio stored procedures. Each Sql* method returns T-SQL text put together with the InsSql
 * type helpers and the DbSchema prefix, and the Crear* methods pass that text to insDbo, LibViews
 * and LibStoredProc to run. InstalarTabla creates the table, then the view, then the procedures,
 * while InstalarVistasYSps repeats the last two for a table that already exists. The update and
 * delete procedures guard against lost updates by comparing the row's timestamp, cast to bigint,
 * with the value the caller last read.
 */
using System.Data.SqlClient;
using System.Text;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Comun.Ccl.TablasGen;
using System.ComponentModel.Composition;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The metadata attribute marks the class as a DAL component. The explicit ILibMefDalComponent
    /// members below report the schema, the class name and the fixed table name "Cambio", and they
    /// route installation to InstalarTabla.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsCambioED))]
    public class clsCambioED : LibED , ILibMefDalComponent {

        #region Constructores
        /// <summary>
        /// The schema is set once, at construction. Every generated script and object name below is
        /// prefixed with DbSchema, so the table, the view and the procedures go into Comun, while
        /// the currency tables they reference stay in dbo.
        /// </summary>
        public clsCambioED() {
            base.DbSchema = "Comun";
        }
        #endregion //Constructores

        #region ILibMefDalComponent Miembros
        /// <summary>
        /// This reads the same base value the constructor set, so the interface sees "Comun" unless
        /// DbSchema is changed later.
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get { return base.DbSchema; }
        }

        string ILibMefDalComponent.Name {
            // Returns the runtime type name, so a subclass would report its own name instead of
            // clsCambioED.
            get { return this.GetType().Name; }
        }

        string ILibMefDalComponent.Table {
            get { return "Cambio"; }
        }

        /// <summary>
        /// Delegates straight to InstalarTabla, so the interface result is true whenever the table
        /// was created, whatever happens to the view and procedures.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }
        #endregion
        #region Funciones Privadas

        /// <summary>
        /// Produces the CREATE TABLE script. The two-column clustered primary key allows one rate
        /// row per currency per effective date: currency "USD" can hold rows for two different
        /// dates but never two rows for the same date. Codes are capped at 4 characters, and rates
        /// hold 25 digits, 4 of them after the decimal point.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine(InsSql.CreateTable("Cambio", DbSchema) + " ( ");
            SQLScript.AppendLine("CodigoMoneda" + InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnCamCodigoMone NOT NULL, ");
            SQLScript.AppendLine("FechaDeVigencia" + InsSql.DateTypeForDb() + " CONSTRAINT nnCamFechaDeVig NOT NULL, ");
            SQLScript.AppendLine("CambioAMonedaLocal" + InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT nnCamCambioAMon NOT NULL, ");
            SQLScript.AppendLine("CambioAMonedaLocalVenta" + InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT nnCamCambioAMon NOT NULL, ");
            SQLScript.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
            SQLScript.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
            // The procedures read this column back into a timestamp variable and compare it before
            // writing, which is what detects concurrent edits.
            SQLScript.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            SQLScript.AppendLine("CONSTRAINT p_Cambio PRIMARY KEY CLUSTERED");
            SQLScript.AppendLine("(CodigoMoneda ASC, FechaDeVigencia ASC)");

            // The foreign-key target depends on the running program. When ProgramInitialsStr3
            // equals LibProduct.GetInitialsNomina(), the table references dbo.IGNOM_Moneda;
            // otherwise it references dbo.Moneda. ON UPDATE CASCADE carries a changed currency
            // Codigo into the Cambio rows that use it. The leading comma continues the column list
            // after the primary-key clause, which the final ")" closes.
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3, LibProduct.GetInitialsNomina())) {
                SQLScript.AppendLine(", CONSTRAINT fk_CambioMoneda FOREIGN KEY (CodigoMoneda) REFERENCES dbo.IGNOM_Moneda(Codigo) ON UPDATE CASCADE");
            }
            else {
                SQLScript.AppendLine(", CONSTRAINT fk_CambioMoneda FOREIGN KEY (CodigoMoneda) REFERENCES dbo.Moneda(Codigo) ON UPDATE CASCADE");
            }
            SQLScript.AppendLine(")");

            return SQLScript.ToString();
        }

        private string SqlViewB1() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("SELECT Cambio.CodigoMoneda, Nombre, Cambio.FechaDeVigencia, Cambio.CambioAMonedaLocal, Cambio.CambioAMonedaLocalVenta");
            SQLScript.AppendLine(", Cambio.NombreOperador, Cambio.FechaUltimaModificacion");
            SQLScript.AppendLine(", Cambio.fldTimeStamp, CAST(Cambio.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            SQLScript.AppendLine("FROM " + DbSchema + ".Cambio");

            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3, LibProduct.GetInitialsNomina())) {
                SQLScript.AppendLine("INNER JOIN dbo.IGNOM_Moneda ON  " + DbSchema + ".Cambio.CodigoMoneda = dbo.IGNOM_Moneda.Codigo");
            }
            else {
                SQLScript.AppendLine("INNER JOIN dbo.Moneda ON  " + DbSchema + ".Cambio.CodigoMoneda = dbo.Moneda.Codigo");
            }

            return SQLScript.ToString();
        }

        private string SqlSpInsParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
            SQLScript.AppendLine("@CodigoMoneda" + InsSql.VarCharTypeForDb(4)+ ",");
            SQLScript.AppendLine("@FechaDeVigencia" + InsSql.DateTypeForDb() + ",");
            SQLScript.AppendLine("@CambioAMonedaLocal" + InsSql.DecimalTypeForDb(25, 4) + " = 0,");
            SQLScript.AppendLine("@CambioAMonedaLocalVenta" + InsSql.DecimalTypeForDb(25, 4) + " = 0,");
            SQLScript.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
            SQLScript.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");

            return SQLScript.ToString();
        }

        /// <summary>
        /// Insert body. SET DATEFORMAT makes string-to-date conversions inside the body follow the
        /// order the caller passes, such as 'dmy'. Inserting a currency and date pair that already
        /// exists violates the p_Cambio primary key rather than overwriting the row; Gp_CambioINST
        /// is the procedure that overwrites.
        /// </summary>
        private string SqlSpIns() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SET DATEFORMAT @DateFormat");
            SQLScript.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            SQLScript.AppendLine("        BEGIN TRAN");
            SQLScript.AppendLine("            INSERT INTO " + DbSchema + ".Cambio(");
            SQLScript.AppendLine("            CodigoMoneda,");
            SQLScript.AppendLine("            FechaDeVigencia,");
            SQLScript.AppendLine("            CambioAMonedaLocal,");
            SQLScript.AppendLine("            CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("            NombreOperador,");
            SQLScript.AppendLine("            FechaUltimaModificacion)");
            SQLScript.AppendLine("            VALUES(");
            SQLScript.AppendLine("            @CodigoMoneda,");
            SQLScript.AppendLine("            @FechaDeVigencia,");
            SQLScript.AppendLine("            @CambioAMonedaLocal,");
            SQLScript.AppendLine("            @CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("            @NombreOperador,");
            SQLScript.AppendLine("            @FechaUltimaModificacion)");
            // @@ROWCOUNT is captured straight after the INSERT because any later statement would
            // reset it; a successful insert returns 1.
            SQLScript.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            SQLScript.AppendLine("        COMMIT TRAN");
            SQLScript.AppendLine("        RETURN @ReturnValue ");
            SQLScript.AppendLine("END");

            return SQLScript.ToString();
        }

        private string SqlSpUpdParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
            SQLScript.AppendLine("@CodigoMoneda" + InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@FechaDeVigencia" + InsSql.DateTypeForDb() + ",");
            SQLScript.AppendLine("@CambioAMonedaLocal" + InsSql.DecimalTypeForDb(25, 4) + ",");
            SQLScript.AppendLine("@CambioAMonedaLocalVenta" + InsSql.DecimalTypeForDb(25, 4) + ",");
            SQLScript.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            SQLScript.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
            SQLScript.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());

            return SQLScript.ToString();
        }

        private string SqlSpUpd() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SET DATEFORMAT @DateFormat");
            SQLScript.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            SQLScript.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            SQLScript.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            SQLScript.AppendLine("   SET @ReturnValue = -1");
            SQLScript.AppendLine("   SET @ValidationMsg = ''");
            // The checks run in order. If no row has the key, the procedure raises 'El registro no
            // existe.' If a row exists but its current timestamp differs from @TimeStampAsInt, it
            // raises the modified-by-another-user message. Otherwise the update runs. Every
            // RAISERROR uses severity 14, which reaches a SqlClient caller as an exception.
            SQLScript.AppendLine("   IF EXISTS(SELECT CodigoMoneda FROM " + DbSchema + ".Cambio WHERE CodigoMoneda = @CodigoMoneda AND FechaDeVigencia = @FechaDeVigencia)");
            SQLScript.AppendLine("   BEGIN");
            SQLScript.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Cambio WHERE CodigoMoneda = @CodigoMoneda AND FechaDeVigencia = @FechaDeVigencia");
            // Example: the caller reads the row with fldTimeStampBigint 5001, then another user
            // edits it, so the stored row version moves on. The cast now yields a different
            // number, the equality fails and nothing is written.
            SQLScript.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            SQLScript.AppendLine("      BEGIN");
            SQLScript.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_CambioCanBeUpdated @CodigoMoneda,@FechaDeVigencia, @CurrentTimeStamp, @ValidationMsg out");
            SQLScript.AppendLine("         BEGIN TRAN");
            SQLScript.AppendLine("         UPDATE " + DbSchema + ".Cambio");
            SQLScript.AppendLine("            SET CambioAMonedaLocal = @CambioAMonedaLocal,");
            SQLScript.AppendLine("               CambioAMonedaLocalVenta = @CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("               NombreOperador = @NombreOperador,");
            SQLScript.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // The timestamp is repeated in the WHERE clause, so a change committed between the
            // read above and this statement leaves zero rows matched, and the check after COMMIT
            // reports that as a concurrent modification.
            SQLScript.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            SQLScript.AppendLine("               AND CodigoMoneda = @CodigoMoneda");
            SQLScript.AppendLine("               AND FechaDeVigencia = @FechaDeVigencia");
            SQLScript.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            SQLScript.AppendLine("         IF @@ERROR = 0");
            SQLScript.AppendLine("         BEGIN");
            SQLScript.AppendLine("            COMMIT TRAN");
            // COMMIT comes before the zero-row check, so the error is raised with nothing left to
            // undo.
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
        /// Delete needs only the date format, the two key columns and the row version bigint the
        /// caller read earlier.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
            SQLScript.AppendLine("@CodigoMoneda" + InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@FechaDeVigencia" + InsSql.DateTypeForDb() + ",");
            SQLScript.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());

            return SQLScript.ToString();
        }

        /// <summary>
        /// The delete body runs the same existence, timestamp and row-count checks as SqlSpUpd. It
        /// returns 1 when the row was removed, 0 when the guarded DELETE matched nothing, and -1
        /// when the row is missing or its timestamp differs.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SET DATEFORMAT @DateFormat");
            SQLScript.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            SQLScript.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            SQLScript.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            SQLScript.AppendLine("   SET @ReturnValue = -1");
            SQLScript.AppendLine("   SET @ValidationMsg = ''");
            SQLScript.AppendLine("   IF EXISTS(SELECT CodigoMoneda FROM " + DbSchema + ".Cambio WHERE CodigoMoneda = @CodigoMoneda AND FechaDeVigencia = @FechaDeVigencia)");
            SQLScript.AppendLine("   BEGIN");
            SQLScript.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".Cambio WHERE CodigoMoneda = @CodigoMoneda AND FechaDeVigencia = @FechaDeVigencia");
            SQLScript.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            SQLScript.AppendLine("      BEGIN");
            SQLScript.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_CambioCanBeDeleted @CodigoMoneda,@FechaDeVigencia, @CurrentTimeStamp, @ValidationMsg out");
            SQLScript.AppendLine("         BEGIN TRAN");
            SQLScript.AppendLine("         DELETE FROM " + DbSchema + ".Cambio");
            SQLScript.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            SQLScript.AppendLine("               AND CodigoMoneda = @CodigoMoneda");
            SQLScript.AppendLine("               AND FechaDeVigencia = @FechaDeVigencia");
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

        /// <summary>
        /// GET takes only the two key columns and does not set a date format.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@CodigoMoneda" + InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@FechaDeVigencia" + InsSql.DateTypeForDb());

            return SQLScript.ToString();
        }

        private string SqlSpGet() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SELECT ");
            SQLScript.AppendLine("         Cambio.CodigoMoneda,");
            SQLScript.AppendLine("         Cambio.FechaDeVigencia,");
            SQLScript.AppendLine("         Cambio.CambioAMonedaLocal,");
            SQLScript.AppendLine("         Cambio.CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("         Cambio.NombreOperador,");
            SQLScript.AppendLine("         Cambio.FechaUltimaModificacion,");
            SQLScript.AppendLine("         CAST(Cambio.fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            SQLScript.AppendLine("         Cambio.fldTimeStamp");
            SQLScript.AppendLine("      FROM " + DbSchema + ".Cambio");
            SQLScript.AppendLine("             INNER JOIN dbo.Gv_Moneda_B1 ON " + DbSchema + ".Cambio.CodigoMoneda = dbo.Gv_Moneda_B1.Codigo");
            SQLScript.AppendLine("      WHERE Cambio.CodigoMoneda = @CodigoMoneda");
            SQLScript.AppendLine("         AND Cambio.FechaDeVigencia = @FechaDeVigencia");
            SQLScript.AppendLine("   RETURN @@ROWCOUNT");
            SQLScript.AppendLine("END");

            return SQLScript.ToString();
        }


        private string SqlSpSearchParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            SQLScript.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            SQLScript.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            SQLScript.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");

            return SQLScript.ToString();
        }

        private string SqlSpSearch() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
            SQLScript.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
            SQLScript.AppendLine("   IF(@UseTopClausule = 'S') ");
            SQLScript.AppendLine("    SET @TopClausule = 'TOP 500'");
            SQLScript.AppendLine("   ELSE ");
            SQLScript.AppendLine("    SET @TopClausule = ''");


            // The generated text opens a T-SQL literal after "SELECT ' + @TopClausule + '". That
            // literal stays open across the column and FROM lines and closes at the quote that
            // begins the IF line below.
            SQLScript.AppendLine("   SET @strSQL = ");
            SQLScript.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            SQLScript.AppendLine("    ' SELECT ' + @TopClausule + '");
            SQLScript.AppendLine("      " + DbSchema + ".Gv_Cambio_B1.CodigoMoneda,");
            SQLScript.AppendLine("      " + DbSchema + ".Gv_Cambio_B1.FechaDeVigencia,");
            SQLScript.AppendLine("      " + DbSchema + ".Gv_Cambio_B1.CambioAMonedaLocal,");
            SQLScript.AppendLine("      " + DbSchema + ".Gv_Cambio_B1.CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("      " + DbSchema + ".Gv_Cambio_B1.Nombre AS NombreMoneda,");
            // Inside that literal the doubled quotes become single quotes in the executed text, so
            // every result row carries the constant 'COLPIVOTE' in ColControl.
            SQLScript.AppendLine("      ''COLPIVOTE'' AS ColControl");
            SQLScript.AppendLine("      FROM " + DbSchema + ".Gv_Cambio_B1");
            SQLScript.AppendLine("      INNER JOIN dbo.Gv_Moneda_B1 ON  " + DbSchema + ".Gv_Cambio_B1.CodigoMoneda = dbo.Gv_Moneda_B1.Codigo");
            // Example: with @SQLWhere = "CambioAMonedaLocal > 1" and @SQLOrderBy =
            // "FechaDeVigencia DESC", the executed text ends in "WHERE CambioAMonedaLocal > 1
            // ORDER BY FechaDeVigencia DESC". A NULL or empty fragment adds no clause.
            SQLScript.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            SQLScript.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            SQLScript.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            SQLScript.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            // EXEC runs the assembled text as its own batch, so the SET DateFormat at its start
            // applies to the date literals in the WHERE fragment as well.
            SQLScript.AppendLine("   EXEC(@strSQL)");
            SQLScript.AppendLine("END");

            return SQLScript.ToString();
        }

        /// <summary>
        /// GetFk receives a single XML document that lists effective dates.
        /// </summary>
        private string SqlSpGetFKParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@XmlData" + InsSql.XmlTypeForDb());

            return SQLScript.ToString();
        }

        private string SqlSpGetFK() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine(" DECLARE @hdoc int ");
            SQLScript.AppendLine(" EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData ");
            SQLScript.AppendLine("   SET NOCOUNT ON;");
            SQLScript.AppendLine("   SELECT ");
            SQLScript.AppendLine("      " + DbSchema + ".Cambio.CodigoMoneda,");
            SQLScript.AppendLine("      " + DbSchema + ".Cambio.FechaDeVigencia");
            SQLScript.AppendLine("      FROM " + DbSchema + ".Cambio");
            SQLScript.AppendLine("      WHERE ");
            SQLScript.AppendLine("         FechaDeVigencia IN (");
            SQLScript.AppendLine("            SELECT  FechaDeVigencia ");
            SQLScript.AppendLine("            FROM OPENXML( @hdoc, 'GpData/GpResult',2) ");
            SQLScript.AppendLine("            WITH (FechaDeVigencia smalldatetime) AS XmlFKTmp) ");
            SQLScript.AppendLine(" EXEC sp_xml_removedocument @hdoc");
            SQLScript.AppendLine("   RETURN @@ROWCOUNT");
            SQLScript.AppendLine("END");


            return SQLScript.ToString();
        }

        /// <summary>
        /// INST takes every data column, with no defaults and no timestamp.
        /// </summary>
        private string SqlSpInstParameters() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
            SQLScript.AppendLine("@CodigoMoneda" + InsSql.VarCharTypeForDb(4) + ",");
            SQLScript.AppendLine("@FechaDeVigencia" + InsSql.DateTypeForDb() + ",");
            SQLScript.AppendLine("@CambioAMonedaLocal" + InsSql.DecimalTypeForDb(25, 4) + ",");
            SQLScript.AppendLine("@CambioAMonedaLocalVenta" + InsSql.DecimalTypeForDb(25, 4) + ",");
            SQLScript.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            SQLScript.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());

            return SQLScript.ToString();
        }

        /// <summary>
        /// Upsert body. It updates the row for the key and inserts one only when the UPDATE matched
        /// nothing, so two calls with the same currency and date leave a single row holding the
        /// second call's values. Unlike UPD, it compares no timestamp and raises no messages.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder SQLScript = new StringBuilder();

            SQLScript.AppendLine("BEGIN");
            SQLScript.AppendLine("	BEGIN TRAN");
            SQLScript.AppendLine("         UPDATE " + DbSchema + ".Cambio");
            SQLScript.AppendLine("            SET CambioAMonedaLocal = @CambioAMonedaLocal,");
            SQLScript.AppendLine("               CambioAMonedaLocalVenta = @CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("               NombreOperador = @NombreOperador,");
            SQLScript.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            SQLScript.AppendLine("               WHERE CodigoMoneda = @CodigoMoneda");
            SQLScript.AppendLine("               AND FechaDeVigencia = @FechaDeVigencia");
            // @@ROWCOUNT here still refers to the UPDATE just above, and that count decides
            // whether the INSERT runs.
            SQLScript.AppendLine("	IF @@ROWCOUNT = 0");
            SQLScript.AppendLine("        INSERT INTO " + DbSchema + ".Cambio(");
            SQLScript.AppendLine("            CodigoMoneda,");
            SQLScript.AppendLine("            FechaDeVigencia,");
            SQLScript.AppendLine("            CambioAMonedaLocal,");
            SQLScript.AppendLine("            CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("            NombreOperador,");
            SQLScript.AppendLine("            FechaUltimaModificacion)");
            SQLScript.AppendLine("        VALUES(");
            SQLScript.AppendLine("            @CodigoMoneda,");
            SQLScript.AppendLine("            @FechaDeVigencia,");
            SQLScript.AppendLine("            @CambioAMonedaLocal,");
            SQLScript.AppendLine("            @CambioAMonedaLocalVenta,");
            SQLScript.AppendLine("            @NombreOperador,");
            SQLScript.AppendLine("            @FechaUltimaModificacion)");
            // The transaction opened at the start covers both the update and any insert, and it
            // ends in either COMMIT or ROLLBACK.
            SQLScript.AppendLine(" 	IF @@ERROR = 0");
            SQLScript.AppendLine(" 		COMMIT TRAN");
            SQLScript.AppendLine(" 	ELSE");
            SQLScript.AppendLine(" 		ROLLBACK");
            SQLScript.AppendLine("END ");

            return SQLScript.ToString();
        }

        #endregion //Funciones Privadas
        #region Funciones Publicas

        /// <summary>
        /// Creates the table through insDbo. Its boolean is the only result InstalarTabla reports.
        /// </summary>
        private bool CrearTabla() {
            bool result = false;
            result = insDbo.Create(DbSchema + ".Cambio", SqlCreateTable());
            return result;
        }

        /// <summary>
        /// Builds Gv_Cambio_B1 from SqlViewB1 and disposes the LibViews helper before returning the
        /// creation result.
        /// </summary>
        private bool CrearVistas() {
            bool result = false;
            LibViews objViews = new LibViews();

            result = objViews.Create(DbSchema + ".Gv_Cambio_B1", SqlViewB1(), true);
            objViews.Dispose();
            return result;
        }

        /// <summary>
        /// Creates all seven procedures in a fixed order, naming each one DbSchema plus its
        /// Gp_Cambio suffix.
        /// </summary>
        private bool CrearProcedimientos() {
            bool result = false;
            LibStoredProc objSp = new LibStoredProc();

            result = objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioINS", SqlSpInsParameters(), SqlSpIns(), true);
            // Every later step keeps the result false once any creation has failed, but it still
            // attempts the rest. For example, if GET fails while the others succeed, SCH, GetFk
            // and INST are still created and the method returns false.
            result = !objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioUPD", SqlSpUpdParameters(), SqlSpUpd(), true) ? false : result;
            result = !objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioDEL", SqlSpDelParameters(), SqlSpDel(), true) ? false : result;
            result = !objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioGET", SqlSpGetParameters(), SqlSpGet(), true) ? false : result;
            result = !objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioSCH", SqlSpSearchParameters(), SqlSpSearch(), true) ? false : result;
            result = !objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) ? false : result;
            result = !objSp.CreateStoredProcedure(DbSchema + ".Gp_CambioINST", SqlSpInstParameters(), SqlSpInst(), true) ? false : result;
            objSp.Dispose();
            return result;
        }

        /// <summary>
        /// The view and procedures are built only after the table has been created, since they read
        /// from it. Their own results are not checked, so true means only that CrearTabla
        /// succeeded. When table creation reports false, nothing else is attempted.
        /// </summary>
        public bool InstalarTabla() {
            bool result = false;
            if (CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// For a table that already exists, this rebuilds the view and procedures and returns true
        /// whatever those steps report. It returns false and changes nothing when insDbo.Exists
        /// finds no table.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool result = false;
            if (insDbo.Exists(DbSchema + ".Cambio")) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops the seven procedures and then the view, combining results the same way as
        /// CrearProcedimientos: every drop is attempted, and any single failure makes the result
        /// false. The table itself is left in place.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool result = false;
            LibStoredProc objSp = new LibStoredProc();
            LibViews objViews = new LibViews();

            result = objSp.Drop(DbSchema + ".Gp_CambioINS");
            result = !objSp.Drop(DbSchema + ".Gp_CambioUPD") ? false : result;
            result = !objSp.Drop(DbSchema + ".Gp_CambioDEL") ? false : result;
            result = !objSp.Drop(DbSchema + ".Gp_CambioGET") ? false : result;
            result = !objSp.Drop(DbSchema + ".Gp_CambioGetFk") ? false : result;
            result = !objSp.Drop(DbSchema + ".Gp_CambioSCH") ? false : result;
            result = !objSp.Drop(DbSchema + ".Gp_CambioINST") ? false : result;
            result = !objViews.Drop(DbSchema + ".Gv_Cambio_B1") ? false : result;
            objSp.Dispose();
            objViews.Dispose();
            return result;
        }
        #endregion //Funciones Publicas
    }//fin de la clase
}
