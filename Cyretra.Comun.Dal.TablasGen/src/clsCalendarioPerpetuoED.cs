/*
 * Generates and installs the SQL Server objects behind a perpetual calendar of dated entries in
 * the "Comun" schema. The objects are a table keyed by a four-character code with one row per
 * date, a browse view, and stored procedures for insert, update, delete, get, search, list and
 * upsert-by-date. InstalarTabla creates the table first, then the views, then the procedures, and
 * then hands over to the detail component; InstalarVistasYSps rebuilds only the views and
 * procedures. BorrarVistasYSps drops them in reverse dependency order. Each script method embeds
 * DbSchema, so the schema set in the constructor decides where every object lands.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Comun.Dal.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen{
	/// <summary>
	/// The metadata attribute and the ILibMefDalComponent members let outside code find this
	/// component and install its table through the interface, without depending on the concrete
	/// class.
	/// </summary>
	[LibMefDalComponentMetadata(typeof(clsCalendarioPerpetuoED))]
	public class clsCalendarioPerpetuoED : LibED, ILibMefDalComponent {

		/// <summary>
		/// Every script below concatenates DbSchema into object names, so it has to be set here
		/// before any Sql* or Crear* method runs.
		/// </summary>
		public clsCalendarioPerpetuoED():base(){
			DbSchema="Comun";
		}

		/// <summary>
		/// Explicit interface implementation: these members are visible only through an
		/// ILibMefDalComponent reference, and InstallTable simply runs InstalarTabla.
		/// </summary>
		string ILibMefDalComponent.DbSchema { 
			get { return base.DbSchema; } 
		}

		string ILibMefDalComponent.Name { 
			// Returns the runtime type name, so a subclass would report its own name rather than
			// this class's.
			get { return this.GetType().Name; } 
		}

		string ILibMefDalComponent.Table { 
			get { return "CalendarioPerpetuo"; } 
		}

		bool ILibMefDalComponent.InstallTable() {
			return InstalarTabla();
		}		

		#region Script De Create Table
		/// <summary>
		/// Builds the CREATE TABLE script. Codigo is the clustered primary key and Fecha has a
		/// unique constraint, so two entries can never share a date. TipoDeFeriado and fldOrigen
		/// fall back to '0' when omitted. fldTimeStamp is the row version that the UPD and DEL
		/// procedures compare for optimistic concurrency.
		/// </summary>
		private string SqlCreateTable() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine(InsSql.CreateTable("CalendarioPerpetuo", DbSchema) + " ( ");
			Builder.AppendLine("Codigo" + InsSql.VarCharTypeForDb(04) + " CONSTRAINT nnCalPerCodigo NOT NULL, ");
			Builder.AppendLine("Fecha" + InsSql.DateTypeForDb() + " CONSTRAINT nnCalPerFecha NOT NULL, ");
			Builder.AppendLine("Descripcion" + InsSql.VarCharTypeForDb(50) + " CONSTRAINT nnCalPerDescripcio NOT NULL, ");
			Builder.AppendLine("TipoDeFeriado" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_CalPerTiDeFe DEFAULT ('0'), ");
			Builder.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_CalPerflOr DEFAULT ('0'), ");
			Builder.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
			Builder.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
			Builder.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
			Builder.AppendLine("CONSTRAINT p_CalendarioPerpetuo PRIMARY KEY CLUSTERED");
			Builder.AppendLine("(Codigo ASC)");
			// This unique constraint on Fecha is what makes a second row for an existing date
			// fail, both in INS and in the insert branch of INST.
			Builder.AppendLine(",CONSTRAINT u_CalPercha UNIQUE NONCLUSTERED (Fecha)");
			Builder.AppendLine(")");
			return Builder.ToString();
		}
		#endregion Script De Create Table
		#region Scripts De Create Views
		/// <summary>
		/// Browse view script, created as Gv_CalendarioPerpetuo_B1 and queried by the SCH
		/// procedure. It adds display text for TipoDeFeriado and fldOrigen by joining the two enum
		/// views. Because these are INNER JOINs, a row whose code has no matching DbValue does not
		/// appear in the view.
		/// </summary>
		private string SqlViewB1() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("SELECT Codigo, Fecha, Descripcion, TipoDeFeriado, "+DbSchema+".Gv_EnumTipoDeFeriado.StrValue AS TipoDeFeriadoStr");
			Builder.AppendLine(", fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador, FechaUltimaModificacion");
			// Exposing the timestamp also as bigint gives clients a plain number to send back as
			// @TimeStampAsInt to UPD and DEL.
			Builder.AppendLine(", CalendarioPerpetuo.fldTimeStamp, CAST(CalendarioPerpetuo.fldTimeStamp AS bigint) AS fldTimeStampBigint");
			Builder.AppendLine("FROM "+DbSchema+".CalendarioPerpetuo");
			Builder.AppendLine("INNER JOIN "+DbSchema+".Gv_EnumTipoDeFeriado");
			// The explicit case-sensitive collation makes the one-character code comparison exact,
			// so 'a' and 'A' would not match the same enum value.
			Builder.AppendLine("ON "+DbSchema+".CalendarioPerpetuo.TipoDeFeriado COLLATE MODERN_SPANISH_CS_AS");
			Builder.AppendLine(" = "+DbSchema+".Gv_EnumTipoDeFeriado.DbValue");
			// Unlike the other objects, this enum view lives in the fixed Lib schema and is not
			// created by this class, so it must already exist when B1 is created.
			Builder.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
			Builder.AppendLine("ON "+DbSchema+".CalendarioPerpetuo.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
			Builder.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
			return Builder.ToString();
		}
		#endregion Scripts De Create Views

		#region Scripts De Creacion De Procedimientos

        private string SqlSpInsParameters() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
			Builder.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(04) + ",");
			Builder.AppendLine("@Fecha" + InsSql.DateTypeForDb() + " = '01/01/1900',");
			Builder.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(50) + " = '',");
			Builder.AppendLine("@TipoDeFeriado" + InsSql.CharTypeForDb(1) + " = '0',");
			Builder.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
			Builder.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
			Builder.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
			return Builder.ToString();
		}

		private string SqlSpIns() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("   SET NOCOUNT ON;");
			Builder.AppendLine("   SET DATEFORMAT @DateFormat");
			Builder.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
			Builder.AppendLine("        BEGIN TRAN");
			Builder.AppendLine("            INSERT INTO "+DbSchema+".CalendarioPerpetuo(");
			Builder.AppendLine("            Codigo,");
			Builder.AppendLine("            Fecha,");
			Builder.AppendLine("            Descripcion,");
			Builder.AppendLine("            TipoDeFeriado,");
			Builder.AppendLine("            fldOrigen,");
			Builder.AppendLine("            NombreOperador,");
			Builder.AppendLine("            FechaUltimaModificacion)");
			Builder.AppendLine("            VALUES(");
			Builder.AppendLine("            @Codigo,");
			Builder.AppendLine("            @Fecha,");
			Builder.AppendLine("            @Descripcion,");
			Builder.AppendLine("            @TipoDeFeriado,");
			Builder.AppendLine("            @fldOrigen,");
			Builder.AppendLine("            @NombreOperador,");
			Builder.AppendLine("            @FechaUltimaModificacion)");
			Builder.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
			Builder.AppendLine("        COMMIT TRAN");
			Builder.AppendLine("        RETURN @ReturnValue ");
			Builder.AppendLine("END");
			return Builder.ToString();
		}

        /// <summary>
        /// Parameter list for UPD. There are no defaults, so every column must be sent again
        /// together with the bigint timestamp the client last read.
        /// </summary>
        private string SqlSpUpdParameters() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
			Builder.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(04) + ",");
			Builder.AppendLine("@Fecha" + InsSql.DateTypeForDb() + ",");
			Builder.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(50) + ",");
			Builder.AppendLine("@TipoDeFeriado" + InsSql.CharTypeForDb(1) + ",");
			Builder.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
			Builder.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
			Builder.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
			Builder.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
			return Builder.ToString();
		}

		private string SqlSpUpd() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("   SET NOCOUNT ON;");
			Builder.AppendLine("   SET DATEFORMAT @DateFormat");
			Builder.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
			Builder.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
			Builder.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
			Builder.AppendLine("   SET @ReturnValue = -1");
			Builder.AppendLine("   SET @ValidationMsg = ''");
			Builder.AppendLine("   IF EXISTS(SELECT Codigo FROM "+DbSchema+".CalendarioPerpetuo WHERE Codigo = @Codigo)");
			Builder.AppendLine("   BEGIN");
			Builder.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM "+DbSchema+".CalendarioPerpetuo WHERE Codigo = @Codigo");
			Builder.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
			Builder.AppendLine("      BEGIN");
			// This line is emitted into the procedure as a T-SQL comment, so it does nothing when
			// the procedure runs.
			Builder.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = "+DbSchema+".Gp_CalendarioPerpetuoCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
			Builder.AppendLine("         BEGIN TRAN");
			Builder.AppendLine("         UPDATE "+DbSchema+".CalendarioPerpetuo");
			Builder.AppendLine("            SET Fecha = @Fecha,");
			Builder.AppendLine("               Descripcion = @Descripcion,");
			Builder.AppendLine("               TipoDeFeriado = @TipoDeFeriado,");
			Builder.AppendLine("               fldOrigen = @fldOrigen,");
			Builder.AppendLine("               NombreOperador = @NombreOperador,");
			Builder.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
			// Filtering on the timestamp that was just read means that if another session changes
			// the row between the SELECT and the UPDATE, zero rows are updated and the error below
			// is raised instead of silently overwriting that change.
			Builder.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
			Builder.AppendLine("               AND Codigo = @Codigo");
			Builder.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
			Builder.AppendLine("         IF @@ERROR = 0");
			Builder.AppendLine("         BEGIN");
			Builder.AppendLine("            COMMIT TRAN");
			Builder.AppendLine("            IF @ReturnValue = 0");
			// Severity 14 is a user-level error, so the client receives it as an exception and
			// does not just see a zero return value.
			Builder.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
			Builder.AppendLine("         END");
			Builder.AppendLine("         ELSE");
			Builder.AppendLine("         BEGIN");
			Builder.AppendLine("            SET @ReturnValue = -1");
			Builder.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
			Builder.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
			Builder.AppendLine("            ROLLBACK");
			Builder.AppendLine("         END");
			Builder.AppendLine("      END");
			Builder.AppendLine("      ELSE");
			Builder.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
			Builder.AppendLine("   END");
			Builder.AppendLine("   ELSE");
			Builder.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
			Builder.AppendLine("   RETURN @ReturnValue");
			Builder.AppendLine("END");
			return Builder.ToString();
		}

		/// <summary>
		/// DEL needs only the key and the bigint timestamp the client last saw.
		/// </summary>
		private string SqlSpDelParameters() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(04) + ",");
			Builder.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
			return Builder.ToString();
		}

		/// <summary>
		/// Delete with the same flow as UPD. It returns -1 for a missing row or a stale timestamp,
		/// 1 when the row is deleted, and raises an error when a concurrent change leaves 0 rows
		/// affected. No DATEFORMAT is set because no date parameter is taken.
		/// </summary>
		private string SqlSpDel() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("   SET NOCOUNT ON;");
			Builder.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
			Builder.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
			Builder.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
			Builder.AppendLine("   SET @ReturnValue = -1");
			Builder.AppendLine("   SET @ValidationMsg = ''");
			Builder.AppendLine("   IF EXISTS(SELECT Codigo FROM "+DbSchema+".CalendarioPerpetuo WHERE Codigo = @Codigo)");
			Builder.AppendLine("   BEGIN");
			Builder.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM "+DbSchema+".CalendarioPerpetuo WHERE Codigo = @Codigo");
			Builder.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
			Builder.AppendLine("      BEGIN");
			Builder.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = "+DbSchema+".Gp_CalendarioPerpetuoCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
			Builder.AppendLine("         BEGIN TRAN");
			Builder.AppendLine("         DELETE FROM "+DbSchema+".CalendarioPerpetuo");
			Builder.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
			Builder.AppendLine("               AND Codigo = @Codigo");
			Builder.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
			Builder.AppendLine("         IF @@ERROR = 0");
			Builder.AppendLine("         BEGIN");
			Builder.AppendLine("            COMMIT TRAN");
			Builder.AppendLine("            IF @ReturnValue = 0");
			Builder.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
			Builder.AppendLine("         END");
			Builder.AppendLine("         ELSE");
			Builder.AppendLine("         BEGIN");
			Builder.AppendLine("            SET @ReturnValue = -1");
			Builder.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
			Builder.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
			Builder.AppendLine("            ROLLBACK");
			Builder.AppendLine("         END");
			Builder.AppendLine("      END");
			Builder.AppendLine("      ELSE");
			Builder.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
			Builder.AppendLine("   END");
			Builder.AppendLine("   ELSE");
			Builder.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
			Builder.AppendLine("   RETURN @ReturnValue");
			Builder.AppendLine("END");
			return Builder.ToString();
		}

		/// <summary>
		/// GET looks up a single row by Codigo.
		/// </summary>
		private string SqlSpGetParameters() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(04));
			return Builder.ToString();
		}

		private string SqlSpGet() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("   SET NOCOUNT ON;");
			Builder.AppendLine("   SELECT ");
			Builder.AppendLine("         Codigo,");
			Builder.AppendLine("         Fecha,");
			Builder.AppendLine("         Descripcion,");
			Builder.AppendLine("         TipoDeFeriado,");
			Builder.AppendLine("         fldOrigen,");
			Builder.AppendLine("         NombreOperador,");
			Builder.AppendLine("         FechaUltimaModificacion,");
			Builder.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
			Builder.AppendLine("         fldTimeStamp");
			Builder.AppendLine("      FROM "+DbSchema+".CalendarioPerpetuo");
			Builder.AppendLine("      WHERE CalendarioPerpetuo.Codigo = @Codigo");
			Builder.AppendLine("   RETURN @@ROWCOUNT");
			Builder.AppendLine("END");
			return Builder.ToString();
		}

		private string SqlSpSearchParameters() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
			Builder.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
			Builder.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
			Builder.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
			return Builder.ToString();
		}

		private string SqlSpSearch() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("   SET NOCOUNT ON;");
			Builder.AppendLine("   DECLARE @strSQL AS "+ InsSql.VarCharTypeForDb(7000));
			Builder.AppendLine("   DECLARE @TopClausule AS "+ InsSql.VarCharTypeForDb(10));
			Builder.AppendLine("   IF(@UseTopClausule = 'S') ");
			Builder.AppendLine( "    SET @TopClausule = 'TOP 500'");
			Builder.AppendLine("   ELSE ");
			Builder.AppendLine( "    SET @TopClausule = ''");
			Builder.AppendLine("   SET @strSQL = ");
			Builder.AppendLine( "    ' SET DateFormat ' + @DateFormat + ");
			// The quote opened here stays open across the column and FROM lines until the lone
			// quote on the next-but-eight line, so those lines are part of the string literal and
			// not live SQL.
			Builder.AppendLine( "    ' SELECT ' + @TopClausule + '");
			Builder.AppendLine("      Fecha,");
			Builder.AppendLine("      Descripcion,");
			Builder.AppendLine("      TipoDeFeriadoStr,");
			// Doubled quotes inside the literal become a single-quoted 'COLPIVOTE' in the
			// generated query, so every row gets a constant ColControl column between the display
			// columns and the code columns.
			Builder.AppendLine("      ''COLPIVOTE'' AS ColControl,");
			Builder.AppendLine("      Codigo,");
			Builder.AppendLine("      TipoDeFeriado,");
			Builder.AppendLine("      fldOrigen");
			Builder.AppendLine("      FROM "+DbSchema+".Gv_CalendarioPerpetuo_B1");
			// WHERE and ORDER BY are added only when the parameter is neither null nor empty, so
			// the defaults give an unfiltered query in view order.
			Builder.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
			Builder.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
			Builder.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
			Builder.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            Builder.AppendLine("   EXEC(@strSQL)");
			Builder.AppendLine("END");
			return Builder.ToString();
		}

		/// <summary>
		/// GetFk takes no parameters, so an empty list is passed to CreateStoredProcedure.
		/// </summary>
		private string SqlSpGetFKParameters() {
			return "";
		}

		/// <summary>
		/// Lists code, date, description and holiday type for every row in the table, with no
		/// filter and no ordering.
		/// </summary>
		private string SqlSpGetFK() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("   SET NOCOUNT ON;");
			Builder.AppendLine("   SELECT ");
			Builder.AppendLine("      "+DbSchema+".CalendarioPerpetuo.Codigo,");
			Builder.AppendLine("      "+DbSchema+".CalendarioPerpetuo.Fecha,");
			Builder.AppendLine("      "+DbSchema+".CalendarioPerpetuo.Descripcion,");
			Builder.AppendLine("      "+DbSchema+".CalendarioPerpetuo.TipoDeFeriado");
			Builder.AppendLine("      FROM "+DbSchema+".CalendarioPerpetuo");
			Builder.AppendLine("   RETURN @@ROWCOUNT");
			Builder.AppendLine("END");
			return Builder.ToString();
		}

		/// <summary>
		/// Same columns as INS but with no defaults, so INST callers must supply every value.
		/// </summary>
		private string SqlSpInstParameters() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + ",");
			Builder.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(04) + ",");
			Builder.AppendLine("@Fecha" + InsSql.DateTypeForDb()+ ",");
			Builder.AppendLine("@Descripcion" + InsSql.VarCharTypeForDb(50) + ",");
			Builder.AppendLine("@TipoDeFeriado" + InsSql.CharTypeForDb(1) + ",");
			Builder.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
			Builder.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
			Builder.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());
			return Builder.ToString();
		}

		private string SqlSpInst() {
			System.Text.StringBuilder Builder = new System.Text.StringBuilder();
			Builder.AppendLine("BEGIN");
			Builder.AppendLine("\tBEGIN TRAN");
			Builder.AppendLine("         UPDATE "+DbSchema+".CalendarioPerpetuo");
			Builder.AppendLine("            SET ");
			Builder.AppendLine("               Descripcion = @Descripcion,");
			Builder.AppendLine("               TipoDeFeriado = @TipoDeFeriado,");
			Builder.AppendLine("               fldOrigen = @fldOrigen,");
			Builder.AppendLine("               NombreOperador = @NombreOperador,");
			Builder.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
			Builder.AppendLine("               WHERE Fecha = @Fecha AND fldOrigen = 1");
			// This @@ROWCOUNT must be read immediately after the UPDATE, because any statement in
			// between would reset it.
			Builder.AppendLine("\tIF @@ROWCOUNT = 0");
			Builder.AppendLine("        INSERT INTO "+DbSchema+".CalendarioPerpetuo(");
			Builder.AppendLine("            Codigo,");
			Builder.AppendLine("            Fecha,");
			Builder.AppendLine("            Descripcion,");
			Builder.AppendLine("            TipoDeFeriado,");
			Builder.AppendLine("            fldOrigen,");
			Builder.AppendLine("            NombreOperador,");
			Builder.AppendLine("            FechaUltimaModificacion)");
			Builder.AppendLine("        VALUES(");
			Builder.AppendLine("            @Codigo,");
			Builder.AppendLine("            @Fecha,");
			Builder.AppendLine("            @Descripcion,");
			Builder.AppendLine("            @TipoDeFeriado,");
			Builder.AppendLine("            @fldOrigen,");
			Builder.AppendLine("            @NombreOperador,");
			Builder.AppendLine("            @FechaUltimaModificacion)");
			Builder.AppendLine(" \tIF @@ERROR = 0");
			Builder.AppendLine(" \t\tCOMMIT TRAN");
			Builder.AppendLine(" \tELSE");
			Builder.AppendLine(" \t\tROLLBACK");
			Builder.AppendLine("END ");
			return Builder.ToString();
		}

		#endregion Scripts De Creacion De Procedimientos

		#region Implementacion de Create View
		/// <summary>
		/// Returns whatever insDbo.Create reports for the table script. InstalarTabla goes on to
		/// the views and procedures only when this is true.
		/// </summary>
		private bool CrearTabla() {
			bool Resultado = insDbo.Create(DbSchema + ".CalendarioPerpetuo", SqlCreateTable());
			return Resultado;
		}

		private bool CrearVistas() {
			bool Resultado = false;
			LibViews mgrView = new LibViews();
			// The enum view must be created before B1 because B1 joins it. Resultado is
			// overwritten by the next call, so the method returns only B1's outcome.
			Resultado = mgrView.Create(DbSchema + ".Gv_EnumTipoDeFeriado", LibTpvCreator.SqlViewStandardEnum(typeof(eTipoDeFeriado), InsSql), true, true);
			Resultado = mgrView.Create(DbSchema + ".Gv_CalendarioPerpetuo_B1", SqlViewB1(), true);
			mgrView.Dispose();
			return Resultado;
		}

		/// <summary>
		/// Each call sits on the left of '&amp;&amp; Resultado', so every procedure is still
		/// attempted after an earlier one fails. The result is true only if all seven succeed. For
		/// example, if UPD fails, Resultado becomes false and stays false, while DEL through INST
		/// are still created.
		/// </summary>
		private bool CrearProcedimientos() {
			bool Resultado = false;
			LibStoredProc oSpCreator = new LibStoredProc();
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoINS", SqlSpInsParameters(), SqlSpIns(), true);
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && Resultado;
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoDEL", SqlSpDelParameters(), SqlSpDel(), true) && Resultado;
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoGET", SqlSpGetParameters(), SqlSpGet(), true) && Resultado;
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && Resultado;
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && Resultado;
			Resultado = oSpCreator.CreateStoredProcedure(DbSchema + ".Gp_CalendarioPerpetuoINST", SqlSpInstParameters(), SqlSpInst(), true) && Resultado;
			// Disposing here releases the creator once all procedures have been attempted.
			oSpCreator.Dispose();
			return Resultado;
		}

		#endregion Implementacion de Create View

		/// <summary>
		/// The table, views and procedures are built in that order, because the views and
		/// procedures reference the table. The return value comes only from the detail component's
		/// install; the view and procedure results are ignored. It returns false without touching
		/// the detail component when CrearTabla fails.
		/// </summary>
		public bool InstalarTabla() {
			bool Resultado = false;
			if (CrearTabla()) {
				CrearVistas();
				CrearProcedimientos();
				clsCalendarioPerpetuoDetalleED Detalle = new clsCalendarioPerpetuoDetalleED();
				Resultado = Detalle.InstalarTabla();
			}
			return Resultado;
		}

		/// <summary>
		/// Rebuilds the views and procedures, and then the detail component's, only when the table
		/// already exists. Without the table it returns false and creates nothing.
		/// </summary>
		public bool InstalarVistasYSps() {
			bool Resultado = false;
			if (insDbo.Exists(DbSchema + ".CalendarioPerpetuo")) {
				CrearVistas();
				CrearProcedimientos();
				Resultado = (new clsCalendarioPerpetuoDetalleED()).InstalarVistasYSps();
			}
			return Resultado;
		}

		/// <summary>
		/// Drops the detail component's objects first, then the procedures, then B1 before the enum
		/// view it depends on. The same '&amp;&amp; Resultado' chaining attempts every drop and
		/// returns true only if all of them succeed.
		/// </summary>
		public bool BorrarVistasYSps() {
			bool Resultado = false;
			LibStoredProc oSpDeleter = new LibStoredProc();
			LibViews oViewDeleter = new LibViews();
			Resultado = (new clsCalendarioPerpetuoDetalleED()).BorrarVistasYSps();
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoINS") && Resultado;
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoUPD") && Resultado;
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoDEL") && Resultado;
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoGET") && Resultado;
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoGetFk") && Resultado;
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoSCH") && Resultado;
			Resultado = oSpDeleter.Drop(DbSchema + ".Gp_CalendarioPerpetuoINST") && Resultado;
			Resultado = oViewDeleter.Drop(DbSchema + ".Gv_CalendarioPerpetuo_B1") && Resultado;
			// This is dropped after B1, because B1 selects from this view.
			Resultado = oViewDeleter.Drop(DbSchema + ".Gv_EnumTipoDeFeriado") && Resultado;
			oSpDeleter.Dispose();
			oViewDeleter.Dispose();
			return Resultado;
		}
	}
}
