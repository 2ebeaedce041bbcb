/*
 * Stores, loads and builds balance-report schemes, each a header row (multi-file number, sequence
 * number, description, scheme type, report title) plus a list of scheme movements handled through
 * a clsEsquemaDeBalanceMovNav instance. Header values move between the properties and the
 * navigator's data row through SetValuesWithDataSet and SetDataSetWithValues, while the static
 * reading methods copy found rows into new navigators and can fill each one's MovimientosDeEsquema
 * list. A default scheme is built from the account catalogue: section title and total lines come
 * first, each account gets a parent code, and the flat list is then renumbered by walking the
 * section tree from its section lines. Inserting a scheme writes the header and then its
 * movements, and updating a non-empty movement list deletes the stored movements for that key
 * before inserting the list again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using LibCyretra.Base;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Navigator;
using LibCyretra.Base.Controls;
using LibCyretra.DefGen;
using LibDb;
using LibCyretra.DbAdo;
using LibCyretra.Aos.Base;
using LibCyretra.CommonModules;

namespace Cyretra.Axi.Uil.Balances {
    /// <summary>
    /// Navigator for one scheme header. Besides its own record it owns a detail navigator for
    /// movements and a separate in-memory movement list, and it raises PropertyChanged when that
    /// list is replaced through its property.
    /// </summary>
    public class clsEsquemaDeBalanceNav : LibBaseNavigator, System.ComponentModel.INotifyPropertyChanged {
        #region Variables
        /// <summary>
        /// Together with mConsecutivo forms the composite key returned by PrimaryKeyFields;
        /// movements are stored and searched under the same pair.
        /// </summary>
        int mConsecutivoMultiArchivo;
        int mConsecutivo;
        string mDescripcion;
        eTipoEsquemaDeBalance mTipoEsquema;
        string mTituloInforme;
        /// <summary>
        /// Detail navigator used for creating and dropping the movement table, detail search, grid
        /// binding, detail update and validation; it is assigned only in the constructor and shared
        /// by every detail operation of this instance.
        /// </summary>
        clsEsquemaDeBalanceMovNav insEsquemaDeBalanceMov;
        /// <summary>
        /// In-memory movement list filled by ObtenerMovimientosDeBalance or ObtenerEsquemaEstandar
        /// and written by InsertarMovimientos; it is kept apart from the detail navigator's data
        /// set, so changes to one are not seen in the other.
        /// </summary>
        List<clsEsquemaDeBalanceMovNav> mMovimientosDeEsquema;
        #endregion //Variables
        public clsEsquemaDeBalanceNav()
            : base() {
            insEsquemaDeBalanceMov = new clsEsquemaDeBalanceMovNav(MessageName());
        }
        #region NombreTablaYMensaje
        public override string MessageName() {
            return "Esquema De Balance";
        }
        public override string ClassName() {
            return "clsEsquemaDeBalanceNav";
        }
        /// <summary>
        /// When the program's three-letter initials equal "AXI" the name gets the base table
        /// prefix, otherwise the bare name is used. The CREATE TABLE text, the list fields and the
        /// sort options all take the table name from here, so both forms must match the schema in
        /// use.
        /// </summary>
        public override string GetTableName() {
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitialsStr3, "AXI")) {
                return base.GetTablePrefix() + "EsquemaDeBalance";
            } else {
                return "EsquemaDeBalance";
            }
        }
        #endregion //NombreTablaYMensaje

        #region Trim
        /// <summary>
        /// Resets the header to defaults; the operator name and modification date are filled with
        /// the current user and today instead of being cleared, so a record saved right after a
        /// clear carries that audit data.
        /// </summary>
        public override void ClrRecord() {
            //Se limpian todos los campos del registro, en el orden en que se declaran.
            ConsecutivoMultiArchivo = 0;
            Consecutivo = 0;
            Descripcion = "";
            TipoEsquema = eTipoEsquemaDeBalance.BalanceGeneral;
            TituloInforme="";
            NombreOperador = LibCurrentUser.UserName;
            FechaUltimaModificacion = LibDate.Today();
        }

        #endregion //Trim

        #region Propiedades

        public int ConsecutivoMultiArchivo {
            get {
                return mConsecutivoMultiArchivo;
            }
            set {
                mConsecutivoMultiArchivo = value;
            }
        }

        public int Consecutivo {
            get {
                return mConsecutivo;
            }
            set {
                mConsecutivo = value;
            }
        }

        public string Descripcion {
            get {
                return mDescripcion;
            }
            set {
                // Keeps at most the first 40 characters, matching the Descripcion column width.
                mDescripcion = LibString.Mid(value, 0, 40);
            }
        }

        public eTipoEsquemaDeBalance TipoEsquema {
            get {
                return mTipoEsquema;
            }
            set {
                mTipoEsquema = value;
            }
        }

        /// <summary>
        /// Database form of TipoEsquema, written to the one-character TipoEsquema column by
        /// SetDataSetWithValues and compared by RecordWasModifiedByCurrentUser.
        /// </summary>
        public string TipoEsquemaAsDB {
            get {
                return LibConvert.EnumToDbValue((int)mTipoEsquema);
            }
        }

        /// <summary>
        /// Display text of the scheme type, produced by the clsETipoEsquemaDeBalance helper from
        /// the enum's integer value.
        /// </summary>
        public string TipoEsquemaAsString {
            get {
                return new clsETipoEsquemaDeBalance().ToString((int)mTipoEsquema);
            }
        }

        public string TituloInforme {
            get {
                return mTituloInforme;
            }
            set {
                // Truncates to 60 characters, the width given to the TituloInforme column in
                // SQLCreateTable.
                mTituloInforme = LibString.Mid(value, 0, 60);
            }
        }
        /// <summary>
        /// The getter creates an empty list on first read, so it never returns null; the setter
        /// replaces the whole list and raises PropertyChanged, whereas ObtenerMovimientosDeBalance
        /// assigns the field directly and raises no event.
        /// </summary>
        public List<clsEsquemaDeBalanceMovNav> MovimientosDeEsquema
        {
            get
            {
                if (mMovimientosDeEsquema == null)
                {
                    mMovimientosDeEsquema = new List<clsEsquemaDeBalanceMovNav>();
                }
                return mMovimientosDeEsquema;
            }
            set
            {
                mMovimientosDeEsquema = value;
                OnPropertyChanged("MovimientosDeEsquema");
            }
        }
        /// <summary>
        /// Static, so one configuration is shared by every instance; ObtenerEsquemaEstandar assigns
        /// it, and the section builders, InsertFromExternalDataRow and
        /// ActualizarEsquemaDesdeCatalogo read its current company.
        /// </summary>
        public static clsInformeConfiguracion Configuracion { get; set; }
        #endregion //Propiedades

        #region Metodos Generados

        /// <summary>
        /// No restriction is applied: every record can be chosen for any action, with or without a
        /// message.
        /// </summary>
        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage) {
            bool result = true;
            return result;
        }

        public override bool CanBeInserted() {
            bool result = true;
            return result;
        }

        /// <summary>
        /// Builds the search form with a description text box, a scheme-type combo holding the enum
        /// items, and two sort options whose column names are qualified by the table name.
        /// </summary>
        public override void GL_CreateControls(LibCyretra.Navigator.LibFrmSearch refForm) {
            LibSearch.AddControlLabel(refForm, "Descripción", true, 10, 10);
            LibSearch.AddControlString(refForm, "Descripcion", 50, 120, 10, 180);
            LibSearch.AddControlLabel(refForm, "Tipo de Esquema", true, 10, 35);
            LibSearch.AddControlEnum(refForm, "TipoEsquema", new clsETipoEsquemaDeBalance().EnumItemsArray(true), 120, 35, 180, 20);
            LibCollRelatedStrings SortOrderList = new LibCollRelatedStrings();
            SortOrderList.Add("Descripción", GetTableName() + ".Descripcion");
            SortOrderList.Add("Tipo de Esquema", GetTableName() + ".TipoEsquema");
            LibSearch.AddSortOrderComboBox(refForm, SortOrderList);
        }

        /// <summary>
        /// Loads the selected row into a new navigator, fills its detail data, and passes both key
        /// parts to the balance wrapper for editing under the requested action; the search page is
        /// refreshed only when the wrapper returns true.
        /// </summary>
        public override void GL_DoActionOnSelectedRecord(LibCyretra.Navigator.LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition) {
            clsEsquemaDeBalanceNav insEsquemaDeBalance = new clsEsquemaDeBalanceNav();

            if (insEsquemaDeBalance.SearchBetweenRecordsForListEdit(valSqlSearchForInput, valCurrentRowPosition)) {
                insEsquemaDeBalance.SearchAndSetDetailValuesWithDataSet();
                clsWrpBalance WrpBalance = new clsWrpBalance();
                eAccionSR actionModifyOrShow = (eAccionSR)valAction;
                if (WrpBalance.EditarEsquema(insEsquemaDeBalance.ConsecutivoMultiArchivo, insEsquemaDeBalance.Consecutivo, 0, MessageName(), actionModifyOrShow, refForm.ExtendedParameters)) {
                    refForm.RefreshCurrentPage();
                }
            }
        }

        /// <summary>
        /// Selects the two key columns along with the visible ones; GL_GridFieldsFormat formats
        /// only Descripcion and TipoEsquema.
        /// </summary>
        public override string GL_FieldsForList() {
            return GetTableName() + ".Descripcion, " + GetTableName() + ".TipoEsquema, " + GetTableName() + ".ConsecutivoMultiArchivo, " + GetTableName() + ".Consecutivo";
        }

        /// <summary>
        /// Descripcion is shown at width 40, the same length the setter keeps, and TipoEsquema is
        /// shown through the enum item list.
        /// </summary>
        public override void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat) {
            refFieldFormat.Add("Descripcion", "Descripción", 40);
            refFieldFormat.AddEnum("TipoEsquema", "Tipo de Esquema", 10, new clsETipoEsquemaDeBalance().EnumItemsArray(false));
        }

        public override string PrimaryKeyFields() {
            return "ConsecutivoMultiArchivo,Consecutivo";
        }

        /// <summary>
        /// Compares the fields against the stored row in order and stops at the first difference;
        /// NombreOperador and FechaUltimaModificacion are not compared, and TipoEsquema is compared
        /// in its database form so a matching code counts as unchanged.
        /// </summary>
        public override bool RecordWasModifiedByCurrentUser() {
            // true=No tocar el campo NombreOperador
            // false=Tocar el campo NombreOperador
            bool result = false;

            if (FieldIsNullOrDifferentTo("ConsecutivoMultiArchivo", this.ConsecutivoMultiArchivo)) {
                result = true;
            } else if (FieldIsNullOrDifferentTo("Consecutivo", this.Consecutivo)) {
                result = true;
            } else if (FieldIsNullOrDifferentTo("Descripcion", this.Descripcion)) {
                result = true;
            } else if (FieldIsNullOrDifferentTo("TipoEsquema", this.TipoEsquemaAsDB)) {
                result = true;
            } else if (FieldIsNullOrDifferentTo("TituloInforme", this.TituloInforme)) {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Key columns are written only on Insert, so an update never changes
        /// ConsecutivoMultiArchivo or Consecutivo in the row; every other column is written
        /// whenever it exists in the table.
        /// </summary>
        public override void SetDataSetWithValues(eAccionSR valAction) {
            if (valAction == eAccionSR.Insert && ColumnInTable("ConsecutivoMultiArchivo")) {
                mDataRow["ConsecutivoMultiArchivo"] = this.ConsecutivoMultiArchivo;
            }
            if (valAction == eAccionSR.Insert && ColumnInTable("Consecutivo")) {
                mDataRow["Consecutivo"] = this.Consecutivo;
            }
            if (ColumnInTable("Descripcion")) {
                mDataRow["Descripcion"] = this.Descripcion;
            }
            if (ColumnInTable("TipoEsquema")) {
                mDataRow["TipoEsquema"] = this.TipoEsquemaAsDB;
            }
            if (ColumnInTable("TituloInforme")) {
                mDataRow["TituloInforme"] = this.TituloInforme;
            }
            if (ColumnInTable("NombreOperador")) {
                mDataRow["NombreOperador"] = this.NombreOperador;
            }
            if (ColumnInTable("FechaUltimaModificacion")) {
                mDataRow["FechaUltimaModificacion"] = this.FechaUltimaModificacion;
            }
        }

        /// <summary>
        /// Copies row values back into the properties, skipping absent columns and database nulls
        /// so those properties keep their current values. Values pass through the setters, so
        /// Descripcion and TituloInforme are truncated again on load.
        /// </summary>
        public override void SetValuesWithDataSet() {
            if (mDataRow == null) {
                return;
            }

            if (ColumnInTable("ConsecutivoMultiArchivo") && !LibConvert.IsNull(mDataRow["ConsecutivoMultiArchivo"])) {
                this.ConsecutivoMultiArchivo = LibConvert.ToInt(mDataRow["ConsecutivoMultiArchivo"].ToString());
            }
            if (ColumnInTable("Consecutivo") && !LibConvert.IsNull(mDataRow["Consecutivo"])) {
                this.Consecutivo = LibConvert.ToInt(mDataRow["Consecutivo"].ToString());
            }
            if (ColumnInTable("Descripcion") && !LibConvert.IsNull(mDataRow["Descripcion"])) {
                this.Descripcion = mDataRow["Descripcion"].ToString();
            }
            if (ColumnInTable("TipoEsquema") && !LibConvert.IsNull(mDataRow["TipoEsquema"])) {
                // The stored one-character code is turned back into the enum through the
                // scheme-type helper rather than a direct cast.
                this.TipoEsquema = (eTipoEsquemaDeBalance)new clsETipoEsquemaDeBalance().ToInt(mDataRow["TipoEsquema"].ToString(), true);
            }
            if (ColumnInTable("TituloInforme") && !LibConvert.IsNull(mDataRow["TituloInforme"])) {
                this.TituloInforme = mDataRow["TituloInforme"].ToString();
            }
            if (ColumnInTable("NombreOperador") && !LibConvert.IsNull(mDataRow["NombreOperador"])) {
                this.NombreOperador = mDataRow["NombreOperador"].ToString();
            }
            if (ColumnInTable("FechaUltimaModificacion") && !LibConvert.IsNull(mDataRow["FechaUltimaModificacion"])) {
                // The date goes through its string form and Convert.ToDateTime, which parses with
                // the current culture.
                this.FechaUltimaModificacion = Convert.ToDateTime(mDataRow["FechaUltimaModificacion"].ToString());
            }
        }

        /// <summary>
        /// Both key parts are 10-digit integers, Descripcion holds 40 characters and TituloInforme
        /// 60, matching the setter truncations; TituloInforme, NombreOperador and the date accept
        /// nulls, and the last column is the base class's timestamp field.
        /// </summary>
        public override string SQLCreateTable() {
            StringBuilder insSql = new StringBuilder();
            insSql.Append(LibDb.Sql.CreateTable(GetTableName()) + " ( ");
            insSql.Append("ConsecutivoMultiArchivo" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Consecutiv NOT NULL, ");
            insSql.Append("Consecutivo" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Consecutiv NOT NULL, ");
            insSql.Append("Descripcion" + LibDb.Sql.VarCharTypeForDb(40) + " CONSTRAINT nn" + GetTableName() + "Descripcio NOT NULL, ");
            insSql.Append("TipoEsquema" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "TipoEsquem NOT NULL, ");
            insSql.Append("TituloInforme" + LibDb.Sql.VarCharTypeForDb(60) + ", ");  
            insSql.Append("NombreOperador" + LibDb.Sql.VarCharTypeForDb(10) + ", ");
            insSql.Append("FechaUltimaModificacion" + LibDb.Sql.DateTypeForDb() + ", ");
			insSql.Append(base.GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")");
            return insSql.ToString();
        }

        /// <summary>
        /// The movement table is created only after the header table was created successfully, and
        /// the returned value reflects whichever step ran last.
        /// </summary>
        public override bool CreateTable(bool valShowMessage) {
            bool Result = base.CreateTable(valShowMessage);
            if (Result) {
                Result = insEsquemaDeBalanceMov.CreateTable(valShowMessage);
            }
            return Result;
        }

        /// <summary>
        /// Drops the movement table before the header table, the reverse of the order used in
        /// CreateTable.
        /// </summary>
        public override void DropTable() {
            if(insEsquemaDeBalanceMov != null) {
				insEsquemaDeBalanceMov.DropTable();
			}
			base.DropTable();
        }

        /// <summary>
        /// Reads the movements of the current key into the detail navigator, so
        /// ConsecutivoMultiArchivo and Consecutivo must already hold the header's values.
        /// </summary>
        public override void SearchAndSetDetailValuesWithDataSet() {
            insEsquemaDeBalanceMov.SearchDetail(eAccionSR.ReadingDetail, ConsecutivoMultiArchivo, Consecutivo, true);
        }

        /// <summary>
        /// The search is scoped to the current ConsecutivoMultiArchivo, so the same Consecutivo may
        /// exist under another multi-file number. The validators and the pre-insert step call it
        /// with false for valSetValues.
        /// </summary>
        public bool SearchByConsecutivo(int valConsecutivo, bool valSetValues) {
            string vSql = LibDb.Sql.SqlIntValueWithAnd("", "Consecutivo", valConsecutivo);
            vSql = LibDb.Sql.SqlIntValueWithAnd(vSql, "ConsecutivoMultiArchivo", this.ConsecutivoMultiArchivo);
            return SearchBySqlWhereClause(vSql, valSetValues);
        }

        /// <summary>
        /// Description uniqueness is likewise scoped to the current ConsecutivoMultiArchivo, so two
        /// companies may use the same description.
        /// </summary>
        public bool SearchByDescripcion(string valDescripcion, bool valSetValues) {
            string vSql = LibDb.Sql.SqlValueWithAnd("", "Descripcion", valDescripcion);
            vSql = LibDb.Sql.SqlIntValueWithAnd(vSql, "ConsecutivoMultiArchivo", this.ConsecutivoMultiArchivo);
            return SearchBySqlWhereClause(vSql, valSetValues);
        }

        /// <summary>
        /// Clears the header first, so the detail navigator is prepared for insert with the cleared
        /// key of zero and zero.
        /// </summary>
        public void ClrRecordAndInitDetailsForInput() {
            ClrRecord();
            InitEsquemaDeBalanceMovDataSetForInsert();
        }

        public void EsquemaDeBalanceMov_SetGridDataTableWithNavigator(ref DataTable refGridDataTable) {
            insEsquemaDeBalanceMov.SetGridDataTableWithNavigator(ref refGridDataTable);
        }

        /// <summary>
        /// Passes the current header key with the grid table, so the key must be final before this
        /// call.
        /// </summary>
        public void EsquemaDeBalanceMov_SetNavigatorWithGridDataTable(DataTable refGridDataTable) {
            insEsquemaDeBalanceMov.SetNavigatorWithGridDataTable(refGridDataTable, ConsecutivoMultiArchivo, Consecutivo);
        }

        /// <summary>
        /// The detail update is delegated entirely to the movement navigator and its result is
        /// returned unchanged.
        /// </summary>
        public override bool UpdateDetail() {
            bool vResultEsquemaDeBalanceMov = true;

            if (vResultEsquemaDeBalanceMov) {
                vResultEsquemaDeBalanceMov = insEsquemaDeBalanceMov.UpdateDetail();
            }
            return vResultEsquemaDeBalanceMov;
        }

        private void InitEsquemaDeBalanceMovDataSetForInsert() {
            insEsquemaDeBalanceMov.SearchDetail(eAccionSR.Insert, ConsecutivoMultiArchivo, Consecutivo, false);
        }

        /// <summary>
        /// Assigns a free Consecutivo before insert: while it is zero or already used within this
        /// ConsecutivoMultiArchivo, the next number is generated from the table filtered by that
        /// multi-file number. Example: with Consecutivo 0 the loop generates a value, searches for
        /// it, and stops once no stored header has it; a nonzero unused value is kept as is.
        /// </summary>
        public override bool ExecuteProcessBeforeInsert() {
            while (Consecutivo == 0 || SearchByConsecutivo(this.mConsecutivo, false)) {
                string vSql = LibDb.Sql.SqlIntValueWithAnd("", "ConsecutivoMultiArchivo", this.ConsecutivoMultiArchivo);
                vSql = LibDb.Sql.WhereSql(vSql);
                Consecutivo = GenerateNextIntConsecutive("Consecutivo", GetTableName(), vSql);
            }
            return true;
        }

        /// <summary>
        /// Validates the detail data table against the current header key, so a header key change
        /// must be made before validation.
        /// </summary>
        public override bool ValidateDetail(eAccionSR valAction) {
            bool result = true;

            if (result) {
                result = this.insEsquemaDeBalanceMov.ValidateDataTableDetail(this.ConsecutivoMultiArchivo, this.Consecutivo);
            }
            return result;
        }

        public void RealizaLosCalculos(){
            LibMsg.CodeMissingFor("RealizaLosCalculos");
        }

        /// <summary>
        /// Runs every field check and joins them with a non-short-circuit &amp;, so all error texts
        /// are gathered into one message even after the first failure. The date check
        /// IsValidFechaUltimaModificacion is not part of this set.
        /// </summary>
        public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
            string result = "";
            bool valResult = true;

            valResult = IsValidConsecutivoMultiArchivo(valAction, this.ConsecutivoMultiArchivo, ref result);
            valResult = IsValidConsecutivo(valAction, this.Consecutivo, ref result) & valResult;
            valResult = IsValidDescripcion(valAction, this.Descripcion, ref result) & valResult;
            valResult = IsValidTituloInforme(valAction, this.TituloInforme, ref result) & valResult;

            outErrorMessage = result;
            return valResult;
        }

        /// <summary>
        /// Zero counts as missing; Delete and Print pass without any check.
        /// </summary>
        public bool IsValidConsecutivoMultiArchivo(eAccionSR valAction, int valConsecutivoMultiArchivo, ref string refErrorMessage) {
            //a la clase que envuelve al nav les incluyen el consecutivoCompania
            //a los items de menu modificar y ver no se les incluye el valor de la compania
            //la clase nav actual incluye la validacion
            bool result = true;
            if (valAction == eAccionSR.Delete || valAction == eAccionSR.Print) {
                return true;
            }
            if (valConsecutivoMultiArchivo == 0 ) {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("ConsecutivoMultiArchivo"));
                result = false;
            }
           
            return result;
        }

        /// <summary>
        /// Delete, Print, ClearTableTest and restoring data skip all checks. Otherwise zero is
        /// rejected, and the uniqueness search runs only on Insert or when the value differs from
        /// the stored one, so an unchanged record is not reported as a duplicate of itself.
        /// </summary>
        public bool IsValidConsecutivo(eAccionSR valAction, int valConsecutivo, ref string refErrorMessage) {
            bool result = true;

            if (valAction == eAccionSR.Delete || valAction == eAccionSR.Print) {
                return true;
            }
            if ((valAction != eAccionSR.ClearTableTest) && !RestoringData) {
                if (valConsecutivo == 0) {
                    refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Consecutivo"));
                    result = false;
                } else if ((valAction == eAccionSR.Insert || !OriginalValueIsEqualTo("Consecutivo", valConsecutivo))) {
                    if (SearchByConsecutivo(valConsecutivo, false)) {
                        refErrorMessage = BuildValidationMessage(refErrorMessage, MsgFieldValueAlreadyExist("Consecutivo"));
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Trims before checking, so a description made only of spaces counts as empty. Uniqueness
        /// within the multi-file number is checked on Insert or when the trimmed value differs from
        /// the stored one, and the duplicate message names the trimmed value.
        /// </summary>
        public bool IsValidDescripcion(eAccionSR valAction, string valDescripcion, ref string refErrorMessage) {
            bool result = true;

            if (valAction == eAccionSR.Delete || valAction == eAccionSR.Print) {
                return true;
            }

            valDescripcion = LibString.Trim(valDescripcion);
            if (valDescripcion == "") {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Descripcion"));
                result = false;
            } else if ((valAction == eAccionSR.Insert || !OriginalValueIsEqualTo("Descripcion", valDescripcion))) {
                if (SearchByDescripcion(valDescripcion, false)) {
                    refErrorMessage = BuildValidationMessage(refErrorMessage, "El esquema de balance "+ valDescripcion +" ya existe para la compañia actual!" );
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Only a non-blank title is required here; its length is already capped at 60 by the
        /// property setter.
        /// </summary>
        public bool IsValidTituloInforme(eAccionSR valAction, string valTituloInforme, ref string refErrorMessage) {
            bool result = true;

            if (valAction == eAccionSR.Delete || valAction == eAccionSR.Print) {
                return true;
            }

            valTituloInforme = LibString.Trim(valTituloInforme);
            if (valTituloInforme == "") {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("TituloInforme"));
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Rejects a date beyond the program's data-entry limit and uses the program's
        /// date-restriction message; Delete and Print pass.
        /// </summary>
        public bool IsValidFechaUltimaModificacion(eAccionSR valAction, DateTime valFechaUltimaModificacion, ref string refErrorMessage) {
            bool result = true;

            if (valAction == eAccionSR.Delete || valAction == eAccionSR.Print) {
                return true;
            }

            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFechaUltimaModificacion, false, valAction)) {
                refErrorMessage = BuildValidationMessage(refErrorMessage, LibDefGen.MessageDateRestrictionDemoProgram());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Imports an external row: clears, loads the row, then replaces ConsecutivoMultiArchivo
        /// with the library's current value when a configuration with a current company is set, and
        /// fills a blank title from the scheme type before inserting. Without that configuration
        /// the multi-file number from the row is kept.
        /// </summary>
        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg) {
            ClrRecord();
            SetValuesWithDataRow(valRow);
            if (Configuracion != null && Configuracion.CompaniaActual != null) {
                this.ConsecutivoMultiArchivo = clsLibBalances.ConsecutivoMultiArchivo;
            }
            AsignaTituloInformeAlEsquemaSiAplica();

            return InsertRecord(out outErrorMsg);
        }

        /// <summary>
        /// Only a null or empty title is replaced; a title already in the row is kept, and the
        /// replacement is the standard text for the record's scheme type.
        /// </summary>
        private void AsignaTituloInformeAlEsquemaSiAplica() {
            if (LibString.IsNullOrEmpty(this.TituloInforme)) {
                this.TituloInforme = TituloInformeEstandarSegunTipoEsquema(this.TipoEsquema);
            }
        }

        /// <summary>
        /// Rebuilds mMovimientosDeEsquema from the detail data set, reading it first when it has
        /// not been loaded. Each row becomes a new movement, and afterwards each movement that is
        /// not a total or subtotal is linked through Owner, in both directions, with a total or
        /// subtotal line of the same CodigoCuenta. Cancellation stops reading but keeps the
        /// movements already added, and the linking still runs over them.
        /// </summary>
        public void ObtenerMovimientosDeBalance(LibProgressManager valBgWorker) {
            mMovimientosDeEsquema = new List<clsEsquemaDeBalanceMovNav>();
            if (insEsquemaDeBalanceMov.mDataSet == null) {
                this.SearchAndSetDetailValuesWithDataSet();
            }

            if (insEsquemaDeBalanceMov.mDataSet != null && LibDataTable.DataTableHasRows(insEsquemaDeBalanceMov.mDataSet.Tables[0])) {
                // Progress share per row, added to a start of 1 before each report; with 4 rows
                // each step adds 25, so the first report reads 26.
                decimal porcentajeItem = 100m / insEsquemaDeBalanceMov.mDataSet.Tables[0].Rows.Count;
                decimal Progreso = 1;
                foreach (DataRow vRow in insEsquemaDeBalanceMov.mDataSet.Tables[0].Rows) {
                   if(valBgWorker != null){
                        if(valBgWorker.CancellationPending)
                            break;
                        Progreso += porcentajeItem;
                        valBgWorker.ReportProgress((int)Progreso, "Leyendo Cuenta " + vRow["CodigoCuenta"].ToString() + "....",true);            
                    }

                    clsEsquemaDeBalanceMovNav vItem = new clsEsquemaDeBalanceMovNav(ClassName());
                    vItem.SetValuesWithDataRow(vRow);
                    mMovimientosDeEsquema.Add(vItem);
                }
                if(valBgWorker!=null){
                    valBgWorker.ReportProgress((int)porcentajeItem, "Ordenando lista de cuentas...",true);
                }
                mMovimientosDeEsquema.ForEach(valItem => {
                    if (!clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(valItem)) {
                        // Find returns the first match, so when several total lines share one code
                        // only the first is linked to the movement.
                        clsEsquemaDeBalanceMovNav vTotalPertenece = mMovimientosDeEsquema.Find(vItem => valItem.CodigoCuenta == vItem.CodigoCuenta
                                                                                               && clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(vItem.TipoMovimiento));
                        if (vTotalPertenece != null) {
                            valItem.Owner = vTotalPertenece;
                            vTotalPertenece.Owner = valItem;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Inserts each in-memory movement under this header's key, overwriting each movement's
        /// ConsecutivoMultiArchivo and ConsecutivoEsquema first. A failed insert does not stop the
        /// loop; its message is appended to the output with the column separator and the result
        /// becomes false. Cancellation stops further inserts, and a null or empty list returns true
        /// with an empty message.
        /// </summary>
        public bool InsertarMovimientos(LibProgressManager valBgWorker,out string outErrMessage){
            bool vResult = true;
            outErrMessage = string.Empty;
            if (mMovimientosDeEsquema != null && mMovimientosDeEsquema.Count > 0) {
                string vErrorMessage = string.Empty;
                decimal porcentajeItem = 100m / mMovimientosDeEsquema.Count;
                decimal Progreso = 0;
                foreach (clsEsquemaDeBalanceMovNav vMovimiento in mMovimientosDeEsquema) {
                    if (valBgWorker != null) {
                        if (valBgWorker.CancellationPending)
                            break;
                        Progreso += porcentajeItem;
                        valBgWorker.ReportProgress((int)Progreso, "Grabando Movimientos....", true);
                    }
                    vMovimiento.ConsecutivoMultiArchivo = this.ConsecutivoMultiArchivo;
                    vMovimiento.ConsecutivoEsquema = this.Consecutivo;
                    if (!vMovimiento.InsertRecord(out vErrorMessage)) {
                        vResult = false;
                        outErrMessage = LibText.AddElementToList(outErrMessage,vErrorMessage,LibText.ColumnSeparator(), false);
                    }
                }
            }

            return vResult;
        }

        /// <summary>
        /// Replaces the stored movements by deleting every row of this scheme and inserting the
        /// list again. With a null or empty list nothing is deleted and the result is true, so the
        /// movements already stored are kept.
        /// </summary>
        public bool ActualizarMovimientos(LibProgressManager valBgWorker, out string outErrMessage) {
            bool vResult = true;
            outErrMessage = string.Empty;

            if (mMovimientosDeEsquema != null && mMovimientosDeEsquema.Count > 0
                && EliminarMovimientos()) {
                vResult = InsertarMovimientos(valBgWorker, out outErrMessage);                
            }
            return vResult;
        }

        /// <summary>
        /// Deletes by ConsecutivoMultiArchivo and ConsecutivoEsquema in the movement table, whose
        /// name is taken from a new movement navigator, and returns true once the statement has
        /// run.
        /// </summary>
        private bool EliminarMovimientos() {
            string sqlWhere = LibDb.Sql.SqlIntValueWithAnd(string.Empty, "ConsecutivoMultiArchivo", this.ConsecutivoMultiArchivo);
            sqlWhere = LibDb.Sql.SqlIntValueWithAnd(sqlWhere, "ConsecutivoEsquema", this.Consecutivo);
            sqlWhere = LibDb.Sql.WhereSql(sqlWhere);
            StringBuilder insSql = new StringBuilder();
            insSql.AppendLine("DELETE FROM " + new clsEsquemaDeBalanceMovNav().GetTableName());
            insSql.AppendLine(sqlWhere);
            LibDb.Db.Execute(insSql.ToString());
            return true;
        }
        /// <summary>
        /// Makes sure the scheme tables exist, inserts the header and, only if that succeeds,
        /// inserts the movements, which take the header's Consecutivo at insert time. A failed
        /// header insert leaves refMsgErr with the header error; on success it is replaced by the
        /// movement output.
        /// </summary>
        public static bool InsertarEsquemaDeBalance(clsEsquemaDeBalanceNav valEsquema, LibCyretra.Aos.Base.LibProgressManager valBgWorker, ref string refMsgErr) {
            clsLibBalances.VerificaExistenTablasDeEsquemaDeBalance();
            bool vResult = false;
            if (valEsquema != null && valEsquema.InsertRecord(out refMsgErr)) {
                vResult = valEsquema.InsertarMovimientos(valBgWorker, out refMsgErr);
            }
            return vResult;
        }

        /// <summary>
        /// Updates the header with ReplaceUniqueKey and then deletes and reinserts its movements
        /// through ActualizarMovimientos; a failed header update leaves the stored movements
        /// untouched and returns false.
        /// </summary>
        public static bool ActualizarEsquemaDeBalance(clsEsquemaDeBalanceNav valEsquema, LibCyretra.Aos.Base.LibProgressManager valBgWorker, ref string refMsgErr) {
            clsLibBalances.VerificaExistenTablasDeEsquemaDeBalance();
            bool vResult = false;
            if (valEsquema != null && valEsquema.UpdateRecord(eAccionSR.ReplaceUniqueKey, ref refMsgErr))
            {
                vResult = valEsquema.ActualizarMovimientos(valBgWorker, out refMsgErr);
            }
            return vResult;
        }
        #endregion//Metodos Generados

        #region Leer
        /// <summary>
        /// Looks up one scheme by both key parts and, when found, loads its movements. When no row
        /// matches, the caller still gets a new navigator instead of null, so found and not found
        /// must be told apart by its field values.
        /// </summary>
        internal static clsEsquemaDeBalanceNav LeerEsquemaDeBalance(int valConsecutivoMultiArchivo, int valConsecutivoEsquema, clsInformeConfiguracion valConfiguracion,LibProgressManager valBgWorker) {
            clsEsquemaDeBalanceNav vResult = new clsEsquemaDeBalanceNav();
            string vSql = Sql.SqlIntValueWithOperators(string.Empty, "ConsecutivoMultiArchivo", valConsecutivoMultiArchivo, "AND", "=");
            vSql = Sql.SqlIntValueWithOperators(vSql, "Consecutivo", valConsecutivoEsquema, "AND", "=");
            if (vResult.SearchBySqlWhereClause(vSql, true)) {
                vResult.ObtenerMovimientosDeBalance(valBgWorker);
            }
            return vResult;
        }

        /// <summary>
        /// Builds an unsaved default scheme for a period: it sets the shared Configuracion, leaves
        /// Descripcion empty, does not assign Consecutivo, takes the title from the scheme type and
        /// builds the movements from the account catalogue. The list goes through the property
        /// setter, which raises PropertyChanged.
        /// </summary>
        internal static clsEsquemaDeBalanceNav ObtenerEsquemaEstandar(int valConsecutivoMultiArchivo, int valConsecutivoPeriodo, eTipoEsquemaDeBalance valTipoEsquema, clsInformeConfiguracion valConfiguracion,LibProgressManager valBgWorker) {
            Configuracion = valConfiguracion;
            clsEsquemaDeBalanceNav vEsquemaEstandar = new clsEsquemaDeBalanceNav();

            vEsquemaEstandar.Descripcion = string.Empty;
            vEsquemaEstandar.ConsecutivoMultiArchivo = valConsecutivoMultiArchivo;
            vEsquemaEstandar.TipoEsquema = valTipoEsquema;
            vEsquemaEstandar.TituloInforme = TituloInformeEstandarSegunTipoEsquema(valTipoEsquema);
            vEsquemaEstandar.MovimientosDeEsquema = ObtenerMovimientosEsquemaPorDefecto(valTipoEsquema, valConsecutivoPeriodo, valConsecutivoMultiArchivo, valConfiguracion,valBgWorker);
            return vEsquemaEstandar;
        }
        /// <summary>
        /// Starts from the BalanceGeneral text; only EstadoDeResultado gets its own title, so any
        /// other type also receives the BalanceGeneral text.
        /// </summary>
        private static string TituloInformeEstandarSegunTipoEsquema(eTipoEsquemaDeBalance valTipoEsquema) {
            string vResult = clsETipoEsquemaDeBalance.ToString(eTipoEsquemaDeBalance.BalanceGeneral);
            if (valTipoEsquema == eTipoEsquemaDeBalance.EstadoDeResultado) {
                vResult = clsETipoEsquemaDeBalance.ToString(eTipoEsquemaDeBalance.EstadoDeResultado);
            }
            return vResult;
        }
        /// <summary>
        /// Lists every scheme of the multi-file number without movements; ConsInvalido tells the
        /// general overload to add no type filter.
        /// </summary>
        public static List<clsEsquemaDeBalanceNav> ObtenerEsquemasDeBalanceDeCompania(int valConsecutivoMultiArchivo, LibProgressManager valBgWorker) {
            return ObtenerEsquemasDeBalanceDeCompania(valConsecutivoMultiArchivo, false, eTipoEsquemaDeBalance.ConsInvalido, valBgWorker);
        }
        /// <summary>
        /// Lists schemes of one type with each one's movements loaded; passing ConsInvalido still
        /// disables the type filter.
        /// </summary>
        public static List<clsEsquemaDeBalanceNav> ObtenerEsquemasDeBalanceDeCompania(int valConsecutivoMultiArchivo, eTipoEsquemaDeBalance valTipoEsquema, LibProgressManager valBgWorker) {
            return ObtenerEsquemasDeBalanceDeCompania(valConsecutivoMultiArchivo, true, valTipoEsquema, valBgWorker);
        }
        /// <summary>
        /// Builds the WHERE clause on the multi-file number and, unless the type is ConsInvalido,
        /// on the type. One search loads all matching rows, and each row is copied into its own new
        /// navigator, so the searching instance is not returned. Movements are read per scheme only
        /// when requested, each with its own detail search.
        /// </summary>
        public static List<clsEsquemaDeBalanceNav> ObtenerEsquemasDeBalanceDeCompania(int valConsecutivoMultiArchivo, bool valObtenerMovimientos, eTipoEsquemaDeBalance valTipoEsquema, LibProgressManager valBgWorker) {
            clsLibBalances.VerificaExistenTablasDeEsquemaDeBalance();
            string vSql = Sql.SqlIntValueWithOperators(string.Empty, "ConsecutivoMultiArchivo", valConsecutivoMultiArchivo, true,"AND", "=");
            if (valTipoEsquema != eTipoEsquemaDeBalance.ConsInvalido) {
                vSql = Sql.SqlEnumValueWithAnd(vSql, "TipoEsquema", (int)valTipoEsquema);
            }
            List<clsEsquemaDeBalanceNav> vResult = new List<clsEsquemaDeBalanceNav>();
            clsEsquemaDeBalanceNav vEsquma = new clsEsquemaDeBalanceNav();
            if (vEsquma.SearchBySqlWhereClause(vSql,true) && vEsquma.mDataSet != null && LibDataTable.DataTableHasRows(vEsquma.mDataSet.Tables[0])) {
                foreach (DataRow vRow in vEsquma.mDataSet.Tables[0].Rows) {
                    clsEsquemaDeBalanceNav vItemResult = new clsEsquemaDeBalanceNav();
                    vItemResult.SetValuesWithDataRow(vRow);
                    if (valObtenerMovimientos) {
                        vItemResult.ObtenerMovimientosDeBalance(valBgWorker);
                    }
                    vResult.Add(vItemResult);
                }
            }
            return vResult;
        }
        #endregion //Leer

        #region Crear EsquemaEstandar

        /// <summary>
        /// Builds the default movement list: fetches the catalogue accounts, adds a level column,
        /// adds the section lines of the scheme type, then adds one CuentaContable line per account
        /// in catalogue order, with a subtotal right after any account that has details. The list
        /// is finally renumbered and sorted by tree position. An empty catalogue returns an empty
        /// list without section lines, and valConfiguracion with its current company must be set
        /// whenever the catalogue has rows.
        /// </summary>
        private static List<clsEsquemaDeBalanceMovNav> ObtenerMovimientosEsquemaPorDefecto(eTipoEsquemaDeBalance valTipoEsquema, int valConsecutivoPeriodo, int valConsecutivoMultiArchivo, clsInformeConfiguracion valConfiguracion, LibProgressManager valBgWorker) {
            List<clsEsquemaDeBalanceMovNav> valResult = new List<clsEsquemaDeBalanceMovNav>();
            DataTable vDtEsquemaDeCuentas = clsBalancesDbAccess.DtEsquemaBalanceCuentas(valTipoEsquema, valConsecutivoPeriodo, valConsecutivoMultiArchivo);
         
            if (LibDataTable.DataTableHasRows(vDtEsquemaDeCuentas)) {    
                if (valBgWorker != null) {
                    valBgWorker.ReportProgress(1, "Creando Secciones....", true);
                }
                AgregarCamposAdicionales(ref vDtEsquemaDeCuentas, valConfiguracion.CompaniaActual);
                AgregarLineasDeSecciones(valResult, valTipoEsquema);
                // Progress is shared evenly over the catalogue rows and reported before each
                // account, starting from 1 after the section step.
                decimal porcentajeItem = 100m / vDtEsquemaDeCuentas.Rows.Count;
                decimal Progreso = 1;
                // orden counts every line added after the sections, so an account with details
                // takes two numbers: accounts A with details and B give A 1, its subtotal 2 and B
                // 3.
                int orden = 1;
                foreach (DataRow vCuenta in vDtEsquemaDeCuentas.Rows) {
                    if (valBgWorker != null) {
                        if (valBgWorker.CancellationPending)
                            break;
                        Progreso +=porcentajeItem;
                        valBgWorker.ReportProgress((int)Progreso, "Leyendo Cuenta " + vCuenta["CodigoCuenta"].ToString()+"....",true);
                    }
                    clsEsquemaDeBalanceMovNav vItem = new clsEsquemaDeBalanceMovNav();
                    vItem.CodigoCuenta = vCuenta["CodigoCuenta"].ToString();
                    vItem.CodigoCuentaPadre = clsEsquemaDeBalanceMovNav.ObtenerCodigoNivelAnterior(vItem.CodigoCuenta, valConfiguracion.CompaniaActual);
                    vItem.DescripcionDefCuenta = (eDescripcionDefCuenta)new clsEDescripcionDefCuenta().ToInt(vCuenta["DescripcionDefCuenta"].ToString());
                    // An account without a previous-level code gets the name returned for its
                    // definition as parent; that name must equal a section line's CodigoCuenta for
                    // the account to be reached by the tree walk.
                    if (LibString.IsNullOrEmpty(vItem.CodigoCuentaPadre, true)) {
                        vItem.CodigoCuentaPadre = clsEsquemaDeBalanceMovNav.ObtenerNombreSeccionSegunDefinicion(vItem.DescripcionDefCuenta);
                    }
                    // Order accounts get their parent from the order-account rule whatever the
                    // previous steps chose, with the parent computed so far passed in.
                    if (vItem.DescripcionDefCuenta == eDescripcionDefCuenta.CtasOrdenativaDeudorasDelDeudor || vItem.DescripcionDefCuenta == eDescripcionDefCuenta.CtasOrdenativasAcreedorasDelAcreedor) {
                        vItem.CodigoCuentaPadre = clsEsquemaDeBalanceMovNav.ObtenerNombreSeccionSegunDefinicionCtasDeOrden(vItem.DescripcionDefCuenta, vItem.CodigoCuenta, valConfiguracion.CompaniaActual,vItem.CodigoCuentaPadre);
                    }

                    vItem.DescripcionCuenta = vCuenta["DescripcionCuenta"].ToString();
                    vItem.Orden = orden++;
                    vItem.NivelCuenta = LibConvert.ToInt(vCuenta["NivelCuenta"].ToString());
                    vItem.NivelDetalle = (eNivelDeDetalle)LibConvert.DbValueToEnum(vCuenta["NivelDetalle"].ToString());
                    vItem.Naturaleza = (eNaturaleza)LibConvert.DbValueToEnum(vCuenta["Naturaleza"].ToString());
                    vItem.TipoMovimiento = eTipoEsquemaDeBalanceMov.CuentaContable;
                    vItem.MostrarLineaDeTotal = true;
                    vItem.Visible = true;
                    valResult.Add(vItem);
                    // The subtotal copies the account's code and parent, so in the tree it is a
                    // sibling of the account and follows it in list order.
                    if (vItem.NivelDetalle == eNivelDeDetalle.HayDetalles) {
                        clsEsquemaDeBalanceMovNav vItemSubTotal = CreaLineadeSubTotal(vItem);
                        vItemSubTotal.Orden = orden++;
                        valResult.Add(vItemSubTotal);
                    }
                }
                valResult = ObtenerListaOrdenada(valResult);
            }
            return valResult;
        }

        /// <summary>
        /// Adds an integer NivelCuenta column holding each account code's level; the default level
        /// settings are replaced by the company's level array when the company has an account
        /// definition.
        /// </summary>
        private static void AgregarCamposAdicionales(ref DataTable refDtEsquema, clsCompania valCompaniaActual) {
            LibLevel vLevel = new LibLevel(10, 2, 3, 20, valCompaniaActual.UsaCeroALaDerecha);
            if (valCompaniaActual.DefinicionCuentas != null) {
                int[] arrayOfLevels = clsEsquemaDeBalanceMovNav.GetArrayOfLevels(valCompaniaActual);
				vLevel.ArrayOfLevels = arrayOfLevels;
            }

            refDtEsquema.Columns.Add("NivelCuenta", typeof(int));
            for (int i = 0; i < refDtEsquema.Rows.Count; i++) {
                refDtEsquema.Rows[i]["NivelCuenta"] = vLevel.CodeLevel(refDtEsquema.Rows[i]["CodigoCuenta"].ToString());
            }

        }

        /// <summary>
        /// Numbers every item by a depth-first walk from the section lines, renumbers Orden within
        /// each sibling group, then sorts by that walk number so each section is followed by its
        /// descendants. The sort changes and returns the same list; items not reached by the walk
        /// keep whatever Consecutivo they already had, and List.Sort does not keep the order of
        /// equal keys.
        /// </summary>
        public static List<clsEsquemaDeBalanceMovNav> ObtenerListaOrdenada(List<clsEsquemaDeBalanceMovNav> valItems) {
            ActualizarConsecutivo(valItems);
            ActualizarOrden(ObtenerItemsSecciones(valItems), valItems);
            valItems.Sort(new Comparison<clsEsquemaDeBalanceMovNav>(
                delegate(clsEsquemaDeBalanceMovNav valItem, clsEsquemaDeBalanceMovNav valOtherItem) { 
                    if (valItem != null && valOtherItem != null) {
             		    return valItem.Consecutivo.CompareTo(valOtherItem.Consecutivo); 
                    }
                    return 0;
                }
                ));
            return valItems;
        }
 
        /// <summary>
        /// Example: section S with children A and B in list order, where A has child A1, gives S 1,
        /// A 2, A1 3 and B 4.
        /// </summary>
        private static void ActualizarConsecutivo(List<clsEsquemaDeBalanceMovNav> valItems) {
            int consecutivo = 1;
            foreach (clsEsquemaDeBalanceMovNav vItem in RecorrerItemsEnArbol(ObtenerItemsSecciones(valItems),valItems)) {
                vItem.Consecutivo = consecutivo++;
            }
        }

        /// <summary>
        /// Each sibling group is renumbered 1, 2, 3 in list order, and the children of a node are
        /// renumbered before the node itself, replacing the Orden values set when the lines were
        /// created.
        /// </summary>
        private static void ActualizarOrden(List<clsEsquemaDeBalanceMovNav> valFirstLevelItems, List<clsEsquemaDeBalanceMovNav> valItems) {
            int Orden = 1;
            foreach (clsEsquemaDeBalanceMovNav vSeccion in valFirstLevelItems) {
                List<clsEsquemaDeBalanceMovNav> vSons = ObtenerItemsDescendientes(valItems, vSeccion);
                if (vSons != null && vSons.Count > 0) {
                    ActualizarOrden(vSons, valItems);
                }
                vSeccion.Orden = Orden++;

            }
        }
        /// <summary>
        /// Only BalanceGeneral and EstadoDeResultado add section lines; any other type leaves the
        /// list without them.
        /// </summary>
        private static void AgregarLineasDeSecciones(List<clsEsquemaDeBalanceMovNav> valList, eTipoEsquemaDeBalance valTipoEsquema) {

            switch (valTipoEsquema) {
                case eTipoEsquemaDeBalance.BalanceGeneral:
                    AgregarLineasDeSeccionesBalanceGeneral(valList);
                    break;
                case eTipoEsquemaDeBalance.EstadoDeResultado:
                    AgregarLineasDeSeccionesEstadoDeResultado(valList);
                    break;
            }
        }

        /// <summary>
        /// Adds each section title followed by its total line, passing orders 1, 3, 5 and so on so
        /// the total takes the even number after its title. Order-account sections appear only when
        /// the shared configuration's company uses order accounts, and the
        /// TituloUtilidadDocenteDeHaber line has no total line.
        /// </summary>
        private static void AgregarLineasDeSeccionesBalanceGeneral(List<clsEsquemaDeBalanceMovNav> valList) {
            clsEsquemaDeBalanceMovNav vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloActivos, 1);
            valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            if (Configuracion != null && Configuracion.CompaniaActual != null && Configuracion.CompaniaActual.UsaCuentasDeOrden) {
                vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloCuentasDeOrdenDeudoras, 3);
                valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            }
            vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloPasivos, 5);
            valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloPatrimonio, 7);
            valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            valList.Add(CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloUtilidadDocenteDeHaber, 9));
			if (Configuracion != null && Configuracion.CompaniaActual != null && Configuracion.CompaniaActual.UsaCuentasDeOrden) {
                vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloCuentasDeOrdenAcreedoras, 11);
                valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            }
        }

        /// <summary>
        /// Cost of sales and gross profit lines appear only when the company uses cost of sales,
        /// and gross profit takes the cost section's account definition; the last three summary
        /// lines have no total line.
        /// </summary>
        private static void AgregarLineasDeSeccionesEstadoDeResultado(List<clsEsquemaDeBalanceMovNav> valList) {
            clsEsquemaDeBalanceMovNav vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloIngresos, 1);
            valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            if (Configuracion != null && Configuracion.CompaniaActual != null && Configuracion.CompaniaActual.UsaCostoDeVentas) {
                vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloCostoventas, 3);
                valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
                clsEsquemaDeBalanceMovNav vUtilidadBruta = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloUtilidadBruta, 5);
                vUtilidadBruta.DescripcionDefCuenta = vItemSeccion.DescripcionDefCuenta;
                valList.Add(vUtilidadBruta);
            }
            vItemSeccion = CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloGastosDeAdministracion, 7);
            valList.AddRange(new clsEsquemaDeBalanceMovNav[] { vItemSeccion, CreaLineadeTotal(vItemSeccion) });
            valList.Add(CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloEfectoContable, 9));
            valList.Add(CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloImpuesto, 11));
            valList.Add(CreaLineaSeccion(eTipoEsquemaDeBalanceMov.TituloResultadoNeto, 13));
        }

        /// <summary>
        /// Section lines use the enum name as CodigoCuenta, the value child accounts must carry as
        /// CodigoCuentaPadre to fall under them. The debtor order-account section is placed under
        /// TituloActivos; every other section is top level with an empty parent.
        /// </summary>
        private static clsEsquemaDeBalanceMovNav CreaLineaSeccion(eTipoEsquemaDeBalanceMov valTipoMovimiento, int valOrden) {
            clsEsquemaDeBalanceMovNav vSeccion = null;
            vSeccion = new clsEsquemaDeBalanceMovNav();
            vSeccion.CodigoCuenta = valTipoMovimiento.ToString();
            vSeccion.DescripcionCuenta = LibString.UCase(clsETipoEsquemaDeBalanceMov.ToString(valTipoMovimiento));
            vSeccion.DescripcionDefCuenta = ParseTipoEsquemaDeBalanceMovToDescripcionDefCuenta(valTipoMovimiento);
            vSeccion.Naturaleza = GetNaturalezaFromTipoSeccion(valTipoMovimiento);
            if (vSeccion.DescripcionDefCuenta == eDescripcionDefCuenta.CtasOrdenativaDeudorasDelDeudor) {
                vSeccion.CodigoCuentaPadre = eTipoEsquemaDeBalanceMov.TituloActivos.ToString();
            } else {
                vSeccion.CodigoCuentaPadre =string.Empty;
            }
            vSeccion.Orden = valOrden;
            vSeccion.TipoMovimiento = valTipoMovimiento;
            vSeccion.Visible = true;
            vSeccion.MostrarLineaDeTotal = true;
            vSeccion.TotalUsaDobleRaya = true;
            return vSeccion;
        }
        /// <summary>
        /// Builds a SubTotal line that shares the account's code, parent, nature and level, and
        /// links both lines to each other through Owner. It is visible only when the account can
        /// have children and shows a total line; a null argument returns null and links nothing.
        /// </summary>
        public static clsEsquemaDeBalanceMovNav CreaLineadeSubTotal(clsEsquemaDeBalanceMovNav valTitulo) {
            clsEsquemaDeBalanceMovNav vItem = null;
            if (valTitulo != null) {
                vItem = new clsEsquemaDeBalanceMovNav();
                vItem.CodigoCuenta = valTitulo.CodigoCuenta;
                vItem.DescripcionCuenta = "TOTAL " + valTitulo.DescripcionCuenta.ToUpperInvariant();
                vItem.DescripcionDefCuenta = valTitulo.DescripcionDefCuenta;
                vItem.CodigoCuentaPadre = valTitulo.CodigoCuentaPadre;
                vItem.Naturaleza = valTitulo.Naturaleza;
                vItem.NivelCuenta = valTitulo.NivelCuenta;
                vItem.TipoMovimiento = eTipoEsquemaDeBalanceMov.SubTotal;
                vItem.MostrarLineaDeTotal = valTitulo.MostrarLineaDeTotal;
                vItem.TotalUsaDobleRaya = valTitulo.TotalUsaDobleRaya;
                vItem.Owner = valTitulo;
                valTitulo.Owner = vItem;
                vItem.Visible = clsEsquemaDeBalanceMovNav.ItemCanHasChilds(valTitulo) && valTitulo.MostrarLineaDeTotal;
            }
            return vItem;
        }

        /// <summary>
        /// Builds a SeccionTotal line from a section title, copying its code, parent, definition,
        /// level and nature and linking both through Owner; unlike a subtotal it is always visible
        /// and takes the title's Orden plus one.
        /// </summary>
        private static clsEsquemaDeBalanceMovNav CreaLineadeTotal(clsEsquemaDeBalanceMovNav valTitulo) {
            clsEsquemaDeBalanceMovNav vItem = null;
            if (valTitulo != null) {
                vItem = new clsEsquemaDeBalanceMovNav();
                vItem.CodigoCuenta = valTitulo.CodigoCuenta;
                vItem.DescripcionCuenta = "TOTAL " + valTitulo.DescripcionCuenta.ToUpperInvariant();
                vItem.CodigoCuentaPadre = valTitulo.CodigoCuentaPadre;
                vItem.DescripcionDefCuenta = valTitulo.DescripcionDefCuenta;
                vItem.TipoMovimiento = eTipoEsquemaDeBalanceMov.SeccionTotal;
                vItem.NivelCuenta = valTitulo.NivelCuenta;
                vItem.Naturaleza = valTitulo.Naturaleza;
                vItem.MostrarLineaDeTotal = valTitulo.MostrarLineaDeTotal;
                vItem.TotalUsaDobleRaya = valTitulo.TotalUsaDobleRaya;
                vItem.Orden = valTitulo.Orden + 1;
                vItem.Owner = valTitulo;
                valTitulo.Owner = vItem;
                vItem.Visible = true;
            }
            return vItem;
        }


        /// <summary>
        /// Section lines are selected by movement type; they are the roots for numbering and
        /// ordering.
        /// </summary>
        private static List<clsEsquemaDeBalanceMovNav> ObtenerItemsSecciones(List<clsEsquemaDeBalanceMovNav> valItems) {
            return valItems.FindAll(valMov => clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(valMov));
        }

        /// <summary>
        /// Lazy depth-first walk that yields a node and then the items whose parent code equals its
        /// code, recursively. A null entry ends the sequence at that level, so later siblings in
        /// that group are not yielded.
        /// </summary>
        private static IEnumerable<clsEsquemaDeBalanceMovNav> RecorrerItemsEnArbol(List<clsEsquemaDeBalanceMovNav> valFirstLevelItems, List<clsEsquemaDeBalanceMovNav> valItems) {
            foreach (clsEsquemaDeBalanceMovNav vHead in valFirstLevelItems) {
                if (vHead == null) {
                    yield break;
                }
                yield return vHead;
                var vSons = ObtenerItemsDescendientes(valItems, vHead);
                if (vSons != null && vSons.Count > 0) {
                    foreach (clsEsquemaDeBalanceMovNav vSon in RecorrerItemsEnArbol(vSons, valItems))
                        yield return vSon;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the item cannot have children; otherwise every item whose
        /// CodigoCuentaPadre equals the item's code, in list order.
        /// </summary>
        private static List<clsEsquemaDeBalanceMovNav> ObtenerItemsDescendientes(List<clsEsquemaDeBalanceMovNav> valItems, clsEsquemaDeBalanceMovNav valItem) {
            return valItems.FindAll(valMov=> clsEsquemaDeBalanceMovNav.ItemCanHasChilds(valItem) && valMov.CodigoCuentaPadre == valItem.CodigoCuenta);
        }

        /// <summary>
        /// Summary titles map onto existing definitions: TituloUtilidadDocenteDeHaber to
        /// Patrimonio, the three closing lines to GastosDeAdministracion and gross profit to
        /// CostoDeVentas; any other value falls back to Activo.
        /// </summary>
        private static eDescripcionDefCuenta ParseTipoEsquemaDeBalanceMovToDescripcionDefCuenta(eTipoEsquemaDeBalanceMov valTipoMovimiento) {
            switch (valTipoMovimiento) {
                case eTipoEsquemaDeBalanceMov.TituloActivos:
                    return eDescripcionDefCuenta.Activo;
                case eTipoEsquemaDeBalanceMov.TituloPasivos:
                    return eDescripcionDefCuenta.Pasivo;
                case eTipoEsquemaDeBalanceMov.TituloPatrimonio:
                    return eDescripcionDefCuenta.Patrimonio;
                case eTipoEsquemaDeBalanceMov.TituloIngresos:
                    return eDescripcionDefCuenta.Ingreso;
                case eTipoEsquemaDeBalanceMov.TituloGastosDeAdministracion:
                    return eDescripcionDefCuenta.GastosDeAdministracion;
                case eTipoEsquemaDeBalanceMov.TituloCostoventas:
                    return eDescripcionDefCuenta.CostoDeVentas;
                case eTipoEsquemaDeBalanceMov.TituloCuentasDeOrdenDeudoras:
                    return eDescripcionDefCuenta.CtasOrdenativaDeudorasDelDeudor;
                case eTipoEsquemaDeBalanceMov.TituloCuentasDeOrdenAcreedoras:
                    return eDescripcionDefCuenta.CtasOrdenativasAcreedorasDelAcreedor;
                case eTipoEsquemaDeBalanceMov.TituloUtilidadDocenteDeHaber:
                    return eDescripcionDefCuenta.Patrimonio;
                case eTipoEsquemaDeBalanceMov.TituloEfectoContable:
                    return eDescripcionDefCuenta.GastosDeAdministracion;
                case eTipoEsquemaDeBalanceMov.TituloImpuesto:
                    return eDescripcionDefCuenta.GastosDeAdministracion;
                case eTipoEsquemaDeBalanceMov.TituloResultadoNeto:
                    return eDescripcionDefCuenta.GastosDeAdministracion;
                case eTipoEsquemaDeBalanceMov.TituloUtilidadBruta:
                    return eDescripcionDefCuenta.CostoDeVentas;
            }
            return eDescripcionDefCuenta.Activo;
        }

        /// <summary>
        /// Debit-side titles give Deudora, credit-side and summary titles give Acreedora, and any
        /// other value gives Todas.
        /// </summary>
        private static eNaturaleza GetNaturalezaFromTipoSeccion(eTipoEsquemaDeBalanceMov valTipoMovimiento) {
            switch (valTipoMovimiento) {
                case eTipoEsquemaDeBalanceMov.TituloActivos:
                case eTipoEsquemaDeBalanceMov.TituloGastosDeAdministracion:
                case eTipoEsquemaDeBalanceMov.TituloCostoventas:
                case eTipoEsquemaDeBalanceMov.TituloCuentasDeOrdenDeudoras:
                    return eNaturaleza.Deudora;
                case eTipoEsquemaDeBalanceMov.TituloPasivos:
                case eTipoEsquemaDeBalanceMov.TituloPatrimonio:
                case eTipoEsquemaDeBalanceMov.TituloIngresos:
                case eTipoEsquemaDeBalanceMov.TituloCuentasDeOrdenAcreedoras:
                    return eNaturaleza.Acreedora;
                case eTipoEsquemaDeBalanceMov.TituloUtilidadDocenteDeHaber:
                case eTipoEsquemaDeBalanceMov.TituloEfectoContable:
                case eTipoEsquemaDeBalanceMov.TituloImpuesto:
                case eTipoEsquemaDeBalanceMov.TituloUtilidadBruta:
                case eTipoEsquemaDeBalanceMov.TituloResultadoNeto:
                    return eNaturaleza.Acreedora;
                default:
                    return eNaturaleza.Todas;
            }
        }

        #endregion //Crear EsquemaEstandar

        /// <summary>
        /// Rebuilds the default list from the current catalogue and, for each catalogue line, keeps
        /// the stored movement with the same code and type or takes the catalogue line when none
        /// exists, so catalogue order and membership decide the result. Stored lines absent from
        /// the catalogue are dropped, except that additional accounts and lines owned by one are
        /// appended when the counts differ. The shared Configuracion must be set; a null movement
        /// list leaves everything unchanged, and after cancellation the partial list still replaces
        /// the movements.
        /// </summary>
        public void ActualizarEsquemaDesdeCatalogo(int valConsecutivoPeriodo, LibCyretra.Aos.Base.LibProgressManager valBgWorker) {
            List<clsEsquemaDeBalanceMovNav> vCatalogoActual = ObtenerMovimientosEsquemaPorDefecto(this.TipoEsquema, valConsecutivoPeriodo, mConsecutivoMultiArchivo, Configuracion, valBgWorker);
            List<clsEsquemaDeBalanceMovNav> vEsquemaSinc = new List<clsEsquemaDeBalanceMovNav>();
            if (mMovimientosDeEsquema != null && vCatalogoActual != null) {
                // The share is zero for an empty catalogue, so no division by zero happens.
                decimal porcentajeItem = vCatalogoActual.Count > 0 ? 100m / vCatalogoActual.Count : 0;
                decimal Progreso = 0;
                foreach (clsEsquemaDeBalanceMovNav vMovCatalogo in vCatalogoActual) {
                    if (valBgWorker != null) {
                        if (valBgWorker.CancellationPending)
                            break;
                        Progreso += porcentajeItem;
                        valBgWorker.ReportProgress((int)Progreso, "Sincronizando cuenta " + vMovCatalogo.CodigoCuenta + "....", true);
                    }
                    clsEsquemaDeBalanceMovNav vItemExisteEnCatalogo = mMovimientosDeEsquema.Find(item => vMovCatalogo.CodigoCuenta == item.CodigoCuenta
                                                                                        && vMovCatalogo.TipoMovimiento == item.TipoMovimiento);
                    if (vItemExisteEnCatalogo != null) {
                        vEsquemaSinc.Add(vItemExisteEnCatalogo);
                    } else {
                        vEsquemaSinc.Add(vMovCatalogo);
                    }
                }
                // Example: 10 stored movements, 2 of them additional accounts, against 8 catalogue
                // lines that all match: the counts differ, so the 2 additional accounts are
                // appended, giving 10 lines.
                if (this.MovimientosDeEsquema.Count != vEsquemaSinc.Count) {
                    List<clsEsquemaDeBalanceMovNav> vCuentasDeMasQueNoEstanNormalizadas = mMovimientosDeEsquema.FindAll(item => item.TipoMovimiento == eTipoEsquemaDeBalanceMov.CuentaAdicional
                                                                                                                       || (item.Owner != null && item.Owner.TipoMovimiento == eTipoEsquemaDeBalanceMov.CuentaAdicional));
                    vEsquemaSinc.AddRange(vCuentasDeMasQueNoEstanNormalizadas);
                }
                this.MovimientosDeEsquema = vEsquemaSinc;
            }
        }

        /// <summary>
        /// Returns the description, so list controls bound to the scheme show it.
        /// </summary>
        public override string ToString() {
            return Descripcion;
        }
        #region ImplementaINotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when there are subscribers; the MovimientosDeEsquema setter
        /// is its caller in this class.
        /// </summary>
        protected void OnPropertyChanged(string valPropertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(valPropertyName));
            }
        }
        #endregion //ImplementaINotifyPropertyChanged

    }
}
