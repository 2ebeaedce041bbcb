/*
 * Builds the T-SQL text for a department table in the "Comun" schema and installs that table, one
 * view and seven stored procedures: insert, update, delete, get by key, search, lookup by an XML
 * list of codes, and update-or-insert. Each private Sql* method returns one fragment assembled
 * with a StringBuilder, taking column types from base.InsSql so the widths 10, 40 and 20 are
 * written out in the table and again in every parameter list. The Crear* methods pass these texts
 * to insDbo, LibViews and LibStoredProc, and the public install methods call them in order: table
 * first, then view, then procedures. Update and delete compare the row's fldTimeStamp with a
 * bigint the caller read earlier, and refuse the change when they differ. The explicit
 * ILibMefDalComponent members expose the schema, class name and table name, and route installation
 * to InstalarTabla.
 */
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// Tags the class with its own type as component metadata; DbSchema, InsSql and insDbo used
    /// below all come from the LibED base.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsDepartamentoED))]
    public class clsDepartamentoED : LibED, ILibMefDalComponent {

        public clsDepartamentoED(): base() {
            // Every object name and every SQL text below is prefixed with DbSchema, so it is set
            // here before any Sql* method can run.
            base.DbSchema = "Comun";
        }

        #region Implementación ILibMefDalComponent

        /// <summary>
        /// Returns whatever base.DbSchema holds, which is "Comun" as set by the constructor.
        /// </summary>
        string ILibMefDalComponent.DbSchema { 
            get { return base.DbSchema; } 
        }


        string ILibMefDalComponent.Name { 
            // Uses the runtime type, so a derived class would report its own name rather than
            // clsDepartamentoED.
            get { return this.GetType().Name; } 
        }


        string ILibMefDalComponent.Table { 
            // This literal has to match the table name written into SqlCreateTable, the view and
            // all seven procedures.
            get { return "Departamento"; } 
        }
        bool ILibMefDalComponent.InstallTable() {
            // Installation through the interface is the same as calling InstalarTabla directly,
            // including its result.
            return InstalarTabla();
        }
        #endregion Implementación ILibMefDalComponent

        #region Sentencias Sql específicas a este componente
        /// <summary>
        /// Codigo (up to 10 chars) is the clustered primary key and Nombre (up to 40) is required
        /// and unique, so inserting a second row with an existing name fails at the database;
        /// NombreOperador and FechaUltimaModificacion may be null.
        /// </summary>
        private string SqlCreateTable() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            // CreateTable produces the statement head for the schema-qualified table, and the
            // column list opened here is closed by the ")" appended last.
            strSql.AppendLine(base.InsSql.CreateTable("Departamento", base.DbSchema) + " ( ");
            strSql.AppendLine("Codigo" + base.InsSql.VarCharTypeForDb(10) + " CONSTRAINT nnDepCodigo NOT NULL, ");
            strSql.AppendLine("Nombre" + base.InsSql.VarCharTypeForDb(40) + " CONSTRAINT nnDepNombre NOT NULL, ");
            strSql.AppendLine("NombreOperador" + base.InsSql.VarCharTypeForDb(20) + ", ");
            strSql.AppendLine("FechaUltimaModificacion" + base.InsSql.DateTypeForDb() + ", ");
            // fldTimeStamp is never written by any procedure below; UPD and DEL read it and
            // compare it as a bigint to detect changes by others.
            strSql.AppendLine("fldTimeStamp" + base.InsSql.TimeStampTypeForDb() + ",");
            strSql.AppendLine("CONSTRAINT p_Departamento PRIMARY KEY CLUSTERED");
            strSql.AppendLine("(Codigo ASC)");
            strSql.AppendLine(",CONSTRAINT u_DepNombre UNIQUE NONCLUSTERED (Nombre)");
            strSql.AppendLine(")");

            return strSql.ToString();
        }

        private string SqlViewB1() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("SELECT Codigo, Nombre, NombreOperador, FechaUltimaModificacion,");
            strSql.AppendLine("Departamento.fldTimeStamp, CAST(Departamento.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            strSql.AppendLine("FROM " + base.DbSchema + ".Departamento");
            return strSql.ToString();
        }
        #region INS
        private string SqlSpInsParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@Codigo" + base.InsSql.VarCharTypeForDb(10) + ",");
            strSql.AppendLine("@Nombre" + base.InsSql.VarCharTypeForDb(40) + " = '',");
            strSql.AppendLine("@NombreOperador" + base.InsSql.VarCharTypeForDb(20) + " = '',");
            strSql.AppendLine("@FechaUltimaModificacion" + base.InsSql.DateTypeForDb() + " = '01/01/1900'");
            return strSql.ToString();
        }

        private string SqlSpIns() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @ReturnValue " + base.InsSql.NumericTypeForDb(10, 0));
            strSql.AppendLine("        BEGIN TRAN");
            strSql.AppendLine("            INSERT INTO " + base.DbSchema + ".Departamento(");
            strSql.AppendLine("            Codigo,");
            strSql.AppendLine("            Nombre,");
            strSql.AppendLine("            NombreOperador,");
            strSql.AppendLine("            FechaUltimaModificacion)");
            strSql.AppendLine("            VALUES(");
            strSql.AppendLine("            @Codigo,");
            strSql.AppendLine("            @Nombre,");
            strSql.AppendLine("            @NombreOperador,");
            strSql.AppendLine("            @FechaUltimaModificacion)");
            strSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");
            strSql.AppendLine("        COMMIT TRAN");
            strSql.AppendLine("        RETURN @ReturnValue ");
            strSql.AppendLine("END");
            return strSql.ToString();
        }
        #endregion INS
        #region UPD
        private string SqlSpUpdParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@Codigo" + base.InsSql.VarCharTypeForDb(10) + ",");
            strSql.AppendLine("@Nombre" + base.InsSql.VarCharTypeForDb(40) + ",");
            strSql.AppendLine("@NombreOperador" + base.InsSql.VarCharTypeForDb(20) + ",");
            strSql.AppendLine("@FechaUltimaModificacion" + base.InsSql.DateTypeForDb() + ",");
            strSql.AppendLine("@TimeStampAsInt" + base.InsSql.BigintTypeForDb());
            return strSql.ToString();
        }

        private string SqlSpUpd() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            strSql.AppendLine("   DECLARE @ValidationMsg " + base.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            strSql.AppendLine("   DECLARE @ReturnValue " + base.InsSql.NumericTypeForDb(10, 0));
            strSql.AppendLine("   SET @ReturnValue = -1");
            strSql.AppendLine("   SET @ValidationMsg = ''");
            // The existence test comes first so a missing row raises its own message instead of
            // the concurrency message.
            strSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + base.DbSchema + ".Departamento WHERE Codigo = @Codigo)");
            strSql.AppendLine("   BEGIN");
            strSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + base.DbSchema + ".Departamento WHERE Codigo = @Codigo");
            strSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            strSql.AppendLine("      BEGIN");
            // This line starts with -- and so lands in the procedure body as a comment; nothing is
            // executed by it.
            strSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + base.DbSchema + ".Gp_DepartamentoCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            strSql.AppendLine("         BEGIN TRAN");
            strSql.AppendLine("         UPDATE " + base.DbSchema + ".Departamento");
            strSql.AppendLine("            SET Nombre = @Nombre,");
            strSql.AppendLine("               NombreOperador = @NombreOperador,");
            strSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // Matching on the timestamp just read as well as the key means a change made between
            // that read and this UPDATE leaves 0 rows, which the branch after COMMIT reports as a
            // concurrency error with return value 0.
            strSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            strSql.AppendLine("               AND Codigo = @Codigo");
            strSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            strSql.AppendLine("         IF @@ERROR = 0");
            strSql.AppendLine("         BEGIN");
            strSql.AppendLine("            COMMIT TRAN");
            strSql.AppendLine("            IF @ReturnValue = 0");
            // Severity 14 is above the informational range, so the message reaches the client as
            // an error rather than a notice.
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
            strSql.AppendLine("   RETURN @ReturnValue");
            strSql.AppendLine("END");
            return strSql.ToString();
        }
        #endregion UPD
        #region DEL
        /// <summary>
        /// Same key-plus-timestamp pair as the update, without the data columns.
        /// </summary>
        private string SqlSpDelParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@Codigo" + base.InsSql.VarCharTypeForDb(10) + ",");
            strSql.AppendLine("@TimeStampAsInt" + base.InsSql.BigintTypeForDb());
            return strSql.ToString();
        }

        /// <summary>
        /// Mirrors the update procedure with a DELETE: -1 for a missing row or a differing
        /// timestamp, 0 when the row changed between the check and the delete, 1 when it was
        /// removed.
        /// </summary>
        private string SqlSpDel() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            strSql.AppendLine("   DECLARE @ValidationMsg " + base.InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            strSql.AppendLine("   DECLARE @ReturnValue " + base.InsSql.NumericTypeForDb(10, 0));
            strSql.AppendLine("   SET @ReturnValue = -1");
            strSql.AppendLine("   SET @ValidationMsg = ''");
            strSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + base.DbSchema + ".Departamento WHERE Codigo = @Codigo)");
            strSql.AppendLine("   BEGIN");
            strSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + base.DbSchema + ".Departamento WHERE Codigo = @Codigo");
            strSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            strSql.AppendLine("      BEGIN");
            strSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + base.DbSchema + ".Gp_DepartamentoCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");
            strSql.AppendLine("         BEGIN TRAN");
            strSql.AppendLine("         DELETE FROM " + base.DbSchema + ".Departamento");
            // As in the update, the timestamp in the WHERE clause makes the delete miss a row that
            // changed after it was read.
            strSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            strSql.AppendLine("               AND Codigo = @Codigo");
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
        #endregion DEL
        #region GET
        /// <summary>
        /// The key is the only input; there is no timestamp check on reads.
        /// </summary>
        private string SqlSpGetParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@Codigo" + base.InsSql.VarCharTypeForDb(10));
            return strSql.ToString();
        }

        private string SqlSpGet() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   SELECT ");
            strSql.AppendLine("         Codigo,");
            strSql.AppendLine("         Nombre,");
            strSql.AppendLine("         NombreOperador,");
            strSql.AppendLine("         FechaUltimaModificacion,");
            strSql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            strSql.AppendLine("         fldTimeStamp");
            strSql.AppendLine("      FROM " + base.DbSchema + ".Departamento");
            strSql.AppendLine("      WHERE Departamento.Codigo = @Codigo");
            strSql.AppendLine("   RETURN @@ROWCOUNT");
            strSql.AppendLine("END");
            return strSql.ToString();
        }
        #endregion GET
        #region SCH
        private string SqlSpSearchParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@SQLWhere" + base.InsSql.VarCharTypeForDb(2000) + " = null,");
            strSql.AppendLine("@SQLOrderBy" + base.InsSql.VarCharTypeForDb(500) + " = null,");
            strSql.AppendLine("@DateFormat" + base.InsSql.VarCharTypeForDb(3) + " = null,");
            strSql.AppendLine("@UseTopClausule" + base.InsSql.VarCharTypeForDb(1) + " = 'N'");
            return strSql.ToString();
        }

        private string SqlSpSearch() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   DECLARE @strSQL AS " + base.InsSql.VarCharTypeForDb(7000));
            strSql.AppendLine("   DECLARE @TopClausule AS " + base.InsSql.VarCharTypeForDb(10));
            // Any value other than 'S', including the default 'N', gives an empty TOP clause and
            // no row limit.
            strSql.AppendLine("   IF(@UseTopClausule = 'S') ");
            strSql.AppendLine("    SET @TopClausule = 'TOP 500'");
            strSql.AppendLine("   ELSE ");
            strSql.AppendLine("    SET @TopClausule = ''");
            strSql.AppendLine("   SET @strSQL = ");
            // With the default null-concatenation setting, a null @DateFormat makes the whole
            // @strSQL null, and the EXEC then returns no rows.
            strSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            strSql.AppendLine("    ' SELECT ' + @TopClausule + '");
            strSql.AppendLine("      Codigo,");
            strSql.AppendLine("      Nombre,");
            // The doubled quotes sit inside the T-SQL string literal, so the executed query sees
            // 'COLPIVOTE' and every row carries that constant in a column named ColControl.
            strSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
            strSql.AppendLine("      FROM " + base.DbSchema + ".Gv_Departamento_B1");
            // The leading quote closes the literal opened after SELECT; the WHERE and ORDER BY
            // fragments are then appended as given, each only when it is neither null nor empty.
            strSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            strSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            strSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            strSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            strSql.AppendLine("   EXEC(@strSQL)");
            strSql.AppendLine("END");
            return strSql.ToString();
        }
        #endregion SCH
        #region GETFK
        /// <summary>
        /// The XML is expected to hold GpData/GpResult elements, each with a Codigo child element.
        /// </summary>
        private string SqlSpGetFKParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@XmlData" + base.InsSql.XmlTypeForDb());
            return strSql.ToString();
        }

        private string SqlSpGetFK() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine(" DECLARE @hdoc int ");
            strSql.AppendLine(" EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData ");
            strSql.AppendLine("   SET NOCOUNT ON;");
            strSql.AppendLine("   SELECT ");
            strSql.AppendLine("      " + base.DbSchema + ".Departamento.Codigo,");
            strSql.AppendLine("      " + base.DbSchema + ".Departamento.Nombre");
            strSql.AppendLine("      FROM " + base.DbSchema + ".Departamento");
            strSql.AppendLine("      WHERE ");
            strSql.AppendLine("         Codigo IN (");
            strSql.AppendLine("            SELECT  Codigo ");
            // Flag 2 selects element-centric mapping, so Codigo is read from a child element, not
            // from an attribute of GpResult.
            strSql.AppendLine("            FROM OPENXML( @hdoc, 'GpData/GpResult',2) ");
            strSql.AppendLine("            WITH (Codigo varchar(10)) AS XmlFKTmp) ");
            strSql.AppendLine(" EXEC sp_xml_removedocument @hdoc");
            strSql.AppendLine("   RETURN @@ROWCOUNT");
            strSql.AppendLine("END");
            return strSql.ToString();
        }
        #endregion GETFK
        #region INST
        /// <summary>
        /// Takes the same values as the insert, without defaults and without a timestamp.
        /// </summary>
        private string SqlSpInstParameters() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("@Codigo" + base.InsSql.VarCharTypeForDb(10) + ",");
            strSql.AppendLine("@Nombre" + base.InsSql.VarCharTypeForDb(40) + ",");
            strSql.AppendLine("@NombreOperador" + base.InsSql.VarCharTypeForDb(20) + ",");
            strSql.AppendLine("@FechaUltimaModificacion" + base.InsSql.DateTypeForDb());
            return strSql.ToString();
        }

        private string SqlSpInst() {
            System.Text.StringBuilder  strSql = new System.Text.StringBuilder();
            strSql.AppendLine("BEGIN");
            strSql.AppendLine("\tBEGIN TRAN");
            strSql.AppendLine("         UPDATE " + base.DbSchema + ".Departamento");
            strSql.AppendLine("            SET Nombre = @Nombre,");
            strSql.AppendLine("               NombreOperador = @NombreOperador,");
            strSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            strSql.AppendLine("               WHERE Codigo = @Codigo");
            // @@ROWCOUNT reflects the last statement, so this test has to stay directly after the
            // UPDATE; any statement placed between them would change the count it reads.
            strSql.AppendLine("\tIF @@ROWCOUNT = 0");
            strSql.AppendLine("        INSERT INTO " + base.DbSchema + ".Departamento(");
            strSql.AppendLine("            Codigo,");
            strSql.AppendLine("            Nombre,");
            strSql.AppendLine("            NombreOperador,");
            strSql.AppendLine("            FechaUltimaModificacion)");
            strSql.AppendLine("        VALUES(");
            strSql.AppendLine("            @Codigo,");
            strSql.AppendLine("            @Nombre,");
            strSql.AppendLine("            @NombreOperador,");
            strSql.AppendLine("            @FechaUltimaModificacion)");
            strSql.AppendLine(" \tIF @@ERROR = 0");
            strSql.AppendLine(" \t\tCOMMIT TRAN");
            strSql.AppendLine(" \tELSE");
            strSql.AppendLine(" \t\tROLLBACK");
            strSql.AppendLine("END ");
            return strSql.ToString();
        }
        #endregion INST

        /// <summary>
        /// Passes the table's full name, its CREATE text and type Table to insDbo and returns its
        /// result unchanged.
        /// </summary>
        private bool CrearTabla() {
            bool bResult;
             bResult = insDbo.Create(base.DbSchema + ".Departamento", SqlCreateTable(), false, eDboType.Table);
            return bResult;
        }

        private bool CrearVistas() {
            bool bResult = false;
            LibViews envLibView = new LibViews();
            // Creates Gv_Departamento_B1 from SqlViewB1; the library object is disposed before
            // returning the result.
            bResult = envLibView.Create(base.DbSchema + ".Gv_Departamento_B1", SqlViewB1(), true);
            envLibView.Dispose();
            return bResult;
        }

        /// <summary>
        /// Creates all seven procedures; a failure does not stop the next one, and the result ends
        /// up false if any single creation returned false.
        /// </summary>
        private bool CrearProcedimientos() {
            bool bResult  = false;
            LibStoredProc envLibSp  = new LibStoredProc();
            
             bResult = envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoINS", SqlSpInsParameters(), SqlSpIns(), true);
             if (!envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoUPD", SqlSpUpdParameters(), SqlSpUpd(), true))
                bResult = false;
             if (!envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoDEL", SqlSpDelParameters(), SqlSpDel(), true))
                bResult = false;
             if (!envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoGET", SqlSpGetParameters(), SqlSpGet(), true))
                bResult = false;
             if (!envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoSCH", SqlSpSearchParameters(), SqlSpSearch(), true))
                bResult = false;
             if (!envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true))
                bResult = false;
             if (!envLibSp.CreateStoredProcedure(base.DbSchema + ".Gp_DepartamentoINST", SqlSpInstParameters(), SqlSpInst(), true))
                bResult = false;
             ((LibDBProgrammability)envLibSp).Dispose();
            return bResult;
        }
        #endregion Sentencias Sql específicas a este componente

        #region Métodos para Instalación y Respaldo del Componente
        /// <summary>
        /// Returns true as soon as the table was created; the results of CrearVistas and
        /// CrearProcedimientos are ignored, so a failing view or procedure does not change the
        /// return value. If the table is not created, neither the view nor the procedures are
        /// attempted.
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
        /// Rebuilds the view and procedures only when the table already exists, returning false
        /// otherwise; as in InstalarTabla, their own results do not affect the return value.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool bResult = false;

            if (insDbo.Exists(base.DbSchema + ".Departamento", eDboType.Table)) {
                CrearVistas();
                CrearProcedimientos();
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Drops the seven procedures and then the view, trying each one even after a failure, and
        /// returns false if any drop returned false; the table and its data are left in place.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool bResult = false;
            LibStoredProc envLibSp = new LibStoredProc();
            LibViews envLibView = new LibViews();

            bResult = envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoINS");
            if (!envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoUPD"))
                bResult = false;
            if (!envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoDEL"))
                bResult = false;
            if (!envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoGET"))
                bResult = false;
            if (!envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoGetFk"))
                bResult = false;
            if (!envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoSCH"))
                bResult = false;
            if (!envLibSp.Drop(base.DbSchema + ".Gp_DepartamentoINST"))
                bResult = false;
            // The view goes last, after SCH, the procedure that selects from it, has been dropped.
            if (!envLibView.Drop(base.DbSchema + ".Gv_Departamento_B1"))
                bResult = false;
            ((LibDBProgrammability)envLibSp).Dispose();
            envLibView.Dispose();
            return bResult;
        }
        #endregion Métodos para Instalación y Respaldo del Componente
    }
}//end namespace
