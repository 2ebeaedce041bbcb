/*
 * Generates and installs the SQL Server objects for the MunicipioCiudad table, which links a city
 * name to a municipality code under a numeric key. Each private Sql* method returns T-SQL text
 * built with the base class's InsSql type helpers and DbSchema. CrearTabla, CrearVistas and
 * CrearProcedimientos pass that text to the library's creators. InstalarTabla runs them in that
 * order, and the views and procedures are built only after the table exists because they reference
 * it. The update and delete procedures use the table's timestamp column for optimistic
 * concurrency.
 */
using System.IO;
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {	
	/// <summary>
	/// Data-access component for the MunicipioCiudad table, exposed through ILibMefDalComponent so
	/// it can be discovered by its metadata attribute and asked to install itself.
	/// </summary>
	[LibMefDalComponentMetadata(typeof(clsMunicipioCiudadED))]
	public class clsMunicipioCiudadED:LibED,ILibMefDalComponent {
		/// <summary>
		/// DbSchema is fixed to "Comun" here. Several generated statements also name Comun.Ciudad,
		/// Comun.Municipio and the Comun.Gv_* views literally, so the two agree only while this
		/// value stays "Comun".
		/// </summary>
		public clsMunicipioCiudadED():base() {
			base.DbSchema = "Comun";
		}
		#region ILibDalComponent Members

		string ILibMefDalComponent.DbSchema {
			get {
				return base.DbSchema;
			}
		}

		/// <summary>
		/// Reports the runtime type name, so a derived class would report its own name rather than
		/// clsMunicipioCiudadED.
		/// </summary>
		string ILibMefDalComponent.Name {
			get {
				return this.GetType().Name;
			}
		}

		string ILibMefDalComponent.Table {
			get {
				return "MunicipioCiudad";
			}
		}

		/// <summary>
		/// Delegates to InstalarTabla, so installing through the interface creates the table, then
		/// the views and procedures.
		/// </summary>
		bool ILibMefDalComponent.InstallTable() {
			return InstalarTabla();
		}
		#endregion
	
		/// <summary>
		/// Builds the CREATE TABLE statement. Consecutivo, NombreCiudad and CodigoMunicipio are NOT
		/// NULL, and the remaining columns are optional audit and origin fields.
		/// </summary>
		private string SqlCreateTable() {
			StringBuilder sqlCampos = new StringBuilder();
			sqlCampos.AppendLine(base.InsSql.CreateTable("MunicipioCiudad", base.DbSchema) + " ( ");
			sqlCampos.AppendLine("Consecutivo" + base.InsSql.NumericTypeForDb(10, 0) + " CONSTRAINT nnMunCiuConsecutiv NOT NULL, ");
			sqlCampos.AppendLine("NombreCiudad" + base.InsSql.VarCharTypeForDb(100) + " CONSTRAINT nnMunCiuNombreCiud NOT NULL, ");
			sqlCampos.AppendLine("CodigoMunicipio" + base.InsSql.VarCharTypeForDb(10) + " CONSTRAINT nnMunCiuCodigoMuni NOT NULL, ");
			// The '0' default matches the default of @fldOrigen in the insert procedure, so rows
			// get the same origin code whether or not the caller supplies one.
			sqlCampos.AppendLine("fldOrigen" + base.InsSql.CharTypeForDb(1) + " CONSTRAINT d_MunCiuflOr DEFAULT ('0'), ");
			sqlCampos.AppendLine("NombreOperador" + base.InsSql.VarCharTypeForDb(20) + ", ");
			sqlCampos.AppendLine("FechaUltimaModificacion" + base.InsSql.DateTypeForDb() + ", ");
			// The insert and update procedures never write this column. The update and delete
			// procedures read it and compare it as a bigint to detect concurrent changes.
			sqlCampos.AppendLine("fldTimeStamp" + base.InsSql.TimeStampTypeForDb() + ",");
			sqlCampos.AppendLine("CONSTRAINT p_MunicipioCiudad PRIMARY KEY CLUSTERED" );
			sqlCampos.AppendLine("(Consecutivo ASC)");
			// ON UPDATE CASCADE makes a change to Ciudad.NombreCiudad or Municipio.Codigo flow
			// into this table instead of being rejected while links exist.
			sqlCampos.AppendLine(", CONSTRAINT fk_MunicipioCiudadCiudad FOREIGN KEY (NombreCiudad)");
			sqlCampos.AppendLine("REFERENCES Comun.Ciudad(NombreCiudad)");
			sqlCampos.AppendLine("ON UPDATE CASCADE");
			sqlCampos.AppendLine(", CONSTRAINT fk_MunicipioCiudadMunicipio FOREIGN KEY (CodigoMunicipio)");
			sqlCampos.AppendLine("REFERENCES Comun.Municipio(Codigo)");
			sqlCampos.AppendLine("ON UPDATE CASCADE");
			// Each city/municipality pair can appear only once, whatever its Consecutivo. A second
			// insert of the same pair fails even with a new key.
			sqlCampos.AppendLine(",CONSTRAINT u_MunCiudadpio UNIQUE NONCLUSTERED (NombreCiudad,CodigoMunicipio)");
			sqlCampos.AppendLine(")");
			return sqlCampos.ToString();
		}

		/// <summary>
		/// Body of the Gv_MunicipioCiudad_B1 view. It adds the display text of the origin code and
		/// the municipality name, plus the timestamp cast to bigint that callers send back to the
		/// update and delete procedures.
		/// </summary>
		private string SqlViewB1() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("SELECT MunicipioCiudad.Consecutivo, MunicipioCiudad.NombreCiudad, MunicipioCiudad.CodigoMunicipio, MunicipioCiudad.fldOrigen, "+base.DbSchema+".Gv_EnumInsertSource.StrValue AS fldOrigenStr");
			sb.AppendLine(", MunicipioCiudad.NombreOperador, MunicipioCiudad.FechaUltimaModificacion,Comun.Municipio.NombreMunicipio"); 
			sb.AppendLine(", MunicipioCiudad.fldTimeStamp, CAST(MunicipioCiudad.fldTimeStamp AS bigint) AS fldTimeStampBigint"); 
			sb.AppendLine("FROM "+base.DbSchema+".MunicipioCiudad"); 
			// Gv_EnumInsertSource must already exist when this view is created, which is why
			// CrearVistas creates it first.
			sb.AppendLine("INNER JOIN "+base.DbSchema+".Gv_EnumInsertSource");
			// The collation makes the origin-code match case-sensitive under a Spanish collation,
			// whatever the collations of the two columns.
			sb.AppendLine("ON "+ base.DbSchema + ".MunicipioCiudad.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
			sb.AppendLine(" = " + base.DbSchema + ".Gv_EnumInsertSource.DbValue"); 
		    // These are inner joins, so a row appears in the view only when its city and
		    // municipality both match. The foreign keys normally guarantee that.
		    sb.AppendLine("INNER JOIN Comun.Ciudad ON  "+ base.DbSchema + ".MunicipioCiudad.NombreCiudad = Comun.Ciudad.NombreCiudad"); 
			sb.AppendLine("INNER JOIN Comun.Municipio ON  " + base.DbSchema + ".MunicipioCiudad.CodigoMunicipio = Comun.Municipio.Codigo");
			return sb.ToString();
		}

		/// <summary>
		/// Parameter list for the insert procedure. Only the key, city and municipality are
		/// required, and the origin, operator and date fall back to the defaults given here.
		/// </summary>
		private string SqlSpInsParameters(){
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("@Consecutivo" + base.InsSql.NumericTypeForDb(10, 0) + ",");
			sb.AppendLine("@NombreCiudad" + base.InsSql.VarCharTypeForDb(100) + ",");
			sb.AppendLine("@CodigoMunicipio" + base.InsSql.VarCharTypeForDb(10) + ",");
			sb.AppendLine("@fldOrigen" + base.InsSql.CharTypeForDb(1) + " = '0',");
			sb.AppendLine("@NombreOperador" + base.InsSql.VarCharTypeForDb(20) + " = '',");
			sb.AppendLine("@FechaUltimaModificacion" + base.InsSql.DateTypeForDb() + " = '01/01/1900'");
			return sb.ToString();
		}

		/// <summary>
		/// Inserts one row inside a transaction and returns the affected row count, which is 1
		/// after a successful insert. fldTimeStamp is left for the database to fill.
		/// </summary>
		private string SqlSpIns(){
			StringBuilder sbSp = new StringBuilder();
			sbSp.AppendLine("BEGIN");
			sbSp.AppendLine("   SET NOCOUNT ON;");
            sbSp.AppendLine("   DECLARE @ReturnValue " + base.InsSql.NumericTypeForDb(10,0));
			sbSp.AppendLine("   BEGIN TRAN");
			sbSp.AppendLine("   INSERT INTO "+base.DbSchema+".MunicipioCiudad(");
			sbSp.AppendLine("         Consecutivo,");
			sbSp.AppendLine("         NombreCiudad,");
			sbSp.AppendLine("         CodigoMunicipio,");
			sbSp.AppendLine("         fldOrigen,");
			sbSp.AppendLine("         NombreOperador,");
			sbSp.AppendLine("         FechaUltimaModificacion)"); 
			sbSp.AppendLine("      VALUES(");
			sbSp.AppendLine("         @Consecutivo,");
			sbSp.AppendLine("         @NombreCiudad,");
			sbSp.AppendLine("         @CodigoMunicipio,");
			sbSp.AppendLine("         @fldOrigen,");
			sbSp.AppendLine("         @NombreOperador,");
			sbSp.AppendLine("         @FechaUltimaModificacion)");
			sbSp.AppendLine("   SET @ReturnValue = @@ROWCOUNT");
            sbSp.AppendLine("   COMMIT TRAN");
			sbSp.AppendLine("   RETURN @ReturnValue ");
			sbSp.AppendLine("END");
			return sbSp.ToString();
		}

		private string SqlSpUpdParameters(){
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("@Consecutivo" + base.InsSql.NumericTypeForDb(10, 0) + ",");
			sb.AppendLine("@NombreCiudad" + base.InsSql.VarCharTypeForDb(100) + ",");
			sb.AppendLine("@CodigoMunicipio" + base.InsSql.VarCharTypeForDb(10) + ",");
			sb.AppendLine("@fldOrigen" + base.InsSql.CharTypeForDb(1) + ",");
			sb.AppendLine("@NombreOperador" + base.InsSql.VarCharTypeForDb(20) + ",");
			sb.AppendLine("@FechaUltimaModificacion" + base.InsSql.DateTypeForDb() + ",");
			sb.AppendLine("@TimeStampAsInt" + base.InsSql.BigintTypeForDb());
			return sb.ToString();
		}

		private string SqlSpUpd(){
			StringBuilder sbSp = new StringBuilder();
			sbSp.AppendLine("BEGIN");
			sbSp.AppendLine("   SET NOCOUNT ON;");
			sbSp.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
			sbSp.AppendLine("   DECLARE @ValidationMsg " + base.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            sbSp.AppendLine("   DECLARE @ReturnValue " + base.InsSql.NumericTypeForDb(10,0));
			sbSp.AppendLine("   SET @ReturnValue = -1");
			sbSp.AppendLine("   SET @ValidationMsg = ''");
            // An existence check comes first so a missing key yields its own message instead of
            // the concurrency one.
            sbSp.AppendLine("   IF EXISTS(SELECT Consecutivo FROM "+base.DbSchema+".MunicipioCiudad WHERE Consecutivo = @Consecutivo)");
			sbSp.AppendLine("   BEGIN");
			sbSp.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM "+base.DbSchema+".MunicipioCiudad WHERE Consecutivo = @Consecutivo");
			sbSp.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
			sbSp.AppendLine("      BEGIN");
			// This line is emitted as a T-SQL comment inside the procedure, so it only marks where
			// a Gp_MunicipioCiudadCanBeUpdated check could be called and does not execute.
			sbSp.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = "+base.DbSchema+".Gp_MunicipioCiudadCanBeUpdated @Consecutivo, @CurrentTimeStamp, @ValidationMsg out");
			sbSp.AppendLine("         BEGIN TRAN");
			sbSp.AppendLine("         UPDATE "+base.DbSchema+".MunicipioCiudad");
			sbSp.AppendLine("            SET NombreCiudad = @NombreCiudad,");
			sbSp.AppendLine("               CodigoMunicipio = @CodigoMunicipio,");
			sbSp.AppendLine("               fldOrigen = @fldOrigen,");
			sbSp.AppendLine("               NombreOperador = @NombreOperador,");
			sbSp.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
			// Filtering on the timestamp again makes the UPDATE itself skip the row if it changed
			// after the earlier SELECT. That case leaves @@ROWCOUNT at 0 and is reported after the
			// commit.
			sbSp.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
			sbSp.AppendLine("               AND Consecutivo = @Consecutivo");
			sbSp.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
			sbSp.AppendLine("         IF @@ERROR = 0");
			sbSp.AppendLine("         BEGIN");
			sbSp.AppendLine("            COMMIT TRAN");
			sbSp.AppendLine("            IF @ReturnValue = 0");
			sbSp.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
			sbSp.AppendLine("         END");
			sbSp.AppendLine("         ELSE");
			sbSp.AppendLine("         BEGIN");
			sbSp.AppendLine("            SET @ReturnValue = -1");
			sbSp.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
			sbSp.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
			sbSp.AppendLine("            ROLLBACK");
			sbSp.AppendLine("         END");
			sbSp.AppendLine("      END");
			sbSp.AppendLine("      ELSE");
			sbSp.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
			sbSp.AppendLine("   END");
			sbSp.AppendLine("   ELSE");
			sbSp.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
			sbSp.AppendLine("   RETURN @ReturnValue");
			sbSp.AppendLine("END");
			return sbSp.ToString();
		}

		/// <summary>
		/// Delete takes only the key and the bigint timestamp the caller last read, and the
		/// timestamp is checked as in the update.
		/// </summary>
		private string SqlSpDelParameters(){
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("@Consecutivo" + base.InsSql.NumericTypeForDb(10, 0) + ",");
			sb.AppendLine("@TimeStampAsInt" + base.InsSql.BigintTypeForDb());
			return sb.ToString();
		}

		/// <summary>
		/// Same existence check, timestamp comparison and messages as the update procedure, but the
		/// matched row is deleted. The procedure returns 1 on success and -1 when the key is
		/// missing or the timestamp differs.
		/// </summary>
		private string SqlSpDel(){
			StringBuilder sbSp = new StringBuilder();
			sbSp.AppendLine("BEGIN");
			sbSp.AppendLine("   SET NOCOUNT ON;");
			sbSp.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
			sbSp.AppendLine("   DECLARE @ValidationMsg " + base.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            sbSp.AppendLine("   DECLARE @ReturnValue " + base.InsSql.NumericTypeForDb(10,0));
			sbSp.AppendLine("   SET @ReturnValue = -1");
			sbSp.AppendLine("   SET @ValidationMsg = ''");
            sbSp.AppendLine("   IF EXISTS(SELECT Consecutivo FROM "+base.DbSchema+".MunicipioCiudad WHERE Consecutivo = @Consecutivo)");
			sbSp.AppendLine("   BEGIN");
			sbSp.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM "+base.DbSchema+".MunicipioCiudad WHERE Consecutivo = @Consecutivo");
			sbSp.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
			sbSp.AppendLine("      BEGIN");
			sbSp.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = "+base.DbSchema+".Gp_MunicipioCiudadCanBeDeleted @Consecutivo, @CurrentTimeStamp, @ValidationMsg out");
			sbSp.AppendLine("         BEGIN TRAN");
			sbSp.AppendLine("         DELETE FROM "+base.DbSchema+".MunicipioCiudad");
			sbSp.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
			sbSp.AppendLine("               AND Consecutivo = @Consecutivo");
			sbSp.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
			sbSp.AppendLine("         IF @@ERROR = 0");
			sbSp.AppendLine("         BEGIN");
			sbSp.AppendLine("            COMMIT TRAN");
			sbSp.AppendLine("            IF @ReturnValue = 0");
			sbSp.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
			sbSp.AppendLine("         END");
			sbSp.AppendLine("         ELSE");
			sbSp.AppendLine("         BEGIN");
			sbSp.AppendLine("            SET @ReturnValue = -1");
			sbSp.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
			sbSp.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
			sbSp.AppendLine("            ROLLBACK");
			sbSp.AppendLine("         END");
			sbSp.AppendLine("      END");
			sbSp.AppendLine("      ELSE");
			sbSp.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
			sbSp.AppendLine("   END");
			sbSp.AppendLine("   ELSE");
			sbSp.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
			sbSp.AppendLine("   RETURN @ReturnValue");
			sbSp.AppendLine("END");
			return sbSp.ToString();
		}

		private string SqlSpGetParameters(){
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("@Consecutivo" + base.InsSql.NumericTypeForDb(10, 0));
			return sb.ToString();
		}

		/// <summary>
		/// Returns one row by Consecutivo, adding the municipality name and the bigint timestamp
		/// needed for a later update or delete. The return value is the row count, 1 or 0.
		/// </summary>
		private string SqlSpGet(){
			StringBuilder sbSp = new StringBuilder();
			sbSp.AppendLine("BEGIN");
			sbSp.AppendLine("   SET NOCOUNT ON;");
			sbSp.AppendLine("   SELECT ");
			sbSp.AppendLine("         MunicipioCiudad.Consecutivo,");
			sbSp.AppendLine("         MunicipioCiudad.NombreCiudad,");
			sbSp.AppendLine("         MunicipioCiudad.CodigoMunicipio,");
			sbSp.AppendLine("         Gv_Municipio_B1.NombreMunicipio AS NombreMunicipio,");
			sbSp.AppendLine("         MunicipioCiudad.fldOrigen,");
			sbSp.AppendLine("         MunicipioCiudad.NombreOperador,");
			sbSp.AppendLine("         MunicipioCiudad.FechaUltimaModificacion,");
			sbSp.AppendLine("         CAST(MunicipioCiudad.fldTimeStamp AS bigint) AS fldTimeStampBigint,");
			sbSp.AppendLine("         MunicipioCiudad.fldTimeStamp");
			sbSp.AppendLine("      FROM "+base.DbSchema+".MunicipioCiudad");
			// No column comes from Gv_Ciudad_B1. The join only limits the result to rows whose
			// city appears in that view.
			sbSp.AppendLine("             INNER JOIN Comun.Gv_Ciudad_B1 ON "+base.DbSchema+".MunicipioCiudad.NombreCiudad = Comun.Gv_Ciudad_B1.NombreCiudad");
			sbSp.AppendLine("             INNER JOIN Comun.Gv_Municipio_B1 ON " + base.DbSchema + ".MunicipioCiudad.CodigoMunicipio = Comun.Gv_Municipio_B1.Codigo");
			sbSp.AppendLine("      WHERE MunicipioCiudad.Consecutivo = @Consecutivo");
			sbSp.AppendLine("   RETURN @@ROWCOUNT");
			sbSp.AppendLine("END");
			return sbSp.ToString();
		}

		private string SqlSpSearchParameters(){
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("@SQLWhere" + base.InsSql.VarCharTypeForDb(2000) + " = null,");
			sb.AppendLine("@SQLOrderBy" + base.InsSql.VarCharTypeForDb(500) + " = null,");
			sb.AppendLine("@DateFormat" + base.InsSql.VarCharTypeForDb(3) + " = null,");
			sb.AppendLine("@UseTopClausule" + base.InsSql.VarCharTypeForDb(1) + " = 'N'");
			return sb.ToString();
		}

		/// <summary>
		/// Builds a query string and runs it with EXEC, which lets the caller's WHERE and ORDER BY
		/// fragments be appended at run time.
		/// </summary>
		private string SqlSpSearch(){
			StringBuilder sp = new StringBuilder();
			sp.AppendLine("BEGIN");
			sp.AppendLine("   SET NOCOUNT ON;");
			sp.AppendLine("   DECLARE @strSQL AS " + base.InsSql.VarCharTypeForDb(7000));
            sp.AppendLine("   DECLARE @TopClausule AS " + base.InsSql.VarCharTypeForDb(10));
            // Only the exact value 'S' limits the result. For example, 'S' yields "SELECT TOP 500
            // ...", while the default 'N' or any other value yields "SELECT  ..." with no limit.
            sp.AppendLine("   IF(@UseTopClausule = 'S') ");
            sp.AppendLine("    SET @TopClausule = 'TOP 500'");
            sp.AppendLine("   ELSE ");
            sp.AppendLine("    SET @TopClausule = ''");
            // From here up to the line that starts with a quote, the C# text is the body of one
            // T-SQL string literal, so any quote inside it must be doubled.
            sp.AppendLine("   SET @strSQL = ");
            sp.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            sp.AppendLine("    ' SELECT ' + @TopClausule + '");
            sp.AppendLine("      "+base.DbSchema+".Gv_MunicipioCiudad_B1.NombreCiudad,");
            sp.AppendLine("      "+base.DbSchema+".Gv_MunicipioCiudad_B1.CodigoMunicipio,");
            sp.AppendLine("      "+base.DbSchema+".Gv_Municipio_B1.NombreMunicipio AS NombreMunicipio,");
            // The doubled quotes become a single-quoted literal in the executed SQL, which gives
            // every row a constant ColControl column with the value COLPIVOTE.
            sp.AppendLine("      ''COLPIVOTE'' AS ColControl,");
			sp.AppendLine("      "+base.DbSchema+".Gv_MunicipioCiudad_B1.Consecutivo");
			sp.AppendLine("      FROM " + base.DbSchema + ".Gv_MunicipioCiudad_B1");
			sp.AppendLine("      INNER JOIN Comun.Gv_Municipio_B1 ON  "+ base.DbSchema + ".Gv_MunicipioCiudad_B1.CodigoMunicipio = Comun.Gv_Municipio_B1.Codigo");
            // The leading quote closes the T-SQL string opened above. The conditions that follow
            // run in the procedure and append WHERE or ORDER BY only when the fragment is neither
            // null nor empty.
            sp.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            sp.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            sp.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            sp.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            sp.AppendLine("   EXEC(@strSQL)");
			sp.AppendLine("END");
			return sp.ToString();
		}

		/// <summary>
		/// An empty parameter list makes Gp_MunicipioCiudadGetFk a procedure with no parameters.
		/// </summary>
		private string SqlSpGetFKParameters(){
			return "";
		}

		/// <summary>
		/// Lists the key, city and municipality of every row, with no filter and no joins.
		/// </summary>
		private string SqlSpGetFK(){
			StringBuilder sbSp = new StringBuilder();
			sbSp.AppendLine("BEGIN");
			sbSp.AppendLine("   SET NOCOUNT ON;");
			sbSp.AppendLine("   SELECT ");
			sbSp.AppendLine("      " + base.DbSchema + ".MunicipioCiudad.Consecutivo,");
			sbSp.AppendLine("      " + base.DbSchema + ".MunicipioCiudad.NombreCiudad,");
			sbSp.AppendLine("      " + base.DbSchema + ".MunicipioCiudad.CodigoMunicipio");
			sbSp.AppendLine("      FROM " + base.DbSchema + ".MunicipioCiudad");
			sbSp.AppendLine("   RETURN @@ROWCOUNT");
			sbSp.AppendLine("END");
			return sbSp.ToString();
		}

		/// <summary>
		/// Parameters for the upsert procedure. Unlike the insert procedure, every parameter here
		/// is required and none has a default.
		/// </summary>
		private string SqlSpInstParameters(){
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("@Consecutivo" + base.InsSql.NumericTypeForDb(10,0) + ",");
			sb.AppendLine("@NombreCiudad" + base.InsSql.VarCharTypeForDb(100) + ",");
			sb.AppendLine("@CodigoMunicipio" + base.InsSql.VarCharTypeForDb(10) + ",");
			sb.AppendLine("@fldOrigen" + base.InsSql.CharTypeForDb(1) + ",");
			sb.AppendLine("@NombreOperador" + base.InsSql.VarCharTypeForDb(20) + ",");
			sb.AppendLine("@FechaUltimaModificacion" + base.InsSql.DateTypeForDb() );
			return sb.ToString();
		}

		/// <summary>
		/// Upsert by Consecutivo without a timestamp check. It first tries an UPDATE and inserts
		/// only when no row had that key. For example, key 7 present means its fields are
		/// overwritten, and key 7 absent means a new row is inserted.
		/// </summary>
		private string SqlSpInst(){
			StringBuilder sbSp = new StringBuilder();
			sbSp.AppendLine("BEGIN");
			sbSp.AppendLine("	BEGIN TRAN");
			sbSp.AppendLine("         UPDATE "+base.DbSchema+".MunicipioCiudad");
			sbSp.AppendLine("            SET NombreCiudad = @NombreCiudad,");
			sbSp.AppendLine("               CodigoMunicipio = @CodigoMunicipio,");
			sbSp.AppendLine("               fldOrigen = @fldOrigen,");
			sbSp.AppendLine("               NombreOperador = @NombreOperador,");
			sbSp.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
			sbSp.AppendLine("               WHERE Consecutivo = @Consecutivo");
			// @@ROWCOUNT here is the count from the UPDATE just above, so the INSERT runs only
			// when that UPDATE matched no row.
			sbSp.AppendLine("	IF @@ROWCOUNT = 0");
			sbSp.AppendLine("        INSERT INTO "+base.DbSchema+".MunicipioCiudad(");
			sbSp.AppendLine("            Consecutivo,");
			sbSp.AppendLine("            NombreCiudad,");
			sbSp.AppendLine("            CodigoMunicipio,");
			sbSp.AppendLine("            fldOrigen,");
			sbSp.AppendLine("            NombreOperador,");
			sbSp.AppendLine("            FechaUltimaModificacion)"); 
			sbSp.AppendLine("        VALUES(");
			sbSp.AppendLine("            @Consecutivo,");
			sbSp.AppendLine("            @NombreCiudad,");
			sbSp.AppendLine("            @CodigoMunicipio,");
			sbSp.AppendLine("            @fldOrigen,");
			sbSp.AppendLine("            @NombreOperador,");
			sbSp.AppendLine("            @FechaUltimaModificacion)");
            sbSp.AppendLine(" 	IF @@ERROR = 0");
            sbSp.AppendLine(" 		COMMIT TRAN");
            sbSp.AppendLine(" 	ELSE");
            sbSp.AppendLine(" 		ROLLBACK");
            sbSp.AppendLine("END ");
			return sbSp.ToString();
		}

		/// <summary>
		/// Creates the table through the base class's insDbo, and its result decides whether
		/// InstalarTabla goes on to the views and procedures.
		/// </summary>
		private bool CrearTabla() {
			bool result= insDbo.Create(base.DbSchema + ".MunicipioCiudad", SqlCreateTable());
			return result;
		}

		/// <summary>
		/// Gv_EnumInsertSource is built from the eInsertSource enum before Gv_MunicipioCiudad_B1
		/// because the B1 view joins it. The value returned is the one from the B1 view's creation.
		/// </summary>
		private bool CrearVistas() {
			bool result = false;
			LibViews oView = new LibViews();
			result = oView.Create(base.DbSchema + ".Gv_EnumInsertSource", LibTpvCreator.SqlViewStandardEnum(typeof(eInsertSource), base.InsSql), true, true);
			result = oView.Create(base.DbSchema+ ".Gv_MunicipioCiudad_B1", SqlViewB1(), true);
			oView.Dispose();
			return result;
		}

		/// <summary>
		/// Each creator call sits on the left of "&amp;&amp; result", so every procedure is
		/// attempted even after a failure. The result is true only when all seven succeed.
		/// </summary>
		private bool CrearProcedimientos() {
			bool result = false;
			LibStoredProc spp = new LibStoredProc();
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadINS", SqlSpInsParameters(), SqlSpIns(), true);
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && result;
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadDEL", SqlSpDelParameters(), SqlSpDel(), true) && result;
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadGET", SqlSpGetParameters(), SqlSpGet(), true) && result;
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && result;
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && result;
			result = spp.CreateStoredProcedure(base.DbSchema+".Gp_MunicipioCiudadINST", SqlSpInstParameters(), SqlSpInst(), true) && result;
			spp.Dispose();			
			return result;
		}

		/// <summary>
		/// Returns true whenever the table was created. The outcomes of view and procedure creation
		/// are not part of the returned value.
		/// </summary>
		public bool InstalarTabla()  {
			bool result = false;
			if (CrearTabla()) {
				CrearVistas();
				CrearProcedimientos();
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the views and procedures for a table that already exists, and returns false
		/// without doing anything when the table is missing.
		/// </summary>
		public bool InstalarVistasYSps() {
			bool result = false;
			if  (insDbo.Exists(base.DbSchema + ".MunicipioCiudad")) {
				CrearVistas();
				CrearProcedimientos();
				result = true;
			} 
			return result;
		}
	
		/// <summary>
		/// Drops the seven procedures and the B1 view, attempting every drop even after a failure,
		/// with the same "&amp;&amp; result" pattern as CrearProcedimientos. Gv_EnumInsertSource
		/// and the table itself are left in place.
		/// </summary>
		public bool BorrarVistasYSps() {
			bool result = false;
			LibStoredProc spp = new LibStoredProc();
			LibViews oView = new LibViews();
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadINS");
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadUPD") && result;
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadDEL") && result;
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadGET") && result;
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadGetFk") && result;
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadSCH") && result;
			result = spp.Drop(base.DbSchema + ".Gp_MunicipioCiudadINST") && result;
			result = oView.Drop(base.DbSchema + ".Gv_MunicipioCiudad_B1") && result;
			spp.Dispose();
			oView.Dispose();
			return result;	
		}		
	}		
}
