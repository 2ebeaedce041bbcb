/*
 * Builds and installs the database objects for the PaisSunat table in the Comun schema: the table
 * itself, one view and seven stored procedures, each written as T-SQL text assembled with a
 * StringBuilder. The private Sql* methods only return text. CrearTabla, CrearVistas and
 * CrearProcedimientos pass that text to the library's object creators, and InstalarTabla runs them
 * in that order, going past the table only when it was created. Records are keyed by Codigo, and
 * the update and delete procedures compare the row's timestamp, read as a bigint, so they refuse
 * to change a row that someone else modified after it was read. BorrarVistasYSps drops the view
 * and procedures but leaves the table and its data in place.
 */
using System.Text;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.Base.Dal;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// Data-definition component for PaisSunat. The interface members below are implemented
    /// explicitly, so they can only be reached through an ILibMefDalComponent reference, while
    /// InstalarTabla and the other public methods can be called on the class itself.
    /// </summary>
    [LibMefDalComponentMetadata(typeof(clsPaisSunatED))]
    public class clsPaisSunatED : LibED, ILibMefDalComponent {
        public clsPaisSunatED() {
            // Every object name built below starts with this schema, so the table becomes
            // Comun.PaisSunat and the insert procedure becomes Comun.Gp_PaisSunatINS.
            DbSchema = "Comun";
        }

        string ILibMefDalComponent.DbSchema {
            get {return base.DbSchema;}
        }
 
        string ILibMefDalComponent.Name {
            // Returns the runtime type name, so a subclass would report its own name rather than
            // clsPaisSunatED.
            get {return this.GetType().Name;}
        }
 
        string ILibMefDalComponent.Table {
            // Fixed table name; it must match the literal PaisSunat used throughout the SQL text
            // below.
            get {return "PaisSunat";}
        }
 
        bool ILibMefDalComponent.InstallTable() {
            // Takes the same path as InstalarTabla, so a caller using the interface gets true once
            // the table is created.
            return InstalarTabla();
        }
        
        /// <summary>
        /// Codigo, up to 4 characters, is the clustered primary key, so inserting an existing code
        /// fails. Nombre, up to 120 characters, has its own unique constraint, so two codes cannot
        /// share a name. Both columns are NOT NULL.
        /// </summary>
        private string SqlCreateTable() {
            StringBuilder tmpSql = new StringBuilder();
            //Create Table
            tmpSql.AppendLine(InsSql.CreateTable("PaisSunat", base.DbSchema) + " ( ");
            tmpSql.AppendLine("Codigo" + InsSql.VarCharTypeForDb(4) + " CONSTRAINT nnPaiSunCodigo NOT NULL, ");
            tmpSql.AppendLine("Nombre" + InsSql.VarCharTypeForDb(120) + " CONSTRAINT nnPaiSunNombre NOT NULL, ");
            // The default '0' applies only when an insert leaves fldOrigen out; the insert and
            // upsert procedures below always supply it.
            tmpSql.AppendLine("fldOrigen" + InsSql.CharTypeForDb(1) + " CONSTRAINT d_PaiSunflOr DEFAULT ('0'), ");
            tmpSql.AppendLine("NombreOperador" + InsSql.VarCharTypeForDb(20) + ", ");
            tmpSql.AppendLine("FechaUltimaModificacion" + InsSql.DateTypeForDb() + ", ");
            // No INSERT or UPDATE below ever lists fldTimeStamp; its value is what UPD and DEL
            // compare against the caller's copy to detect concurrent changes.
            tmpSql.AppendLine("fldTimeStamp" + InsSql.TimeStampTypeForDb() + ",");
            tmpSql.AppendLine("CONSTRAINT p_PaisSunat PRIMARY KEY CLUSTERED");
            tmpSql.AppendLine("(Codigo ASC)");
            tmpSql.AppendLine(",CONSTRAINT u_PaiSunbre UNIQUE NONCLUSTERED (Nombre)");
            tmpSql.AppendLine(")"); //Cierre del create table
            return tmpSql.ToString();
        }

        private string SqlViewB1() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("SELECT Codigo, Nombre, fldOrigen, Lib.Gv_EnumInsertSource.StrValue AS fldOrigenStr, NombreOperador");
            tmpSql.AppendLine(", FechaUltimaModificacion");
            tmpSql.AppendLine(", PaisSunat.fldTimeStamp, CAST(PaisSunat.fldTimeStamp AS bigint) AS fldTimeStampBigint");
            tmpSql.AppendLine("FROM " + base.DbSchema + ".PaisSunat");
            // Because this is an inner join, a row whose fldOrigen has no matching DbValue in
            // Lib.Gv_EnumInsertSource does not appear in the view, and so the search procedure
            // that reads from the view cannot find it.
            tmpSql.AppendLine("INNER JOIN Lib.Gv_EnumInsertSource");
            // The collation makes the fldOrigen side of the join compare case-sensitively under
            // Modern Spanish rules.
            tmpSql.AppendLine("ON " + base.DbSchema + ".PaisSunat.fldOrigen COLLATE MODERN_SPANISH_CS_AS");
            tmpSql.AppendLine(" = Lib.Gv_EnumInsertSource.DbValue");
            return tmpSql.ToString();
        }

        private string SqlSpInsParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            tmpSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(120) + " = '',");
            tmpSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + " = '0',");
            tmpSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + " = '',");
            tmpSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + " = '01/01/1900'");
            return tmpSql.ToString();
        }

        private string SqlSpIns() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando
            tmpSql.AppendLine("BEGIN"); 
            // NOCOUNT only stops the row-count messages sent to the client; @@ROWCOUNT is still
            // set and is read after the INSERT.
            tmpSql.AppendLine("   SET NOCOUNT ON;");
            tmpSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            tmpSql.AppendLine("        BEGIN TRAN");
            tmpSql.AppendLine("            INSERT INTO " + base.DbSchema + ".PaisSunat(");
            tmpSql.AppendLine("            Codigo,");
            tmpSql.AppendLine("            Nombre,");
            tmpSql.AppendLine("            fldOrigen,");
            tmpSql.AppendLine("            NombreOperador,");
            tmpSql.AppendLine("            FechaUltimaModificacion)");
            tmpSql.AppendLine("            VALUES(");
            tmpSql.AppendLine("            @Codigo,");
            tmpSql.AppendLine("            @Nombre,");
            tmpSql.AppendLine("            @fldOrigen,");
            tmpSql.AppendLine("            @NombreOperador,");
            tmpSql.AppendLine("            @FechaUltimaModificacion)");
            tmpSql.AppendLine("            SET @ReturnValue = @@ROWCOUNT");	
            tmpSql.AppendLine("        COMMIT TRAN");
            tmpSql.AppendLine("        RETURN @ReturnValue "); 
            tmpSql.AppendLine("END");
            #endregion 
            return tmpSql.ToString();
        }

        private string SqlSpUpdParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            tmpSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(120) + ",");
            tmpSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            tmpSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            tmpSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb() + ",");
            tmpSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return tmpSql.ToString();
        }

        /// <summary>
        /// Optimistic update: the procedure returns -1 without writing when the code is missing or
        /// the stored timestamp differs from the caller's, raising a severity 14 message in either
        /// case; otherwise it returns the number of rows updated. Example: a client reads the row
        /// with fldTimeStampBigint 2001, another user saves it and the timestamp moves to 2005, so
        /// the client's update carrying 2001 fails the comparison and gets the modified-or-deleted
        /// message.
        /// </summary>
        private string SqlSpUpd() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando
            tmpSql.AppendLine("BEGIN"); 
            tmpSql.AppendLine("   SET NOCOUNT ON;");
            tmpSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            tmpSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            tmpSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            tmpSql.AppendLine("   SET @ReturnValue = -1");
            tmpSql.AppendLine("   SET @ValidationMsg = ''");
            tmpSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + base.DbSchema + ".PaisSunat WHERE Codigo = @Codigo)");
            tmpSql.AppendLine("   BEGIN");
            // The current value is read into @CurrentTimeStamp so the UPDATE below can be tied to
            // exactly that version of the row.
            tmpSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + base.DbSchema + ".PaisSunat WHERE Codigo = @Codigo");
            tmpSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            tmpSql.AppendLine("      BEGIN");
            // The line emitted next is only a SQL comment inside the procedure body and executes
            // nothing; the check procedure named in it is not called.
            tmpSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeChanged bit; EXEC @CanBeChanged = " + base.DbSchema + ".Gp_PaisSunatCanBeUpdated @Codigo, @CurrentTimeStamp, @ValidationMsg out");  
            tmpSql.AppendLine("         BEGIN TRAN");
            tmpSql.AppendLine("         UPDATE " + base.DbSchema + ".PaisSunat");
            tmpSql.AppendLine("            SET Nombre = @Nombre,");
            tmpSql.AppendLine("               fldOrigen = @fldOrigen,");
            tmpSql.AppendLine("               NombreOperador = @NombreOperador,");
            tmpSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            // The timestamp is matched again inside the transaction, so a change that lands
            // between the check above and this statement leaves zero rows updated, which is then
            // reported through the @ReturnValue = 0 branch.
            tmpSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            tmpSql.AppendLine("               AND Codigo = @Codigo");
            tmpSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            tmpSql.AppendLine("         IF @@ERROR = 0");
            tmpSql.AppendLine("         BEGIN");
            tmpSql.AppendLine("            COMMIT TRAN");
            tmpSql.AppendLine("            IF @ReturnValue = 0");
            tmpSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            tmpSql.AppendLine("         END");
            tmpSql.AppendLine("         ELSE");
            tmpSql.AppendLine("         BEGIN");
            tmpSql.AppendLine("            SET @ReturnValue = -1");
            tmpSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Modificar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            tmpSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            tmpSql.AppendLine("            ROLLBACK");
            tmpSql.AppendLine("         END");
            tmpSql.AppendLine("      END");
            tmpSql.AppendLine("      ELSE");
            tmpSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            tmpSql.AppendLine("   END");
            tmpSql.AppendLine("   ELSE");
            tmpSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            tmpSql.AppendLine("   RETURN @ReturnValue");
            tmpSql.AppendLine("END");
            #endregion            
            return tmpSql.ToString();
        }

        /// <summary>
        /// Takes only the key and the timestamp the caller last read; the row's other values are
        /// not needed to delete it.
        /// </summary>
        private string SqlSpDelParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            tmpSql.AppendLine("@TimeStampAsInt" + InsSql.BigintTypeForDb());
            return tmpSql.ToString();
        }

        /// <summary>
        /// Follows the same steps and return values as the update procedure: -1 when the code is
        /// missing or the timestamp no longer matches, otherwise the number of rows deleted, with
        /// the modified-or-deleted error when that number is 0.
        /// </summary>
        private string SqlSpDel() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando
            tmpSql.AppendLine("BEGIN"); 
            tmpSql.AppendLine("   SET NOCOUNT ON;");
            tmpSql.AppendLine("   DECLARE @CurrentTimeStamp timestamp");
            tmpSql.AppendLine("   DECLARE @ValidationMsg " + InsSql.VarCharTypeForDb(1500) + " --No puede ser más");
            tmpSql.AppendLine("   DECLARE @ReturnValue " + InsSql.NumericTypeForDb(10, 0));
            tmpSql.AppendLine("   SET @ReturnValue = -1");
            tmpSql.AppendLine("   SET @ValidationMsg = ''");
            tmpSql.AppendLine("   IF EXISTS(SELECT Codigo FROM " + base.DbSchema + ".PaisSunat WHERE Codigo = @Codigo)");
            tmpSql.AppendLine("   BEGIN");
            tmpSql.AppendLine("      SELECT @CurrentTimeStamp = fldTimeStamp FROM " + base.DbSchema + ".PaisSunat WHERE Codigo = @Codigo");
            tmpSql.AppendLine("      IF (CAST(@CurrentTimeStamp AS bigint) = @TimeStampAsInt)");
            tmpSql.AppendLine("      BEGIN");
            tmpSql.AppendLine("--Para Validaciones de FK Lógicas crear e invocar:DECLARE @CanBeDeleted bit; EXEC @CanBeDeleted = " + base.DbSchema + ".Gp_PaisSunatCanBeDeleted @Codigo, @CurrentTimeStamp, @ValidationMsg out");  
            tmpSql.AppendLine("         BEGIN TRAN");
            tmpSql.AppendLine("         DELETE FROM " + base.DbSchema + ".PaisSunat");
            // As in the update, this timestamp condition guards against a change made after the
            // existence and timestamp checks above.
            tmpSql.AppendLine("            WHERE fldTimeStamp = @CurrentTimeStamp");
            tmpSql.AppendLine("               AND Codigo = @Codigo");
            tmpSql.AppendLine("         SET @ReturnValue = @@ROWCOUNT");
            tmpSql.AppendLine("         IF @@ERROR = 0");
            tmpSql.AppendLine("         BEGIN");
            tmpSql.AppendLine("            COMMIT TRAN");
            tmpSql.AppendLine("            IF @ReturnValue = 0");
            tmpSql.AppendLine("               RAISERROR('El registro ha sido modificado o eliminado por otro usuario', 14, 1)");
            tmpSql.AppendLine("         END");
            tmpSql.AppendLine("         ELSE");
            tmpSql.AppendLine("         BEGIN");
            tmpSql.AppendLine("            SET @ReturnValue = -1");
            tmpSql.AppendLine("            SET @ValidationMsg = 'Se ha producido un error al Eliminar: ' + CAST(@@ERROR AS NVARCHAR(8))");
            tmpSql.AppendLine("            RAISERROR(@ValidationMsg, 14 ,1)");
            tmpSql.AppendLine("            ROLLBACK");
            tmpSql.AppendLine("         END");
            tmpSql.AppendLine("      END");
            tmpSql.AppendLine("      ELSE");
            tmpSql.AppendLine("         RAISERROR('El registro ha sido modificado o eliminado por otro usuario.', 14, 1)");
            tmpSql.AppendLine("   END");
            tmpSql.AppendLine("   ELSE");
            tmpSql.AppendLine("      RAISERROR('El registro no existe.', 14, 1)");
            tmpSql.AppendLine("   RETURN @ReturnValue");
            tmpSql.AppendLine("END");
            #endregion            
            return tmpSql.ToString();
        }//fin SqlSpDel()

        private string SqlSpGetParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4));
            return tmpSql.ToString();
        }//fin SqlSpGetParameters()

        private string SqlSpGet() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando
            tmpSql.AppendLine("BEGIN");
            tmpSql.AppendLine("   SET NOCOUNT ON;");
            tmpSql.AppendLine("   SELECT ");
            tmpSql.AppendLine("         Codigo,");
            tmpSql.AppendLine("         Nombre,");
            tmpSql.AppendLine("         fldOrigen,");
            tmpSql.AppendLine("         NombreOperador,");
            tmpSql.AppendLine("         FechaUltimaModificacion,");
            tmpSql.AppendLine("         CAST(fldTimeStamp AS bigint) AS fldTimeStampBigint,");
            tmpSql.AppendLine("         fldTimeStamp");
            tmpSql.AppendLine("      FROM " + base.DbSchema + ".PaisSunat");
            tmpSql.AppendLine("      WHERE PaisSunat.Codigo = @Codigo");
            tmpSql.AppendLine("   RETURN @@ROWCOUNT");
            tmpSql.AppendLine("END");
            #endregion            
            return tmpSql.ToString();
        }//fin SqlSpGet()
        
        private string SqlSpSearchParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@SQLWhere" + InsSql.VarCharTypeForDb(2000) + " = null,");
            tmpSql.AppendLine("@SQLOrderBy" + InsSql.VarCharTypeForDb(500) + " = null,");
            tmpSql.AppendLine("@DateFormat" + InsSql.VarCharTypeForDb(3) + " = null,");
            tmpSql.AppendLine("@UseTopClausule" + InsSql.VarCharTypeForDb(1) + " = 'N'");
            return tmpSql.ToString();
        }

        private string SqlSpSearch() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando
            tmpSql.AppendLine("BEGIN"); 
            tmpSql.AppendLine("   SET NOCOUNT ON;");
            tmpSql.AppendLine("   DECLARE @strSQL AS "+InsSql.VarCharTypeForDb(7000));
            tmpSql.AppendLine("   DECLARE @TopClausule AS "+InsSql.VarCharTypeForDb(10));
            tmpSql.AppendLine("   IF(@UseTopClausule = 'S') ");
            tmpSql.AppendLine("    SET @TopClausule = 'TOP 500'");
            tmpSql.AppendLine("   ELSE ");
            tmpSql.AppendLine("    SET @TopClausule = ''");
            tmpSql.AppendLine("   SET @strSQL = ");
            tmpSql.AppendLine("    ' SET DateFormat ' + @DateFormat + ");
            tmpSql.AppendLine("    ' SELECT ' + @TopClausule + '");
            tmpSql.AppendLine("      Codigo,");
            tmpSql.AppendLine("      Nombre,");
            // The doubled quotes sit inside the dynamic string, so the executed query returns the
            // constant text COLPIVOTE in a column named ColControl.
            tmpSql.AppendLine("      ''COLPIVOTE'' AS ColControl");
            tmpSql.AppendLine("      FROM " + base.DbSchema + ".Gv_PaisSunat_B1");
            // The leading quote on this emitted line closes the string literal opened after
            // SELECT, so the WHERE and ORDER BY fragments are appended after it as further
            // concatenation.
            tmpSql.AppendLine("'   IF (NOT @SQLWhere IS NULL) AND (@SQLWhere <> '')");
            tmpSql.AppendLine("      SET @strSQL = @strSQL + ' WHERE ' + @SQLWhere");
            tmpSql.AppendLine("   IF (NOT @SQLOrderBy IS NULL) AND (@SQLOrderBy <> '')");
            tmpSql.AppendLine("      SET @strSQL = @strSQL + ' ORDER BY ' + @SQLOrderBy");
            tmpSql.AppendLine("   EXEC(@strSQL)");
            tmpSql.AppendLine("END");
            #endregion
            return tmpSql.ToString();
        }

        private string SqlSpGetFKParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@XmlData" + InsSql.XmlTypeForDb());
            return tmpSql.ToString();
        }//SqlSpGetFKParameters()

        private string SqlSpGetFK() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando
            tmpSql.AppendLine("BEGIN");
            tmpSql.AppendLine(" DECLARE @hdoc int ");
            tmpSql.AppendLine(" EXEC sp_xml_preparedocument @hdoc OUTPUT, @XmlData ");
            tmpSql.AppendLine("   SET NOCOUNT ON;");
            tmpSql.AppendLine("   SELECT ");
            tmpSql.AppendLine("      " + base.DbSchema + ".PaisSunat.Codigo,");
            tmpSql.AppendLine("      " + base.DbSchema + ".PaisSunat.Nombre");
            tmpSql.AppendLine("      FROM " + base.DbSchema + ".PaisSunat");
            tmpSql.AppendLine("      WHERE ");
            tmpSql.AppendLine("         Codigo IN (");
            tmpSql.AppendLine("            SELECT  Codigo ");
            tmpSql.AppendLine("            FROM OPENXML( @hdoc, 'GpData/GpResult',2) ");
            tmpSql.AppendLine("            WITH (Codigo varchar(4)) AS XmlFKTmp) ");
            // Releases the handle opened by sp_xml_preparedocument; the two calls must stay
            // paired, or the parsed document stays in server memory until the connection ends.
            tmpSql.AppendLine(" EXEC sp_xml_removedocument @hdoc");
            tmpSql.AppendLine("   RETURN @@ROWCOUNT");
            tmpSql.AppendLine("END");
            #endregion            
            return tmpSql.ToString();
        }

        private string SqlSpInstParameters() {
            StringBuilder tmpSql = new StringBuilder();
            tmpSql.AppendLine("@Codigo" + InsSql.VarCharTypeForDb(4) + ",");
            tmpSql.AppendLine("@Nombre" + InsSql.VarCharTypeForDb(120) + ",");
            tmpSql.AppendLine("@fldOrigen" + InsSql.CharTypeForDb(1) + ",");
            tmpSql.AppendLine("@NombreOperador" + InsSql.VarCharTypeForDb(20) + ",");
            tmpSql.AppendLine("@FechaUltimaModificacion" + InsSql.DateTypeForDb());
            return tmpSql.ToString();
        }

        /// <summary>
        /// Writes a row by code whether or not it already exists: the UPDATE runs first, and the
        /// INSERT follows only when the UPDATE touched no row. No timestamp is checked, so this
        /// overwrites whatever another user saved. Example: for an existing code the update changes
        /// 1 row and the insert is skipped; for a new code the update changes 0 rows and the insert
        /// adds it.
        /// </summary>
        private string SqlSpInst() {
            StringBuilder tmpSql = new StringBuilder();
            #region Comando

            tmpSql.AppendLine("BEGIN");
            tmpSql.AppendLine("\tBEGIN TRAN");
            tmpSql.AppendLine("         UPDATE " + base.DbSchema + ".PaisSunat");
            tmpSql.AppendLine("            SET Nombre = @Nombre,");
            tmpSql.AppendLine("               fldOrigen = @fldOrigen,");
            tmpSql.AppendLine("               NombreOperador = @NombreOperador,");
            tmpSql.AppendLine("               FechaUltimaModificacion = @FechaUltimaModificacion");
            tmpSql.AppendLine("               WHERE Codigo = @Codigo");
            // @@ROWCOUNT has to be read right after the UPDATE, because any statement placed
            // between them would reset it.
            tmpSql.AppendLine("\tIF @@ROWCOUNT = 0");
            tmpSql.AppendLine("        INSERT INTO " + base.DbSchema + ".PaisSunat(");
            tmpSql.AppendLine("            Codigo,");
            tmpSql.AppendLine("            Nombre,");
            tmpSql.AppendLine("            fldOrigen,");
            tmpSql.AppendLine("            NombreOperador,");
            tmpSql.AppendLine("            FechaUltimaModificacion)");
            tmpSql.AppendLine("        VALUES(");
            tmpSql.AppendLine("            @Codigo,");
            tmpSql.AppendLine("            @Nombre,");
            tmpSql.AppendLine("            @fldOrigen,");
            tmpSql.AppendLine("            @NombreOperador,");
            tmpSql.AppendLine("            @FechaUltimaModificacion)");
            tmpSql.AppendLine(" \tIF @@ERROR = 0");
            tmpSql.AppendLine(" \t\tCOMMIT TRAN");
            tmpSql.AppendLine(" \tELSE");
            tmpSql.AppendLine(" \t\tROLLBACK");
            tmpSql.AppendLine("END ");
            #endregion            
            return tmpSql.ToString();
        }

        /// <summary>
        /// Hands the CREATE TABLE text to insDbo under the qualified name Comun.PaisSunat and
        /// returns the library's report of success.
        /// </summary>
        private bool CrearTabla() {
            bool result = insDbo.Create(base.DbSchema + ".PaisSunat", SqlCreateTable());
            return result;
        } //bool CrearTabla()

        /// <summary>
        /// The view has to exist for the search procedure to work, since that procedure selects
        /// from Gv_PaisSunat_B1. The helper object is disposed after its single create call.
        /// </summary>
        private bool CrearVistas() {
            bool result = false;
            LibCyretra.Aos.Dal.LibViews tmpViews = new LibCyretra.Aos.Dal.LibViews();
            result = tmpViews.Create(base.DbSchema + ".Gv_PaisSunat_B1", SqlViewB1());
            tmpViews.Dispose();
            return result;
        }//private bool CrearVistas()

        /// <summary>
        /// Each create call is placed before &amp;&amp; result, so it still runs after an earlier
        /// failure, and result ends true only when all seven calls succeed. Example: if GET fails,
        /// SCH, GetFk and INST are still created, but the method returns false.
        /// </summary>
        private bool CrearProcedimientos() {
            bool result = false;
            LibCyretra.Aos.Dal.LibStoredProc tmpStored = new LibCyretra.Aos.Dal.LibStoredProc();
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatINS", SqlSpInsParameters(), SqlSpIns(), true);
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatUPD", SqlSpUpdParameters(), SqlSpUpd(), true) && result;
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatDEL", SqlSpDelParameters(), SqlSpDel(), true) && result;
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatGET", SqlSpGetParameters(), SqlSpGet(), true) && result;
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatSCH", SqlSpSearchParameters(), SqlSpSearch(), true) && result;
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatGetFk", SqlSpGetFKParameters(), SqlSpGetFK(), true) && result;
            result = tmpStored.CreateStoredProcedure(base.DbSchema + ".Gp_PaisSunatINST", SqlSpInstParameters(), SqlSpInst(), true) && result;
            tmpStored.Dispose();
            return result;
        }//private bool CrearProcedimientos()

        /// <summary>
        /// Returns true as soon as the table is created; the outcomes of the view and procedure
        /// steps are not part of the result. When the table step reports false, neither the view
        /// nor the procedures are created.
        /// </summary>
        public bool InstalarTabla() {
            bool result = false;
            if (CrearTabla()) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        }//fin InstalarTabla()

        /// <summary>
        /// Rebuilds the view and procedures over an existing table without touching its data. When
        /// Comun.PaisSunat does not exist, it creates nothing and returns false.
        /// </summary>
        public bool InstalarVistasYSps() {
            bool result = false;
            if (insDbo.Exists(base.DbSchema + ".PaisSunat")) {
                CrearVistas();
                CrearProcedimientos();
                result = true;
            }
            return result;
        } //fin InstalarVistasYSps()

        /// <summary>
        /// Drops all seven procedures and then the view, leaving the table and its rows in place.
        /// The same &amp;&amp; ordering keeps every drop running and returns true only when each
        /// one reports success.
        /// </summary>
        public bool BorrarVistasYSps() {
            bool result = false;
            LibCyretra.Aos.Dal.LibStoredProc tmpStored = new LibCyretra.Aos.Dal.LibStoredProc();
            LibCyretra.Aos.Dal.LibViews tmpViews = new LibCyretra.Aos.Dal.LibViews();
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatINS");
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatUPD") && result;
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatDEL") && result;
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatGET") && result;
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatGetFk") && result;
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatSCH") && result;
            result = tmpStored.Drop(base.DbSchema + ".Gp_PaisSunatINST") && result;
            result = tmpViews.Drop(base.DbSchema + ".Gv_PaisSunat_B1") && result;
            tmpStored.Dispose();
            tmpViews.Dispose();
            return result;
        }//fin BorrarVistasYSps()

    } //end class clsPaisSunatED
} //end namespace Cyretra.Comun.Dal.TablasGen
