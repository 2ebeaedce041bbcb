/*
 * Provides the shared steps that subclasses chain inside EjecutarInforme to turn account
 * DataTables into a report table. Rows are laid out in the configured schema order and calculated
 * accounts are overwritten. Amounts are then summed from children into total and section rows by
 * CodigoCuentaPadre, rows are filtered by level, visibility and zero balance, and signed,
 * formatted amounts are written into SaldoNivelN text columns. The MultiMontos variants work on
 * mapped amount columns instead of Monto, and MargeCuentas lays per-period tables side by side.
 * All steps share TasksProgress and check Worker for cancellation, and most return null when
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.Base;
using LibCyretra.DbAdo;
using LibCyretra.DefGen;

namespace Cyretra.Axi.Uil.Balances {
    
    /// <summary>
    /// Holds the configuration and progress state for one report run; the constructor decides on
    /// restatement once, so changing Configuracion afterwards does not recompute FactorDeInflacion.
    /// </summary>
    internal abstract class clsInformeBase {

        #region Public

        /// <summary>
        /// Source of report options such as level, report type, schema and flags; it must be
        /// non-null when the constructor runs, because TipoInforme is read right away.
        /// </summary>
        public clsInformeConfiguracion Configuracion { get; set; }
        /// <summary>
        /// Optional; when null, cancellation checks return false and no progress is reported, so
        /// every step runs to completion.
        /// </summary>
        public LibCyretra.Aos.Base.LibProgressManager Worker { get; set; }

        /// <summary>
        /// Implemented by each subclass to run the report steps in order and return the final
        /// table.
        /// </summary>
        public abstract DataTable EjecutarInforme();


        #endregion Public

        #region Private

        /// <summary>
        /// Set only in the constructor, and only for an adjusted report when LibDate.F1IsLessThanF2
        /// is true for the current period's closing date and the cut-off date.
        /// </summary>
        protected bool ReexpresarCuentasMonetarias { get; set; }
        /// <summary>
        /// Stays 1 unless restatement applies, in which case it holds the factor returned by the
        /// configuration.
        /// </summary>
        protected decimal FactorDeInflacion { get; set; }
        /// <summary>
        /// Progress share that each step spreads over its loop; the constructor sets it to 12.
        /// </summary>
        protected int TasksPercent { get; set; }
        /// <summary>
        /// Running sum of all progress increments; NotificarProgreso adds to it and reports the
        /// total, not the increment.
        /// </summary>
        protected double TasksProgress { get; set; }

        
        #endregion Private

        #region Constructor

        /// <summary>
        /// Configuracion is assigned before the adjusted-report check because both the check and
        /// ObtenerFactorDeInflacion read it.
        /// </summary>
        public clsInformeBase(clsInformeConfiguracion initConfiguracion) {
            TasksPercent = 12;
            TasksProgress = 0;            
            Configuracion = initConfiguracion;            
            FactorDeInflacion = 1;            
            #region Valida si se aplica reexpresión monetaria por ajuste
            if (Configuracion.TipoInforme == eTipoInforme.Ajustado) {
                if (LibDate.F1IsLessThanF2(Configuracion.PeriodoActual.FechaCierre, Configuracion.FechaCorte)) {
                    ReexpresarCuentasMonetarias = true;
                }
                // The factor is fetched only when restating, so FactorDeInflacion keeps 1 for
                // historical reports and for adjusted ones that fail the date test.
                if (ReexpresarCuentasMonetarias) {
                    FactorDeInflacion = ObtenerFactorDeInflacion();
                }
            }
            #endregion Aplica reexpresión monetaria por ajuste
        }

        #endregion Constructor

        #region Metodos

        /// <summary>
        /// Subclass query for the account rows of the given report type.
        /// </summary>
        protected abstract DataTable ObtenerCuentas(eTipoInforme valTipoInforme);
        /// <summary>
        /// Returns one table per period; in valColumnsMap the key names a source column and the
        /// value names the result column that receives its amount, as CrearEsquemaMovimiento reads
        /// it.
        /// </summary>
        protected abstract DataTable[] ObtenerCuentasPeriodosEntreDosFechas(out Dictionary<string, string> valColumnsMap, eTipoInforme valTipoInforme);

        /// <summary>
        /// Schema for single-amount reports: descriptive and layout columns, one decimal Monto, ten
        /// text columns SaldoNivel1 to SaldoNivel10 for formatted amounts placed by NivelInf, and
        /// two mismatch columns. The invariant locale keeps string comparisons in filters and sorts
        /// independent of the machine's culture.
        /// </summary>
        protected virtual DataTable DtEstructuraBalance() {
            DataTable dtResult = new DataTable("Balance");
            dtResult.Locale = CultureInfo.InvariantCulture;
            dtResult.Columns.Add("CodigoCuentaPadre", typeof(string));            
            dtResult.Columns.Add("CodigoCuenta", typeof(string));            
            dtResult.Columns.Add("DescripcionCuenta", typeof(string));
            dtResult.Columns.Add("DescripcionArreglada", typeof(string));
            dtResult.Columns.Add("DescripcionDefCuenta", typeof(string));
            dtResult.Columns.Add("TipoMovimiento", typeof(string));
            dtResult.Columns.Add("TipoLinea", typeof(string));
            dtResult.Columns.Add("NivelDetalle", typeof(string));            
            dtResult.Columns.Add("NivelCuenta", typeof(int));
            dtResult.Columns.Add("NivelInf", typeof(int));
            dtResult.Columns.Add("Orden", typeof(int));
            dtResult.Columns.Add("TotalUsaDobleRaya", typeof(string));
            dtResult.Columns.Add("MostrarLineaDeTotal", typeof(string));
            dtResult.Columns.Add("Visible", typeof(string));
            dtResult.Columns.Add("Naturaleza", typeof(string)); 
            dtResult.Columns.Add("Monto", typeof(decimal));
            // These names are rebuilt by concatenation in ActualizarColumnasSaldoNivel, so a
            // NivelInf outside 1 to 10 finds no column and nothing is written for that row.
            dtResult.Columns.Add("SaldoNivel1", typeof(string));
            dtResult.Columns.Add("SaldoNivel2", typeof(string));
            dtResult.Columns.Add("SaldoNivel3", typeof(string));
            dtResult.Columns.Add("SaldoNivel4", typeof(string));
            dtResult.Columns.Add("SaldoNivel5", typeof(string));
            dtResult.Columns.Add("SaldoNivel6", typeof(string));
            dtResult.Columns.Add("SaldoNivel7", typeof(string));
            dtResult.Columns.Add("SaldoNivel8", typeof(string));
            dtResult.Columns.Add("SaldoNivel9", typeof(string));
            dtResult.Columns.Add("SaldoNivel10", typeof(string));
            dtResult.Columns.Add("Descuadre", typeof(string));
            dtResult.Columns.Add("DescripcionDescuadre", typeof(string));
            return dtResult;
        }

        /// <summary>
        /// Same layout as DtEstructuraBalance, but Monto is replaced by one decimal column per map
        /// value, in the dictionary's enumeration order. A value equal to another column name makes
        /// Columns.Add throw DuplicateNameException.
        /// </summary>
        protected virtual DataTable DtEstructuraBalanceMultiMontos(Dictionary<string, string> valColumnsMaping) {
            DataTable dtResult = new DataTable("Balance");
            dtResult.Locale = CultureInfo.InvariantCulture;
            dtResult.Columns.Add("CodigoCuentaPadre", typeof(string));
            dtResult.Columns.Add("CodigoCuenta", typeof(string));
            dtResult.Columns.Add("DescripcionCuenta", typeof(string));
            dtResult.Columns.Add("DescripcionArreglada", typeof(string));
            dtResult.Columns.Add("DescripcionDefCuenta", typeof(string));
            dtResult.Columns.Add("TipoMovimiento", typeof(string));
            dtResult.Columns.Add("TipoLinea", typeof(string));
            dtResult.Columns.Add("NivelDetalle", typeof(string));
            dtResult.Columns.Add("NivelCuenta", typeof(int));
            dtResult.Columns.Add("NivelInf", typeof(int));
            dtResult.Columns.Add("Orden", typeof(int));
            dtResult.Columns.Add("TotalUsaDobleRaya", typeof(string));
            dtResult.Columns.Add("MostrarLineaDeTotal", typeof(string));
            dtResult.Columns.Add("Visible", typeof(string));
            dtResult.Columns.Add("Naturaleza", typeof(string));
            foreach (KeyValuePair<string, string> map in valColumnsMaping) {
                dtResult.Columns.Add(map.Value, typeof(decimal));
            }
            dtResult.Columns.Add("SaldoNivel1", typeof(string));
            dtResult.Columns.Add("SaldoNivel2", typeof(string));
            dtResult.Columns.Add("SaldoNivel3", typeof(string));
            dtResult.Columns.Add("SaldoNivel4", typeof(string));
            dtResult.Columns.Add("SaldoNivel5", typeof(string));
            dtResult.Columns.Add("SaldoNivel6", typeof(string));
            dtResult.Columns.Add("SaldoNivel7", typeof(string));
            dtResult.Columns.Add("SaldoNivel8", typeof(string));
            dtResult.Columns.Add("SaldoNivel9", typeof(string));
            dtResult.Columns.Add("SaldoNivel10", typeof(string));
            dtResult.Columns.Add("Descuadre", typeof(string));
            dtResult.Columns.Add("DescripcionDescuadre", typeof(string));
            return dtResult;
        }

        /// <summary>
        /// Virtual hook so a subclass can supply calculated accounts another way; by default the
        /// configuration provides them.
        /// </summary>
        protected virtual DataTable ObtenerCuentasCalculadas() {
            return Configuracion.ObtenerCuentasCalculadas();
        }

        /// <summary>
        /// Returns null for null input or on cancellation, and an empty structured table when the
        /// configuration has no schema movements. Otherwise the result has exactly one row per
        /// schema movement, in the schema's order.
        /// </summary>
        protected virtual DataTable AplicarEsquemaMultiMontos(DataTable valDt, Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }            
            DataTable dtResult = DtEstructuraBalanceMultiMontos(valColumnsMaping);
            if (Configuracion.EsquemaDeBalance != null && Configuracion.EsquemaDeBalance.MovimientosDeEsquema != null && Configuracion.EsquemaDeBalance.MovimientosDeEsquema.Count > 0) {
                // Each movement adds TasksPercent divided by the movement count, so the whole loop
                // advances progress by TasksPercent; for example, 12 over 48 movements adds 0.25
                // each.
                double progress = (double)TasksPercent / Configuracion.EsquemaDeBalance.MovimientosDeEsquema.Count;
                foreach (clsEsquemaDeBalanceMovNav sourceRow in Configuracion.EsquemaDeBalance.MovimientosDeEsquema) {
                    // Cancelling drops the partly built table and returns null.
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    NotificarProgreso(progress, "Aplicando esquema.... ("+ sourceRow.CodigoCuenta +")");                    
                    DataRow resultRow = CrearEsquemaMovimiento(valDt, valColumnsMaping, dtResult, sourceRow);                    
                    // CrearEsquemaMovimiento returns a detached row from NewRow; it becomes part
                    // of dtResult only here.
                    LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(dtResult, resultRow);                    
                }
                // Visibility runs after all rows exist, because it looks up counterpart and child
                // rows across the whole table.
                dtResult = EstablecerVisibilidadLineasDeSeccion(dtResult);
            }
            return dtResult;
        }

        /// <summary>
        /// Builds one result row for a schema movement: first the movement's own values, then the
        /// derived display fields, then amounts copied from the source row with the same
        /// CodigoCuenta. When no source row matches, the amount columns are left unset.
        /// </summary>
        protected virtual DataRow CrearEsquemaMovimiento(DataTable valDt, Dictionary<string, string> valColumnsMaping, DataTable valDtResult, clsEsquemaDeBalanceMovNav valEsqMov) {
            DataRow drResult = valDtResult.NewRow();
            // SetDataRowWithValues runs first so the assignments below take precedence in the
            // columns they set.
            valEsqMov.SetDataRowWithValues(eAccionSR.Insertar, drResult);
            drResult["DescripcionArreglada"] = valEsqMov.CodigoDescripcionArreglada(Configuracion.IncluirCodigoCuenta);
            drResult["NivelDetalle"] = valEsqMov.NivelDetalle;
            drResult["Naturaleza"] = valEsqMov.Naturaleza;
            drResult["TipoLinea"] = DeterminarTipoLinea(valEsqMov.TipoMovimiento, valEsqMov.MostrarLineaDeTotal, valEsqMov.TotalUsaDobleRaya);
            drResult["DescripcionDefCuenta"] = DeterminarDescripcionDefCuenta(valEsqMov.DescripcionDefCuenta, valEsqMov.TipoMovimiento);
            string filter = string.Format("CodigoCuenta='{0}'", valEsqMov.CodigoCuenta);
            DataRow drCuentaFuente = clsLibBalances.FindDataTableRow(valDt, filter);
            if (drCuentaFuente != null) {
                // For each map entry, the key is looked up in the source table and the value in
                // the result table; an entry whose column is missing on either side is skipped
                // rather than failing.
                foreach (KeyValuePair<string, string> map in valColumnsMaping) {
                    if (valDt.Columns.Contains(map.Key)) {
                        decimal monto = LibConvert.ToDec(drCuentaFuente[map.Key]);                                               
                        if (valDtResult.Columns.Contains(map.Value)) {
                            drResult[map.Value] = monto;
                        }
                    }                    
                }
            }
            return drResult;
        }

        /// <summary>
        /// For each section row that isn't a total or subtotal, finds a row with the same
        /// CodigoCuenta but a different movement type and shows it only when enough visible Detalle
        /// rows name the section's code as CodigoCuentaPadre. Rows are visited once, in table
        /// order.
        /// </summary>
        protected virtual DataTable EstablecerVisibilidadLineasDeSeccion(DataTable valDt) {
            if (!LibDataTable.DataTableHasRows(valDt)) {
                return valDt;
            }
            foreach (DataRow dr in valDt.Rows) {
                eTipoEsquemaDeBalanceMov tipoMov = (eTipoEsquemaDeBalanceMov)LibConvert.DbValueToEnum(dr["TipoMovimiento"].ToString());
                if (clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(tipoMov) && !clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(tipoMov)) {
                    string codigoCuenta = dr["CodigoCuenta"].ToString();
                    string filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", codigoCuenta);
                    // Requiring a different movement type excludes the section row itself, so only
                    // its counterpart row with the same code can be changed.
                    filter = LibDb.Sql.SqlEnumValueWithOperators(filter, "TipoMovimiento", (int)tipoMov, "AND", "<>");
                    DataRow drCuenta = clsLibBalances.FindDataTableRow(valDt, filter);
                    if (drCuenta != null) {
                        filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuentaPadre", codigoCuenta);
                        filter = LibDb.Sql.SqlEnumValueWithOperators(filter, "TipoMovimiento", (int)eTipoEsquemaDeBalanceMov.Detalle, "AND", "=");
                        filter = LibDb.Sql.SqlBoolValueWithAnd(filter, "Visible", true);
                        DataRow[] drCuentas = valDt.Select(filter);
                        // Length > 1 means a single visible detail child is not enough: with
                        // exactly one, the counterpart row gets N.
                        bool tieneCuentasDetalle = (drCuentas != null && drCuentas.Length > 1);
                        drCuenta["Visible"] = LibConvert.BoolToSN(tieneCuentasDetalle);                        
                    }
                    // The section row is hidden whether or not a counterpart was found.
                    dr["Visible"] = LibConvert.BoolToSN(false);
                }
            }
            return valDt;
        }

        /// <summary>
        /// Overwrites Monto, Monto1 and Monto2 of balance rows whose CodigoCuenta appears among the
        /// calculated accounts. Codes missing from the balance are ignored, and missing
        /// MontoHistorico or MontoAjustado columns count as 0.
        /// </summary>
        protected virtual DataTable ActualizarCuentasCalculadas(DataTable valDt) {
            if (valDt == null) {
                return null;
            }
            // This notification adds a full TasksPercent and the loop below adds another, so with
            // rows present this step advances progress by twice TasksPercent.
            NotificarProgreso(TasksPercent, "Obteniendo cuentas calculadas....");
            DataTable dtCuentasCalculadas = ObtenerCuentasCalculadas();
            // Without rows, or without both CodigoCuenta and DescripcionCuenta columns, the
            // balance comes back unchanged.
            if (LibDataTable.DataTableHasRows(dtCuentasCalculadas) && dtCuentasCalculadas.Columns.Contains("CodigoCuenta")     
                && dtCuentasCalculadas.Columns.Contains("DescripcionCuenta")) {
                double progress = (double)TasksPercent / dtCuentasCalculadas.Rows.Count;
                foreach (DataRow dr in dtCuentasCalculadas.Rows) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    string codigoCuenta = dr["CodigoCuenta"].ToString();
                    string descripcionCuenta = dr["DescripcionCuenta"].ToString();
                    NotificarProgreso(progress, "Actualizando cuentas calculadas.... (" + codigoCuenta + ")");
                    string filter = string.Format("CodigoCuenta='{0}'", codigoCuenta);
                    DataRow drCuentaBalance = clsLibBalances.FindDataTableRow(valDt, filter);
                    if (drCuentaBalance != null) {
                        decimal montoHistorico = 0M;
                        decimal montoAjustado = 0M;
                        if (dtCuentasCalculadas.Columns.Contains("MontoHistorico")) {
                            montoHistorico = LibConvert.ToDec(dr["MontoHistorico"]);
                        }
                        if (dtCuentasCalculadas.Columns.Contains("MontoAjustado")) {
                            montoAjustado = LibConvert.ToDec(dr["MontoAjustado"]);
                        }
                        
                        // An adjusted report puts the adjusted amount in Monto, and any other type
                        // puts the historical one there. Monto1 and Monto2, when present, get the
                        // historical and adjusted amounts respectively.
                        if (valDt.Columns.Contains("Monto")) {
                            if (Configuracion.TipoInforme == eTipoInforme.Ajustado) {
                                drCuentaBalance["Monto"] = montoAjustado;
                            } else {
                                drCuentaBalance["Monto"] = montoHistorico;
                            }                        }
                        
                        if (valDt.Columns.Contains("Monto1")) {
                            drCuentaBalance["Monto1"] = montoHistorico;
                        }
                        if (valDt.Columns.Contains("Monto2")) {
                            drCuentaBalance["Monto2"] = montoAjustado;
                        }
                    } 
                }
            }
            return valDt;
        }

        /// <summary>
        /// First pass: each total, subtotal or section row gets the sum of Monto over rows whose
        /// CodigoCuentaPadre is its code. The walk is single and in table order, so a nested total
        /// contributes its newly computed sum only if it comes before its parent; otherwise the
        /// parent uses the nested row's earlier Monto.
        /// </summary>
        protected virtual DataTable TotalizarCuentas(DataTable valDt) {
            if (valDt == null) {
                return null;
            }
            if (LibDataTable.DataTableHasRows(valDt)) {
                double progress = (double)TasksPercent / valDt.Rows.Count;                
                foreach (DataRow dr in valDt.Rows) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    eTipoEsquemaDeBalanceMov tipoMov = (eTipoEsquemaDeBalanceMov)LibConvert.DbValueToEnum(dr["TipoMovimiento"].ToString());
                    if (clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(tipoMov) || clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(tipoMov)) {
                        string codigoCuenta = dr["CodigoCuenta"].ToString();
                        string filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuentaPadre", codigoCuenta);
                        decimal sum = clsLibBalances.SumDataTableRows(valDt, "Monto", filter);
                        dr["Monto"] = sum;
                        NotificarProgreso(progress, "Totalizando cuentas.... (" + codigoCuenta + ")");
                    }
                }
                // Second pass: a Detalle-level row at exactly the configured level gets the sum of
                // Monto over rows with its own CodigoCuenta, itself included, so a code that
                // appears once keeps its value.
                foreach (DataRow dr in valDt.Rows) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    NotificarProgreso(progress, "Totalizando cuentas....");
                    int nivelCuen = LibConvert.ToInt(dr["NivelCuenta"].ToString());                    
                    eNivelDeDetalle nivelDetCue = clsENivelDeDetalle.ToEnum(dr["NivelDetalle"].ToString());
                    if (nivelDetCue == eNivelDeDetalle.Detalle && nivelCuen == Configuracion.Nivel) {
                        string codigoCuenta = dr["CodigoCuenta"].ToString();
                        string filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", codigoCuenta);
                        decimal sum = clsLibBalances.SumDataTableRows(valDt, "Monto", filter);
                        dr["Monto"] = sum;
                        NotificarProgreso(progress, "Totalizando cuentas.... (" + codigoCuenta + ")");
                    }
                }
            }
            return valDt;
        }

        /// <summary>
        /// Totals run level by level from the deepest NivelCuenta up to 1. When a level-2 total
        /// sums its children, any level-3 totals under it already hold their sums. Each mapped
        /// result column present in the table is summed separately, and an empty map leaves the
        /// table untouched.
        /// </summary>
        protected virtual DataTable TotalizarCuentasMultiMontos(DataTable valDt, Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }
            if (LibDataTable.DataTableHasRows(valDt)) {
                if (valColumnsMaping != null && valColumnsMaping.Count > 0) {
                    double progress = (double)TasksPercent / valDt.Rows.Count;                   
                    // Example: with NivelCuenta values 1 to 3, the loop visits levels 3, 2 and 1
                    // in that order; a maximum of 0 skips the loop.
                    for (int nivel = LibConvert.ToInt(valDt.Compute("MAX(NivelCuenta)", string.Empty)); nivel > 0; nivel--) {
                        string filter = LibDb.Sql.SqlIntValueWithAnd(string.Empty, "NivelCuenta", nivel);
                        string filter2 = LibDb.Sql.SqlEnumValueWithAnd(string.Empty, "TipoMovimiento", (int)eTipoEsquemaDeBalanceMov.Total);
                        filter2 = LibDb.Sql.SqlEnumValueWithOperators(filter2, "TipoMovimiento", (int)eTipoEsquemaDeBalanceMov.Subtotal, "OR", "=");
                        // The type test is wrapped in parentheses so the OR between Total and
                        // Subtotal stays inside the level condition.
                        filter += " AND (" + filter2 + ")";
                        DataRow[] drSub = valDt.Select(filter);
                        if (drSub != null && drSub.Length > 0) {
                            foreach (DataRow dr in drSub) {
                                if (BackGroundWorkerCancellPending()) {
                                    return null;
                                }
                                eTipoEsquemaDeBalanceMov tipoMov = (eTipoEsquemaDeBalanceMov)LibConvert.DbValueToEnum(dr["TipoMovimiento"].ToString());
                                if (clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(tipoMov) || clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeSeccion(tipoMov)) {
                                    string codigoCuenta = dr["CodigoCuenta"].ToString();
                                    // filter is reused for the child lookup; it is rebuilt at the
                                    // top of each level, and drSub has already been selected, so
                                    // the overwrite does not affect the level selection.
                                    filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuentaPadre", codigoCuenta);
                                    foreach (KeyValuePair<string, string> map in valColumnsMaping) {
                                        if (valDt.Columns.Contains(map.Value)) {
                                            decimal sum = clsLibBalances.SumDataTableRows(valDt, map.Value, filter);
                                            dr[map.Value] = sum;
                                        }
                                    }
                                    NotificarProgreso(progress, "Totalizando cuentas.... (" + codigoCuenta + ")");
                                }
                            }
                        }
                    }
                    // Unlike TotalizarCuentas, EnResumen rows at the configured level are also
                    // recomputed from rows that share their CodigoCuenta.
                    foreach (DataRow dr in valDt.Rows) {
                        if (BackGroundWorkerCancellPending()) {
                            return null;
                        }
                        int nivelCuen = LibConvert.ToInt(dr["NivelCuenta"].ToString());                        
                        eNivelDeDetalle nivelDetCue = clsENivelDeDetalle.ToEnum(dr["NivelDetalle"].ToString());
                        if (nivelDetCue == eNivelDeDetalle.Detalle || nivelDetCue == eNivelDeDetalle.EnResumen) {
                            if (nivelCuen == Configuracion.Nivel) {
                                string codigoCuenta = dr["CodigoCuenta"].ToString();
                                string filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", codigoCuenta);
                                foreach (KeyValuePair<string, string> map in valColumnsMaping) {
                                    if (valDt.Columns.Contains(map.Value)) {
                                        decimal sum = clsLibBalances.SumDataTableRows(valDt, map.Value, filter);
                                        dr[map.Value] = sum;
                                    }
                                }
                                NotificarProgreso(progress, "Totalizando cuentas.... (" + codigoCuenta + ")");
                            }
                        } 
                    }
                }
            }
            return valDt;
        }
        
        /// <summary>
        /// Filters in three steps, each returning a new table: level, then visibility, then,
        /// optionally, accounts without balance. Each notification adds half of TasksPercent, so
        /// with the default of 12 this step adds 6 when zero-balance accounts are included and 12
        /// when they are excluded.
        /// </summary>
        protected virtual DataTable FiltrarCuentas(DataTable valDt) {
            double progress = TasksPercent / 2.0;
            NotificarProgreso(progress, "Aplicando filtros....");
            DataTable dt = ObtenerCuentasFiltradasSegunNivel(valDt);
            dt = ObtenerCuentasMarcardasVisibles(dt);
            if (!Configuracion.IncluirCuentaSaldoCero) {
                NotificarProgreso(progress, "Excluyendo cuentas con saldo cero....");
                dt = ObtenerCuentasConSaldo(dt);
            }
            return dt;
        }

        protected virtual DataTable ObtenerCuentasFiltradasSegunNivel(DataTable valDt) {
            return ObtenerCuentasFiltradasSegunNivel(valDt, "<=");
        }

        /// <summary>
        /// Sets RowFilter on the input's DefaultView and copies the matching rows with ToTable. The
        /// result is detached from the input, but the input's default view stays filtered
        /// afterwards.
        /// </summary>
        protected virtual DataTable ObtenerCuentasFiltradasSegunNivel(DataTable valDt, string valOperadorComprador) {
            if (valDt == null) {
                return null;
            }
            string filter = LibDb.Sql.SqlIntValueWithOperators(string.Empty, "NivelCuenta", Configuracion.Nivel,
                                                                                                "AND", valOperadorComprador);
            valDt.DefaultView.RowFilter = filter;
            return valDt.DefaultView.ToTable();
        }

        /// <summary>
        /// Sets Visible to N on the input table itself for Total rows whose NivelCuenta passes a
        /// &gt;= comparison with the configured level. It then returns a copy of the rows matched
        /// by the Visible filter. Called after the level filter, this means Total rows at exactly
        /// the configured level; with Nivel 3, only level-3 totals are hidden.
        /// </summary>
        protected virtual DataTable ObtenerCuentasMarcardasVisibles(DataTable valDt) {
            if (valDt == null) {
                return null;
            }
            string filter = LibDb.Sql.SqlIntValueWithOperators(string.Empty, "NivelCuenta", Configuracion.Nivel,
                                                              true, "AND", ">=");
            filter = LibDb.Sql.SqlEnumValueWithAnd(filter, "TipoMovimiento", (int)eTipoEsquemaDeBalanceMov.Total);
            DataRow[] drSubtotales = valDt.Select(filter);
            if (drSubtotales != null && drSubtotales.Length > 0) {
                foreach (DataRow dr in drSubtotales) {
                    dr["Visible"] = LibConvert.BoolToSN(false);
                }
            }
            filter = LibDb.Sql.SqlBoolValueWithAnd(string.Empty, "Visible", true);
            valDt.DefaultView.RowFilter = filter;
            return valDt.DefaultView.ToTable();
        }

        /// <summary>
        /// Keeps a row when any of four tests holds: it is a title, section or subtotal type; a
        /// matched account row has a non-zero amount; it has its own non-zero amount; or it is at
        /// level 1. Null input gives null, and cancellation discards the copy and returns null.
        /// Each row runs a Select over the whole table, so the cost grows with the square of the
        /// row count.
        /// </summary>
        protected virtual DataTable ObtenerCuentasConSaldo(DataTable valDt) {
            DataTable dtResult = null;
            if (valDt != null) {
                // Clone copies only the schema, so ImportRow below brings in each kept row with
                // its values.
                dtResult = valDt.Clone();
                foreach (DataRow dr in valDt.Rows) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    bool tieneMontos = LienaTieneMontos(dr);
                    bool esDeTituloOTotales = LineaEsDeTituloOTotales(dr);
                    bool tieneCuentasHijasConSaldos = LineaTieneCuentasDeDetalleConSaldo(dr);
                    bool esDeCuentaDePrimerNivel = LineaEsDePrimerNivel(dr);
                    if (esDeTituloOTotales || tieneCuentasHijasConSaldos || tieneMontos || esDeCuentaDePrimerNivel) {
                        dtResult.ImportRow(dr);
                    }
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Writes NivelInf for every row, based on the deepest NivelCuenta in the table.
        /// Cancellation breaks the loop and returns the partly updated table instead of null.
        /// </summary>
        protected virtual DataTable ActualizarNivelInf(DataTable valDt) {
            if (valDt == null) {
                return null;
            }
            if (LibDataTable.DataTableHasRows(valDt)) {
                double progress = (double)TasksPercent / valDt.Rows.Count;
                // Example: with levels 1 to 4, the maximum is 4, so level 1 gets NivelInf 4 and
                // level 4 gets 1, which puts the deepest accounts in SaldoNivel1.
                int maxNivelInf = LibConvert.ToInt(valDt.Compute("MAX(NivelCuenta)", string.Empty));                
                foreach (DataRow dr in valDt.Rows) {
                    if (BackGroundWorkerCancellPending()) {
                        break;
                    }
                    NotificarProgreso(progress, "Actualizando nivel de información para la cuenta " + dr["CodigoCuenta"].ToString() + "....");
                    int nivelCuenta = LibConvert.ToInt(dr["NivelCuenta"]);
                    dr["NivelInf"] = NivelInf(maxNivelInf, nivelCuenta, Configuracion.Nivel);
                }
            }
            return valDt;
        }

        /// <summary>
        /// Needs NivelInf already filled, because the target column is SaldoNivel followed by that
        /// value. A row gets a formatted amount when it is EnResumen or Subtotal, has NivelCuenta
        /// at least the configured level, or is a total or subtotal movement. A Detalle row at
        /// exactly the configured level is written only if some row names it as CodigoCuentaPadre
        /// or its Monto isn't zero; otherwise its cell stays unset.
        /// </summary>
        protected virtual DataTable ActualizarColumnasSaldoNivel(DataTable valDt) {            
            if (valDt == null) {
                return null;
            }
            if (LibDataTable.DataTableHasRows(valDt)) {
                double progress = (double)TasksPercent / valDt.Rows.Count;                                
                foreach (DataRow dr in valDt.Rows) {                    
                    if (BackGroundWorkerCancellPending() ) {
                        break;
                    }
                    NotificarProgreso(progress, "Actualizando saldos para la cuenta " + dr["CodigoCuenta"].ToString() + "....");
                    int nivelCuenta = LibConvert.ToInt(dr["NivelCuenta"]);
                    decimal monto = LibConvert.ToDec(dr["Monto"]);
                    // Example: NivelInf 2 targets SaldoNivel2; NivelInf 11 targets a column that
                    // doesn't exist, so the row is skipped.
                    string prompt = "SaldoNivel" + dr["NivelInf"];
                    eTipoEsquemaDeBalanceMov tipoMov = (eTipoEsquemaDeBalanceMov)LibConvert.DbValueToEnum(dr["TipoMovimiento"].ToString());
                    eNaturaleza naturaleza = clsENaturaleza.ToEnum(dr["Naturaleza"].ToString());                    
                    eNivelDeDetalle cuentaTituloOSubtotal = clsENivelDeDetalle.ToEnum(dr["NivelDetalle"].ToString());
                    eDescripcionDefCuenta descripcionDefCuenta = clsEDescripcionDefCuenta.ToEnum(dr["DescripcionDefCuenta"].ToString());
                    if (valDt.Columns.Contains(prompt)) {                        
                        if (cuentaTituloOSubtotal == eNivelDeDetalle.EnResumen || cuentaTituloOSubtotal == eNivelDeDetalle.Subtotal || nivelCuenta >= Configuracion.Nivel
                            || clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(tipoMov)) {
                            //ACONTECE CUANDO SE MUSTRA NIVEL SOLO DE TÍTULOS
                            if (cuentaTituloOSubtotal == eNivelDeDetalle.Detalle && nivelCuenta == Configuracion.Nivel) {
                                string filter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuentaPadre", dr["CodigoCuenta"].ToString());
                                if (LibDataTable.HasAnyRowWithFilter(valDt, filter) || monto != 0) {
                                    dr[prompt] = MontoParaMostrarSegunNaturaleza(monto, naturaleza,tipoMov,descripcionDefCuenta);
                                }
                            } else {
                                dr[prompt] = MontoParaMostrarSegunNaturaleza(monto, naturaleza, tipoMov, descripcionDefCuenta);
                            }
                        }
                    }
                }
            }
            return valDt;
        }

        /// <summary>
        /// The nth map entry is formatted into SaldoNivel n, regardless of the row's NivelInf. Row
        /// selection matches ActualizarColumnasSaldoNivel, without the extra Detalle check.
        /// Cancellation breaks the loop and returns the partial table.
        /// </summary>
        protected virtual DataTable ActualizarColumnasSaldoNivelMultiMontos(DataTable valDt, Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }
            if (LibDataTable.DataTableHasRows(valDt)) {
                double progress = (double)TasksPercent / valDt.Rows.Count;                
                foreach (DataRow dr in valDt.Rows) {
                    if (BackGroundWorkerCancellPending() ) {
                        break;
                    }
                    NotificarProgreso(progress, "Actualizando saldos para la cuenta " + dr["CodigoCuenta"].ToString() + "....");
                    int nivelCuenta = LibConvert.ToInt(dr["NivelCuenta"]);                    
                    eNivelDeDetalle cuentaTituloOSubtotal = clsENivelDeDetalle.ToEnum(dr["NivelDetalle"].ToString());
                    eTipoEsquemaDeBalanceMov tipoMov = (eTipoEsquemaDeBalanceMov)LibConvert.DbValueToEnum(dr["TipoMovimiento"].ToString());
                    eDescripcionDefCuenta descripcionDefCuenta = clsEDescripcionDefCuenta.ToEnum(dr["DescripcionDefCuenta"].ToString());
                    if (cuentaTituloOSubtotal == eNivelDeDetalle.EnResumen || cuentaTituloOSubtotal == eNivelDeDetalle.Subtotal || nivelCuenta >= Configuracion.Nivel
                        || clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(tipoMov)) {
                        int colIndex = 1;
                        foreach (KeyValuePair<string, string> map in valColumnsMaping) {
                            string promptColMonto = "SaldoNivel" + colIndex.ToString();
                            if (valDt.Columns.Contains(map.Value) && valDt.Columns.Contains(promptColMonto)) {
                                decimal monto = LibConvert.ToDec(dr[map.Value]);
                                eNaturaleza naturaleza = clsENaturaleza.ToEnum(dr["Naturaleza"].ToString());
                                dr[promptColMonto] = MontoParaMostrarSegunNaturaleza(monto, naturaleza, tipoMov, descripcionDefCuenta);
                            }
                            // colIndex advances even when an entry is skipped, so each entry keeps
                            // its position; for example, the third entry always goes to
                            // SaldoNivel3.
                            colIndex++;
                        }
                    }
                }
            }
            return valDt;
        }

        /// <summary>
        /// Merges into a fresh table with CodigoCuenta, DescripcionCuenta and one decimal column
        /// per source TableName.
        /// </summary>
        protected virtual DataTable MargeCuentas(DataTable[] valDts, int valIndexTablaBase){
            return MargeCuentas(valDts, valIndexTablaBase, DtEstructuraMargeCuentas(valDts));            
        }

        /// <summary>
        /// Walks every source table in array order and puts each row's Monto1 into the result
        /// column named after that table, matching rows by CodigoCuenta. Nothing happens unless
        /// valDts has an element and valIndexTablaBase is a valid index into it. A code gets its
        /// result row from the first table in which its Monto1 isn't zero, and zero amounts never
        /// create rows or overwrite cells. Cancellation returns null.
        /// </summary>
        protected virtual DataTable MargeCuentas(DataTable[] valDts, int valIndexTablaBase, DataTable valDtResult) {
            if (valDts != null && valDts.Length > 0 &&
                 -1 < valIndexTablaBase && valIndexTablaBase < valDts.Length) {                
                // Progress per row is TasksPercent over the first table's row count, but rows of
                // all tables notify, so two equal-sized tables add twice TasksPercent.
                double progress = (double)TasksPercent / LibDataTable.RowCount(valDts[0].Select());
                foreach (DataTable dtSource in valDts) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    foreach (DataRow dr in dtSource.Rows) {
                        if (BackGroundWorkerCancellPending()) {
                            return null;
                        }                        
                        NotificarProgreso(progress, "Comparando cuenta " + dr["CodigoCuenta"].ToString() + "....");
                        // The source TableName doubles as the result column name, which holds when
                        // the result was built by DtEstructuraMargeCuentas from the same tables.
                        string columnName = dtSource.TableName;                        
                        string filter = string.Format("CodigoCuenta='{0}'", dr["CodigoCuenta"].ToString());
                        DataRow[] dRows = valDtResult.Select(filter);
                        if (dRows != null && dRows.Length > 0) {
                            LlenarDataRow(dRows[0], dr, columnName);
                        } else {
                            DataRow newRow = LlenarDataRow(valDtResult.NewRow(), dr, columnName);
                            // LlenarDataRow leaves a row empty when Monto1 is zero, and this check
                            // drops such a row instead of adding it.
                            if (LibConvert.ToDec(dr["Monto1"]) != 0) {
                                LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(valDtResult, newRow);
                            }
                        }
                    }
                }
            }
            return valDtResult;
        }

        /// <summary>
        /// Concatenates the rows of all non-null tables, the first one included, into a clone of
        /// the first table's schema renamed to valResultTableName, so the other tables are expected
        /// to share that layout. Cancellation stops copying and returns the rows copied so far.
        /// </summary>
        protected DataTable JoinDataTables(string valResultTableName, params DataTable[] valTables) {            
            DataTable dtResult=null;
            if (valTables != null && valTables.Length > 0) {
                if (valTables[0] != null) {
                    dtResult = valTables[0].Clone();
                    dtResult.TableName = valResultTableName;
                }
                foreach (DataTable dt in valTables) {
                    if (BackGroundWorkerCancellPending()) {
                        break;
                    }
                    if (dt != null) {
                        LibDataTable.CopyRowsFromDt1ToDt2(dt, dtResult, 0, dt.Rows.Count);
                    }
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Adds one decimal column per table, named by its TableName, after CodigoCuenta and
        /// DescripcionCuenta. Two tables with the same name, or a table named like either of those
        /// columns, make Columns.Add throw DuplicateNameException.
        /// </summary>
        protected DataTable DtEstructuraMargeCuentas(DataTable[] valDts) {
            DataTable dtResult = new DataTable("Cuentas");
            dtResult.Locale = CultureInfo.InvariantCulture;
            dtResult.Columns.Add("CodigoCuenta", typeof(string));
            dtResult.Columns.Add("DescripcionCuenta", typeof(string));
            if (valDts != null && valDts.Length > 0) {
                foreach (DataTable dt in valDts) {
                    dtResult.Columns.Add(dt.TableName, typeof(decimal));
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Adds a Diferencia expression column that subtracts the decimal columns in column order;
        /// for example, tables named P1, P2 and P3 give ([P1]-[P2]-[P3]). An expression column is
        /// read-only, and cancellation returns null.
        /// </summary>
        protected DataTable DtEstructuraMargeDiferencia(DataTable[] valDts) {
            DataTable dtResult = DtEstructuraMargeCuentas(valDts);
            if (valDts != null && valDts.Length > 0) {
                string expr = string.Empty;
                foreach (DataColumn dc in dtResult.Columns) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    if (dc.DataType == typeof(System.Decimal)) {
                        if (expr.Length > 0) {
                            expr += "-";
                        }
                        expr += "[" + dc.ColumnName + "]";
                    }
                }
                DataColumn dcDiferencia = new DataColumn("Diferencia", typeof(System.Decimal));
                dcDiferencia.DefaultValue = decimal.Zero;
                // With a single table the expression is just that column in parentheses.
                dcDiferencia.Expression = "(" + expr + ")";
                dtResult.Columns.Add(dcDiferencia);
            }
            return dtResult;
        }

        /// <summary>
        /// Copies a source row into a result row and sets the column named valPromptPeriodo to the
        /// source's Monto1; when Monto1 is zero, the row is returned unchanged. A detached row
        /// starts from the source values by position, padded with zeros, with every source decimal
        /// column zeroed so no amount lands in the wrong period column. An existing row starts from
        /// its own values, so amounts already set for other periods survive.
        /// </summary>
        protected DataRow LlenarDataRow(DataRow valDRowNueva, DataRow valDrInforme, string valPromptPeriodo) {
            List<object> lstDatos=null;
            decimal montoActual = LibConvert.ToDec(valDrInforme["Monto1"]);
                if (montoActual != 0) {
                if (valDRowNueva.RowState == DataRowState.Detached) {
                    lstDatos = new List<object>(valDrInforme.ItemArray);
                    // Example: a source with CodigoCuenta, DescripcionCuenta and Monto1 and a
                    // target with CodigoCuenta, DescripcionCuenta, P1 and P2 give [code,
                    // description, amount], then [code, description, amount, 0], then [code,
                    // description, 0, 0] once decimals are zeroed.
                    for (int i = (int)LibMath.Abs(valDRowNueva.ItemArray.Length - valDrInforme.ItemArray.Length), f = 0; f < i; f++) {
                        if (BackGroundWorkerCancellPending()) {
                            return null;
                        }
                        lstDatos.Add(decimal.Zero);
                    }
                    foreach (DataColumn dc in valDrInforme.Table.Columns) {
                        if (dc.DataType==typeof(decimal)) {
                            lstDatos[dc.Ordinal] = decimal.Zero;
                        }
                    }
                } else {
                    lstDatos = new List<object>(valDRowNueva.ItemArray);
                }
                // Values at the ordinals of read-only columns, such as the Diferencia expression
                // column, are dropped before ItemArray is assigned, because those columns are
                // computed.
                foreach (DataColumn dc in valDRowNueva.Table.Columns) {
                    if (dc.ReadOnly) {
                        lstDatos.RemoveAt(dc.Ordinal);
                    }
                }
                valDRowNueva.ItemArray = lstDatos.ToArray();
                if (valDRowNueva.Table.Columns.Contains(valPromptPeriodo)) {
                    valDRowNueva[valPromptPeriodo] = montoActual;
                }

            }
            return valDRowNueva;
        }

        /// <summary>
        /// True as soon as any decimal column of the row holds a non-zero value; text columns such
        /// as SaldoNivel are not examined. Cancellation makes it return false.
        /// </summary>
        protected virtual bool LienaTieneMontos(DataRow valDrInforme) {
            if (valDrInforme == null) {
                return false;
            }
            bool result = false;
            foreach (DataColumn dc in valDrInforme.Table.Columns) {
                if (BackGroundWorkerCancellPending()) {
                    return false;
                }
                if (dc.DataType.Equals( typeof(decimal) )) {
                    if (LibConvert.ToDec(valDrInforme[dc.ColumnName].ToString()) != 0) {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Selects rows whose CodigoCuenta, cut by a Mid expression to this code's length, equals
        /// this code, and returns true if any of them has a non-zero amount per LienaTieneMontos.
        /// </summary>
        protected virtual bool LineaTieneCuentasDeDetalleConSaldo(DataRow valDrInforme) {
            if (valDrInforme == null) {
                return false;
            }
            bool result = false;            
            string codigoCuenta = valDrInforme["CodigoCuenta"].ToString();
            string filter = string.Empty;
            // An empty code leaves the filter empty, and DataTable.Select with an empty filter
            // returns every row of the table.
            if (!LibString.IsNullOrEmpty(codigoCuenta)) {
                filter = LibDb.Sql.Mid("CodigoCuenta",1,LibString.Len(codigoCuenta)) +" = " + LibDb.Sql.ToSqlValue(codigoCuenta) ;
            }
            LibDb.Sql.SqlValueWithAnd(filter,"TipoMovimiento",clsETipoEsquemaDeBalanceMov.ToString(eTipoEsquemaDeBalanceMov.Detalle));
            DataRow[] rows = valDrInforme.Table.Select(filter);
            foreach (DataRow row in rows) {
                if (BackGroundWorkerCancellPending()) {
                    return false;
                }
                if (LienaTieneMontos(row)) {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Only the eleven listed types count as title or total lines; any other type, Detalle and
        /// Total included, returns false.
        /// </summary>
        protected virtual bool LineaEsDeTituloOTotales(DataRow valDrInforme) {
            if (valDrInforme == null) {
                return false;
            }
            eTipoEsquemaDeBalanceMov tipoMov = (eTipoEsquemaDeBalanceMov)LibConvert.DbValueToEnum(valDrInforme["TipoMovimiento"].ToString());
            switch (tipoMov) {
                case eTipoEsquemaDeBalanceMov.Titulo:
                case eTipoEsquemaDeBalanceMov.Subtotal:
                case eTipoEsquemaDeBalanceMov.Seccion:
                case eTipoEsquemaDeBalanceMov.SubSeccion:
                case eTipoEsquemaDeBalanceMov.Activo:
                case eTipoEsquemaDeBalanceMov.SubActivo:
                case eTipoEsquemaDeBalanceMov.Pasivo:
                case eTipoEsquemaDeBalanceMov.SubPasivo:
                case eTipoEsquemaDeBalanceMov.Patrimonio:
                case eTipoEsquemaDeBalanceMov.SubPatrimonio:
                case eTipoEsquemaDeBalanceMov.PasivoMasPatrimonio:
                    return true;
                default: 
                    return false;
            }
        }

        /// <summary>
        /// Through this test, ObtenerCuentasConSaldo keeps every level-1 row, whatever its balance.
        /// </summary>
        protected virtual bool LineaEsDePrimerNivel(DataRow valDrInforme) {
            if (valDrInforme == null) {
                return false;
            }
            return LibConvert.ToInt(valDrInforme["NivelCuenta"].ToString()) == 1;
        }

        /// <summary>
        /// Returns the enum's name as text, blanked for PasivoMasPatrimonio, TotalGeneral and
        /// SubTotalGeneral lines.
        /// </summary>
        protected virtual string DeterminarDescripcionDefCuenta(eDescripcionDefCuenta valDescripcionDefCta, eTipoEsquemaDeBalanceMov valTipoEsquemaDeBalanceMov) {
            string result = valDescripcionDefCta.ToString();
            if (valTipoEsquemaDeBalanceMov == eTipoEsquemaDeBalanceMov.PasivoMasPatrimonio
                || valTipoEsquemaDeBalanceMov == eTipoEsquemaDeBalanceMov.TotalGeneral
                || valTipoEsquemaDeBalanceMov == eTipoEsquemaDeBalanceMov.SubTotalGeneral) {
                result = string.Empty;
            }
            return result;
        }

        #region Métodos Generales

        /// <summary>
        /// Formats to two decimals. For a Deudora nature the sign is flipped unless the line is
        /// Detalle or Total with DescripcionDefCuenta set to Deudores. Example: 150 with Deudora on
        /// a Subtotal line is formatted from -150, while the same amount on a Detalle line with
        /// Deudores stays 150; any other nature keeps the sign.
        /// </summary>
        private string MontoParaMostrarSegunNaturaleza(decimal valMonto, eNaturaleza valNaturaleza
            , eTipoEsquemaDeBalanceMov valTipoMovimiento, eDescripcionDefCuenta valDescripcionDefCuenta) {
            string result = LibConvert.NumToString(valMonto,2,true);
            if (valNaturaleza == eNaturaleza.Deudora) {
                if ((valTipoMovimiento == eTipoEsquemaDeBalanceMov.Detalle || valTipoMovimiento == eTipoEsquemaDeBalanceMov.Total) && valDescripcionDefCuenta == eDescripcionDefCuenta.Deudores) {
                    result = LibConvert.NumToString(valMonto,2, true);
                } else {
                result=LibConvert.NumToString(valMonto*-1,2, true);
                }
            }
            return result;
        }

        /// <summary>
        /// Checked at the top of loop iterations, so a cancel request takes effect between rows.
        /// </summary>
        protected bool BackGroundWorkerCancellPending() {
            if (Worker == null) {
                return false;
            }
            return Worker.CancellationPending;
        }

        /// <summary>
        /// Skips reporting once cancellation is requested, so a cancelled run sends no further
        /// messages.
        /// </summary>
        private void MuestraBarraDeProgreso(double valProgress, string valMessage) {
            if (Worker != null && !BackGroundWorkerCancellPending()) {
                Worker.ReportProgress(valProgress, valMessage, true);
            }            
        }

        /// <summary>
        /// valProgress is an increment, not a position: with TasksPercent 12 and a four-row loop,
        /// each call adds 3 and the reported value rises by 12 over the loop. Only the constructor
        /// resets TasksProgress, so the reported value keeps growing across all steps of one
        /// instance.
        /// </summary>
        protected void NotificarProgreso(double valProgress, string valMessage) {
            TasksProgress = valProgress + TasksProgress;
            MuestraBarraDeProgreso(TasksProgress, valMessage); 
        }

        /// <summary>
        /// Delegates to the configuration; the constructor calls it only when restating.
        /// </summary>
        protected decimal ObtenerFactorDeInflacion() {
            return Configuracion.ObtenerFactorDeInflacion();
        }

        /// <summary>
        /// Reverses the level so the deepest level maps to 1; for example, with a maximum of 5,
        /// level 2 gives 4.
        /// </summary>
        protected int NivelInf(int valMaxNivelInf, int valNivelCuenta, int valNivelInformeSeleccionado) {
            return (valMaxNivelInf + 1) - valNivelCuenta;
        }

        /// <summary>
        /// No line unless MostrarLineaDeTotal is set and the movement is a total or subtotal.
        /// SubPasivoMasPatrimonio and TotalPasivoMasPatrimonio are always dotted; other totals are
        /// double when TotalUsaDobleRaya is set and dotted otherwise. The enum's name is returned
        /// as text for the TipoLinea column.
        /// </summary>
        protected string DeterminarTipoLinea(eTipoEsquemaDeBalanceMov valTipoEsquemaDeBalanceMov, bool valMostrarLineaDeTotal, bool valTotalUsaDobleRaya) {
            eInformeTipoLinea valor = eInformeTipoLinea.Singuna;
            if (valMostrarLineaDeTotal && clsEsquemaDeBalanceMovNav.EsTipoMovimientoDeTotalOSubtotal(valTipoEsquemaDeBalanceMov)) {
                if (valTipoEsquemaDeBalanceMov == eTipoEsquemaDeBalanceMov.SubPasivoMasPatrimonio || valTipoEsquemaDeBalanceMov == eTipoEsquemaDeBalanceMov.TotalPasivoMasPatrimonio) {
                    valor = eInformeTipoLinea.Punteada;
                } else if (valTotalUsaDobleRaya) {
                    valor = eInformeTipoLinea.Doble;
                } else {
                    valor = eInformeTipoLinea.Punteada;
                }
            }
            return valor.ToString();
        }

        #endregion

        #endregion Metodos
    }
}
