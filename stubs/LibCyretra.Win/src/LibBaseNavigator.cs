// Sustituto del marco de trabajo (generación anterior): navegadores de una tabla (LibBaseNavigator) y
// de su detalle (LibBaseDetailNavigator), con la lista de búsqueda (LibFrmSearch). El navegador lleva
// el registro en una fila (mDataRow) de mDataSet; las filas de cada tabla están en una DataTable
// (LibTablas) que CreateTable arma con las columnas de SQLCreateTable (el largo de VARCHAR(n) y CHAR(n)
// como MaxLength) y que se filtra con el texto de LibDb.Sql (DataTable.Select). La tabla se crea
// también en la base de datos en memoria (LibDbo), la misma de las otras partes: allí se ve que
// existe, y al reiniciarla o borrarla allí desaparecen sus filas.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Base;

namespace LibCyretra.Navigator {
    /// <summary>Las tablas de los navegadores, por nombre.</summary>
    public static class LibTablas {
        public static readonly DataSet Tablas = new DataSet("LibTablas");

        /// <summary>La tabla, o null si no existe en la base de datos.</summary>
        public static DataTable Tabla(string valNombre) {
            if (!new LibDbo().Exists(valNombre, eDboType.Table)) {
                Quitar(valNombre);
            }
            return Tablas.Tables.Contains(valNombre) ? Tablas.Tables[valNombre] : null;
        }

        /// <summary>Crea la tabla con las columnas de un CREATE TABLE ("Nombre TIPO ..., ").</summary>
        public static bool Crear(string valNombre, string valSqlCreate) {
            if (Tabla(valNombre) != null) {
                return false;
            }
            Quitar(valNombre);
            DataTable vTabla = new DataTable(valNombre);
            int vInicio = valSqlCreate.IndexOf('(');
            foreach (string vColumna in Regex.Split(valSqlCreate.Substring(vInicio + 1), @",\s+(?=\w+\s*[A-Za-z])")) {
                Match vM = Regex.Match(vColumna, @"^\s*(\w+)\s*(\w+)(?:\((\d+)\))?");
                if (vM.Success) {
                    string vTipo = vM.Groups[2].Value.ToUpperInvariant();
                    DataColumn vNueva = vTabla.Columns.Add(vM.Groups[1].Value, vTipo.StartsWith("NUMERIC") || vTipo.StartsWith("INT") || vTipo.StartsWith("DECIMAL") ? typeof(decimal)
                        : vTipo.StartsWith("DATE") || vTipo.StartsWith("SMALLDATE") ? typeof(DateTime) : typeof(string));
                    if (vTipo.EndsWith("CHAR") && vM.Groups[3].Success) {
                        vNueva.MaxLength = int.Parse(vM.Groups[3].Value);
                    }
                }
            }
            Tablas.Tables.Add(vTabla);
            new LibDbo().Create(valNombre, valSqlCreate, true);
            return true;
        }

        public static void Borrar(string valNombre) {
            LibDb.Db.Execute("DROP TABLE " + valNombre);
            Quitar(valNombre);
        }

        private static void Quitar(string valNombre) {
            if (Tablas.Tables.Contains(valNombre)) {
                Tablas.Tables.Remove(valNombre);
            }
        }
    }

    public abstract class LibBaseNavigator {
        #region Variables
        /// <summary>Las filas leídas; la primera tabla tiene las columnas de la tabla del navegador.</summary>
        public DataSet mDataSet;
        /// <summary>La fila del registro actual.</summary>
        protected DataRow mDataRow;
        private DataRow _FilaOriginal;
        /// <summary>El filtro con que se llenó mDataSet.</summary>
        protected string mFiltroLeido;
        #endregion Variables

        #region Propiedades
        public string NombreOperador { get; set; }
        public DateTime FechaUltimaModificacion { get; set; }
        /// <summary>Verdadero mientras se restauran datos (no se valida lo que ya se validó al grabarlos).</summary>
        public bool RestoringData { get; set; }
        #endregion Propiedades

        #region Metodos que describen la tabla
        public abstract string MessageName();

        public abstract string ClassName();

        public abstract string GetTableName();

        public virtual string PrimaryKeyFields() {
            return string.Empty;
        }

        public virtual string SQLCreateTable() {
            return string.Empty;
        }

        public virtual void AddForeignKeys() {
        }

        protected string GetTablePrefix() {
            return string.Empty;
        }

        protected string GetFN_TimeStamp() {
            return "fldTimeStamp";
        }

        protected bool ColumnInTable(string valColumn) {
            return mDataRow != null && mDataRow.Table.Columns.Contains(valColumn);
        }

        protected bool ColumnInTable(DataTable valTable, string valColumn) {
            return valTable != null && valTable.Columns.Contains(valColumn);
        }
        #endregion Metodos que describen la tabla

        #region Registro
        public virtual void ClrRecord() {
        }

        public virtual void SetDataSetWithValues(eAccionSR valAction) {
        }

        public virtual void SetValuesWithDataSet() {
        }

        /// <summary>Escribe los valores del registro en valRow.</summary>
        public void SetDataRowWithValues(eAccionSR valAction, DataRow valRow) {
            DataRow vFila = mDataRow;
            mDataRow = valRow;
            SetDataSetWithValues(valAction);
            mDataRow = vFila;
        }

        /// <summary>Lee el registro de valRow.</summary>
        public void SetValuesWithDataRow(DataRow valRow) {
            mDataRow = valRow;
            SetValuesWithDataSet();
        }

        public virtual bool RecordWasModifiedByCurrentUser() {
            return false;
        }

        public virtual bool CanBeChoosen(eAccionSR valAction, bool valShowMessage) {
            return true;
        }

        public virtual bool CanBeInserted() {
            return true;
        }

        public virtual bool ExecuteProcessBeforeInsert() {
            return true;
        }

        public virtual bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
            outErrorMessage = string.Empty;
            return true;
        }

        public virtual bool ValidateDetail(eAccionSR valAction) {
            return true;
        }

        public virtual bool UpdateDetail() {
            return true;
        }

        public virtual void SearchAndSetDetailValuesWithDataSet() {
        }

        public virtual bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg) {
            outErrorMsg = string.Empty;
            return false;
        }

        /// <summary>Verdadero si la columna de la fila leída está vacía o tiene otro valor.</summary>
        protected bool FieldIsNullOrDifferentTo(string valColumn, object valValue) {
            return _FilaOriginal == null || !_FilaOriginal.Table.Columns.Contains(valColumn) || _FilaOriginal[valColumn] == DBNull.Value
                || !string.Equals(Convert.ToString(_FilaOriginal[valColumn]), Convert.ToString(valValue));
        }

        protected bool OriginalValueIsEqualTo(string valColumn, object valValue) {
            return !FieldIsNullOrDifferentTo(valColumn, valValue);
        }
        #endregion Registro

        #region Mensajes
        protected string BuildValidationMessage(string valMessage, string valNewMessage) {
            return string.IsNullOrEmpty(valMessage) ? valNewMessage : valMessage + Environment.NewLine + valNewMessage;
        }

        protected string MsgRequiredField(string valField) {
            return "El campo " + valField + " es requerido.";
        }

        protected string MsgFieldValueAlreadyExist(string valField) {
            return "El valor del campo " + valField + " ya existe.";
        }

        protected string MsgCantStoreMasterWithoutDetail() {
            return "No se puede grabar " + MessageName() + " sin detalle.";
        }
        #endregion Mensajes

        #region Tabla
        public virtual bool CreateTable(bool valShowMessage) {
            bool vResult = LibTablas.Crear(GetTableName(), SQLCreateTable());
            if (vResult) {
                AddForeignKeys();
            }
            return vResult;
        }

        public bool CreateTableIfNotExist(bool valShowMessage) {
            return LibTablas.Tabla(GetTableName()) != null || CreateTable(valShowMessage);
        }

        public virtual void DropTable() {
            LibTablas.Borrar(GetTableName());
        }

        protected DataTable Tabla() {
            DataTable vTabla = LibTablas.Tabla(GetTableName());
            if (vTabla == null) {
                throw new InvalidOperationException("No existe la tabla " + GetTableName() + ".");
            }
            return vTabla;
        }

        private static string SinWhere(string valSqlWhere) {
            return Regex.Replace(valSqlWhere ?? string.Empty, @"^\s*WHERE\s+", string.Empty, RegexOptions.IgnoreCase);
        }

        /// <summary>El próximo valor de valColumn entre las filas de valTable que cumplen valSqlWhere.</summary>
        public static int GenerateNextIntConsecutive(string valColumn, string valTable, string valSqlWhere) {
            DataTable vTabla = LibTablas.Tabla(valTable);
            DataRow[] vFilas = vTabla == null ? new DataRow[0] : vTabla.Select(SinWhere(valSqlWhere));
            return vFilas.Select(vF => vF[valColumn] == DBNull.Value ? 0 : Convert.ToInt32(vF[valColumn])).DefaultIfEmpty(0).Max() + 1;
        }
        #endregion Tabla

        #region Lectura y grabacion
        /// <summary>Llena mDataSet con las filas que cumplen valSqlWhere; para insertar, con una fila nueva.</summary>
        protected void InitAndFillDataSet(eAccionSR valAction, string valSqlWhere, string valFields) {
            DataTable vTabla = Tabla();
            DataTable vCopia = vTabla.Clone();
            mFiltroLeido = SinWhere(valSqlWhere);
            if (valAction != eAccionSR.Insertar) {
                foreach (DataRow vFila in vTabla.Select(SinWhere(valSqlWhere))) {
                    vCopia.ImportRow(vFila);
                }
            }
            mDataSet = new DataSet();
            mDataSet.Tables.Add(vCopia);
            mDataRow = vCopia.Rows.Count > 0 ? vCopia.Rows[0] : null;
            _FilaOriginal = mDataRow;
        }

        /// <summary>Lee el primer registro que cumple valSqlWhere; sin valSetValues sólo dice si hay uno, y el registro leído sigue siendo el que era.</summary>
        public bool SearchBySqlWhereClause(string valSqlWhere, bool valSetValues) {
            if (!valSetValues) {
                return Tabla().Select(SinWhere(valSqlWhere)).Length > 0;
            }
            InitAndFillDataSet(eAccionSR.Consultar, valSqlWhere, "*");
            bool vResult = mDataRow != null;
            if (vResult) {
                SetValuesWithDataSet();
                SearchAndSetDetailValuesWithDataSet();
            }
            return vResult;
        }

        /// <summary>Lee el registro valPosition (desde 0) de los que cumplen valSqlWhere.</summary>
        public bool SearchBetweenRecordsForListEdit(string valSqlWhere, int valPosition) {
            InitAndFillDataSet(eAccionSR.Consultar, valSqlWhere, "*");
            DataTable vFilas = mDataSet.Tables[0];
            bool vResult = valPosition >= 0 && valPosition < vFilas.Rows.Count;
            if (vResult) {
                SetValuesWithDataRow(vFilas.Rows[valPosition]);
                _FilaOriginal = mDataRow;
                SearchAndSetDetailValuesWithDataSet();
            }
            return vResult;
        }

        private string FiltroDeLaClave(DataRow valFila) {
            string vFiltro = string.Empty;
            foreach (string vCampo in PrimaryKeyFields().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(vC => vC.Trim().Split('.').Last())) {
                vFiltro = LibDb.Sql.SqlValueWithOperators(vFiltro, vCampo, Convert.ToString(valFila[vCampo]), !(valFila.Table.Columns[vCampo].DataType == typeof(decimal)), "AND", "=");
            }
            return vFiltro;
        }

        /// <summary>
        /// Valida e inserta el registro; su detalle lo graba quien lo llama (ValidateDetail y UpdateDetail
        /// son de la forma de entrada maestro-detalle, que los balances no usan). Lo que la base de datos
        /// rechaza (un valor más largo que su columna) queda en outErrorMsg.
        /// </summary>
        public bool InsertRecord(out string outErrorMsg) {
            outErrorMsg = string.Empty;
            bool vResult = ExecuteProcessBeforeInsert() && ValidateAll(eAccionSR.Insertar, out outErrorMsg);
            if (vResult) {
                DataTable vTabla = Tabla();
                DataRow vFila = vTabla.NewRow();
                SetDataRowWithValues(eAccionSR.Insertar, vFila);
                try {
                    vTabla.Rows.Add(vFila);
                } catch (ArgumentException vEx) {
                    outErrorMsg = vEx.Message;
                    return false;
                }
                _FilaOriginal = vFila;
            }
            return vResult;
        }

        /// <summary>Valida y graba el registro leído (su detalle, como al insertar, lo graba quien lo llama).</summary>
        public bool UpdateRecord(eAccionSR valAction, ref string refErrorMsg) {
            string vError;
            if (!ValidateAll(valAction, out vError)) {
                refErrorMsg = vError;
                return false;
            }
            DataRow[] vFilas = _FilaOriginal == null ? new DataRow[0] : Tabla().Select(FiltroDeLaClave(_FilaOriginal));
            bool vResult = vFilas.Length > 0;
            if (vResult) {
                vFilas[0].BeginEdit();
                SetDataRowWithValues(valAction, vFilas[0]);
                try {
                    vFilas[0].EndEdit();
                } catch (ArgumentException vEx) {
                    vFilas[0].CancelEdit();
                    refErrorMsg = vEx.Message;
                    return false;
                }
            }
            return vResult;
        }

        /// <summary>Borra el registro leído, y las filas que lo tienen por clave foránea con borrado en cascada.</summary>
        public bool DeleteRecord() {
            DataRow[] vFilas = _FilaOriginal == null ? new DataRow[0] : Tabla().Select(FiltroDeLaClave(_FilaOriginal));
            foreach (DataRow vFila in vFilas) {
                foreach (LibDb.LibForeignKey vFk in LibDb.Db.ForeignKeys.Where(vF => vF.Cascade && vF.ParentTable == GetTableName() && LibTablas.Tabla(vF.ChildTable) != null)) {
                    DataTable vHija = LibTablas.Tabla(vFk.ChildTable);
                    foreach (DataRow vHijo in vHija.Rows.Cast<DataRow>().Where(vH => vFk.ChildColumns.Select((vC, vI) => Equals(vH[vC], vFila[vFk.ParentColumns[vI]])).All(vIgual => vIgual)).ToList()) {
                        vHija.Rows.Remove(vHijo);
                    }
                }
                vFila.Table.Rows.Remove(vFila);
            }
            return vFilas.Length > 0;
        }
        #endregion Lectura y grabacion

        #region Lista de busqueda
        public virtual void GL_CreateControls(LibFrmSearch refForm) {
        }

        public virtual void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition) {
        }

        public virtual string GL_FieldsForList() {
            return string.Empty;
        }

        public virtual void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat) {
        }
        #endregion Lista de busqueda
    }

    /// <summary>Navegador de las filas de detalle de un maestro: graba todas las filas de mDataSet.</summary>
    public abstract class LibBaseDetailNavigator : LibBaseNavigator {
        protected LibBaseDetailNavigator(string initMasterMessageName) {
            MasterMessageName = initMasterMessageName;
        }

        public string MasterMessageName { get; private set; }

        /// <summary>Copia las filas de mDataSet en refGridDataTable.</summary>
        public void SetGridDataTableWithNavigator(ref DataTable refGridDataTable) {
            refGridDataTable = mDataSet == null ? null : mDataSet.Tables[0].Copy();
        }

        /// <summary>Las filas leídas del maestro en la tabla pasan a ser las de mDataSet.</summary>
        public override bool UpdateDetail() {
            if (mDataSet == null) {
                return true;
            }
            DataTable vTabla = Tabla();
            if (!string.IsNullOrEmpty(mFiltroLeido)) {
                foreach (DataRow vFila in vTabla.Select(mFiltroLeido)) {
                    vTabla.Rows.Remove(vFila);
                }
            }
            foreach (DataRow vFila in mDataSet.Tables[0].Rows) {
                LibCyretra.DbAdo.LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(vTabla, vFila);
            }
            return true;
        }

        /// <summary>Las filas de la cuadrícula pasan a ser las de mDataSet.</summary>
        protected void SetNavigatorWithGridDataTable(DataTable valGridDataTable) {
            mDataSet = new DataSet();
            mDataSet.Tables.Add(valGridDataTable.Copy());
        }
    }

    /// <summary>
    /// La lista de búsqueda de un navegador (un formulario hijo MDI de WinForms): los criterios que pone
    /// el navegador (GL_CreateControls) y las filas de su tabla que cumplen el filtro fijo; escoger una
    /// fila hace la acción sobre ella. WinForms necesita bajo Mono un servidor X, que estas máquinas no
    /// tienen, así que la lista no arma controles: al mostrarse escribe sus filas y escoge una por el
    /// servicio de mensajes (LibMessages.Service.ChooseRecord), como los otros selectores.
    /// </summary>
    public class LibFrmSearch {
        #region Variables
        private LibBaseNavigator _Navigator;
        private string _FixedSqlWhere;
        #endregion Variables

        #region Propiedades
        public System.Windows.Forms.Form MdiParent { get; set; }
        public string Text { get; set; }
        public string ExtendedParameters { get; set; }
        public eAccionSR Action { get; private set; }
        public DataTable Rows { get; private set; }
        public LibCollFieldFormatForGrid FieldFormat { get; private set; }
        /// <summary>Los campos de los criterios de búsqueda, en el orden en que se pusieron.</summary>
        public List<string> Criterios { get; private set; } = new List<string>();
        #endregion Propiedades

        public void InitLookAndFeelForListWithFixedSqlWhereClause(eAccionSR valAction, string valTitle, string valTableName, LibBaseNavigator valNavigator, string valFixedSqlWhere) {
            Action = valAction;
            Text = valTitle;
            _Navigator = valNavigator;
            _FixedSqlWhere = valFixedSqlWhere;
            _Navigator.GL_CreateControls(this);
            LibCollFieldFormatForGrid vFormat = new LibCollFieldFormatForGrid();
            _Navigator.GL_GridFieldsFormat(ref vFormat);
            FieldFormat = vFormat;
            RefreshCurrentPage();
        }

        /// <summary>Vuelve a leer las filas de la tabla que cumplen el filtro fijo.</summary>
        public void RefreshCurrentPage() {
            DataTable vTabla = LibTablas.Tabla(_Navigator.GetTableName());
            Rows = vTabla == null ? new DataTable() : vTabla.Clone();
            if (vTabla != null) {
                foreach (DataRow vFila in vTabla.Select(_FixedSqlWhere ?? string.Empty)) {
                    Rows.ImportRow(vFila);
                }
            }
        }

        /// <summary>Muestra la lista: escribe sus filas con las columnas de la cuadrícula y hace la acción sobre la fila escogida.</summary>
        public void Show() {
            LibCyretra.DefGen.LibDefGen.MostrarMensaje("Lista " + LibEAccionSR.ToString(Action) + ": " + Text);
            LibCyretra.DefGen.LibDefGen.MostrarMensaje(string.Join("\t", FieldFormat.Select(vF => vF.Caption)));
            foreach (DataRow vFila in Rows.Rows) {
                LibCyretra.DefGen.LibDefGen.MostrarMensaje(string.Join("\t", FieldFormat.Select(vF => vF.EnumItems == null ? Convert.ToString(vFila[vF.Field]) : vF.EnumItems[LibConvert.DbValueToEnum(Convert.ToString(vFila[vF.Field]))])));
            }
            LibCyretra.DefGen.LibDefGen.MostrarMensaje(Rows.Rows.Count + " filas");
            DataRow vEscogida = LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.Service.ChooseRecord(Text, Rows.Rows.Cast<DataRow>().ToList()) as DataRow;
            if (vEscogida != null) {
                ChooseRow(Rows.Rows.IndexOf(vEscogida));
            }
        }

        /// <summary>Hace la acción de la lista sobre la fila valRow (desde 0).</summary>
        public void ChooseRow(int valRow) {
            if (valRow >= 0 && Rows != null && valRow < Rows.Rows.Count) {
                _Navigator.GL_DoActionOnSelectedRecord(this, Action, _FixedSqlWhere, valRow);
            }
        }
    }

    /// <summary>Los criterios de una lista de búsqueda: sin controles en este sustituto, la lista guarda sus campos.</summary>
    public static class LibSearch {
        public static void AddControlLabel(LibFrmSearch refForm, string valText, bool valBold, int valLeft, int valTop) {
        }

        public static void AddControlString(LibFrmSearch refForm, string valField, int valMaxLength, int valLeft, int valTop, int valWidth) {
            refForm.Criterios.Add(valField);
        }

        public static void AddControlEnum(LibFrmSearch refForm, string valField, string[] valItems, int valLeft, int valTop, int valWidth, int valHeight) {
            refForm.Criterios.Add(valField);
        }

        public static void AddSortOrderComboBox(LibFrmSearch refForm, LibCollRelatedStrings valSortOrder) {
        }
    }

    /// <summary>Las columnas de la cuadrícula de una lista: campo, título, ancho y, para una enumeración, sus nombres.</summary>
    public class LibCollFieldFormatForGrid : List<LibCollFieldFormatForGrid.LibFieldFormat> {
        public class LibFieldFormat {
            public string Field { get; set; }
            public string Caption { get; set; }
            public int Width { get; set; }
            public string[] EnumItems { get; set; }
        }

        public void Add(string valField, string valCaption, int valWidth) {
            Add(new LibFieldFormat { Field = valField, Caption = valCaption, Width = valWidth });
        }

        public void AddEnum(string valField, string valCaption, int valWidth, string[] valItems) {
            Add(new LibFieldFormat { Field = valField, Caption = valCaption, Width = valWidth, EnumItems = valItems });
        }
    }
}
