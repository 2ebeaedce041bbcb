/*
 * Builds and installs the SQL Server objects for the ConveniosSunat table: its CREATE TABLE text,
 * one view that adds the text of the fldOrigen code, and seven stored procedures for insert,
 * optimistic update and delete, get by code, dynamic search, lookup by a list of codes in XML, and
 * an upsert. Each private Sql* method only returns T-SQL text. The DboManager methods hand that
 * text to insDbo, LibViews and LibStoredProc. DbSchema is set in the constructor and concatenated
 * into every object name and statement, so it must hold the schema before any Sql* method runs.
 * Installation goes table first, then view, then procedures, because the view and the procedures
 * refer to the table.
 */
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Catching;
using Cyretra.Comun.Dal.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The metadata attribute is given this class's own type, and the explicit ILibMefDalComponent
    /// members below report the schema, name and table to code that uses the class through that
    /// interface.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsConveniosSunatED))]
	public class clsConveniosSunatED: LibED, ILibMefDalComponent{

            #region Constructor
		public clsConveniosSunatED() {
			// Every generated name, such as Comun.ConveniosSunat or Comun.Gp_ConveniosSunatUPD, is
			// built from this value, so changing it moves the table, view and procedures together.
			DbSchema = "Comun";
		}
            #endregion Constructor

            #region Propiedades
		/// <summary>
		/// These are explicit interface implementations, so they are reachable only through an
		/// ILibMefDalComponent reference and not as public members of the class.
		/// </summary>
		string ILibMefDalComponent.DbSchema {
			get {
				return DbSchema;
			}
		}
		string ILibMefDalComponent.Name {
			get {
				// GetType() is the runtime type, so a derived class would report its own name here
				// and not clsConveniosSunatED.
				return GetType().Name;
			}
		}
		string ILibMefDalComponent.Table {
			get {
				// This literal is separate from the table name written into the SQL builders, so a
				// rename must change both places.
				return "ConveniosSunat";
			}
		}
		#endregion Propiedades

            #region Funciones Generadoras de SQL
		/// <summary>
		/// Returns whatever InstalarTabla returns, which is true once the table is created even if
		/// the view or a procedure fails.
		/// </summary>
		bool ILibMefDalComponent.InstallTable() {
			return InstalarTabla();
		}
		/// <summary>
		/// Codigo is a two-character primary key. Pais is capped at 120 characters and must be
		/// unique, so two codes cannot share the same country text. fldOrigen defaults to '0'.
		/// fldTimeStamp is the row version that UPD and DEL compare against.
		/// </summary>
		private string SqlCreateTable() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine(InsSql.CreateTable("ConveniosSunat", DbSchema) + " ( ");
			insSql.AppendLine("Codigo" + InsSql.VarCharTypeForDb(2) + " CONSTRAINT nnConSunCodigo NOT NULL, ");
			insSql.AppendLine("Pais" + InsSql.VarCharTypeForDb(120) + " CONSTRAINT nnConSunPais NOT NULL, ");
			insSql.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_ConSunflOr DEFAULT ('0'), ");
			insSql.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
			insSql.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
			insSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
			insSql.AppendLine("CONSTRAINT p_ConveniosSunat PRIMARY KEY CLUSTERED");
			insSql.AppendLine("(Codigo ASC)");
			insSql.AppendLine(",CONSTRAINT u_ConSunais UNIQUE NONCLUSTERED (Pais)");
			insSql.AppendLine(")");
			return insSql.ToString();
		}
		/// <summary>
		/// The INNER JOIN keeps only rows whose fldOrigen matches a DbValue in
		/// Lib.Gv_EnumInsertSource, so a row with an unmatched origin code is missing from this
		/// view and from the search procedure that reads it.
		/// </summary>
		private string SqlViewB1() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("SELECT Codigo, Pais, fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador");
			insSql.AppendLine(", FechaUltimaModificacion");
			// Casting the timestamp to bigint gives callers a plain number. They later send it
			// back as @TimeStampAsInt to update or delete the row.
			insSql.AppendLine(", ConveniosSunat.fldTimeStamp, CAST(ConveniosSunat.fldTimeStamp AS bigint) AS fldTimeStampBigint");
			insSql.AppendLine("FROM " + DbSchema + ".ConveniosSunat");
			insSql.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
			// The COLLATE clause makes the code comparison case- and accent-sensitive, whatever
			// the column's default collation is.
			insSql.AppendLine("ON " + DbSchema + ".ConveniosSunat.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
			insSql.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
			return insSql.ToString();
		}
		private string SqlSpInsParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
			insSql.AppendLine("@Pais" + InsSql.VarCharTypeForDb(120) + " = '',");
			insSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
			insSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
			// 01/01/1900 reads the same as day/month or month/day, so this default does not depend
			// on the session's date format.
			insSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
			return insSql.ToString();
		}
		private string SqlSpIns() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine("   SET NOCOUNT ON;");
			insSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));

			insSql.AppendLine("        BEGIN TRAN");
			insSql.AppendLine("            INSERT INTO " + DbSchema + ".ConveniosSunat(");
			insSql.AppendLine("            Codigo,");
			insSql.AppendLine("            Pais,");
			insSql.AppendLine("            fldOrigen,");
			insSql.AppendLine("            NombreOperador,");
			insSql.AppendLine("            FechaUltimaModificacion)");
			insSql.AppendLine("            VALUES(");
			insSql.AppendLine("            @Codigo,");
			insSql.AppendLine("            @Pais,");
			insSql.AppendLine("            @fldOrigen,");
			insSql.AppendLine("            @NombreOperador,");
			insSql.AppendLine("            @FechaUltimaModificacion)");
			insSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
			insSql.AppendLine("        COMMIT TRAN");
			insSql.AppendLine("        RETURN @ReturnValue ");
			insSql.AppendLine("END");

			return insSql.ToString();
		}
		private string SqlSpUpdParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
			insSql.AppendLine("@Pais" + InsSql.VarCharTypeForDb(120) + ",");
			insSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
			insSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
			insSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
			insSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
			return insSql.ToString();
		}
		private string SqlSpUpd() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine("   SET NOCOUNT ON;");
			insSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
			insSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
			insSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
			insSql.AppendLine("   SET @ReturnValue = -1");
			insSql.AppendLine("   SET @ValidationMsg = ''");

			insSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".ConveniosSunat WHERE Codigo = @Codigo)");
			insSql.AppendLine("   BEGIN");
			insSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".ConveniosSunat WHERE Codigo = @Codigo");
			// Example: a caller read fldTimeStampBigint 5000, then another session updated the row
			// and its rowversion grew past 5000. The cast no longer equals 5000, so the update is
			// refused before any transaction starts.
			insSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
			insSql.AppendLine("      BEGIN");
			// The generated text starts with "--", so this hook for foreign-key checks is stored
			// in the procedure as a T-SQL comment and never runs.
			insSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + DbSchema + ".Gp_ConveniosSunatCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
			insSql.AppendLine("         BEGIN TRAN");
			insSql.AppendLine("         UPDATE " + DbSchema + ".ConveniosSunat");
			insSql.AppendLine("            SET Pais = @Pais,");
			insSql.AppendLine("               fldOrigen = @fldOrigen,");
			insSql.AppendLine("               NombreOperador = @NombreOperador,");
			insSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
			insSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
			insSql.AppendLine("               AND Codigo = @Codigo");
			insSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
			insSql.AppendLine("         IF @@ERROR = 0");
			insSql.AppendLine("         BEGIN");
			insSql.AppendLine("            COMMIT TRAN");
			insSql.AppendLine("            IF @ReturnValue = 0");
			// Severity 14 reaches the client as an error, so a zero-row update is reported as a
			// failure even though the transaction committed.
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
		}
		/// <summary>
		/// Deleting needs only the key and the bigint timestamp that the caller last read.
		/// </summary>
		private string SqlSpDelParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
			insSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
			return insSql.ToString();
		}
		/// <summary>
		/// Uses the same existence check, timestamp check and zero-row check as the update
		/// procedure, with a DELETE in place of the UPDATE, so a stale timestamp leaves the row in
		/// place and raises an error.
		/// </summary>
		private string SqlSpDel() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine("   SET NOCOUNT ON;");
			insSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
			insSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
			insSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
			insSql.AppendLine("   SET @ReturnValue = -1");
			insSql.AppendLine("   SET @ValidationMsg = ''");
			insSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + DbSchema + ".ConveniosSunat WHERE Codigo = @Codigo)");
			insSql.AppendLine("   BEGIN");
			insSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + DbSchema + ".ConveniosSunat WHERE Codigo = @Codigo");
			insSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
			insSql.AppendLine("      BEGIN");
			insSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + DbSchema + ".Gp_ConveniosSunatCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
			insSql.AppendLine("         BEGIN TRAN");
			insSql.AppendLine("         DELETE FROM " + DbSchema + ".ConveniosSunat");
			insSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
			insSql.AppendLine("               AND Codigo = @Codigo");
			insSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
			insSql.AppendLine("         IF @@ERROR = 0");
			insSql.AppendLine("         BEGIN");
			insSql.AppendLine("            COMMIT TRAN");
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
		}
		private string SqlSpGetParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2));
			return insSql.ToString();
		}
		/// <summary>
		/// Codigo is the primary key, so the SELECT yields at most one row and the return value is
		/// 0 when the code is absent or 1 when it is found.
		/// </summary>
		private string SqlSpGet() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine("   SET NOCOUNT ON;");
			insSql.AppendLine("   SELECT ");
			insSql.AppendLine("         Codigo,");
			insSql.AppendLine("         Pais,");
			insSql.AppendLine("         fldOrigen,");
			insSql.AppendLine("         NombreOperador,");
			insSql.AppendLine("         FechaUltimaModificacion,");
			insSql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
			insSql.AppendLine("         fldTimeStamp");
			insSql.AppendLine("      FROM " + DbSchema + ".ConveniosSunat");
			insSql.AppendLine("      WHERE ConveniosSunat.Codigo = @Codigo");
			insSql.AppendLine("   RETURN @@ROWCOUNT");
			insSql.AppendLine("END");
			return insSql.ToString();
		}
		private string SqlSpSearchParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
			insSql.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
			insSql.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
			insSql.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
			return insSql.ToString();
		}
		/// <summary>
		/// Builds a statement as a string and runs it with EXEC. The WHERE and ORDER BY fragments
		/// are appended word for word only when they are neither null nor empty, so they must name
		/// columns of Gv_ConveniosSunat_B1, such as Codigo or Pais.
		/// </summary>
		private string SqlSpSearch() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine("   SET NOCOUNT ON;");
			insSql.AppendLine("   DECLARE @strSQL AS " + InsSql.VarCharTypeForDb(7000));
			insSql.AppendLine("   DECLARE @TopClausule AS " + InsSql.VarCharTypeForDb(10));
			insSql.AppendLine("   IF(@UseTopClausule = 'S') ");
			// With 'S' the query returns at most 500 rows. Any other value, including the default
			// 'N', leaves the result uncapped.
			insSql.AppendLine("    SET @TopClausule = 'TOP 500'");
			insSql.AppendLine("   ELSE ");
			insSql.AppendLine("    SET @TopClausule = ''");
			insSql.AppendLine("   SET @strSQL = ");
			insSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
			insSql.AppendLine("    ' SELECT ' + @TopClausule + '");
			insSql.AppendLine("      Codigo,");
			insSql.AppendLine("      Pais,");
			// The doubled quotes sit inside the outer string literal, so the executed query sees
			// the literal 'COLPIVOTE' as an extra ColControl column on every row.
			insSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
			insSql.AppendLine("      FROM " + DbSchema + ".Gv_ConveniosSunat_B1");
			// The leading quote closes the string opened on the SELECT line, so the column list
			// and FROM clause, line breaks included, are one literal.
			insSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
			insSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
			insSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
			insSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
			insSql.AppendLine("   EXEC(@strSQL)");
			insSql.AppendLine("END");
			return insSql.ToString();
		}
		/// <summary>
		/// The single XML argument carries the list of codes to look up.
		/// </summary>
		private string SqlSpGetFKParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@XmlData" + InsSql.XmlTypeForDb());
			return insSql.ToString();
		}
		/// <summary>
		/// OPENXML with flag 2 maps child elements, so each GpData/GpResult element must hold a
		/// Codigo element, for example GpResult with Codigo PE. Codes absent from the table are
		/// simply missing from the result.
		/// </summary>
		private string SqlSpGetFK() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine(" DECLARE @hdoc int ");
			insSql.AppendLine(" EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData ");
			insSql.AppendLine("   SET NOCOUNT ON;");
			insSql.AppendLine("   SELECT ");
			insSql.AppendLine("      " + DbSchema + ".ConveniosSunat.Codigo,");
			insSql.AppendLine("      " + DbSchema + ".ConveniosSunat.Pais");
			insSql.AppendLine("      FROM " + DbSchema + ".ConveniosSunat");
			insSql.AppendLine("      WHERE ");
			insSql.AppendLine("         Codigo IN (");
			insSql.AppendLine("            SELECT  Codigo ");
			insSql.AppendLine("            FROM OPENXML( @hdoc, 'GpData/GpResult',2) ");
			insSql.AppendLine("            WITH (Codigo varchar(2)) AS XmlFKTmp) ");
			// Releases the handle from sp_xml_preparedocument, which stays allocated for the
			// connection until this call.
			insSql.AppendLine(" EXEC sp_xml_removedocument @hdoc");
			insSql.AppendLine("   RETURN @@ROWCOUNT");
			insSql.AppendLine("END");
			return insSql.ToString();
		}
		/// <summary>
		/// The upsert parameters have no defaults, so all five must be supplied.
		/// </summary>
		private string SqlSpInstParameters() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(2) + ",");
			insSql.AppendLine("@Pais" + InsSql.VarCharTypeForDb(120) + ",");
			insSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
			insSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
			insSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());
			return insSql.ToString();
		}
		private string SqlSpInst() {
			StringBuilder insSql = new System.Text.StringBuilder();
			insSql.AppendLine("BEGIN");
			insSql.AppendLine("	BEGIN TRAN");
			insSql.AppendLine("         UPDATE " + DbSchema + ".ConveniosSunat");
			insSql.AppendLine("            SET Pais = @Pais,");
			insSql.AppendLine("               fldOrigen = @fldOrigen,");
			insSql.AppendLine("               NombreOperador = @NombreOperador,");
			insSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
			insSql.AppendLine("               WHERE Codigo = @Codigo");
			// Example: code PE already exists, so the UPDATE touches 1 row and the INSERT is
			// skipped. For a new code the UPDATE touches 0 rows and the INSERT adds it.
			insSql.AppendLine("	IF @@ROWCOUNT = 0");
			insSql.AppendLine("        INSERT INTO " + DbSchema + ".ConveniosSunat(");
			insSql.AppendLine("            Codigo,");
			insSql.AppendLine("            Pais,");
			insSql.AppendLine("            fldOrigen,");
			insSql.AppendLine("            NombreOperador,");
			insSql.AppendLine("            FechaUltimaModificacion)");
			insSql.AppendLine("        VALUES(");
			insSql.AppendLine("            @Codigo,");
			insSql.AppendLine("            @Pais,");
			insSql.AppendLine("            @fldOrigen,");
			insSql.AppendLine("            @NombreOperador,");
			insSql.AppendLine("            @FechaUltimaModificacion)");
			insSql.AppendLine(" 	IF @@ERROR = 0");
			insSql.AppendLine(" 		COMMIT TRAN");
			insSql.AppendLine(" 	ELSE");
			insSql.AppendLine(" 		ROLLBACK");
			insSql.AppendLine("END ");
			return insSql.ToString();
		}
		#endregion Funciones Generadoras de SQL

            #region DboManager
		private bool CrearTabla() {
			// The fully qualified name and the DDL go to insDbo, and its outcome is returned
			// unchanged.
			bool result = insDbo.Create(DbSchema + ".ConveniosSunat", SqlCreateTable());
			return result;
		}
		private bool CrearVistas() {
			bool result = false;
			using(LibViews insView = new LibViews()) {
				// The view's outcome becomes the method's result. The meaning of the final true
				// argument belongs to LibViews.
				result = insView.Create(DbSchema + ".Gv_ConveniosSunat_B1", SqlViewB1(), true);
			}
			return result;
		}
		private bool CrearProcedimientos() {
			bool result = false;
			// Every procedure is attempted even after one fails. result starts as the INS outcome,
			// and any later failure turns it false, so true means all seven were created.
			using(LibStoredProc insSp = new LibStoredProc()) {
				result = insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatINS", SqlSpInsParameters(), SqlSpIns(), true);
				if (!insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatUPD", SqlSpUpdParameters(), SqlSpUpd(), true))
					result = false;
				if (!insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatDEL", SqlSpDelParameters(), SqlSpDel(), true))
					result = false;
				if (!insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatGET", SqlSpGetParameters(), SqlSpGet(), true))
					result = false;
				if (!insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatSCH", SqlSpSearchParameters(), SqlSpSearch(), true))
					result = false;
				if (!insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true))
					result = false;
				if (!insSp.CreateStoredProcedure(DbSchema + ".Gp_ConveniosSunatINST", SqlSpInstParameters(), SqlSpInst(), true))
					result = false;
			}
			return result;
		}
		public bool InstalarTabla() {
			bool result = false;
			// The view and procedures are built only after the table exists, because both refer to
			// it. Their outcomes are not checked, so the result reflects only the table creation.
			if (CrearTabla()) {
				CrearVistas();
				CrearProcedimientos();
				result = true;
			}
			return result;
		}
		public bool InstalarVistasYSps() {
			bool result = false;
			// Rebuilds the view and procedures only for a table that already exists, returning
			// false without changes when it does not.
			if (insDbo.Exists(DbSchema + ".ConveniosSunat")) {
				CrearVistas();
				CrearProcedimientos();
				result = true;
			}
			return result;
		}
		public bool BorrarVistasYSps() {
			bool result = false;
			// Both helpers are disposed by the stacked using statements, even if a drop throws.
			using(LibStoredProc insSp = new LibStoredProc()) 
			using(LibViews insView = new LibViews()) {
				// The procedures are dropped before the view. Each drop is attempted regardless of
				// earlier failures, and the result is true only when all seven procedures and the
				// view were dropped.
				result = insSp.Drop(DbSchema + ".Gp_ConveniosSunatINS");
				if (!insSp.Drop(DbSchema + ".Gp_ConveniosSunatUPD"))
					result = false;
				if (!insSp.Drop(DbSchema + ".Gp_ConveniosSunatDEL"))
					result = false;
				if (!insSp.Drop(DbSchema + ".Gp_ConveniosSunatGET"))
					result = false;
				if (!insSp.Drop(DbSchema + ".Gp_ConveniosSunatGetFk"))
					result = false;
				if (!insSp.Drop(DbSchema + ".Gp_ConveniosSunatSCH"))
					result = false;
				if (!insSp.Drop(DbSchema + ".Gp_ConveniosSunatINST"))
					result = false;

				if (!insView.Drop(DbSchema + ".Gv_ConveniosSunat_B1")) 
					result = false;
			}
			return result;
		}
            #endregion DboManager
	}
} 
