/*
 * Defines the MonedaLocal table, which holds one row per country and currency pair with a
 * conversion factor, a decimal count and a validity date range, and installs one view and eight
 * stored procedures for it. Every Sql* method only builds T-SQL text with StringBuilder, taking
 * column types from InsSql and object names from DbSchema. Nothing runs until CrearTabla,
 * CrearVistas and CrearProcedimientos pass that text to the data-layer helpers. InstalarTabla
 * creates the table before the view and procedures, because both refer to it. InstalarVistasYSps
 * and BorrarVistasYSps rebuild or remove those dependent objects and leave the table rows alone.
 * ObtenerNombreTablaMonedaSegunProducto picks, per product, the currency table used by the foreign
 * key, view and queries.
 */
using System;
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The metadata attribute and ILibMefDalComponent expose this class as a data-layer component.
    /// The explicit interface members below report its schema, name and table, and give callers an
    /// install entry point.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsMonedaLocalED))]
    public class clsMonedaLocalED : LibED, ILibMefDalComponent {
        public clsMonedaLocalED() {
            // Every SQL builder reads DbSchema, so this value places the table, the view and all
            // procedures in the Comun schema. The references to Comun.Pais and Comun.Gv_Pais_B1
            // are written literally and do not follow this property.
            this.DbSchema = "Comun";
        }

        #region ILibMefDalComponent Members
        string ILibMefDalComponent.DbSchema {
            get { return base.DbSchema; }
        }

        string ILibMefDalComponent.Name {
            // Uses the runtime type, so a derived class reports its own name rather than
            // clsMonedaLocalED.
            get { return this.GetType().Name; }
        }

        string ILibMefDalComponent.Table {
            get { return "MonedaLocal"; }
        }

        bool ILibMefDalComponent.InstallTable() {
            // Delegates to InstalarTabla, so callers going through the interface get the same
            // table-then-view-then-procedures order and the same result rules.
            return this.InstalarTabla();
        }
        #endregion
        #region Create Sql Section
        private string SqlCreateTable() {
            // Resolved once and used in the foreign key at the end of the statement, so the
            // constraint points at whichever currency table the current product uses.
            String MonedaType = ObtenerNombreTablaMonedaSegunProducto();
            StringBuilder sSql = new System.Text.StringBuilder();
            // Each line below ends in a comma because the primary and foreign key clauses follow
            // inside the same parenthesised column list.
            sSql.AppendLine(this.InsSql.CreateTable("MonedaLocal", this.DbSchema) + " ( ");
            sSql.AppendLine("CodigoPais" + this.InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnMonLocCodigoPais NOT NULL, ");
            sSql.AppendLine("CodigoMoneda" + this.InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnMonLocCodigoMone NOT NULL, ");
            // Precision 25 with scale 4 keeps four decimal places. For example, a factor of
            // 1234.56789 is stored as 1234.5679.
            sSql.AppendLine("FactorDeConversion" + this.InsSql.DecimalTypeForDb(25, 4) + " CONSTRAINT nnMonLocFactorDeCo NOT NULL, ");
            // Only this column has a default. The other business columns are NOT NULL, so a direct
            // INSERT must supply them; the INS procedure does this through its parameter defaults.
            sSql.AppendLine("NumeroDeDecimales" + this.InsSql.NumericTypeForDb(10, 0) + " CONSTRAINT d_MonLocNuDeDe DEFAULT (0), ");
            sSql.AppendLine("CodigoDeMonedaAnterior" + this.InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnMonLocCodigoDeMo NOT NULL, ");
            sSql.AppendLine("FechaDeVigenciaDesde" + this.InsSql.DateTypeForDb() + " CONSTRAINT nnMonLocFechaDeVig NOT NULL, ");
            sSql.AppendLine("FechaDeVigenciaHasta" + this.InsSql.DateTypeForDb() + " CONSTRAINT nnMonLocFechaDeVig NOT NULL, ");
            sSql.AppendLine("MostrarEtiquetaMoneda" + this.InsSql.CharTypeForDb(1) + " CONSTRAINT nnMonLocMostrarEti NOT NULL, ");
            sSql.AppendLine("NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ", ");
            sSql.AppendLine("FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ", ");
            // The rowversion value changes on every write to the row. UPD and DEL compare it with
            // the value the client last read, and reject the change when another session has
            // modified the row in between.
            sSql.AppendLine("fldTimeStamp" + this.InsSql.TimeStampTypeForDb() + ",");
            // The composite key allows one row per country and currency pair. Inserting a second
            // row for the same pair fails with a key violation.
            sSql.AppendLine("CONSTRAINT p_MonedaLocal PRIMARY KEY CLUSTERED");
            sSql.AppendLine("(CodigoPais ASC, CodigoMoneda ASC)");
            sSql.AppendLine(", CONSTRAINT fk_MonedaLocalPais FOREIGN KEY (CodigoPais)");
            sSql.AppendLine("REFERENCES Comun.Pais(Codigo)");
            // ON UPDATE CASCADE carries a changed country code into these rows. No ON DELETE
            // action is given, so a country still referenced here cannot be deleted.
            sSql.AppendLine("ON UPDATE CASCADE");
            sSql.AppendLine(", CONSTRAINT fk_MonedaLocalMoneda FOREIGN KEY (CodigoMoneda)");
            sSql.AppendLine("REFERENCES " + MonedaType + "(Codigo)");
            sSql.AppendLine("ON UPDATE CASCADE");
            sSql.AppendLine(")");
            return sSql.ToString();
        }

        private string SqlViewB1() {
            String MonedaType = ObtenerNombreTablaMonedaSegunProducto();
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("SELECT MonedaLocal.CodigoPais, MonedaLocal.CodigoMoneda, MonedaLocal.FactorDeConversion, MonedaLocal.NumeroDeDecimales");
            sSql.AppendLine(", MonedaLocal.CodigoDeMonedaAnterior, MonedaLocal.FechaDeVigenciaDesde, MonedaLocal.FechaDeVigenciaHasta, MonedaLocal.MostrarEtiquetaMoneda");
            sSql.AppendLine(", MonedaLocal.NombreOperador, MonedaLocal.FechaUltimaModificacion");
            sSql.AppendLine(", MonedaLocal.fldTimeStamp, CAST(MonedaLocal.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            sSql.AppendLine("FROM " + this.DbSchema + ".MonedaLocal");
            // Both joins are inner joins, so a row whose country or currency has no match in the
            // joined tables does not appear in the view.
            sSql.AppendLine("INNER JOIN Comun.Pais ON  " + this.DbSchema + ".MonedaLocal.CodigoPais = Comun.Pais.Codigo");
            sSql.AppendLine("INNER JOIN " + MonedaType + " ON  " + this.DbSchema + ".MonedaLocal.CodigoMoneda = " + MonedaType + ".Codigo");
            return sSql.ToString();
        }
        #endregion //Create Sql Section

        #region Static Stored Procedures Sql Text Section 
        /// <summary>
        /// Parameter list for Gp_MonedaLocalINS. Only the two key codes are required. Every other
        /// parameter has a default: zero, an empty string, 'N' or the 01/01/1900 date literal.
        /// Because of those defaults, a call that omits them still meets the NOT NULL constraints
        /// on the table.
        /// </summary>
        private string SqlSpInsParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@CodigoPais" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@CodigoMoneda" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@FactorDeConversion" + this.InsSql.DecimalTypeForDb(25, 4) + " = 0,");
            sSql.AppendLine("@NumeroDeDecimales" + this.InsSql.NumericTypeForDb(10, 0) + " = 0,");
            sSql.AppendLine("@CodigoDeMonedaAnterior" + this.InsSql.VarCharTypeForDb(4) + " = '',");
            sSql.AppendLine("@FechaDeVigenciaDesde" + this.InsSql.DateTypeForDb() + " = '01/01/1900',");
            sSql.AppendLine("@FechaDeVigenciaHasta" + this.InsSql.DateTypeForDb() + " = '01/01/1900',");
            sSql.AppendLine("@MostrarEtiquetaMoneda" + this.InsSql.CharTypeForDb(1) + " = 'N',");
            sSql.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + " = '',");
            sSql.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + " = '01/01/1900'");
            return sSql.ToString();
        }

        private string SqlSpIns() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            sSql.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            sSql.AppendLine("        BEGIN TRAN");
            sSql.AppendLine("            INSERT INTO " + this.DbSchema + ".MonedaLocal(");
            sSql.AppendLine("            CodigoPais,");
            sSql.AppendLine("            CodigoMoneda,");
            sSql.AppendLine("            FactorDeConversion,");
            sSql.AppendLine("            NumeroDeDecimales,");
            sSql.AppendLine("            CodigoDeMonedaAnterior,");
            sSql.AppendLine("            FechaDeVigenciaDesde,");
            sSql.AppendLine("            FechaDeVigenciaHasta,");
            sSql.AppendLine("            MostrarEtiquetaMoneda,");
            sSql.AppendLine("            NombreOperador,");
            sSql.AppendLine("            FechaUltimaModificacion)");
            sSql.AppendLine("            VALUES(");
            sSql.AppendLine("            @CodigoPais,");
            sSql.AppendLine("            @CodigoMoneda,");
            sSql.AppendLine("            @FactorDeConversion,");
            sSql.AppendLine("            @NumeroDeDecimales,");
            sSql.AppendLine("            @CodigoDeMonedaAnterior,");
            sSql.AppendLine("            @FechaDeVigenciaDesde,");
            sSql.AppendLine("            @FechaDeVigenciaHasta,");
            sSql.AppendLine("            @MostrarEtiquetaMoneda,");
            sSql.AppendLine("            @NombreOperador,");
            sSql.AppendLine("            @FechaUltimaModificacion)");
            // @@ROWCOUNT is read immediately after the INSERT, because any later statement would
            // replace it.
            sSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            sSql.AppendLine("        COMMIT TRAN");
            sSql.AppendLine("        RETURN @ReturnValue ");
            sSql.AppendLine("END");
            return sSql.ToString();
        }

        private string SqlSpUpdParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@DateFormat" + this.InsSql.VarCharTypeForDb(3) + ",");
            sSql.AppendLine("@CodigoPais" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@CodigoMoneda" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@FactorDeConversion" + this.InsSql.DecimalTypeForDb(25, 4) + ",");
            sSql.AppendLine("@NumeroDeDecimales" + this.InsSql.NumericTypeForDb(10, 0) + ",");
            sSql.AppendLine("@CodigoDeMonedaAnterior" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@FechaDeVigenciaDesde" + this.InsSql.DateTypeForDb() + ",");
            sSql.AppendLine("@FechaDeVigenciaHasta" + this.InsSql.DateTypeForDb() + ",");
            sSql.AppendLine("@MostrarEtiquetaMoneda" + this.InsSql.CharTypeForDb(1) + ",");
            sSql.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ",");
            sSql.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb() + ",");
            sSql.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
            return sSql.ToString();
        }

        private string SqlSpUpd() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            // Applied before any date parameter is used, so date strings are read in the order the
            // caller sends (for example dmy).
            sSql.AppendLine("   SET DATEFORMAT @DateFormat");
            sSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            sSql.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            sSql.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            // -1 is the value returned on every path that does not reach the UPDATE: a missing row
            // or a stale timestamp.
            sSql.AppendLine("   SET @ReturnValue = -1");
            sSql.AppendLine("   SET @ValidationMsg = ''");
            sSql.AppendLine("   IF EXISTS(SELECT CodigoPais FROM " + this.DbSchema + ".MonedaLocal WHERE CodigoPais = @CodigoPais AND CodigoMoneda = @CodigoMoneda)");
            sSql.AppendLine("   BEGIN");
            sSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + this.DbSchema + ".MonedaLocal WHERE CodigoPais = @CodigoPais AND CodigoMoneda = @CodigoMoneda");
            // Compares the stored rowversion, cast to bigint, with the value the client holds. Any
            // write since the client read the row makes these differ, and the ELSE branch below
            // reports the conflict.
            sSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            sSql.AppendLine("      BEGIN");
            // This line is emitted inside the procedure as a T-SQL comment, so it has no effect on
            // execution.
            sSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + this.DbSchema + ".Gp_MonedaLocalCanBeUpdated @CodigoPais,@CodigoMoneda, @CurrentTimeStamp, @ValidationMsg out");
            sSql.AppendLine("         BEGIN TRAN");
            sSql.AppendLine("         UPDATE " + this.DbSchema + ".MonedaLocal");
            sSql.AppendLine("            SET FactorDeConversion = @FactorDeConversion,");
            sSql.AppendLine("               NumeroDeDecimales = @NumeroDeDecimales,");
            sSql.AppendLine("               CodigoDeMonedaAnterior = @CodigoDeMonedaAnterior,");
            sSql.AppendLine("               FechaDeVigenciaDesde = @FechaDeVigenciaDesde,");
            sSql.AppendLine("               FechaDeVigenciaHasta = @FechaDeVigenciaHasta,");
            sSql.AppendLine("               MostrarEtiquetaMoneda = @MostrarEtiquetaMoneda,");
            sSql.AppendLine("               NombreOperador = @NombreOperador,");
            sSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // The WHERE clause repeats the rowversion read above. If another session changes the
            // row between that SELECT and this UPDATE, no row matches and @ReturnValue becomes 0.
            sSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            sSql.AppendLine("               AND CodigoPais = @CodigoPais");
            sSql.AppendLine("               AND CodigoMoneda = @CodigoMoneda");
            sSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            sSql.AppendLine("         IF @@ERROR = 0");
            sSql.AppendLine("         BEGIN");
            sSql.AppendLine("            COMMIT TRAN");
            // A zero count after the commit means the row changed or disappeared after the
            // timestamp check, so the same conflict message is raised.
            sSql.AppendLine("            IF @ReturnValue = 0");
            sSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            sSql.AppendLine("         END");
            sSql.AppendLine("         ELSE");
            sSql.AppendLine("         BEGIN");
            sSql.AppendLine("            SET @ReturnValue = -1");
            sSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            sSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            sSql.AppendLine("            ROLLBACK");
            sSql.AppendLine("         END");
            sSql.AppendLine("      END");
            sSql.AppendLine("      ELSE");
            sSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            sSql.AppendLine("   END");
            sSql.AppendLine("   ELSE");
            // The key pair was not found, so the procedure returns -1 along with a 'does not
            // exist' error.
            sSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            sSql.AppendLine("   RETURN @ReturnValue");
            sSql.AppendLine("END");
            return sSql.ToString();
        }

        /// <summary>
        /// Parameter list for Gp_MonedaLocalDEL: the key pair plus the bigint timestamp the caller
        /// last read.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@CodigoPais" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@CodigoMoneda" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@TimeStampAsInt" + this.InsSql.BigintTypeForDb());
            return sSql.ToString();
        }

        /// <summary>
        /// Body of Gp_MonedaLocalDEL. It follows the same existence, timestamp and recheck steps as
        /// UPD, but deletes the row instead of updating it. It returns 1 on success and -1 on a
        /// missing row or stale timestamp, and raises the same severity 14 messages.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            sSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            sSql.AppendLine("   DECLARE @ValidationMsg " + this.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            sSql.AppendLine("   DECLARE @ReturnValue " + this.InsSql.NumericTypeForDb(10, 0));
            sSql.AppendLine("   SET @ReturnValue = -1");
            sSql.AppendLine("   SET @ValidationMsg = ''");
            sSql.AppendLine("   IF EXISTS(SELECT CodigoPais FROM " + this.DbSchema + ".MonedaLocal WHERE CodigoPais = @CodigoPais AND CodigoMoneda = @CodigoMoneda)");
            sSql.AppendLine("   BEGIN");
            sSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + this.DbSchema + ".MonedaLocal WHERE CodigoPais = @CodigoPais AND CodigoMoneda = @CodigoMoneda");
            sSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            sSql.AppendLine("      BEGIN");
            sSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + this.DbSchema + ".Gp_MonedaLocalCanBeDeleted @CodigoPais,@CodigoMoneda, @CurrentTimeStamp, @ValidationMsg out");
            sSql.AppendLine("         BEGIN TRAN");
            sSql.AppendLine("         DELETE FROM " + this.DbSchema + ".MonedaLocal");
            // Matching on the saved rowversion as well as the key means a row changed after the
            // check is not deleted, and the procedure reports a conflict.
            sSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            sSql.AppendLine("               AND CodigoPais = @CodigoPais");
            sSql.AppendLine("               AND CodigoMoneda = @CodigoMoneda");
            sSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            sSql.AppendLine("         IF @@ERROR = 0");
            sSql.AppendLine("         BEGIN");
            sSql.AppendLine("            COMMIT TRAN");
            sSql.AppendLine("            IF @ReturnValue = 0");
            sSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            sSql.AppendLine("         END");
            sSql.AppendLine("         ELSE");
            sSql.AppendLine("         BEGIN");
            sSql.AppendLine("            SET @ReturnValue = -1");
            sSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            sSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            sSql.AppendLine("            ROLLBACK");
            sSql.AppendLine("         END");
            sSql.AppendLine("      END");
            sSql.AppendLine("      ELSE");
            sSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            sSql.AppendLine("   END");
            sSql.AppendLine("   ELSE");
            sSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            sSql.AppendLine("   RETURN @ReturnValue");
            sSql.AppendLine("END");
            return sSql.ToString();
        }

        /// <summary>
        /// Parameter list for Gp_MonedaLocalGET: the full primary key, so the procedure returns at
        /// most one row.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@CodigoPais" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@CodigoMoneda" + this.InsSql.VarCharTypeForDb(4));
            return sSql.ToString();
        }

        /// <summary>
        /// Body of Gp_MonedaLocalGET. It returns every column of one row plus fldTimeStampBigint,
        /// which the caller keeps for a later UPD or DEL. The RETURN value is 0 when nothing
        /// matched and 1 otherwise.
        /// </summary>
        private string SqlSpGet() {
            String MonedaType = ObtenerNombreTablaMonedaSegunProducto();
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            sSql.AppendLine("   SELECT ");
            sSql.AppendLine("         MonedaLocal.CodigoPais,");
            sSql.AppendLine("         MonedaLocal.CodigoMoneda,");
            sSql.AppendLine("         MonedaLocal.FactorDeConversion,");
            sSql.AppendLine("         MonedaLocal.NumeroDeDecimales,");
            sSql.AppendLine("         MonedaLocal.CodigoDeMonedaAnterior,");
            sSql.AppendLine("         MonedaLocal.FechaDeVigenciaDesde,");
            sSql.AppendLine("         MonedaLocal.FechaDeVigenciaHasta,");
            sSql.AppendLine("         MonedaLocal.MostrarEtiquetaMoneda,");
            sSql.AppendLine("         MonedaLocal.NombreOperador,");
            sSql.AppendLine("         MonedaLocal.FechaUltimaModificacion,");
            sSql.AppendLine("         CAST(MonedaLocal.fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            sSql.AppendLine("         MonedaLocal.fldTimeStamp");
            sSql.AppendLine("      FROM " + this.DbSchema + ".MonedaLocal");
            // Joins the country view and the product's currency table with inner joins, so a row
            // whose country or currency is missing there comes back empty, just as if the key were
            // absent.
            sSql.AppendLine("             INNER JOIN Comun.Gv_Pais_B1 ON " + this.DbSchema + ".MonedaLocal.CodigoPais = Comun.Gv_Pais_B1.Codigo");
            sSql.AppendLine("             INNER JOIN " + MonedaType + " ON " + this.DbSchema + ".MonedaLocal.CodigoMoneda = " + MonedaType + ".Codigo");
            sSql.AppendLine("      WHERE MonedaLocal.CodigoPais = @CodigoPais");
            sSql.AppendLine("         AND MonedaLocal.CodigoMoneda = @CodigoMoneda");
            sSql.AppendLine("   RETURN @@ROWCOUNT");
            sSql.AppendLine("END");
            return sSql.ToString();
        }

        private string SqlSpSearchParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@SQLWhere" + this.InsSql.VarCharTypeForDb(2000) + " = null,");
            sSql.AppendLine("@SQLOrderBy" + this.InsSql.VarCharTypeForDb(500) + " = null,");
            sSql.AppendLine("@DateFormat" + this.InsSql.VarCharTypeForDb(3) + " = null,");
            sSql.AppendLine("@UseTopClausule" + this.InsSql.VarCharTypeForDb(1) + " = 'N'");
            return sSql.ToString();
        }

        /// <summary>
        /// Body of Gp_MonedaLocalSCH. It builds a SELECT over the view as a string, adds the
        /// optional filter and ordering, and runs it with EXEC. Building it as a string lets
        /// callers pass a filter and an order that are only known at run time.
        /// </summary>
        private string SqlSpSearch() {
            String MonedaType = ObtenerNombreTablaMonedaSegunProducto();
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            sSql.AppendLine("   DECLARE @strSQL AS " + this.InsSql.VarCharTypeForDb(7000));
            sSql.AppendLine("   DECLARE @TopClausule AS " + this.InsSql.VarCharTypeForDb(10));
            // Only the exact value 'S' limits the result to 500 rows. Any other value, including
            // the default 'N', returns every matching row.
            sSql.AppendLine("   IF(@UseTopClausule = 'S') ");
            sSql.AppendLine("    SET @TopClausule = 'TOP 500'");
            sSql.AppendLine("   ELSE ");
            sSql.AppendLine("    SET @TopClausule = ''");
            sSql.AppendLine("   SET @strSQL = ");
            // The SET DateFormat is placed inside the dynamic batch, so literal dates in @SQLWhere
            // are parsed in the caller's format when EXEC runs.
            sSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            // The string literal opened here runs through the join lines below and closes at the
            // leading quote on the IF line. The column list and FROM clause are therefore text
            // inside @strSQL, not statements of the procedure.
            sSql.AppendLine("    ' SELECT ' + @TopClausule + '");
            sSql.AppendLine("      " + this.DbSchema + ".Gv_MonedaLocal_B1.CodigoPais,");
            sSql.AppendLine("      " + this.DbSchema + ".Gv_MonedaLocal_B1.CodigoMoneda,");
            sSql.AppendLine("      " + this.DbSchema + ".Gv_MonedaLocal_B1.FactorDeConversion,");
            sSql.AppendLine("      " + this.DbSchema + ".Gv_MonedaLocal_B1.CodigoDeMonedaAnterior,");
            sSql.AppendLine("      " + this.DbSchema + ".Gv_MonedaLocal_B1.FechaDeVigenciaDesde,");
            sSql.AppendLine("      " + this.DbSchema + ".Gv_MonedaLocal_B1.FechaDeVigenciaHasta,");
            // The doubled quotes become single quotes inside the dynamic SQL, so each row gets a
            // constant ColControl column holding COLPIVOTE.
            sSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
            sSql.AppendLine("      FROM " + this.DbSchema + ".Gv_MonedaLocal_B1");
            sSql.AppendLine("      INNER JOIN Comun.Gv_Pais_B1 ON  " + this.DbSchema + ".Gv_MonedaLocal_B1.CodigoPais = Comun.Gv_Pais_B1.Codigo");
            sSql.AppendLine("      INNER JOIN " + MonedaType + " ON  " + this.DbSchema + ".Gv_MonedaLocal_B1.CodigoMoneda = " + MonedaType + ".Codigo");
            // The WHERE clause is added only for a non-null, non-empty fragment. For example,
            // @SQLWhere of "CodigoPais = 'X'" appends " WHERE CodigoPais = 'X'" after the joins.
            sSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            sSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            sSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            sSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            sSql.AppendLine("   EXEC(@strSQL)");
            sSql.AppendLine("END");
            return sSql.ToString();
        }

        /// <summary>
        /// Gp_MonedaLocalGetFk takes no parameters, so its parameter list is empty.
        /// </summary>
        private string SqlSpGetFKParameters() {
            return "";
        }

        /// <summary>
        /// Body of Gp_MonedaLocalGetFk. It returns every key pair in the table without joins or
        /// filters, and returns the row count.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            sSql.AppendLine("   SELECT ");
            sSql.AppendLine("      " + this.DbSchema + ".MonedaLocal.CodigoPais,");
            sSql.AppendLine("      " + this.DbSchema + ".MonedaLocal.CodigoMoneda");
            sSql.AppendLine("      FROM " + this.DbSchema + ".MonedaLocal");
            sSql.AppendLine("   RETURN @@ROWCOUNT");
            sSql.AppendLine("END");
            return sSql.ToString();
        }


        /// <summary>
        /// Parameter list for Gp_MonedaLocalINST. It has the same columns as UPD but no timestamp,
        /// so this procedure never checks for concurrent changes.
        /// </summary>
        private string SqlSpInstParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@DateFormat" + this.InsSql.VarCharTypeForDb(3) + ",");
            sSql.AppendLine("@CodigoPais" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@CodigoMoneda" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@FactorDeConversion" + this.InsSql.DecimalTypeForDb(25, 4) + ",");
            sSql.AppendLine("@NumeroDeDecimales" + this.InsSql.NumericTypeForDb(10, 0) + ",");
            sSql.AppendLine("@CodigoDeMonedaAnterior" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@FechaDeVigenciaDesde" + this.InsSql.DateTypeForDb() + ",");
            sSql.AppendLine("@FechaDeVigenciaHasta" + this.InsSql.DateTypeForDb() + ",");
            sSql.AppendLine("@MostrarEtiquetaMoneda" + this.InsSql.CharTypeForDb(1) + ",");
            sSql.AppendLine("@NombreOperador" + this.InsSql.VarCharTypeForDb(20) + ",");
            sSql.AppendLine("@FechaUltimaModificacion" + this.InsSql.DateTypeForDb());
            return sSql.ToString();
        }

        /// <summary>
        /// Body of Gp_MonedaLocalINST, an upsert. It updates the row with the given key, and
        /// inserts the row only when the update changed nothing. Calling it twice with the same key
        /// leaves a single row holding the latest values.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("	BEGIN TRAN");
            sSql.AppendLine("         UPDATE " + this.DbSchema + ".MonedaLocal");
            sSql.AppendLine("            SET FactorDeConversion = @FactorDeConversion,");
            sSql.AppendLine("               NumeroDeDecimales = @NumeroDeDecimales,");
            sSql.AppendLine("               CodigoDeMonedaAnterior = @CodigoDeMonedaAnterior,");
            sSql.AppendLine("               FechaDeVigenciaDesde = @FechaDeVigenciaDesde,");
            sSql.AppendLine("               FechaDeVigenciaHasta = @FechaDeVigenciaHasta,");
            sSql.AppendLine("               MostrarEtiquetaMoneda = @MostrarEtiquetaMoneda,");
            sSql.AppendLine("               NombreOperador = @NombreOperador,");
            sSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            sSql.AppendLine("               WHERE CodigoPais = @CodigoPais");
            sSql.AppendLine("               AND CodigoMoneda = @CodigoMoneda");
            // This check must come directly after the UPDATE, because any intervening statement
            // would reset @@ROWCOUNT and the INSERT would run or be skipped wrongly.
            sSql.AppendLine("	IF @@ROWCOUNT = 0");
            sSql.AppendLine("        INSERT INTO " + this.DbSchema + ".MonedaLocal(");
            sSql.AppendLine("            CodigoPais,");
            sSql.AppendLine("            CodigoMoneda,");
            sSql.AppendLine("            FactorDeConversion,");
            sSql.AppendLine("            NumeroDeDecimales,");
            sSql.AppendLine("            CodigoDeMonedaAnterior,");
            sSql.AppendLine("            FechaDeVigenciaDesde,");
            sSql.AppendLine("            FechaDeVigenciaHasta,");
            sSql.AppendLine("            MostrarEtiquetaMoneda,");
            sSql.AppendLine("            NombreOperador,");
            sSql.AppendLine("            FechaUltimaModificacion)");
            sSql.AppendLine("        VALUES(");
            sSql.AppendLine("            @CodigoPais,");
            sSql.AppendLine("            @CodigoMoneda,");
            sSql.AppendLine("            @FactorDeConversion,");
            sSql.AppendLine("            @NumeroDeDecimales,");
            sSql.AppendLine("            @CodigoDeMonedaAnterior,");
            sSql.AppendLine("            @FechaDeVigenciaDesde,");
            sSql.AppendLine("            @FechaDeVigenciaHasta,");
            sSql.AppendLine("            @MostrarEtiquetaMoneda,");
            sSql.AppendLine("            @NombreOperador,");
            sSql.AppendLine("            @FechaUltimaModificacion)");
            sSql.AppendLine(" 	IF @@ERROR = 0");
            sSql.AppendLine(" 		COMMIT TRAN");
            sSql.AppendLine(" 	ELSE");
            sSql.AppendLine(" 		ROLLBACK");
            sSql.AppendLine("END ");
            return sSql.ToString();
        }

        private bool CrearTabla() {
            // Runs the CREATE TABLE text and returns its success flag. InstalarTabla builds the
            // view and procedures only when this returns true.
            bool result = insDbo.Create(this.DbSchema + ".MonedaLocal", SqlCreateTable(), false, eDboType.Table);
            return result;
        }

        private bool CrearVistas() {
            LibCyretra.Aos.Dal.LibViews libView = new LibCyretra.Aos.Dal.LibViews();
            // The view is created after the table because its SELECT reads MonedaLocal.
            bool result = libView.Create(this.DbSchema + ".Gv_MonedaLocal_B1", SqlViewB1(), true);
            libView.Dispose();
            return result;
        }

        /// <summary>
        /// Creates all eight procedures. Each line calls CreateStoredProcedure before testing the
        /// previous result, so a failure does not skip the remaining procedures. The method returns
        /// true only if all eight succeed.
        /// </summary>
        private bool CrearProcedimientos() {
            bool result = false;
            LibCyretra.Aos.Dal.LibStoredProc libStoredProc = new LibCyretra.Aos.Dal.LibStoredProc();
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalINS", SqlSpInsParameters(), SqlSpIns(), true);
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && result;
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalDEL", SqlSpDelParameters(), SqlSpDel(), true) && result;
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalGET", SqlSpGetParameters(), SqlSpGet(), true) && result;
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && result;
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && result;
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_MonedaLocalINST", SqlSpInstParameters(), SqlSpInst(), true) && result;
            result = libStoredProc.CreateStoredProcedure(this.DbSchema + ".Gp_GetFKByXmlFechas", SqlSpGetFKByXmlFechasParameters(), SqlSpGetFKByXmlFechas(), true) && result;
            libStoredProc.Dispose();
            return result;
        }
        #endregion //Static Stored Procedures Sql Text Section 

        /// <summary>
        /// Returns true as soon as the table is created. The results of CrearVistas and
        /// CrearProcedimientos are not included, so a true value says nothing about whether the
        /// view and procedures were created.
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

        public bool InstalarVistasYSps() {
            bool result = false;
            // Rebuilds the view and procedures only when the table already exists. Existing rows
            // are never touched, and the method returns false when the table is missing.
            if (insDbo.Exists(this.DbSchema + ".MonedaLocal", eDboType.Table)) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops the eight procedures and the view created above, and leaves the table and its data
        /// in place. The same chaining runs every Drop call, so the method returns true only when
        /// all nine drops succeed.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool result = false;
            LibCyretra.Aos.Dal.LibStoredProc libStoredProc = new LibCyretra.Aos.Dal.LibStoredProc();
            LibCyretra.Aos.Dal.LibViews libView = new LibCyretra.Aos.Dal.LibViews();
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalINS");
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalUPD") && result;
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalDEL") && result;
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalGET") && result;
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalGetFk") && result;
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalSCH") && result;
            result = libStoredProc.Drop(this.DbSchema + ".Gp_MonedaLocalINST") && result;
            result = libStoredProc.Drop(this.DbSchema + ".Gp_GetFKByXmlFechas") && result;
            result = libView.Drop(this.DbSchema + ".Gv_MonedaLocal_B1") && result;
            libStoredProc.Dispose();
            libView.Dispose();
            return result;
        }

        #region SqlSpGetFKByXmlFechas
        /// <summary>
        /// Parameter list for Gp_GetFKByXmlFechas: a country code, the date format used to read the
        /// dates, and an XML document of dates.
        /// </summary>
        private string SqlSpGetFKByXmlFechasParameters() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("@CodigoPais" + this.InsSql.VarCharTypeForDb(4) + ",");
            sSql.AppendLine("@DateFormat" + this.InsSql.VarCharTypeForDb(3) + ",");
            sSql.AppendLine("@XmlData" + this.InsSql.XmlTypeForDb());
            return sSql.ToString();
        }

        /// <summary>
        /// Body of Gp_GetFKByXmlFechas. For one country, it pairs each currency row with each date
        /// from the XML that falls inside that row's validity range, and returns one result row per
        /// match. Each result row carries the date, so callers can see which date selected which
        /// currency.
        /// </summary>
        private string SqlSpGetFKByXmlFechas() {
            StringBuilder sSql = new System.Text.StringBuilder();
            sSql.AppendLine("BEGIN");
            sSql.AppendLine("   SET NOCOUNT ON;");
            sSql.AppendLine("   SET DATEFORMAT @DateFormat");
            sSql.AppendLine("   DECLARE @hdoc " + this.InsSql.NumericTypeForDb(10, 0));
            // Parses the XML into a handle that OPENXML reads. The handle is released with
            // sp_xml_removedocument at the end of the body.
            sSql.AppendLine("   EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData");
            sSql.AppendLine("   SELECT ");
            sSql.AppendLine("      CodigoPais,");
            sSql.AppendLine("      CodigoMoneda, ");
            sSql.AppendLine("      FechaDeVigenciaDesde,");
            sSql.AppendLine("      FechaDeVigenciaHasta, Fecha ");
            String schemaMonLocal = this.DbSchema + ".MonedaLocal";
            // For the product where IsProductDNA holds, the procedure reads a table whose name is
            // built from the program initials rather than DbSchema.MonedaLocal.
            if (LibDefGen.IsProductDNA()) {
                schemaMonLocal = this.DbSchema + ".IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_MonedaLocal";
            }
            sSql.AppendLine("      FROM " + schemaMonLocal);
            // Flag 2 selects element-centric mapping, so each GpResult element under GpData must
            // hold its date in a child element named Fecha.
            sSql.AppendLine("      INNER JOIN OPENXML( @hdoc, 'GpData/GpResult',2)");
            sSql.AppendLine("      WITH (");
            sSql.AppendLine("      Fecha " + this.InsSql.DateTypeForDb() + ") AS XmlDocMonedaLocal");
            sSql.AppendLine("      ON " + schemaMonLocal + ".CodigoPais = @CodigoPais");
            // Rebuilds the date as day/month/year text and casts it to smalldatetime, which drops
            // the time of day. The text is parsed under the DATEFORMAT set above, so this yields
            // the intended day when @DateFormat is dmy.
            sSql.AppendLine("      AND CAST(CAST(DAY(XmlDocMonedaLocal.Fecha) AS varchar) + '/' + CAST(MONTH(XmlDocMonedaLocal.Fecha) AS varchar) + '/' + CAST(YEAR(XmlDocMonedaLocal.Fecha) AS varchar) AS smalldatetime)");
            sSql.AppendLine("      BETWEEN FechaDeVigenciaDesde AND FechaDeVigenciaHasta");
            sSql.AppendLine("	  EXEC sp_xml_removedocument @hdoc");
            sSql.AppendLine("   RETURN @@ROWCOUNT");
            sSql.AppendLine("END");
            return sSql.ToString();
        }
        #endregion // #region SqlSpGetFKByXmlFechas

        /// <summary>
        /// Returns the currency table name used by the foreign key, the view, GET and SCH. It
        /// returns the program-prefixed dbo table when IsProductDNA is true, and dbo.Moneda
        /// otherwise.
        /// </summary>
        private string ObtenerNombreTablaMonedaSegunProducto() {
            string nombreMoneda = "Comun.Moneda";
            if (LibDefGen.IsProductDNA()) {
                nombreMoneda = "dbo.IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_Moneda";
            } else {
                nombreMoneda = "dbo.Moneda";
            }
            return nombreMoneda;
        }
    }
}
