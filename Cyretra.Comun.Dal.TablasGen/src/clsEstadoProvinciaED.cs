/*
 * Builds the T-SQL for a state or province lookup table (EstadoProvincia) in the "Comun" schema
 * and installs it: the table, one view and seven stored procedures for insert, update, delete,
 * get, search, foreign-key lookup and upsert. Each private Sql* method returns one script or
 * parameter list built with StringBuilder, using the InsSql helpers for column types. The Crear*
 * methods pass these texts to insDbo, LibViews and LibStoredProc. InstalarTabla creates the table
 * first and only then the view and procedures, because those objects reference the table. UPD and
 * DEL rely on the fldTimeStamp column for optimistic concurrency, and GET and the view return its
 * bigint form for callers to send back.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using System.Text;
using System.Data.SqlClient;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The metadata attribute carries this class's own type, and the class implements
    /// ILibMefDalComponent below.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsEstadoProvinciaED))]
    public class clsEstadoProvinciaED: LibED, ILibMefDalComponent {

        /// <summary>
        /// Every object name and script reads DbSchema when it is built, so this one assignment
        /// places the table, the view and all procedures in "Comun".
        /// </summary>
        public clsEstadoProvinciaED() : base() {
            DbSchema = "Comun";
        }

        #region ILibMefDalComponent
        /// <summary>
        /// Explicit interface member that returns the base DbSchema, which the constructor set to
        /// "Comun".
        /// </summary>
        string ILibMefDalComponent.DbSchema {
            get {
                return base.DbSchema;
            }
        }

        /// <summary>
        /// GetType() gives the runtime type, so a subclass would report its own class name here.
        /// </summary>
        string ILibMefDalComponent.Name {
            get {
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Literal table name; it must stay equal to the name written into SqlCreateTable, the view
        /// and every procedure script.
        /// </summary>
        string ILibMefDalComponent.Table {
            get {
                return "EstadoProvincia";
            }
        }

        /// <summary>
        /// Delegates to InstalarTabla. It returns false only when the table itself could not be
        /// created.
        /// </summary>
        bool ILibMefDalComponent.InstallTable() {
            return this.InstalarTabla();
        }
        #endregion

        #region Creacion de Tabla
        /// <summary>
        /// Codigo is a two-character varchar and the clustered primary key, so a duplicate code
        /// fails on insert. Nombre is also NOT NULL. NombreOperador and FechaUltimaModificacion
        /// accept nulls.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder Sql = new StringBuilder();
            Sql.AppendLine(InsSql.CreateTable("EstadoProvincia", DbSchema)+" ( ");
            Sql.AppendLine("Codigo"+InsSql.VarCharTypeForDb(2)+" CONSTRAINT nnEstProCodigo NOT NULL, ");
            Sql.AppendLine("Nombre"+InsSql.VarCharTypeForDb(50)+" CONSTRAINT nnEstProNombre NOT NULL, ");
            // The default '0' applies only when an INSERT leaves out fldOrigen. The INS procedure
            // always passes a value, so the default matters only for other inserts.
            Sql.AppendLine("fldOrigen"+InsSql.CharTypeForDb(1)+" CONSTRAINT d_EstProflOr DEFAULT ('0'), ");
            Sql.AppendLine("NombreOperador"+InsSql.VarCharTypeForDb(20)+", ");
            Sql.AppendLine("FechaUltimaModificacion"+InsSql.DateTypeForDb()+", ");
            // fldTimeStamp is the timestamp column that UPD and DEL compare. It is never listed in
            // an INSERT or UPDATE because the server sets it. The trailing comma comes before the
            // table-level primary key constraint.
            Sql.AppendLine("fldTimeStamp"+InsSql.TimeStampTypeForDb()+",");
            Sql.AppendLine("CONSTRAINT p_EstadoProvincia PRIMARY KEY CLUSTERED");
            Sql.AppendLine("(Codigo ASC)");
            Sql.AppendLine(")");
            return Sql.ToString();
        }
        #endregion //Creacion de Tabla

        #region Creacion de Vistas
        /// <summary>
        /// The view adds fldOrigenStr by joining fldOrigen to Lib.Gv_EnumInsertSource.DbValue, and
        /// exposes the timestamp both raw and cast to bigint. Because the join is INNER, a row
        /// whose fldOrigen has no match is missing from the view and so from SCH results.
        /// </summary>
        private string SqlViewB1() {
                      StringBuilder Sql = new StringBuilder();
                      
Sql.AppendLine("SELECT Codigo, Nombre, fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador");
Sql.AppendLine(", FechaUltimaModificacion");
Sql.AppendLine(", EstadoProvincia.fldTimeStamp, CAST(EstadoProvincia.fldTimeStamp AS bigint) AS fldTimeStampBigint");
Sql.AppendLine("FROM " +DbSchema+".EstadoProvincia");
Sql.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
// The explicit case- and accent-sensitive collation means, for example, 'a' does not match a
// DbValue of 'A'.
Sql.AppendLine("ON " +DbSchema+".EstadoProvincia.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
Sql.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return Sql.ToString();
        }
        #endregion

        #region Creacion de Procedimientos Almacenados
        #region INS
        #region INS - Parameters
        private string SqlSpInsParameters() {
            StringBuilder Sql = new StringBuilder();
Sql.AppendLine("@Codigo"+InsSql.VarCharTypeForDb(2)+",");
Sql.AppendLine("@Nombre"+InsSql.VarCharTypeForDb(50)+" = '',");
Sql.AppendLine("@fldOrigen"+InsSql.CharTypeForDb(1)+" = '0',");
Sql.AppendLine("@NombreOperador"+InsSql.VarCharTypeForDb(20)+" = '',");
Sql.AppendLine("@FechaUltimaModificacion"+InsSql.DateTypeForDb()+" = '01/01/1900'");
            return Sql.ToString();
        }
        #endregion INS - Parameters
        #region INS - SQL
        private string SqlSpIns() {
            StringBuilder Sql = new StringBuilder();
            Sql.AppendLine("BEGIN");
            Sql.AppendLine("   SET NOCOUNT ON;");
            Sql.AppendLine("   DECLARE @ReturnValue " +InsSql.NumericTypeForDb(10,0));
Sql.AppendLine("        BEGIN TRAN");
Sql.AppendLine("            INSERT INTO " +DbSchema+".EstadoProvincia(");
Sql.AppendLine("            Codigo,");
Sql.AppendLine("            Nombre,");
Sql.AppendLine("            fldOrigen,");
Sql.AppendLine("            NombreOperador,");
Sql.AppendLine("            FechaUltimaModificacion)");
Sql.AppendLine("            VALUES(");
Sql.AppendLine("            @Codigo,");
Sql.AppendLine("            @Nombre,");
Sql.AppendLine("            @fldOrigen,");
Sql.AppendLine("            @NombreOperador,");
Sql.AppendLine("            @FechaUltimaModificacion)");
// @@ROWCOUNT is read immediately after the INSERT, before another statement can reset it.
Sql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
Sql.AppendLine("        COMMIT TRAN");
Sql.AppendLine("        RETURN @ReturnValue ");
Sql.AppendLine("END");
            return Sql.ToString();
        }
        #endregion INS - SQL
        #endregion INS
        #region UPD
        #region UPD - Parameters
        private string SqlSpUpdParameters() {
            StringBuilder Sql = new StringBuilder();
Sql.AppendLine("@Codigo"+InsSql.VarCharTypeForDb(2)+",");
Sql.AppendLine("@Nombre"+InsSql.VarCharTypeForDb(50)+",");
Sql.AppendLine("@fldOrigen"+InsSql.CharTypeForDb(1)+",");
Sql.AppendLine("@NombreOperador"+InsSql.VarCharTypeForDb(20)+",");
Sql.AppendLine("@FechaUltimaModificacion"+InsSql.DateTypeForDb()+",");
Sql.AppendLine("@TimeStampAsInt"+InsSql.BigintTypeForDb());
            return Sql.ToString();
        }
        #endregion UPD - Parameters
        #region UPD - SQL
        private string SqlSpUpd() {
            StringBuilder Sql = new StringBuilder();

            Sql.AppendLine("BEGIN");
            Sql.AppendLine("   SET NOCOUNT ON;");
            Sql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            Sql.AppendLine("   DECLARE @ValidationMsg "+InsSql.VarCharTypeForDb(1500)+" --No puede ser más");
            Sql.AppendLine("   DECLARE @ReturnValue "+InsSql.NumericTypeForDb(10,0));
            // -1 is what the caller receives on every path that does not reach the UPDATE.
            Sql.AppendLine("   SET @ReturnValue = -1");
            Sql.AppendLine("   SET @ValidationMsg = ''");
Sql.AppendLine("   IF EXISTS(SELECT Codigo FROM " +DbSchema+".EstadoProvincia WHERE Codigo = @Codigo)");
Sql.AppendLine("   BEGIN");
Sql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " +DbSchema+".EstadoProvincia WHERE Codigo = @Codigo");
// The stored timestamp is cast to bigint so that it can be compared with the integer the client
// holds.
Sql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
Sql.AppendLine("      BEGIN");
Sql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " +DbSchema+".Gp_EstadoProvinciaCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
Sql.AppendLine("         BEGIN TRAN");
Sql.AppendLine("         UPDATE " +DbSchema+".EstadoProvincia");
Sql.AppendLine("            SET Nombre = @Nombre,");
Sql.AppendLine("               fldOrigen = @fldOrigen,");
Sql.AppendLine("               NombreOperador = @NombreOperador,");
Sql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
// Repeating the timestamp in the WHERE closes the window between the SELECT above and this UPDATE.
Sql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
Sql.AppendLine("               AND Codigo = @Codigo");
Sql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
Sql.AppendLine("         IF @@ERROR = 0");
Sql.AppendLine("         BEGIN");
Sql.AppendLine("            COMMIT TRAN");
            Sql.AppendLine("            IF @ReturnValue = 0");
            Sql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
Sql.AppendLine("         END");
Sql.AppendLine("         ELSE");
Sql.AppendLine("         BEGIN");
Sql.AppendLine("            SET @ReturnValue = -1");
Sql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
Sql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
Sql.AppendLine("            ROLLBACK");
Sql.AppendLine("         END");
Sql.AppendLine("      END");
Sql.AppendLine("      ELSE");
Sql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
Sql.AppendLine("   END");
Sql.AppendLine("   ELSE");
Sql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
Sql.AppendLine("   RETURN @ReturnValue");
Sql.AppendLine("END");
            return Sql.ToString();
        }
        #endregion UPD - SQL
        #endregion UPD
        #region DEL
        #region DEL - Parameters
        /// <summary>
        /// DEL needs only the key and the bigint timestamp the caller last read.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder Sql = new StringBuilder();
Sql.AppendLine("@Codigo"+InsSql.VarCharTypeForDb(2)+",");
Sql.AppendLine("@TimeStampAsInt"+InsSql.BigintTypeForDb());
            return Sql.ToString();
        }
        #endregion DEL - Parameters
        #region DEL - SQL
        /// <summary>
        /// Follows the same existence, timestamp and row-count checks as UPD, but removes the row.
        /// It returns 1 when deleted and raises severity-14 errors for a missing or changed row.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder Sql = new StringBuilder();
            Sql.AppendLine("BEGIN");
            Sql.AppendLine("   SET NOCOUNT ON;");
            Sql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            Sql.AppendLine("   DECLARE @ValidationMsg "+InsSql.VarCharTypeForDb(1500)+" --No puede ser más");
            Sql.AppendLine("   DECLARE @ReturnValue "+InsSql.NumericTypeForDb(10,0));
            Sql.AppendLine("   SET @ReturnValue = -1");
            Sql.AppendLine("   SET @ValidationMsg = ''");
Sql.AppendLine("   IF EXISTS(SELECT Codigo FROM " +DbSchema+".EstadoProvincia WHERE Codigo = @Codigo)");
Sql.AppendLine("   BEGIN");
Sql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " +DbSchema+".EstadoProvincia WHERE Codigo = @Codigo");
Sql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
Sql.AppendLine("      BEGIN");
Sql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " +DbSchema+".Gp_EstadoProvinciaCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
Sql.AppendLine("         BEGIN TRAN");
Sql.AppendLine("         DELETE FROM " +DbSchema+".EstadoProvincia");
Sql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
Sql.AppendLine("               AND Codigo = @Codigo");
Sql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
Sql.AppendLine("         IF @@ERROR = 0");
Sql.AppendLine("         BEGIN");
Sql.AppendLine("            COMMIT TRAN");
            Sql.AppendLine("            IF @ReturnValue = 0");
            Sql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
Sql.AppendLine("         END");
Sql.AppendLine("         ELSE");
Sql.AppendLine("         BEGIN");
Sql.AppendLine("            SET @ReturnValue = -1");
Sql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
Sql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
Sql.AppendLine("            ROLLBACK");
Sql.AppendLine("         END");
Sql.AppendLine("      END");
Sql.AppendLine("      ELSE");
Sql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
Sql.AppendLine("   END");
Sql.AppendLine("   ELSE");
Sql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
Sql.AppendLine("   RETURN @ReturnValue");
Sql.AppendLine("END");
            return Sql.ToString();
        }
        #endregion DEL - SQL
        #endregion DEL
        #region GET
        #region GET - Parameters
        /// <summary>
        /// GET filters on the primary key alone, so it yields at most one row.
        /// </summary>
        private string SqlSpGetParameters() {
            StringBuilder Sql = new StringBuilder();
Sql.AppendLine("@Codigo"+InsSql.VarCharTypeForDb(2));
            return Sql.ToString();
        }
        #endregion GET - Parameters
        #region GET - SQL
        private string SqlSpGet() {
            StringBuilder Sql = new StringBuilder();
   Sql.AppendLine("BEGIN");
   
Sql.AppendLine("   SET NOCOUNT ON;");
Sql.AppendLine("   SELECT ");
Sql.AppendLine("         Codigo,");
Sql.AppendLine("         Nombre,");
Sql.AppendLine("         fldOrigen,");
Sql.AppendLine("         NombreOperador,");
Sql.AppendLine("         FechaUltimaModificacion,");
Sql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
Sql.AppendLine("         fldTimeStamp");
Sql.AppendLine("      FROM " +DbSchema+".EstadoProvincia");
Sql.AppendLine("      WHERE EstadoProvincia.Codigo = @Codigo");
Sql.AppendLine("   RETURN @@ROWCOUNT");
Sql.AppendLine("END");
            return Sql.ToString();
        }
        #endregion GET - SQL
        #endregion GET
        #region Search
        #region Search - Parameters
        private string SqlSpSearchParameters() {
            StringBuilder Sql = new StringBuilder();
Sql.AppendLine("@SQLWhere"+InsSql.VarCharTypeForDb(2000)+" = null,");
Sql.AppendLine("@SQLOrderBy"+InsSql.VarCharTypeForDb(500)+" = null,");
Sql.AppendLine("@DateFormat"+InsSql.VarCharTypeForDb(3)+" = null,");
Sql.AppendLine("@UseTopClausule"+InsSql.VarCharTypeForDb(1)+" = 'N'");
            return Sql.ToString();
        }
        #endregion Search - Parameters
        #region Search - SQL
        /// <summary>
        /// Builds the query as a string and runs it with EXEC. For example, 'S', dmy, "Nombre LIKE
        /// 'A%'" and "Nombre" produce SET DateFormat dmy SELECT TOP 500 Codigo, Nombre, 'COLPIVOTE'
        /// AS ColControl FROM Comun.Gv_EstadoProvincia_B1 WHERE Nombre LIKE 'A%' ORDER BY Nombre.
        /// Because it reads the view, the view's INNER JOIN filter applies.
        /// </summary>
        private string SqlSpSearch() {
            StringBuilder Sql = new StringBuilder();
            Sql.AppendLine("BEGIN");
            Sql.AppendLine("   SET NOCOUNT ON;");
            Sql.AppendLine("   DECLARE @strSQL AS "+InsSql.VarCharTypeForDb(7000));
            Sql.AppendLine("   DECLARE @TopClausule AS "+InsSql.VarCharTypeForDb(10));

            Sql.AppendLine("   IF(@UseTopClausule = 'S') ");
            Sql.AppendLine("    SET @TopClausule = 'TOP 500'");
            Sql.AppendLine("   ELSE ");
            Sql.AppendLine("    SET @TopClausule = ''");
Sql.AppendLine("   SET @strSQL = ");
Sql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
Sql.AppendLine("    ' SELECT ' + @TopClausule + '");
Sql.AppendLine("      Codigo,");
Sql.AppendLine("      Nombre,");
// The doubled quotes inside the T-SQL literal become the single-quoted constant 'COLPIVOTE' in the
// executed query.
Sql.AppendLine("      ''COLPIVOTE'' AS ColControl");
Sql.AppendLine("      FROM " +DbSchema+".Gv_EstadoProvincia_B1");
// The leading quote closes the literal opened after @TopClausule, so the column list and FROM are
// text inside @strSQL, and the IF starts a new statement.
Sql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
// WHERE is appended only for a non-null, non-empty filter. The leading space keeps it apart from
// the view name.
Sql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
Sql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
Sql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
Sql.AppendLine("   EXEC(@strSQL)");
Sql.AppendLine("END");
            return Sql.ToString();
        }
        #endregion Search - SQL
        #endregion Search
        #region GetFK
        #region GetFK - Parameters
        /// <summary>
        /// GetFk takes no parameters, so an empty list is returned.
        /// </summary>
        private string SqlSpGetFKParameters() {
            StringBuilder Sql = new StringBuilder();
            return Sql.ToString();
        }
        #endregion GetFK - Parameters
        #region GetFK - SQL
        /// <summary>
        /// Returns Codigo and Nombre for every row, unfiltered, with schema-qualified column names.
        /// The return value is the row count.
        /// </summary>
        private string SqlSpGetFK() {
            StringBuilder Sql = new StringBuilder();
   Sql.AppendLine("BEGIN");
   
Sql.AppendLine("   SET NOCOUNT ON;");
Sql.AppendLine("   SELECT ");
Sql.AppendLine("      " + DbSchema+ ".EstadoProvincia.Codigo,");
Sql.AppendLine("      " + DbSchema+ ".EstadoProvincia.Nombre");
Sql.AppendLine("      FROM " +DbSchema+".EstadoProvincia");
Sql.AppendLine("   RETURN @@ROWCOUNT");
Sql.AppendLine("END");
            return Sql.ToString();
        }
        #endregion GetFK - SQL
        #endregion GetFK
        #region INST
        #region INST - Parameters
        /// <summary>
        /// Unlike INS, every parameter is required here, and there is no timestamp parameter.
        /// </summary>
        private string SqlSpInstParameters() {
            StringBuilder Sql = new StringBuilder();
Sql.AppendLine("@Codigo"+InsSql.VarCharTypeForDb(2)+",");
Sql.AppendLine("@Nombre"+InsSql.VarCharTypeForDb(50)+",");
Sql.AppendLine("@fldOrigen"+InsSql.CharTypeForDb(1)+",");
Sql.AppendLine("@NombreOperador"+InsSql.VarCharTypeForDb(20)+",");
Sql.AppendLine("@FechaUltimaModificacion"+InsSql.DateTypeForDb());
            return Sql.ToString();
        }
        #endregion INST - Parameters
        #region INST - SQL
        /// <summary>
        /// Upsert by Codigo. It updates first, and inserts only when no row matched. Existing 'AB'
        /// gives one row updated and the insert skipped. A new code gives 0 rows and an insert.
        /// There is no timestamp check, so it overwrites whatever is stored.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder Sql = new StringBuilder();
            Sql.AppendLine("BEGIN");
Sql.AppendLine("	BEGIN TRAN");
Sql.AppendLine("         UPDATE " +DbSchema+".EstadoProvincia");
Sql.AppendLine("            SET Nombre = @Nombre,");
Sql.AppendLine("               fldOrigen = @fldOrigen,");
Sql.AppendLine("               NombreOperador = @NombreOperador,");
Sql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
Sql.AppendLine("               WHERE Codigo = @Codigo");
// Must follow the UPDATE directly, because any statement in between would reset @@ROWCOUNT.
Sql.AppendLine("	IF @@ROWCOUNT = 0");
Sql.AppendLine("        INSERT INTO " +DbSchema+".EstadoProvincia(");
Sql.AppendLine("            Codigo,");
Sql.AppendLine("            Nombre,");
Sql.AppendLine("            fldOrigen,");
Sql.AppendLine("            NombreOperador,");
Sql.AppendLine("            FechaUltimaModificacion)");
Sql.AppendLine("        VALUES(");
Sql.AppendLine("            @Codigo,");
Sql.AppendLine("            @Nombre,");
Sql.AppendLine("            @fldOrigen,");
Sql.AppendLine("            @NombreOperador,");
Sql.AppendLine("            @FechaUltimaModificacion)");
Sql.AppendLine(" 	IF @@ERROR = 0");
Sql.AppendLine(" 		COMMIT TRAN");
Sql.AppendLine(" 	ELSE");
Sql.AppendLine(" 		ROLLBACK");
            Sql.AppendLine("END ");
            return Sql.ToString();
        }
        #endregion INST - SQL
        #endregion INST
        #endregion
        /// <summary>
        /// Returns the result of insDbo.Create for the table script, so the caller can tell whether
        /// it is safe to continue with dependent objects.
        /// </summary>
        private bool CrearTabla() {
            bool crearTablaDbo = false;
            crearTablaDbo = insDbo.Create(DbSchema+".EstadoProvincia", SqlCreateTable(), false, eDboType.Table);
            return crearTablaDbo;
        }

        /// <summary>
        /// Creates the single view through its own LibViews instance, disposes it, and returns
        /// Create's result.
        /// </summary>
        private bool CrearVistas() {
            bool crearVistaDBo = false;
            LibViews insLibVistas = new LibViews();
            crearVistaDBo = insLibVistas.Create(DbSchema+".Gv_EstadoProvincia_B1", SqlViewB1(), true);
            insLibVistas.Dispose();
            return crearVistaDBo;
        }

        /// <summary>
        /// Each line calls CreateStoredProcedure before the &amp;&amp; with the running result, so
        /// one failure does not skip the rest. If UPD fails, DEL through INST are still created,
        /// and the method returns false. It returns true only when all seven succeed.
        /// </summary>
        private bool CrearProcedimientos() {
            bool deboCrearSP = false;
            LibStoredProc insSp = new LibStoredProc();
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaINS", SqlSpInsParameters(), SqlSpIns(), true);
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && deboCrearSP;
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaDEL", SqlSpDelParameters(), SqlSpDel(), true) && deboCrearSP;
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaGET", SqlSpGetParameters(), SqlSpGet(), true) && deboCrearSP;
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && deboCrearSP;
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && deboCrearSP;
deboCrearSP = insSp.CreateStoredProcedure(DbSchema+ ".Gp_EstadoProvinciaINST", SqlSpInstParameters(), SqlSpInst(), true) && deboCrearSP;
            insSp.Dispose();
            return deboCrearSP;
        }

        /// <summary>
        /// The view and procedures are built only after the table exists. Their results are
        /// discarded, so this returns true whenever table creation succeeded, even if a view or
        /// procedure failed.
        /// </summary>
        public bool InstalarTabla() {
            bool deboInstalar = false;
            if(CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                deboInstalar = true;
            }
            return deboInstalar;
        }

        /// <summary>
        /// Checks that the table already exists instead of creating it, then rebuilds the view and
        /// procedures. As in InstalarTabla, their results do not affect the value returned.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool deboInstalar = false;
            if (insDbo.Exists(DbSchema+".EstadoProvincia", eDboType.Table)) {
                CrearVistas();
                CrearProcedimientos();
                deboInstalar = true;
            }
            return deboInstalar;
        }

        /// <summary>
        /// Drops the seven procedures and two views, each Drop evaluated before &amp;&amp; so every
        /// drop is attempted. The result is true only when all nine return true. The table itself
        /// is left in place.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool deboBorrarDbo = false;
LibStoredProc insSp = new LibStoredProc();
LibViews insVista = new LibViews();
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaINS");
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaUPD") && deboBorrarDbo;
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaDEL") && deboBorrarDbo;
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaGET") && deboBorrarDbo;
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaGetFk") && deboBorrarDbo;
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaSCH") && deboBorrarDbo;
deboBorrarDbo = insSp.Drop(DbSchema+".Gp_EstadoProvinciaINST") && deboBorrarDbo;
deboBorrarDbo = insVista.Drop(DbSchema+".Gv_EstadoProvincia_B1") && deboBorrarDbo;
deboBorrarDbo = insVista.Drop(DbSchema+".Gv_EnumInsertSource") && deboBorrarDbo;
insSp.Dispose();
            insVista.Dispose();
            return deboBorrarDbo;
        }
    }
}
