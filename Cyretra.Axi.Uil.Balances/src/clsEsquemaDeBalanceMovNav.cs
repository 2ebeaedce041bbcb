/*
 * Maps one line of an account-based report layout (account rows, section headers, totals and
 * formulas) to a database table and back, and offers static helpers that classify lines by
 * movement type. Each instance holds one row: SetDataSetWithValues copies the fields into the base
 * navigator's mDataRow, and SetValuesWithDataSet reads them back. SearchDetail and
 * SearchByConsecutivo load rows scoped by the file and schema keys. Grid edits go through
 * SetNavigatorWithGridDataTable and ValidateDataTableDetail, which stamp the parent keys and
 * renumber Consecutivo by row position. Setters cut strings to their column widths and raise
 * PropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.DefGen;
using LibCyretra.Navigator;
using LibCyretra.CommonModules;
using Cyretra.Axi.Ccl.Balances;

namespace Cyretra.Axi.Uil.Balances
{
    /// <summary>
    /// Detail navigator for one layout line, identified by the three-part key
    /// ConsecutivoMultiArchivo, ConsecutivoEsquema, Consecutivo; the first two point at the parent
    /// schema record.
    /// </summary>
    public class clsEsquemaDeBalanceMovNav : LibBaseDetailNavigator, INotifyPropertyChanged
    {

        /// <summary>
        /// Backing fields; setters change them and raise PropertyChanged, except the lazy fill of
        /// mNivelCuenta in the NivelCuenta getter, which raises nothing.
        /// </summary>
        int mConsecutivoMultiArchivo;
        int mConsecutivoEsquema;
        int mConsecutivo;
        string mCodigoCuenta;
        string mCodigoCuentaPadre;
        eDescripcionDefCuenta mDescripcionDefCuenta;
        string mDescripcionCuenta;
        eTipoEsquemaDeBalanceMov mTipoMovimiento;
        eNivelDeDetalle mNivelDetalle;
        eNaturaleza mNaturaleza;
        int mOrden;
        /// <summary>
        /// Zero means "not yet known"; the NivelCuenta getter then derives it from the account
        /// code.
        /// </summary>
        int mNivelCuenta;
        string mFormula;
        bool mVisible;
        bool mTotalUsaDobleRaya;
        bool mMostrarLineaDeTotal;
        /// <summary>
        /// Another line of the same type, set only through the Owner property and not persisted by
        /// this class.
        /// </summary>
        clsEsquemaDeBalanceMovNav mOwner;

        /// <summary>
        /// Delegates with an empty master message name.
        /// </summary>
        public clsEsquemaDeBalanceMovNav()
            : this(string.Empty)
        {
        }

        public clsEsquemaDeBalanceMovNav(string initMasterMessageName)
             : base(initMasterMessageName)
        {
        }

        public override string MessageName()
        {
            return "Esquema De Balance Mov";
        }

        public override string ClassName()
        {
            return "clsEsquemaDeBalanceMovNav";
        }

        /// <summary>
        /// Prefixes the table name only when the running program's three-letter initials equal
        /// "AXI"; any other program uses the bare name, so the same class can address two different
        /// physical tables.
        /// </summary>
        public override string GetTableName()
        {
            if (LibString.S1IsEqualToS2(LibCyretra.DefGen.LibDefGen.ProgramInfo.ProgramInitialsStr3, "AXI"))
            {
                return GetTablePrefix() + "EsquemaDeBalanceMov";
            }
            else
            {
                return "EsquemaDeBalanceMov";
            }
        }

        /// <summary>
        /// Resets every field to the defaults used for a new line: empty strings, zero keys,
        /// ManejaCodigo type, Encabezado detail, Deudora nature and Visible on. It also stamps the
        /// current user and today's date as last modifier. Visible is set after the total flags, so
        /// the order of those assignments has no side effects between them.
        /// </summary>
        public override void ClrRecord()
        {
            // Clearing keys to zero makes ExecuteProcessBeforeInsert generate a fresh Consecutivo
            // on the next insert.
            ConsecutivoMultiArchivo = 0;
            ConsecutivoEsquema = 0;
            Consecutivo = 0;
            CodigoCuenta = "";
            CodigoCuentaPadre = "";
            DescripcionDefCuenta = eDescripcionDefCuenta.Activo;
            DescripcionCuenta = "";
            TipoMovimiento = eTipoEsquemaDeBalanceMov.ManejaCodigo;
            NivelDetalle = eNivelDeDetalle.Encabezado;
            Naturaleza = eNaturaleza.Deudora;
            Orden = 0;
            NivelCuenta = 0;
            Formula = "";
            TotalUsaDobleRaya = false;
            MostrarLineaDeTotal = false;
            Visible = true;
            NombreOperador = LibCurrentUser.UserName;
            FechaUltimaModificacion = LibDate.Today();
        }

        public int ConsecutivoMultiArchivo
        {
            get { return mConsecutivoMultiArchivo; }
            set
            {
                mConsecutivoMultiArchivo = value;
                OnPropertyChanged("ConsecutivoMultiArchivo");
            }
        }

        public int ConsecutivoEsquema
        {
            get { return mConsecutivoEsquema; }
            set
            {
                mConsecutivoEsquema = value;
                OnPropertyChanged("ConsecutivoEsquema");
            }
        }

        public int Consecutivo
        {
            get { return mConsecutivo; }
            set
            {
                mConsecutivo = value;
                OnPropertyChanged("Consecutivo");
            }
        }

        public string CodigoCuenta
        {
            get { return mCodigoCuenta; }
            set
            {
                // Truncated to 30 characters to match the VarChar(30) column created in
                // SQLCreateTable.
                mCodigoCuenta = LibString.Mid(value, 0, 30);
                OnPropertyChanged("CodigoCuenta");
            }
        }

        /// <summary>
        /// Yields the account code only for ManejaCodigo lines; section, total and header lines
        /// return an empty string even when CodigoCuenta holds text.
        /// </summary>
        public string CodigoCuentaOriginal
        {
            get
            {
                if (TipoMovimiento == eTipoEsquemaDeBalanceMov.ManejaCodigo)
                {
                    return CodigoCuenta;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string CodigoCuentaPadre
        {
            get { return mCodigoCuentaPadre; }
            set
            {
                // Same 30-character limit as CodigoCuenta.
                mCodigoCuentaPadre = LibString.Mid(value, 0, 30);
                OnPropertyChanged("CodigoCuentaPadre");
            }
        }

        public eDescripcionDefCuenta DescripcionDefCuenta
        {
            get { return mDescripcionDefCuenta; }
            set
            {
                mDescripcionDefCuenta = value;
                OnPropertyChanged("DescripcionDefCuenta");
            }
        }

        /// <summary>
        /// Enum value in its single-character database form; this is what is stored and compared,
        /// not the enum name.
        /// </summary>
        public string DescripcionDefCuentaAsDB
        {
            get { return LibConvert.EnumToDbValue((int)mDescripcionDefCuenta); }
        }

        /// <summary>
        /// Display text for the enum, built by a fresh converter instance on each read.
        /// </summary>
        public string DescripcionDefCuentaAsString
        {
            get { return new clsEDescripcionDefCuenta().ToString((int)mDescripcionDefCuenta); }
        }


        public string DescripcionCuenta
        {
            get { return mDescripcionCuenta; }
            set
            {
                // Cut to 50 characters. DescripcionArreglada is also announced because it is
                // computed from this value through ToString.
                mDescripcionCuenta = LibString.Mid(value, 0, 50);
                OnPropertyChanged("DescripcionCuenta");
                OnPropertyChanged("DescripcionArreglada");
            }
        }

        /// <summary>
        /// Read-only label for binding; see ToString for the "code - description" format.
        /// </summary>
        public string DescripcionArreglada
        {
            get { return this.ToString(); }
        }

        public eTipoEsquemaDeBalanceMov TipoMovimiento
        {
            get { return mTipoMovimiento; }
            set
            {
                mTipoMovimiento = value;
                OnPropertyChanged("TipoMovimiento");
            }
        }

        public string TipoMovimientoAsDB
        {
            get { return LibConvert.EnumToDbValue((int)mTipoMovimiento); }
        }

        public string TipoMovimientoAsString
        {
            get { return new clsETipoEsquemaDeBalanceMov().ToString((int)mTipoMovimiento); }
        }

        public eNivelDeDetalle NivelDetalle
        {
            get { return mNivelDetalle; }
            set
            {
                mNivelDetalle = value;
                OnPropertyChanged("NivelDetalle");
            }
        }

        public string NivelDetalleAsDB
        {
            get { return LibConvert.EnumToDbValue((int)mNivelDetalle); }
        }

        public string NivelDetalleAsString
        {
            get { return new clsENivelDeDetalle().ToString((int)mNivelDetalle); }
        }

        public eNaturaleza Naturaleza
        {
            get { return mNaturaleza; }
            set
            {
                mNaturaleza = value;
                OnPropertyChanged("Naturaleza");
            }
        }

        public string NaturalezaAsDB
        {
            get { return LibConvert.EnumToDbValue((int)mNaturaleza); }
        }

        public string NaturalezaAsString
        {
            get { return new clsENaturaleza().ToString((int)mNaturaleza); }
        }

        /// <summary>
        /// Position of the line in the layout; loaded and saved like any field, but nothing here
        /// validates it during ValidateAll.
        /// </summary>
        public int Orden
        {
            get { return mOrden; }
            set
            {
                mOrden = value;
                OnPropertyChanged("Orden");
            }
        }

        /// <summary>
        /// Lazily computed. When the stored value is 0, the getter asks clsLibBalances for the
        /// level implied by CodigoCuenta and caches it. If that call also returns 0, it is repeated
        /// on every read. A value loaded from the row replaces the cache, so a changed CodigoCuenta
        /// does not recompute a nonzero level.
        /// </summary>
        public int NivelCuenta
        {
            get
            {
                if (mNivelCuenta == 0)
                {
                    mNivelCuenta = clsLibBalances.NivelCuentaSegunCodigo(CodigoCuenta);
                }
                return mNivelCuenta;
            }
            set
            {
                mNivelCuenta = value;
                OnPropertyChanged("NivelCuenta");
            }
        }

        public string Formula
        {
            get { return mFormula; }
            set
            {
                // Cut to 400 characters, matching the VarChar(400) column.
                mFormula = LibString.Mid(value, 0, 400);
                OnPropertyChanged("Formula");
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                OnPropertyChanged("Visible");
            }
        }

        public clsEsquemaDeBalanceMovNav Owner
        {
            get { return mOwner; }
            set
            {
                mOwner = value;
                OnPropertyChanged("Owner");
            }
        }

        public bool TotalUsaDobleRaya
        {
            get { return mTotalUsaDobleRaya; }
            set
            {
                mTotalUsaDobleRaya = value;
                OnPropertyChanged("TotalUsaDobleRaya");
            }

        }

        /// <summary>
        /// Turning the total line off forces TotalUsaDobleRaya off too, so a double rule can never
        /// be shown without a total line. Turning it on leaves TotalUsaDobleRaya unchanged.
        /// </summary>
        public bool MostrarLineaDeTotal
        {
            get { return mMostrarLineaDeTotal; }
            set
            {
                mMostrarLineaDeTotal = value;
                OnPropertyChanged("MostrarLineaDeTotal");
                // Example: with TotalUsaDobleRaya true, setting MostrarLineaDeTotal to false
                // raises change events for both properties and leaves both false.
                if (mMostrarLineaDeTotal == false)
                {
                    TotalUsaDobleRaya = false;
                }
            }
        }

        /// <summary>
        /// Static, so every instance shares one report configuration. InsertFromExternalDataRow
        /// consults it to decide whether to override the file key.
        /// </summary>
        public static clsInformeConfiguracion Configuracion { get; set; }


        public override string PrimaryKeyFields()
        {
            return "ConsecutivoMultiArchivo,ConsecutivoEsquema,Consecutivo";
        }

        /// <summary>
        /// Compares each field with the copy held by the base navigator and stops at the first
        /// difference. Enums are compared in their database form so that string and enum
        /// representations match. NombreOperador and FechaUltimaModificacion are not compared, so a
        /// change to only those two reports false.
        /// </summary>
        public override bool RecordWasModifiedByCurrentUser()
        {
            bool result = false;
            if (FieldIsNullOrDifferentTo("ConsecutivoMultiArchivo", ConsecutivoMultiArchivo))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("ConsecutivoEsquema", ConsecutivoEsquema))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("Consecutivo", Consecutivo))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("CodigoCuenta", CodigoCuenta))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("CodigoCuentaPadre", CodigoCuentaPadre))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("DescripcionDefCuenta", DescripcionDefCuentaAsDB))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("DescripcionCuenta", DescripcionCuenta))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("TipoMovimiento", TipoMovimientoAsDB))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("NivelDetalle", NivelDetalleAsDB))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("Naturaleza", NaturalezaAsDB))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("Orden", Orden))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("NivelCuenta", NivelCuenta))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("Formula", Formula))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("TotalUsaDobleRaya", TotalUsaDobleRaya))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("MostrarLineaDeTotal", MostrarLineaDeTotal))
            {
                result = true;
            }
            else if (FieldIsNullOrDifferentTo("Visible", Visible))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Writes the fields into mDataRow. The three key columns are written only on insert, so an
        /// update cannot move a row to another key. Every column is checked with ColumnInTable
        /// first, so a narrower table schema is tolerated. Enums go in their database form and
        /// booleans through BoolToSN.
        /// </summary>
        public override void SetDataSetWithValues(eAccionSR valAction)
        {

            if (valAction == eAccionSR.Insertar && ColumnInTable("ConsecutivoMultiArchivo"))
            {
                mDataRow["ConsecutivoMultiArchivo"] = ConsecutivoMultiArchivo;
            }

            if (valAction == eAccionSR.Insertar && ColumnInTable("ConsecutivoEsquema"))
            {
                mDataRow["ConsecutivoEsquema"] = ConsecutivoEsquema;
            }

            if (valAction == eAccionSR.Insertar && ColumnInTable("Consecutivo"))
            {
                mDataRow["Consecutivo"] = Consecutivo;
            }

            if (ColumnInTable("CodigoCuenta"))
            {
                mDataRow["CodigoCuenta"] = CodigoCuenta;
            }

            if (ColumnInTable("CodigoCuentaPadre"))
            {
                mDataRow["CodigoCuentaPadre"] = CodigoCuentaPadre;
            }

            if (ColumnInTable("DescripcionDefCuenta"))
            {
                mDataRow["DescripcionDefCuenta"] = DescripcionDefCuentaAsDB;
            }

            if (ColumnInTable("DescripcionCuenta"))
            {
                mDataRow["DescripcionCuenta"] = DescripcionCuenta;
            }

            if (ColumnInTable("TipoMovimiento"))
            {
                mDataRow["TipoMovimiento"] = TipoMovimientoAsDB;
            }

            if (ColumnInTable("NivelDetalle"))
            {
                mDataRow["NivelDetalle"] = NivelDetalleAsDB;
            }

            if (ColumnInTable("Naturaleza"))
            {
                mDataRow["Naturaleza"] = NaturalezaAsDB;
            }

            if (ColumnInTable("Orden"))
            {
                mDataRow["Orden"] = Orden;
            }

            if (ColumnInTable("NivelCuenta"))
            {
                mDataRow["NivelCuenta"] = NivelCuenta;
            }

            if (ColumnInTable("Formula"))
            {
                mDataRow["Formula"] = Formula;
            }

            // Booleans are stored as single characters, matching the Char(1) columns in
            // SQLCreateTable.
            if (ColumnInTable("TotalUsaDobleRaya"))
            {
                mDataRow["TotalUsaDobleRaya"] = LibConvert.BoolToSN(TotalUsaDobleRaya);
            }

            if (ColumnInTable("MostrarLineaDeTotal"))
            {
                mDataRow["MostrarLineaDeTotal"] = LibConvert.BoolToSN(MostrarLineaDeTotal);
            }

            if (ColumnInTable("Visible"))
            {
                mDataRow["Visible"] = LibConvert.BoolToSN(Visible);
            }

            if (ColumnInTable("NombreOperador"))
            {
                mDataRow["NombreOperador"] = NombreOperador;
            }

            if (ColumnInTable("FechaUltimaModificacion"))
            {
                mDataRow["FechaUltimaModificacion"] = FechaUltimaModificacion;
            }
        }

        /// <summary>
        /// Reverse of SetDataSetWithValues. It does nothing without a current row, and skips absent
        /// or null columns, leaving those fields at their previous values. Values pass through the
        /// property setters, so strings are truncated and change events fire.
        /// </summary>
        public override void SetValuesWithDataSet()
        {

            if (mDataRow == null)
                return;

            if (ColumnInTable("ConsecutivoMultiArchivo") && !LibConvert.IsNull(mDataRow["ConsecutivoMultiArchivo"]))
            {
                this.ConsecutivoMultiArchivo = LibConvert.ToInt(mDataRow["ConsecutivoMultiArchivo"].ToString());
            }

            if (ColumnInTable("ConsecutivoEsquema") && !LibConvert.IsNull(mDataRow["ConsecutivoEsquema"]))
            {
                this.ConsecutivoEsquema = LibConvert.ToInt(mDataRow["ConsecutivoEsquema"].ToString());
            }

            if (ColumnInTable("Consecutivo") && !LibConvert.IsNull(mDataRow["Consecutivo"]))
            {
                this.Consecutivo = LibConvert.ToInt(mDataRow["Consecutivo"].ToString());
            }

            if (ColumnInTable("CodigoCuenta") && !LibConvert.IsNull(mDataRow["CodigoCuenta"]))
            {
                this.CodigoCuenta = mDataRow["CodigoCuenta"].ToString();
            }

            if (ColumnInTable("CodigoCuentaPadre") && !LibConvert.IsNull(mDataRow["CodigoCuentaPadre"]))
            {
                this.CodigoCuentaPadre = mDataRow["CodigoCuentaPadre"].ToString();
            }

            if (ColumnInTable("DescripcionDefCuenta") && !LibConvert.IsNull(mDataRow["DescripcionDefCuenta"]))
            {
                // Passing true to ToInt lets the converter parse the stored database form back
                // into the enum.
                this.DescripcionDefCuenta = (eDescripcionDefCuenta)new clsEDescripcionDefCuenta().ToInt(mDataRow["DescripcionDefCuenta"].ToString(), true);
            }

            if (ColumnInTable("DescripcionCuenta") && !LibConvert.IsNull(mDataRow["DescripcionCuenta"]))
            {
                this.DescripcionCuenta = mDataRow["DescripcionCuenta"].ToString();
            }

            if (ColumnInTable("TipoMovimiento") && !LibConvert.IsNull(mDataRow["TipoMovimiento"]))
            {
                this.TipoMovimiento = (eTipoEsquemaDeBalanceMov)new clsETipoEsquemaDeBalanceMov().ToInt(mDataRow["TipoMovimiento"].ToString(), true);
            }

            if (ColumnInTable("NivelDetalle") && !LibConvert.IsNull(mDataRow["NivelDetalle"]))
            {
                this.NivelDetalle = (eNivelDeDetalle)new clsENivelDeDetalle().ToInt(mDataRow["NivelDetalle"].ToString(), true);
            }

            if (ColumnInTable("Naturaleza") && !LibConvert.IsNull(mDataRow["Naturaleza"]))
            {
                this.Naturaleza = (eNaturaleza)new clsENaturaleza().ToInt(mDataRow["Naturaleza"].ToString(), true);
            }

            if (ColumnInTable("Orden") && !LibConvert.IsNull(mDataRow["Orden"]))
            {
                this.Orden = LibConvert.ToInt(mDataRow["Orden"].ToString());
            }

            if (ColumnInTable("NivelCuenta") && !LibConvert.IsNull(mDataRow["NivelCuenta"]))
            {
                this.NivelCuenta = LibConvert.ToInt(mDataRow["NivelCuenta"].ToString());
            }

            if (ColumnInTable("Formula") && !LibConvert.IsNull(mDataRow["Formula"]))
            {
                this.Formula = mDataRow["Formula"].ToString();
            }

            // TotalUsaDobleRaya must be read before MostrarLineaDeTotal. A row holding true and
            // false ends with TotalUsaDobleRaya false, because the MostrarLineaDeTotal setter
            // clears it.
            if (ColumnInTable("TotalUsaDobleRaya") && !LibConvert.IsNull(mDataRow["TotalUsaDobleRaya"]))
            {
                this.TotalUsaDobleRaya = LibConvert.SNToBool(mDataRow["TotalUsaDobleRaya"].ToString());
            }

            if (ColumnInTable("MostrarLineaDeTotal") && !LibConvert.IsNull(mDataRow["MostrarLineaDeTotal"]))
            {
                this.MostrarLineaDeTotal = LibConvert.SNToBool(mDataRow["MostrarLineaDeTotal"].ToString());
            }

            if (ColumnInTable("Visible") && !LibConvert.IsNull(mDataRow["Visible"]))
            {
                this.Visible = LibConvert.SNToBool(mDataRow["Visible"].ToString());
            }

            if (ColumnInTable("NombreOperador") && !LibConvert.IsNull(mDataRow["NombreOperador"]))
            {
                this.NombreOperador = mDataRow["NombreOperador"].ToString();
            }

            if (ColumnInTable("FechaUltimaModificacion") && !LibConvert.IsNull(mDataRow["FechaUltimaModificacion"]))
            {
                // Parsed from the row value's text with Convert.ToDateTime, so the conversion
                // follows the current culture's date format.
                this.FechaUltimaModificacion = Convert.ToDateTime(mDataRow["FechaUltimaModificacion"].ToString());
            }
        }

        /// <summary>
        /// Builds the CREATE TABLE statement through the LibDb.Sql type helpers so the column types
        /// fit the active database. Orden, NivelCuenta, Formula, NombreOperador and
        /// FechaUltimaModificacion may be null; every other column is NOT NULL. String widths match
        /// the truncation in the setters, and a timestamp column closes the list.
        /// </summary>
        public override string SQLCreateTable()
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append(LibDb.Sql.CreateTable(GetTableName()) + " ( ");
            strSql.Append("ConsecutivoMultiArchivo" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Consecutiv NOT NULL, ");
            strSql.Append("ConsecutivoEsquema" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Consecutiv NOT NULL, ");
            strSql.Append("Consecutivo" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Consecutiv NOT NULL, ");
            strSql.Append("CodigoCuenta" + LibDb.Sql.VarCharTypeForDb(30) + " CONSTRAINT nn" + GetTableName() + "CodigoCuen NOT NULL, ");
            strSql.Append("CodigoCuentaPadre" + LibDb.Sql.VarCharTypeForDb(30) + " CONSTRAINT nn" + GetTableName() + "CodigoCuen NOT NULL, ");
            // Char(1) holds the single-character enum form produced by the ...AsDB properties.
            strSql.Append("DescripcionDefCuenta" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "Descripcio NOT NULL, ");
            strSql.Append("DescripcionCuenta" + LibDb.Sql.VarCharTypeForDb(50) + " CONSTRAINT nn" + GetTableName() + "Descripcio NOT NULL, ");
            strSql.Append("TipoMovimiento" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "TipoMovimi NOT NULL, ");
            strSql.Append("NivelDetalle" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "NivelDetal NOT NULL, ");
            strSql.Append("Naturaleza" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "Naturaleza NOT NULL, ");
            strSql.Append("Orden" + LibDb.Sql.NumericTypeForDb(10, 0) + ", ");
            strSql.Append("NivelCuenta" + LibDb.Sql.NumericTypeForDb(10, 0) + ", ");
            strSql.Append("Formula" + LibDb.Sql.VarCharTypeForDb(400) + ", ");
            strSql.Append("TotalUsaDobleRaya" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "TotalUsaDo NOT NULL, ");
            strSql.Append("MostrarLineaDeTotal" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "MostrarLin NOT NULL, ");
            strSql.Append("Visible" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "Visible NOT NULL, ");
            strSql.Append("NombreOperador" + LibDb.Sql.VarCharTypeForDb(10) + ", ");
            strSql.Append("FechaUltimaModificacion" + LibDb.Sql.DateTypeForDb() + ", ");
            strSql.Append(GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")");

            return strSql.ToString();
        }

        /// <summary>
        /// Links this table to the schema master table: the master's ConsecutivoMultiArchivo and
        /// Consecutivo pair correspond to this table's ConsecutivoMultiArchivo and
        /// ConsecutivoEsquema.
        /// </summary>
        public override void AddForeignKeys()
        {

            clsEsquemaDeBalanceNav navEsquemaDeBalance = new clsEsquemaDeBalanceNav();
            LibDb.Db.AddForeignKey(navEsquemaDeBalance.GetTableName(), this.GetTableName(), new string[] { "ConsecutivoMultiArchivo", "Consecutivo" }, new string[] { "ConsecutivoMultiArchivo", "ConsecutivoEsquema" }, true);

        }

        /// <summary>
        /// Builds a WHERE fragment matching all lines of one schema within one file, joining both
        /// integer conditions with AND.
        /// </summary>
        string SQLSearchDetail(int valConsecutivoMultiArchivo, int valConsecutivoEsquema)
        {
            string result = "";
            result = LibDb.Sql.SqlIntValueWithAnd(result, "ConsecutivoMultiArchivo", valConsecutivoMultiArchivo);
            result = LibDb.Sql.SqlIntValueWithAnd(result, "ConsecutivoEsquema", valConsecutivoEsquema);
            return result;
        }

        /// <summary>
        /// Fills the data set with every line of the given schema. The result is true only when
        /// rows exist and valSetValues is true, in which case the fields are loaded from the
        /// current row. With valSetValues false it returns false even when rows were found; callers
        /// then inspect mDataSet directly.
        /// </summary>
        public bool SearchDetail(eAccionSR valAction, int valConsecutivoMultiArchivo, int valConsecutivoEsquema, bool valSetValues)
        {
            bool result = false;
            InitAndFillDataSet(valAction, SQLSearchDetail(valConsecutivoMultiArchivo, valConsecutivoEsquema), ListOfFieldsForInput());
            if (mDataSet.Tables[0].Rows.Count != 0)
            {
                if (valSetValues)
                {
                    result = true;
                    SetValuesWithDataSet();
                }
            }
            return result;
        }

        /// <summary>
        /// Qualifies each column with the table name. NombreOperador and FechaUltimaModificacion
        /// are absent, so searches through SearchDetail do not load them.
        /// </summary>
        string ListOfFieldsForInput()
        {
            return GetTableName() + ".ConsecutivoMultiArchivo, " + GetTableName() + ".ConsecutivoEsquema, " + GetTableName() + ".Consecutivo, " + GetTableName() + ".CodigoCuenta, " + GetTableName() + ".CodigoCuentaPadre, " + GetTableName() + ".DescripcionDefCuenta, " + GetTableName() + ".DescripcionCuenta, " + GetTableName() + ".TipoMovimiento, " + GetTableName() + ".NivelDetalle, " + GetTableName() + ".Naturaleza, " + GetTableName() + ".Orden, " + GetTableName() + ".NivelCuenta, " + GetTableName() + ".Formula, " + GetTableName() + ".TotalUsaDobleRaya, " + GetTableName() + ".MostrarLineaDeTotal, " + GetTableName() + ".Visible";
        }

        public override bool ExecuteProcessBeforeInsert()
        {

            while (Consecutivo == 0 || (SearchByConsecutivo(mConsecutivo, false)))
            {
                string sqlWhere = LibDb.Sql.SqlIntValueWithOperators("", "ConsecutivoMultiArchivo", ConsecutivoMultiArchivo, "AND", "=");
                sqlWhere = LibDb.Sql.SqlIntValueWithOperators(sqlWhere, "ConsecutivoEsquema", ConsecutivoEsquema, "AND", "=");
                Consecutivo = LibBaseNavigator.GenerateNextIntConsecutive("Consecutivo", GetTableName(), LibDb.Sql.WhereSql(sqlWhere));
            }

            return true;
        }

        /// <summary>
        /// Scopes the lookup to the current instance's file and schema keys, so those must be set
        /// before calling. Passing false for valSetValues checks existence without overwriting the
        /// fields.
        /// </summary>
        public bool SearchByConsecutivo(int valConsecutivo, bool valSetValues)
        {
            string sqlWhere = LibDb.Sql.SqlIntValueWithOperators("", "ConsecutivoMultiArchivo", ConsecutivoMultiArchivo, "AND", "=");
            sqlWhere = LibDb.Sql.SqlIntValueWithOperators(sqlWhere, "ConsecutivoEsquema", ConsecutivoEsquema, "AND", "=");
            sqlWhere = LibDb.Sql.SqlIntValueWithOperators(sqlWhere, "Consecutivo", valConsecutivo, "AND", "=");
            return SearchBySqlWhereClause(sqlWhere, valSetValues);
        }

        /// <summary>
        /// Each validator runs before the &amp;&amp; with the previous result, so all of them
        /// execute and their messages accumulate in one text instead of stopping at the first
        /// failure.
        /// </summary>
        public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage)
        {

            string errorMessage = "";
            bool result = true;
            result = this.IsValidConsecutivoMultiArchivo(valAction, ConsecutivoMultiArchivo, ref errorMessage);
            result = this.IsValidConsecutivoEsquema(valAction, ConsecutivoEsquema, ref errorMessage) && result;
            result = this.IsValidConsecutivo(valAction, Consecutivo, ref errorMessage) && result;
            result = this.IsValidCodigoCuenta(valAction, CodigoCuenta, ref errorMessage) && result;
            result = this.IsValidCodigoCuentaPadre(valAction, CodigoCuentaPadre, ref errorMessage) && result;
            result = this.IsValidDescripcionCuenta(valAction, DescripcionCuenta, ref errorMessage) && result;
            outErrorMessage = errorMessage;

            return result;
        }

        /// <summary>
        /// Every IsValid method skips the check for deletion and editable-template printing, where
        /// field contents do not matter.
        /// </summary>
        public bool IsValidConsecutivoMultiArchivo(eAccionSR valAction, int valConsecutivoMultiArchivo, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            // Zero is the cleared value, so it counts as missing.
            if (valConsecutivoMultiArchivo == 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("ConsecutivoMultiArchivo"));
                result = false;
            }
            return result;
        }

        public bool IsValidConsecutivoEsquema(eAccionSR valAction, int valConsecutivoEsquema, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            if (valConsecutivoEsquema == 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("ConsecutivoEsquema"));
                result = false;
            }
            return result;
        }

        public bool IsValidConsecutivo(eAccionSR valAction, int valConsecutivo, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            if (valConsecutivo == 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Consecutivo"));
                result = false;
            }
            return result;
        }

        public bool IsValidFechaUltimaModificacion(eAccionSR valAction, DateTime valFechaUltimaModificacion, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            // Rejects dates beyond the limit the program definition allows for data entry, with
            // the date-restriction message.
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFechaUltimaModificacion, false, valAction))
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, LibDefGen.MessageDateRestrictionDemoProgram());
                result = false;
            }
            return result;
        }

        public bool IsValidCodigoCuenta(eAccionSR valAction, string valCodigoCuenta, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            // Trimmed first, so a code made only of spaces is treated as empty.
            valCodigoCuenta = LibString.Trim(valCodigoCuenta);
            if (valCodigoCuenta == "")
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("CodigoCuenta"));
                result = false;
            }
            return result;
        }

        public bool IsValidCodigoCuentaPadre(eAccionSR valAction, string valCodigoCuentaPadre, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            // The parent code is required only for lines that are not section-type lines. A Total
            // or Activo line, for example, may have an empty parent, while a ManejaCodigo line may
            // not.
            if (LibString.IsNullOrEmpty(valCodigoCuentaPadre, true) && EsTipoMovimientoDeSeccion(this) == false)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("CodigoCuentaPadre"));
                result = false;
            }
            return result;
        }

        public bool IsValidDescripcionCuenta(eAccionSR valAction, string valDescripcionCuenta, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            valDescripcionCuenta = LibString.Trim(valDescripcionCuenta);
            if (valDescripcionCuenta == "")
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("DescripcionCuenta"));
                result = false;
            }
            return result;
        }

        public bool IsValidOrden(eAccionSR valAction, int valOrden, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            if (valOrden == 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Orden"));
                result = false;
            }
            return result;
        }

        public bool IsValidFormula(eAccionSR valAction, string valFormula, ref string refErrorMessage)
        {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ImprimirConPlantillaEditable)
            {
                return true;
            }

            valFormula = LibString.Trim(valFormula);
            if (valFormula == "")
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Formula"));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Clears the record, loads the foreign row, and then, when a configuration with a current
        /// company exists, replaces the file key with the shared value from clsLibBalances before
        /// inserting. The insert then goes through the normal validation and numbering path.
        /// </summary>
        public override bool InsertFromExternalDataRow(System.Data.DataRow valRow, out string outErrorMsg)
        {
            ClrRecord();
            this.SetValuesWithDataRow(valRow);
            if (Configuracion!=null &&Configuracion.CompaniaActual!=null){
                   ConsecutivoMultiArchivo=clsLibBalances.ConsecutivoMultiArchivo;
            }

            return InsertRecord(out outErrorMsg);
        }

        /// <summary>
        /// Stamps the parent keys and defaults into every grid row before the base class copies the
        /// table into the navigator.
        /// </summary>
        public void SetNavigatorWithGridDataTable(System.Data.DataTable refDtOfInput, int valConsecutivoMultiArchivo, int valConsecutivoEsquema)
        {
            FillRequiredFieldsInAllRows(refDtOfInput, valConsecutivoMultiArchivo, valConsecutivoEsquema);
            base.SetNavigatorWithGridDataTable(refDtOfInput);
        }

        /// <summary>
        /// Writes the given file and schema keys into each row, renumbers Consecutivo, and fills
        /// missing flags. Columns absent from the table are skipped.
        /// </summary>
        void FillRequiredFieldsInAllRows(System.Data.DataTable refDataTable, int valConsecutivoMultiArchivo, int valConsecutivoEsquema)
        {

            for (int i = 0; i < refDataTable.Rows.Count; i++)
            {
                if (ColumnInTable(refDataTable, "ConsecutivoMultiArchivo"))
                {
                    refDataTable.Rows[i]["ConsecutivoMultiArchivo"] = valConsecutivoMultiArchivo;
                }

                if (ColumnInTable(refDataTable, "ConsecutivoEsquema"))
                {
                    refDataTable.Rows[i]["ConsecutivoEsquema"] = valConsecutivoEsquema;
                }

                if (ColumnInTable(refDataTable, "Consecutivo"))
                {
                    // Sequence numbers are reassigned 1..n by row position, overwriting whatever
                    // the grid held. Empty flags take the cleared-record defaults: the two total
                    // flags off and Visible on.
                    refDataTable.Rows[i]["Consecutivo"] = (i + 1);
                }

                if (ColumnInTable(refDataTable, "TotalUsaDobleRaya") && LibConvert.IsNull(refDataTable.Rows[i]["TotalUsaDobleRaya"]))
                {
                    refDataTable.Rows[i]["TotalUsaDobleRaya"] = LibConvert.BoolToSN(false);
                }

                if (ColumnInTable(refDataTable, "MostrarLineaDeTotal") && LibConvert.IsNull(refDataTable.Rows[i]["MostrarLineaDeTotal"]))
                {
                    refDataTable.Rows[i]["MostrarLineaDeTotal"] = LibConvert.BoolToSN(false);
                }

                if (ColumnInTable(refDataTable, "Visible") && LibConvert.IsNull(refDataTable.Rows[i]["Visible"]))
                {
                    refDataTable.Rows[i]["Visible"] = LibConvert.BoolToSN(true);
                }
            }
        }

        /// <summary>
        /// Aligns each non-deleted row with the parent keys and renumbers Consecutivo by its index
        /// in the whole table. Deleted rows still occupy indexes: rows A, deleted B, C give A=1 and
        /// C=3. With no remaining rows it shows an error saying the master cannot be stored without
        /// detail, and returns false.
        /// </summary>
        public bool ValidateDataTableDetail(System.Data.DataTable refDtDetail, int valConsecutivoMultiArchivo, int valConsecutivoEsquema)
        {
            bool result = true;
            int validRowCount = 0;
            for (int i = 0; i < refDtDetail.Rows.Count; i++)
            {
                if (refDtDetail.Rows[i].RowState != System.Data.DataRowState.Deleted)
                {
                    validRowCount++;
                    // Values are compared after integer conversion and written only on a mismatch,
                    // so rows already aligned keep their unchanged state.
                    if (LibConvert.ToInt(refDtDetail.Rows[i]["ConsecutivoMultiArchivo"].ToString()) != valConsecutivoMultiArchivo)
                    {
                        refDtDetail.Rows[i]["ConsecutivoMultiArchivo"] = valConsecutivoMultiArchivo;
                    }

                    if (LibConvert.ToInt(refDtDetail.Rows[i]["ConsecutivoEsquema"].ToString()) != valConsecutivoEsquema)
                    {
                        refDtDetail.Rows[i]["ConsecutivoEsquema"] = valConsecutivoEsquema;
                    }

                    if (LibConvert.ToInt(refDtDetail.Rows[i]["Consecutivo"]) != (i + 1))
                    {
                        refDtDetail.Rows[i]["Consecutivo"] = i + 1;
                    }
                }
            }
            if (validRowCount <= 0)
            {
                result = false;
                LibMsg.Error(MsgCantStoreMasterWithoutDetail());
            }

            return result;
        }

        /// <summary>
        /// Validates the navigator's own loaded table.
        /// </summary>
        public bool ValidateDataTableDetail(int valConsecutivoMultiArchivo, int valConsecutivoEsquema)
        {
            return ValidateDataTableDetail(mDataSet.Tables[0], valConsecutivoMultiArchivo, valConsecutivoEsquema);
        }

        /// <summary>
        /// The item is dereferenced without a null check, unlike the total/subtotal overload.
        /// </summary>
        public static bool EsTipoMovimientoDeSeccion(clsEsquemaDeBalanceMovNav valItem)
        {
            return EsTipoMovimientoDeSeccion(valItem.TipoMovimiento);
        }

        /// <summary>
        /// Lists the movement types treated as sections: the account-group headings plus several
        /// total-like types. Total, SubtotalDesdeHasta, TotalDesdeHasta, Indicador,
        /// ResultadoDelEjercicio and CapYPatrimonio appear in both this list and the total/subtotal
        /// list; plain Subtotal appears only in the latter.
        /// </summary>
        public static bool EsTipoMovimientoDeSeccion(eTipoEsquemaDeBalanceMov valTipoMovimiento)
        {
            bool result = false;
            if (valTipoMovimiento == eTipoEsquemaDeBalanceMov.Total
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Activo
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Pasivo
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Patrimonio
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.IngresosOpe
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.OtrosIngresos
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.GastosOpe
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.CtasOrdenContract
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.CtasOrdenFiscalCredit
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.SubtotalDesdeHasta
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.TotalDesdeHasta
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Indicador
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.ResultadoDelEjercicio
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.CapYPatrimonio)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public static bool EsTipoMovimientoDeTotalOSubtotal(clsEsquemaDeBalanceMovNav valItem)
        {
            // A null item yields false.
            return valItem != null && EsTipoMovimientoDeTotalOSubtotal(valItem.TipoMovimiento);
        }

        /// <summary>
        /// Callers that must tell totals from sections check this list first, because the two lists
        /// overlap.
        /// </summary>
        public static bool EsTipoMovimientoDeTotalOSubtotal(eTipoEsquemaDeBalanceMov valTipoMovimiento)
        {
            bool result = false;
            if (valTipoMovimiento == eTipoEsquemaDeBalanceMov.Subtotal
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Total
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.SubtotalDesdeHasta
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.TotalDesdeHasta
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Indicador
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.ResultadoDelEjercicio
                || valTipoMovimiento == eTipoEsquemaDeBalanceMov.CapYPatrimonio)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Maps an account-definition group to the name of the matching section movement type.
        /// Capital maps to Patrimonio and the two order-account groups to their contract and
        /// fiscal-credit types. Any unlisted value returns an empty string.
        /// </summary>
        public static string ObtenerNombreSeccionSegunDefinicion(eDescripcionDefCuenta valDescripcionDefCuenta)
        {
            string result = string.Empty;
            switch (valDescripcionDefCuenta)
            {
                case eDescripcionDefCuenta.Activo:
                    result = eTipoEsquemaDeBalanceMov.Activo.ToString();
                    break;
                case eDescripcionDefCuenta.Pasivo:
                    result = eTipoEsquemaDeBalanceMov.Pasivo.ToString();
                    break;
                case eDescripcionDefCuenta.Capital:
                    result = eTipoEsquemaDeBalanceMov.Patrimonio.ToString();
                    break;
                case eDescripcionDefCuenta.Ingresos:
                    result = eTipoEsquemaDeBalanceMov.IngresosOpe.ToString();
                    break;
                case eDescripcionDefCuenta.Gastos:
                    result = eTipoEsquemaDeBalanceMov.GastosOpe.ToString();
                    break;
                case eDescripcionDefCuenta.OtrosIngresos:
                    result = eTipoEsquemaDeBalanceMov.OtrosIngresos.ToString();
                    break;
                case eDescripcionDefCuenta.CuentasDeOrden:
                    result = eTipoEsquemaDeBalanceMov.CtasOrdenContract.ToString();
                    break;
                case eDescripcionDefCuenta.CuentasDeOrdenFiscales:
                    result = eTipoEsquemaDeBalanceMov.CtasOrdenFiscalCredit.ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds an indented label. Indentation is three spaces per level below the first:
        /// NivelCuenta 3 gives six spaces. Section lines get no indent and no code. Total, subtotal
        /// and section-header lines keep the indent but drop the code and separator. The flag can
        /// also drop the code for any line.
        /// </summary>
        public string CodigoDescripcionArreglada(bool valIncluirCodigoCuenta)
        {
            string cantCeros = LibString.NCar(" ", (byte)(3 * (NivelCuenta - 1)));
            string codigoCuenta = this.CodigoCuenta;
            string separador = " - ";
            // Sections are tested before totals, so a type in both lists, such as Total, loses its
            // indentation as well.
            if (EsTipoMovimientoDeSeccion(this))
            {
                codigoCuenta = string.Empty;
                separador = string.Empty;
                cantCeros = string.Empty;
            }
            else if (EsTipoMovimientoDeTotalOSubtotal(this))
            {
                codigoCuenta = string.Empty;
                separador = string.Empty;
            }
            else if (TipoMovimiento == eTipoEsquemaDeBalanceMov.EncabezadoDeSeccion)
            {
                codigoCuenta = string.Empty;
                separador = string.Empty;
            }

            if (valIncluirCodigoCuenta == false)
            {
                codigoCuenta = string.Empty;
                separador = string.Empty;
            }

            return string.Format("{0}{1}{2}{3}", cantCeros, codigoCuenta, separador, this.DescripcionCuenta);
        }

        #region Metodos para ayudar el debug

        /// <summary>
        /// Opens a modal window with a grid bound to the list and blocks the caller until it
        /// closes. A null list shows nothing.
        /// </summary>
        public static void MostrarMovimientos(List<clsEsquemaDeBalanceMovNav> valMovimientos)
        {
            if (valMovimientos != null)
            {
                System.Windows.Forms.Form frm = new System.Windows.Forms.Form();
                System.Windows.Forms.DataGridView dgv = new System.Windows.Forms.DataGridView();
                dgv.Dock = System.Windows.Forms.DockStyle.Fill;
                dgv.DataSource = valMovimientos;
                frm.Controls.Add(dgv);
                frm.ShowDialog();
            }
        }

        #endregion Metodos para ayudar el debug

        /// <summary>
        /// Returns the code of the account one level above the given code. Without a company the
        /// code comes back unchanged. The level layout starts from fixed constructor values and is
        /// replaced by the company's own levels only when the company has account definitions.
        /// </summary>
        public static string ObtenerCodigoNivelAnterior(string valCodigoCuenta, clsCompania valCompaniaActual)
        {
            string result = valCodigoCuenta;
            if (valCompaniaActual != null)
            {
                LibCyretra.CommonModules.LibLevel tmpLibLevel = new LibCyretra.CommonModules.LibLevel(10, 2, 3, 20, valCompaniaActual.UsaCeroALaDerecha);
                if (valCompaniaActual.DefinicionCuentas != null)
                {
                    int[] tmpLevel = GetArrayOfLevels(valCompaniaActual);
                    tmpLibLevel.ArrayOfLevels = tmpLevel;
                    tmpLibLevel.UseZeroAtRigth = valCompaniaActual.UsaCeroALaDerecha;
                }
                result = tmpLibLevel.CodeOfPreviousLevel(valCodigoCuenta);
            }
            return result;
        }

        /// <summary>
        /// Se obtiene los niveles de la compañia actual
        /// </summary>
        /// <param name="valCompaniaActual">Compañia</param>
        /// <returns>Los niveles de cuenta de la compañia actual</returns>
        public static int[] GetArrayOfLevels(clsCompania valCompaniaActual)
        {
            int[] result = new int[10];
            for (int i = 0; i < result.Length; i++)
            {
                LibCyretra.Base.LibItemRelatedStrings nivel = null;
                if (valCompaniaActual.NivelesDeCuenta.Count <= i)
                {
                    break;
                }
                nivel = valCompaniaActual.NivelesDeCuenta[i];
                if (nivel != null)
                {
                    result[i] = LibConvert.ToInt(nivel.DbValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Decides whether a line may hold child lines. ManejaCodigo lines can only when their
        /// detail level is Encabezado or EncabezadoCompletado. Section headers always can. Totals
        /// and subtotals never can, and any other section line can. Null and unlisted types give
        /// false.
        /// </summary>
        public static bool ItemCanHasChilds(clsEsquemaDeBalanceMovNav item)
        {
            bool result = false;
            if (item != null)
            {
                if (item.TipoMovimiento == eTipoEsquemaDeBalanceMov.ManejaCodigo)
                {
                    if (item.NivelDetalle == eNivelDeDetalle.Encabezado || item.NivelDetalle == eNivelDeDetalle.EncabezadoCompletado)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else if (item.TipoMovimiento == eTipoEsquemaDeBalanceMov.EncabezadoDeSeccion)
                {
                    result = true;
                }
                else if (EsTipoMovimientoDeTotalOSubtotal(item))
                {
                    result = false;
                }
                else if (EsTipoMovimientoDeSeccion(item))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Example: a ManejaCodigo line with code 1.01 and description Caja gives "1.01 - Caja". An
        /// empty code, or any other movement type, gives only the description. This text feeds
        /// DescripcionArreglada.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            if (TipoMovimiento == eTipoEsquemaDeBalanceMov.ManejaCodigo)
            {
                result.Append(CodigoCuenta);
                if (result.Length > 0)
                {
                    result.Append(" - ");
                }
            }
            result.Append(DescripcionCuenta);
            return result.ToString();
        }

        /// <summary>
        /// Decides the parent for an order-account line. When the code is among the company's
        /// account definitions and the group is CuentasDeOrden or CuentasDeOrdenFiscales, it
        /// returns the name of the matching section type. Otherwise it keeps the current parent
        /// code. Without definitions it returns an empty string; a null company is not handled.
        /// </summary>
        public static string ObtenerNombreSeccionSegunDefinicionCtasDeOrden(eDescripcionDefCuenta valDescripcionDefCuenta, string valCodigoCuenta, clsCompania valCompaniaActual, string valCodigoCuentaPadreActual)
        {
            string result = string.Empty;
            if (valCompaniaActual.DefinicionCuentas != null)
            {
                if (valCompaniaActual.DefinicionCuentas.ContainsValue(valCodigoCuenta) && valDescripcionDefCuenta == eDescripcionDefCuenta.CuentasDeOrden)
                {
                    result = eTipoEsquemaDeBalanceMov.CtasOrdenContract.ToString();
                }
                else if (valCompaniaActual.DefinicionCuentas.ContainsValue(valCodigoCuenta) && valDescripcionDefCuenta == eDescripcionDefCuenta.CuentasDeOrdenFiscales)
                {
                    result = eTipoEsquemaDeBalanceMov.CtasOrdenFiscalCredit.ToString();
                }
                else
                {
                    result = valCodigoCuentaPadreActual;
                }
            }
            return result;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event for the named property only when someone has subscribed.
        /// </summary>
        protected void OnPropertyChanged(string valPropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(valPropertyName));
            }
        }

    }
}
