/*
 * Generates and installs the SQL Server objects behind the CalendarioPerpetuoDetalle table in the
 * Comun schema: the table, one view and seven stored procedures. The private Sql* methods only
 * build T-SQL text, and CrearTabla, CrearVistas and CrearProcedimientos pass that text to the
 * library's creation helpers. InstalarTabla creates the table first and adds the view and
 * procedures only if that succeeds. InstalarVistasYSps rebuilds the view and procedures over an
 * existing table, and BorrarVistasYSps drops them. The single-row procedures compare the row's
 * rowversion with the bigint a client last read, so an update or delete fails once another user
 * has changed the row in between.
 */
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.Base.Dal;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.DefGen;
using System.Data.SqlClient;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The attribute carries this class's own type as component metadata. The class pairs an
    /// explicit ILibMefDalComponent implementation with the public install and uninstall methods
    /// further down.
    /// </summary>
    [LibMefDalComponentMetadata(typeof (clsCalendarioPerpetuoDetalleED))]
    public class clsCalendarioPerpetuoDetalleED : LibED, ILibMefDalComponent {
        /// <summary>
        /// Every generated object name and most of the generated SQL prefix DbSchema, so it is set
        /// here before any other member can run.
        /// </summary>
        public clsCalendarioPerpetuoDetalleED() {
            DbSchema = "Comun";
        }

        /// <summary>
        /// Explicit interface member that returns the base-class DbSchema, which the constructor
        /// has set to Comun.
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get  {
                return base.DbSchema;
            }
        }

        /// <summary>
        /// Reads GetType() at run time, so a derived class reports its own name rather than this
        /// one.
        /// </summary>
        string ILibMefDalComponent.Name {
            get  {
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Fixed table name, matching the literal used in every generated statement below.
        /// </summary>
        string ILibMefDalComponent.Table {
            get  {
                return "CalendarioPerpetuoDetalle";
            }
        }

        /// <summary>
        /// Interface entry point for installation; it returns whatever InstalarTabla reports.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return InstalarTabla();
        }

        #region Generacion Programabilidad

        /// <summary>
        /// Builds the CREATE TABLE text. The column types written here must match the parameter
        /// types in the procedure builders below, since those procedures copy parameters straight
        /// into these columns.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder result = new StringBuilder();
            result.AppendLine(InsSql.CreateTable("CalendarioPerpetuoDetalle", DbSchema) + " ( ");
            result.AppendLine("CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnCalPerDetCodigoCale NOT NULL, ");
            result.AppendLine("Consecutivo" + InsSql.NumericTypeForDb(10, 0) + " CONSTRAINT nnCalPerDetConsecutiv NOT NULL, ");
            result.AppendLine("CodigoEstadoProvinciaMunicipioCanton" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnCalPerDetCodigoEsta NOT NULL, ");
            result.AppendLine("CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnCalPerDetCodigoMuni NOT NULL, ");
            // fldTimeStamp takes no NOT NULL constraint and is never written by the procedures;
            // the database sets it on each insert and update, and the UPD and DEL procedures rely
            // on it for their concurrency check.
            result.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            // A detail row is identified by its parent calendar code plus a Consecutivo, so
            // calendar 0001 can hold rows 1, 2, 3 while calendar 0002 reuses 1, 2.
            result.AppendLine("CONSTRAINT p_CalendarioPerpetuoDetalle PRIMARY KEY CLUSTERED");
            result.AppendLine("(CodigoCalendarioPerpetuo ASC, Consecutivo ASC)");
            // Deleting a parent CalendarioPerpetuo removes all of its detail rows, and renaming
            // its Codigo updates them to the new code.
            result.AppendLine(",CONSTRAINT fk_CalendarioPerpetuoDetalleCalendarioPerpetuo FOREIGN KEY (CodigoCalendarioPerpetuo)");
            result.AppendLine("REFERENCES Comun.CalendarioPerpetuo(Codigo)");
            result.AppendLine("ON DELETE CASCADE");
            result.AppendLine("ON UPDATE CASCADE");
            // The two-column key must match MunicipioCanton's (CodigoEstadoProvincia, Codigo)
            // pair. With ON UPDATE CASCADE but no delete action, a municipio that is still
            // referenced here cannot be deleted.
            result.AppendLine(", CONSTRAINT fk_CalendarioPerpetuoDetalleMunicipioCanton FOREIGN KEY (CodigoEstadoProvinciaMunicipioCanton, CodigoMunicipioCanton)");
            result.AppendLine("REFERENCES Comun.MunicipioCanton(CodigoEstadoProvincia, Codigo)");
            result.AppendLine("ON UPDATE CASCADE");
		// A calendar can list a given state/municipio pair only once, even under different
		// Consecutivo values, so an insert that repeats a pair for the same calendar fails.
		result.AppendLine(",CONSTRAINT u_CalPerDettuotonton UNIQUE NONCLUSTERED (CodigoCalendarioPerpetuo,CodigoEstadoProvinciaMunicipioCanton,CodigoMunicipioCanton)");
            result.AppendLine(")");
            return result.ToString();
        }

        /// <summary>
        /// Body of view Gv_CalendarioPerpetuoDetalle_B1: detail rows with the state and municipio
        /// names taken from Comun.Gv_MunicipioCanton_B1.
        /// </summary>
        private string SqlViewB1() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("SELECT CalendarioPerpetuoDetalle.CodigoCalendarioPerpetuo, CalendarioPerpetuoDetalle.Consecutivo, CalendarioPerpetuoDetalle.CodigoEstadoProvinciaMunicipioCanton, CalendarioPerpetuoDetalle.CodigoMunicipioCanton");
            result.AppendLine(", Comun.Gv_MunicipioCanton_B1.NombreEstadoProvincia AS NombreEstadoProvinciaMunicipioCanton");
            result.AppendLine(", Comun.Gv_MunicipioCanton_B1.Nombre AS NombreMunicipioCanton");
            // The bigint copy of the rowversion is the value a client passes back later as
            // @TimeStampAsInt to the UPD and DEL procedures.
            result.AppendLine(", CalendarioPerpetuoDetalle.fldTimeStamp, CAST(CalendarioPerpetuoDetalle.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            result.AppendLine("FROM " + DbSchema + ".CalendarioPerpetuoDetalle");
            // Because this is an INNER JOIN on both code columns, a detail row shows up in the
            // view only when a matching row exists in Gv_MunicipioCanton_B1.
            result.AppendLine("INNER JOIN Comun.Gv_MunicipioCanton_B1 ON  " + DbSchema + ".CalendarioPerpetuoDetalle.CodigoEstadoProvinciaMunicipioCanton = Comun.Gv_MunicipioCanton_B1.CodigoEstadoProvincia");
            result.AppendLine("AND " + DbSchema + ".CalendarioPerpetuoDetalle.CodigoMunicipioCanton = Comun.Gv_MunicipioCanton_B1.Codigo");
            return result.ToString();
        }

        /// <summary>
        /// Parameter list for the INS procedure. The order and types follow the table columns, and
        /// the caller supplies Consecutivo.
        /// </summary>
        private string SqlSpInsParameters() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4) + ",");
            result.AppendLine("@Consecutivo" + InsSql.NumericTypeForDb(10, 0) + ",");
            result.AppendLine("@CodigoEstadoProvinciaMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            result.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2));
            return result.ToString();
        }

        private string SqlSpIns() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("   SET NOCOUNT ON;");
            result.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            result.AppendLine("        BEGIN TRAN");
            result.AppendLine("            INSERT INTO " + DbSchema + ".CalendarioPerpetuoDetalle(");
            result.AppendLine("            CodigoCalendarioPerpetuo,");
            result.AppendLine("            Consecutivo,");
            result.AppendLine("            CodigoEstadoProvinciaMunicipioCanton,");
            result.AppendLine("            CodigoMunicipioCanton)");
            result.AppendLine("            VALUES(");
            result.AppendLine("            @CodigoCalendarioPerpetuo,");
            result.AppendLine("            @Consecutivo,");
            result.AppendLine("            @CodigoEstadoProvinciaMunicipioCanton,");
            result.AppendLine("            @CodigoMunicipioCanton)");
            result.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            result.AppendLine("        COMMIT TRAN");
            result.AppendLine("        RETURN @ReturnValue ");
            result.AppendLine("END");
            return result.ToString();
        }

        private string SqlSpUpdParameters() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4) + ",");
            result.AppendLine("@Consecutivo" + InsSql.NumericTypeForDb(10, 0) + ",");
            result.AppendLine("@CodigoEstadoProvinciaMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            result.AppendLine("@CodigoMunicipioCanton" + InsSql.VarCharTypeForDb(2) + ",");
            result.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return result.ToString();
        }

        private string SqlSpUpd() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("   SET NOCOUNT ON;");
            result.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            result.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            result.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            result.AppendLine("   SET @ReturnValue = -1");
            result.AppendLine("   SET @ValidationMsg = ''");
            // A missing key is told apart from a stale one: without a row the procedure raises "El
            // registro no existe." and returns -1.
            result.AppendLine("   IF EXISTS(SELECT CodigoCalendarioPerpetuo FROM " + DbSchema + ".CalendarioPerpetuoDetalle WHERE CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo AND Consecutivo = @Consecutivo)");
            result.AppendLine("   BEGIN");
            result.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".CalendarioPerpetuoDetalle WHERE CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo AND Consecutivo = @Consecutivo");
            // The comparison is done on bigint because the client holds the rowversion as a
            // number, not as binary.
            result.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            result.AppendLine("      BEGIN");
            // Only a SQL comment is emitted into the procedure, so no extra validation runs before
            // the update.
            result.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_CalendarioPerpetuoDetalleCanBeUpdated @CodigoCalendarioPerpetuo,@Consecutivo, @CurrentTimeStamp, @ValidationMsg out");
            result.AppendLine("         BEGIN TRAN");
            result.AppendLine("         UPDATE " + DbSchema + ".CalendarioPerpetuoDetalle");
            // Only the municipio columns change; the key columns identify the row and are never
            // updated here.
            result.AppendLine("            SET CodigoEstadoProvinciaMunicipioCanton = @CodigoEstadoProvinciaMunicipioCanton,");
            result.AppendLine("               CodigoMunicipioCanton = @CodigoMunicipioCanton");
            // Matching on the stored rowversion as well as the key means a row changed between the
            // SELECT above and this UPDATE is left alone, and @@ROWCOUNT comes back 0.
            result.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            result.AppendLine("               AND CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo");
            result.AppendLine("               AND Consecutivo = @Consecutivo");
            result.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            result.AppendLine("         IF @@ERROR = 0");
            result.AppendLine("         BEGIN");
            result.AppendLine("            COMMIT TRAN");
            // A zero row count after commit means the row changed in that narrow window, and it is
            // reported with the same message as a stale timestamp.
            result.AppendLine("            IF @ReturnValue = 0");
            result.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            result.AppendLine("         END");
            result.AppendLine("         ELSE");
            result.AppendLine("         BEGIN");
            result.AppendLine("            SET @ReturnValue = -1");
            result.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            result.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            result.AppendLine("            ROLLBACK");
            result.AppendLine("         END");
            result.AppendLine("      END");
            result.AppendLine("      ELSE");
            result.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            result.AppendLine("   END");
            result.AppendLine("   ELSE");
            result.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            result.AppendLine("   RETURN @ReturnValue");
            result.AppendLine("END");
            return result.ToString();
        }

        /// <summary>
        /// DEL needs only the key and the client's rowversion as a bigint.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4) + ",");
            result.AppendLine("@Consecutivo" + InsSql.NumericTypeForDb(10, 0) + ",");
            result.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return result.ToString();
        }

        /// <summary>
        /// Delete with the same pattern as UPD: existence check, rowversion comparison, then a
        /// DELETE also filtered by the stored rowversion. It returns the rows removed, or -1 when
        /// the row is missing or stale.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("   SET NOCOUNT ON;");
            result.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            result.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            result.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            result.AppendLine("   SET @ReturnValue = -1");
            result.AppendLine("   SET @ValidationMsg = ''");
            result.AppendLine("   IF EXISTS(SELECT CodigoCalendarioPerpetuo FROM " + DbSchema + ".CalendarioPerpetuoDetalle WHERE CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo AND Consecutivo = @Consecutivo)");
            result.AppendLine("   BEGIN");
            result.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".CalendarioPerpetuoDetalle WHERE CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo AND Consecutivo = @Consecutivo");
            result.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            result.AppendLine("      BEGIN");
            result.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_CalendarioPerpetuoDetalleCanBeDeleted @CodigoCalendarioPerpetuo,@Consecutivo, @CurrentTimeStamp, @ValidationMsg out");
            result.AppendLine("         BEGIN TRAN");
            result.AppendLine("         DELETE FROM " + DbSchema + ".CalendarioPerpetuoDetalle");
            // Repeating the rowversion in the WHERE keeps a concurrently modified row from being
            // deleted.
            result.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            result.AppendLine("               AND CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo");
            result.AppendLine("               AND Consecutivo = @Consecutivo");
            result.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            result.AppendLine("         IF @@ERROR = 0");
            result.AppendLine("         BEGIN");
            result.AppendLine("            COMMIT TRAN");
            result.AppendLine("            IF @ReturnValue = 0");
            result.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            result.AppendLine("         END");
            result.AppendLine("         ELSE");
            result.AppendLine("         BEGIN");
            result.AppendLine("            SET @ReturnValue = -1");
            result.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            result.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            result.AppendLine("            ROLLBACK");
            result.AppendLine("         END");
            result.AppendLine("      END");
            result.AppendLine("      ELSE");
            result.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            result.AppendLine("   END");
            result.AppendLine("   ELSE");
            result.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            result.AppendLine("   RETURN @ReturnValue");
            result.AppendLine("END");
            return result.ToString();
        }

        /// <summary>
        /// GET takes only the two primary-key columns.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4) + ",");
            result.AppendLine("@Consecutivo" + InsSql.NumericTypeForDb(10, 0));
            return result.ToString();
        }

        /// <summary>
        /// Returns at most one row, since both key columns are matched, together with the bigint
        /// rowversion that UPD and DEL expect back.
        /// </summary>
        private string SqlSpGet() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("   SET NOCOUNT ON;");
            result.AppendLine("   SELECT ");
            result.AppendLine("         CodigoCalendarioPerpetuo,");
            result.AppendLine("         Consecutivo,");
            result.AppendLine("         CodigoEstadoProvinciaMunicipioCanton,");
            result.AppendLine("         CodigoMunicipioCanton,");
            result.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            result.AppendLine("         fldTimeStamp");
            result.AppendLine("      FROM " + DbSchema + ".CalendarioPerpetuoDetalle");
            result.AppendLine("      WHERE CalendarioPerpetuoDetalle.CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo");
            result.AppendLine("         AND CalendarioPerpetuoDetalle.Consecutivo = @Consecutivo");
            result.AppendLine("   RETURN @@ROWCOUNT");
            result.AppendLine("END");
            return result.ToString();
        }

        /// <summary>
        /// SelDet is keyed by the parent calendar code alone.
        /// </summary>
        private string SqlSpSelDetailParameters() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4));
            return result.ToString();
        }

        /// <summary>
        /// Lists every detail row of one calendar. An unknown code simply yields an empty result
        /// set.
        /// </summary>
        private string SqlSpSelDetail() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("	SELECT ");
			result.AppendLine("        CodigoCalendarioPerpetuo,");
			result.AppendLine("        Consecutivo,");
			result.AppendLine("        CodigoEstadoProvinciaMunicipioCanton,");
			result.AppendLine("        CodigoMunicipioCanton,");
			result.AppendLine("        fldTimeStamp");
			// The table name here carries no schema prefix, unlike the single-row procedures.
			result.AppendLine("    FROM CalendarioPerpetuoDetalle");
            result.AppendLine(" 	WHERE CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo");
            result.AppendLine("    RETURN @@ROWCOUNT");
            result.AppendLine("END");
            return result.ToString();
        }

        /// <summary>
        /// DelDet is keyed by the parent calendar code alone.
        /// </summary>
        private string SqlSpDelDetailParameters() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4));
            return result.ToString();
        }

        /// <summary>
        /// Removes all detail rows of one calendar. InsDet calls it before reloading those rows
        /// from XML.
        /// </summary>
        private string SqlSpDelDetail() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("	DELETE FROM CalendarioPerpetuoDetalle");
            result.AppendLine(" 	WHERE CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo");
            result.AppendLine("    RETURN @@ROWCOUNT");
            result.AppendLine("END");
            return result.ToString();
        }

        /// <summary>
        /// InsDet takes the parent code and an XML document that holds the new set of detail rows.
        /// </summary>
        private string SqlSpInsDetailParameters()  {
            StringBuilder result = new StringBuilder();
            result.AppendLine("@CodigoCalendarioPerpetuo" + InsSql.VarCharTypeForDb(4) + ",");
            result.AppendLine("@XmlDataDetail" + InsSql.XmlTypeForDb());
            return result.ToString();
        }

        /// <summary>
        /// Replaces a calendar's whole detail list: it deletes the existing rows, then inserts one
        /// row for each matching XML element. The parent code always comes from the parameter, so
        /// no XML element can attach a row to another calendar.
        /// </summary>
        private string SqlSpInsDetail() {
            StringBuilder result = new StringBuilder();
            result.AppendLine("BEGIN");
            result.AppendLine("	SET NOCOUNT ON;");
            result.AppendLine("	DECLARE @ReturnValue  " + InsSql.NumericTypeForDb(10, 0));
            // Existing rows are cleared first, so the XML must hold the full list and not just
            // added rows. Anything left out of the XML is gone after the call.
            result.AppendLine("	    EXEC Comun.Gp_CalendarioPerpetuoDetalleDelDet @CodigoCalendarioPerpetuo = @CodigoCalendarioPerpetuo");
            result.AppendLine("	    DECLARE @hdoc " + InsSql.NumericTypeForDb(10, 0));
            // The handle from sp_xml_preparedocument stays open until sp_xml_removedocument below,
            // which is why the remove call follows the INSERT.
            result.AppendLine("	    EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlDataDetail");
            result.AppendLine("	    INSERT INTO Comun.CalendarioPerpetuoDetalle(");
			result.AppendLine("	        CodigoCalendarioPerpetuo,");
			result.AppendLine("	        Consecutivo,");
			result.AppendLine("	        CodigoEstadoProvinciaMunicipioCanton,");
			result.AppendLine("	        CodigoMunicipioCanton)");
            result.AppendLine("	    SELECT ");
            result.AppendLine("	        @CodigoCalendarioPerpetuo,");
			result.AppendLine("	        Consecutivo,");
			result.AppendLine("	        CodigoEstadoProvinciaMunicipioCanton,");
			result.AppendLine("	        CodigoMunicipioCanton");
            // Flag 2 selects element-centric mapping, so each GpDetailCalendarioPerpetuoDetalle
            // element must carry Consecutivo and the two code fields as child elements under this
            // exact path.
            result.AppendLine("	    FROM OPENXML( @hdoc, 'GpData/GpResult/GpDataCalendarioPerpetuoDetalle/GpDetailCalendarioPerpetuoDetalle',2) ");
            result.AppendLine("	    WITH (");
            result.AppendLine("	        Consecutivo " + InsSql.NumericTypeForDb(10, 0) + ",");
            result.AppendLine("	        CodigoEstadoProvinciaMunicipioCanton " + InsSql.VarCharTypeForDb(2) + ",");
            // The WITH types must match the table columns, since the values are inserted without
            // further conversion.
            result.AppendLine("	        CodigoMunicipioCanton " + InsSql.VarCharTypeForDb(2) + ") AS XmlDocDetailOfCalendarioPerpetuo");
            result.AppendLine("	    EXEC sp_xml_removedocument @hdoc");
            result.AppendLine("	    SET @ReturnValue = @@ROWCOUNT");
            result.AppendLine("	    RETURN @ReturnValue");
            result.AppendLine("END");
            return result.ToString();
        }
        #endregion //Generacion Programabilidad

        #region Instalacion / Desinstalacion
        /// <summary>
        /// The table is created under the schema-qualified name from SqlCreateTable. Its boolean
        /// result decides whether InstalarTabla goes on.
        /// </summary>
        private bool CrearTabla() {
            var result = insDbo.Create(DbSchema + ".CalendarioPerpetuoDetalle", this.SqlCreateTable(), false, eDboType.Table);
            return result;
        }

        /// <summary>
        /// Builds the single B1 view and disposes the helper afterwards. The result reflects only
        /// that one view.
        /// </summary>
        private bool CrearVistas() {
            var result = false;
            LibViews iSps = new LibViews();
            result = iSps.Create(DbSchema + ".Gv_CalendarioPerpetuoDetalle_B1", this.SqlViewB1(), true);
            iSps.Dispose();
            return result;
        }

        /// <summary>
        /// Registers the seven procedures. Each call sits on the left of "&amp;&amp; result", so
        /// every creation still runs after an earlier failure, while result stays true only if all
        /// seven succeed.
        /// </summary>
        private bool CrearProcedimientos() {
            var result = false;
            LibStoredProc iSps = new LibStoredProc();
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleINS", this.SqlSpInsParameters(), this.SqlSpIns(), true);
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleUPD", this.SqlSpUpdParameters(), this.SqlSpUpd(), true) && result;
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleDEL", this.SqlSpDelParameters(), this.SqlSpDel(), true) && result;
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleGET", this.SqlSpGetParameters(), this.SqlSpGet(), true) && result;
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleSelDet", this.SqlSpSelDetailParameters(), this.SqlSpSelDetail(), true) && result;
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleDelDet", this.SqlSpDelDetailParameters(), this.SqlSpDelDetail(), true) && result;
            // InsDet executes DelDet at run time, so both procedures have to exist before InsDet
            // is called.
            result = iSps.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDetalleInsDet", this.SqlSpInsDetailParameters(), this.SqlSpInsDetail(), true) && result;
            iSps.Dispose();
            return result;
        }

        /// <summary>
        /// Returns true as soon as the table is created, even if the view or any procedure fails,
        /// because those two results are not checked.
        /// </summary>
        public bool InstalarTabla() {
            var result = false;
            if (CrearTabla()){
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the view and procedures only when the table already exists. Otherwise nothing
        /// is created and the result is false.
        /// </summary>
        public bool InstalarVistasYSps() {
            var result = false;
            if (insDbo.Exists(DbSchema + ".CalendarioPerpetuoDetalle", eDboType.Table)) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Drops the seven procedures and the view but leaves the table and its data in place. Each
        /// Drop is evaluated before "&amp;&amp; result", so all eight run even after an earlier
        /// failure.
        /// </summary>
        public bool BorrarVistasYSps() {
            var result = false;
            LibStoredProc iSps = new LibStoredProc();
            LibViews iViews = new LibViews();
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleINS");
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleUPD") && result;
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleDEL") && result;
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleGET") && result;
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleInsDet") && result;
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleDelDet") && result;
            result = iSps.Drop(DbSchema + ".Gp_CalendarioPerpetuoDetalleSelDet") && result;
            // The view is dropped last, after all the procedures, and its result is folded into
            // the same combined flag.
            result = iViews.Drop(DbSchema + ".Gv_CalendarioPerpetuoDetalle_B1") && result;
            iSps.Dispose();
            iViews.Dispose();
            return result;
        }
        #endregion //Instalacion / Desinstalacion
    }
}
