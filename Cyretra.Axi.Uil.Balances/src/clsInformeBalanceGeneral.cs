/*
 * Builds the balance sheet family of reports as DataTables: detailed, historical against restated,
 * comparison over several periods, differences between periods, and the statement of changes in
 * equity. EjecutarInforme picks a pipeline from Configuracion.InformeBalance. Most pipelines fetch
 * account sections through stored procedures, merge them, apply the balance scheme, resolve
 * calculated accounts and totals, filter, set level data, and then mark every row when assets and
 * liabilities plus equity do not balance. The multi-period reports compute each period with a
 * separate instance of this class, which gets a cloned configuration and shares this instance's
 * Worker. Long steps check BackGroundWorkerCancellPending and report through NotificarProgreso, so
 * a cancelled run returns null or a partly filled table.
 */
using LibCyretra.Aos.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibCyretra.Aos.DefGen;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Uil.Report;


namespace Cyretra.Axi.Uil.Balances {
    partial class clsInformeBalanceGeneral: clsInformeBase {

        /// <summary>
        /// Worker is not assigned here, unlike the overload below.
        /// </summary>
        public clsInformeBalanceGeneral(clsInformeConfiguracion initConfiguracion)
            : base(initConfiguracion) {
        }

        public clsInformeBalanceGeneral(clsInformeConfiguracion initConfiguracion, LibProgressManager initWorker)
            : base(initConfiguracion) {
            // This worker is handed to every per-period instance and income-statement calculation
            // created by this class, so one cancel request and one progress channel reach all of
            // them.
            this.Worker = initWorker;
        }

        /// <summary>
        /// Any InformeBalance value not listed below falls through to null. A chosen pipeline can
        /// also return null when its first fetch yields nothing or the run is cancelled.
        /// </summary>
        public override System.Data.DataTable EjecutarInforme() {
            switch (Configuracion.InformeBalance) {
                // The four detailed variants run the same code here; whatever sets them apart
                // comes from the Configuracion values that the queries and base steps read.
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoContable: {
                        return EjecutarInformeDetallado();
                    }
                case clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado: {
                        return EjecutarInformeHistoricoVsReexpresado();
                    }
                case clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos: {
                        return EjecutarInformeComparativoDosOMasPeriodos();
                    }
                case clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste: {
                        return EjecutarInformeSaldosReajuste();
                    }
                case clsInformeRpt.eInformeBalance.BalanceGeneralPorDiferencnias: {
                        return EjecutarInformePorDiferencnias();
                    }
                case clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio: {
                        return EjecutarInformeMovCtasDePatrimonio();
                    }
            }
            return null;
        }

        /// <summary>
        /// Writes valTipoInforme into Configuracion before querying, and the change outlives the
        /// call. For example, after EjecutarInformeHistoricoVsReexpresado it holds
        /// BalanceReexpresado.
        /// </summary>
        protected override DataTable ObtenerCuentas(eTipoInforme valTipoInforme) {
            Configuracion.TipoInforme = valTipoInforme;
            DataTable dtActFijo = null;
            DataTable dtActOtro = null;
            DataTable dtPasivo = null;
            DataTable dtDepreciacion = null;
            DataTable dtInventario = null;
            DataTable dtPatrimonio = null;
            DataTable dtCuentaOrden = null;
            // Progress is split into seven equal parts. With TasksPercent 70 each section reports
            // 10. When the order-accounts section is skipped, only 60 is reported.
            double percentStep = this.TasksPercent / 7d;

            // Cancellation is checked before each section. Once it is pending, the remaining
            // tables stay null and are still handed to JoinDataTables.
            if (!BackGroundWorkerCancellPending()) {
                NotificarProgreso(percentStep, "Creando Sección de Activos Fijos....");
                dtActFijo = this.SeccionActivosFijos();
            }
            if (!BackGroundWorkerCancellPending()) {
                NotificarProgreso(percentStep, "Creando Sección de Depreciación Acumulada....");
                dtDepreciacion = this.SeccionDepreciacion();
            }
            if (!BackGroundWorkerCancellPending()) {
                NotificarProgreso(percentStep, "Creando Sección de Inventarios....");
                dtInventario = this.SeccionInventarios();
            }
            if (!BackGroundWorkerCancellPending()) {
                NotificarProgreso(percentStep, "Creando Sección de Otros Activos....");
                dtActOtro = this.SeccionOtrosActivos();
            }
            if (!BackGroundWorkerCancellPending()) {
                NotificarProgreso(percentStep, "Creando Sección de Pasivos....");
                dtPasivo = this.SeccionPasivos();
            }

            if (!BackGroundWorkerCancellPending()) {
                NotificarProgreso(percentStep, "Creando Sección de Patrimonio....");
                dtPatrimonio = this.SeccionPatrimonio();
            }

            // Memorandum (order) accounts are queried only when the current company uses them.
            // Otherwise dtCuentaOrden stays null.
            if (!BackGroundWorkerCancellPending() && Configuracion.CompaniaActual.UsaCuentasDeOrden) {
                NotificarProgreso(percentStep, "Creando Sección de Cuentas de Orden....");
                dtCuentaOrden = this.SeccionCuentasDeOrden();
            }
            // Sections are joined in the order they were fetched: fixed assets, depreciation,
            // inventories, other assets, liabilities, equity, order accounts. The report type's
            // name goes in as the first argument.
            return JoinDataTables(valTipoInforme.ToString(), dtActFijo, dtDepreciacion, dtInventario, dtActOtro, dtPasivo, dtPatrimonio, dtCuentaOrden);
        }

        /// <summary>
        /// Produces one balance table per period between FechaDesde and FechaCorte. Each is
        /// computed by a new instance whose cloned configuration is limited to that period's dates.
        /// Returns null on cancellation and an empty array when no periods are found. valColumnsMap
        /// always comes back non-null.
        /// </summary>
        protected override DataTable[] ObtenerCuentasPeriodosEntreDosFechas(out Dictionary<string, string> valColumnsMap, eTipoInforme valTipoInforme) {
            valColumnsMap = new Dictionary<string, string>();
            List<DataTable> lstDt = new List<DataTable>();
            clsPeriodo[] periodosEntreFechas = Configuracion.GetPeriodosEntreDosFechas(Configuracion.FechaDesde, Configuracion.FechaCorte);
            if (periodosEntreFechas != null) {
                int columnIndex = 0;
                // The per-period progress step divides TasksPercent by the number of movements in
                // the balance scheme.
                double percentStep = (double)this.TasksPercent / (double)Configuracion.EsquemaDeBalance.MovimientosDeEsquema.Count;
                foreach (clsPeriodo periodo in periodosEntreFechas) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    NotificarProgreso(percentStep, "Calculando periodo " + periodo.NombreDePeriodo + "....");
                    // The period settings below are written to the clone, so this instance's dates
                    // and period stay as they were for the later pipeline steps.
                    clsInformeConfiguracion infConfig = Configuracion.Clone();
                    infConfig.ConsecutivoPeriodo = periodo.ConsecutivoPeriodo;
                    infConfig.FechaDesde = periodo.FechaApertura;
                    infConfig.FechaHasta = periodo.FechaCierre;
                    // With the detailed financial variant forced, the nested
                    // ActualizarCuentasCalculadas takes the single-amount branch of
                    // ActualizarTotalResultadoDelEjecicio.
                    infConfig.InformeBalance = clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero;
                    clsInformeBalanceGeneral informeBalanceGeneral = new clsInformeBalanceGeneral(infConfig, this.Worker);
                    DataTable dt = informeBalanceGeneral.ObtenerCuentas(valTipoInforme);
                    // Calculated accounts are resolved here for each period. That is why the
                    // comparative and difference pipelines do not call ActualizarCuentasCalculadas
                    // again.
                    dt = informeBalanceGeneral.ActualizarCuentasCalculadas(dt);
                    if (dt != null) {
                        // columnIndex counts only the tables that came back. With periods Ene, Feb
                        // and Mar, where Feb returns null, the map is Ene→Monto1 and Mar→Monto2.
                        // Two periods with the same name would make Dictionary.Add throw.
                        columnIndex++;
                        dt.TableName = periodo.NombreDePeriodo;
                        lstDt.Add(dt);
                        valColumnsMap.Add(dt.TableName, "Monto" + columnIndex.ToString());
                    }

                }
            }
            return lstDt.ToArray();
        }

        /// <summary>
        /// Runs the base totalling, then sets the liabilities-plus-equity total row to the sum of
        /// the Pasivo and Patrimonio rows. A null input gives null.
        /// </summary>
        protected override DataTable TotalizarCuentas(DataTable valDt) {
            if (valDt == null) {
                return null;
            }
            DataTable dt =  base.TotalizarCuentas(valDt);
            // Rows are picked by a CodigoCuenta equal to the name of the
            // CalculaPasivoMasPatrimonio member. Only the first match is written.
            string rowFilter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.CalculaPasivoMasPatrimonio.ToString());
            DataRow[] rows = valDt.Select(rowFilter);
            if(rows != null && rows.Length > 0) {
                // The sum is taken after the base call, from valDt. For example, Pasivo −600 and
                // Patrimonio −400 give −1000.
                decimal pasivoMasPatrimonio = CalcularTotalPasivoMasPatrimonio(valDt, "Monto");
                rows[0]["Monto"] = pasivoMasPatrimonio;

            }
            return dt;
        }


        /// <summary>
        /// Does the same as TotalizarCuentas, once per value column in the map. Map entries whose
        /// value column is missing from valDt are skipped.
        /// </summary>
        protected override DataTable TotalizarCuentasMultiMontos(DataTable valDt, Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }
            DataTable dt = base.TotalizarCuentasMultiMontos(valDt, valColumnsMaping);
            string rowFilter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.CalculaPasivoMasPatrimonio.ToString());
            DataRow[] rows =valDt.Select(rowFilter);
            if (rows != null && rows.Length > 0) {
                foreach (var columnMap in valColumnsMaping) {
                    if (valDt.Columns.Contains(columnMap.Value)) {
                        decimal pasivoMasPatrimonio = CalcularTotalPasivoMasPatrimonio(valDt, columnMap.Value);
                        rows[0][columnMap.Value] = pasivoMasPatrimonio;
                    }
                }
            }
            return dt; 
        }

        /// <summary>
        /// When the company asks for the year's result, the closing-account row of valDt is filled,
        /// and valDt is returned in place of the base result.
        /// </summary>
        protected override DataTable ActualizarCuentasCalculadas(DataTable valDt) {
            DataTable dt = base.ActualizarCuentasCalculadas(valDt);
            if (Configuracion.CalcularResultadoDelEjercicio) {
                dt = ActualizarTotalResultadoDelEjecicio(valDt);
            }
            return dt;
        }

        /// <summary>
        /// Single-amount pipeline. The only map entry has key Monto1 and value Monto. The imbalance
        /// check reads the value column, Monto, together with SaldoNivel1.
        /// </summary>
        DataTable EjecutarInformeDetallado() {
            DataTable dtResult = null;
            DataTable balance = ObtenerCuentas(Configuracion.TipoInforme);
            Dictionary<string, string> columnsMaping = new Dictionary<string, string>();
            columnsMaping.Add("Monto1", "Monto");
            if (balance != null) {
                dtResult = AplicarEsquemaMultiMontos(balance, columnsMaping);
                dtResult = ActualizarCuentasCalculadas(dtResult);
                dtResult = TotalizarCuentas(dtResult);
                dtResult = FiltrarCuentas(dtResult);
                dtResult = ActualizarNivelInf(dtResult);
                dtResult = ActualizarColumnasSaldoNivel(dtResult);
                dtResult = AgregarColectillaDescuadreSiAplica(dtResult, columnsMaping);
            }
            return dtResult;
        }

        /// <summary>
        /// Fetches the same sections twice, historical and then restated. It merges them and maps
        /// each table's name to Monto1 and Monto2. The second fetch leaves
        /// Configuracion.TipoInforme at BalanceReexpresado.
        /// </summary>
        DataTable EjecutarInformeHistoricoVsReexpresado() {
            DataTable dtResult = null;
            DataTable balanceHistorico = ObtenerCuentas(eTipoInforme.BalanceHistorico);
            DataTable balanceReexpresado = ObtenerCuentas(eTipoInforme.BalanceReexpresado);
            DataTable balance = MargeCuentas(new DataTable[] { balanceHistorico, balanceReexpresado }, 0);
            Dictionary<string, string> columnsMaping = new Dictionary<string, string>();
            columnsMaping.Add(balanceHistorico.TableName, "Monto1");
            columnsMaping.Add(balanceReexpresado.TableName, "Monto2");
            if (balance != null) {
                dtResult = AplicarEsquemaMultiMontos(balance, columnsMaping);
                // If CalcularResultadoDelEjercicio is set, the closing-account row gets the
                // historical result in Monto1. Monto2 gets the restated result, or the historical
                // one in a base year.
                dtResult = ActualizarCuentasCalculadas(dtResult);
                dtResult = TotalizarCuentasMultiMontos(dtResult, columnsMaping);
                dtResult = FiltrarCuentas(dtResult);
                dtResult = ActualizarNivelInf(dtResult);
                dtResult = ActualizarColumnasSaldoNivelMultiMontos(dtResult, columnsMaping);
                dtResult = AgregarColectillaDescuadreSiAplica(dtResult, columnsMaping);
            }
            return dtResult;
        }

        /// <summary>
        /// Stores the period-name-to-column map in Configuracion.Tag, merges the per-period tables,
        /// and runs the multi-amount pipeline without a second calculated-account pass. A cancelled
        /// fetch leaves dtResult null.
        /// </summary>
        DataTable EjecutarInformeComparativoDosOMasPeriodos() {
            DataTable dtResult = null;
            Dictionary < string, string > columnsMaping;
            DataTable[] balances = ObtenerCuentasPeriodosEntreDosFechas(out columnsMaping, Configuracion.TipoInforme);
            if (balances != null) {
                Configuracion.Tag = columnsMaping;
                DataTable balance = MargeCuentas(balances, 0);
                if (balance != null) {
                    dtResult = AplicarEsquemaMultiMontos(balance, columnsMaping);
                    dtResult = TotalizarCuentasMultiMontos(dtResult, columnsMaping);
                    dtResult = FiltrarCuentas(dtResult);
                    dtResult = ActualizarNivelInf(dtResult);
                    dtResult = ActualizarColumnasSaldoNivelMultiMontos(dtResult, columnsMaping);
                    dtResult = AgregarColectillaDescuadreSiAplica(dtResult, columnsMaping);
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Like the comparative report, plus a Diferencia entry that maps to itself. The merge also
        /// receives a structure that DtEstructuraMargeDiferencia builds from the period tables.
        /// </summary>
        DataTable EjecutarInformePorDiferencnias() {
            DataTable dtResult = null;
            Dictionary<string, string> columnsMaping;
            DataTable[] balances = ObtenerCuentasPeriodosEntreDosFechas(out columnsMaping, Configuracion.TipoInforme);
            if (balances != null) {
                columnsMaping.Add("Diferencia", "Diferencia");
                Configuracion.Tag = columnsMaping;
                DataTable balance = MargeCuentas(balances, 0, DtEstructuraMargeDiferencia(balances));
                if (balance != null) {
                    dtResult = AplicarEsquemaMultiMontos(balance, columnsMaping);
                    dtResult = TotalizarCuentasMultiMontos(dtResult, columnsMaping);
                    dtResult = FiltrarCuentas(dtResult);
                    dtResult = ActualizarNivelInf(dtResult);
                    dtResult = ActualizarColumnasSaldoNivelMultiMontos(dtResult, columnsMaping);
                    dtResult = AgregarColectillaDescuadreSiAplica(dtResult, columnsMaping);
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Statement of changes in equity. It fetches the movements with the current result
        /// appended, keeps the nominal share capital, then pivots rows by movement description into
        /// one column per equity account.
        /// </summary>
        DataTable EjecutarInformeMovCtasDePatrimonio() {
            DataTable dtResult = null;
            DataTable dt = ObtenerMovCtasDePatrimonio(Configuracion.TipoInforme);
            if (dt != null) {
                decimal capitalSocaialNominal = ObtenerCapitalSocialNominal(dt);
                // Tag holds a decimal here, not a column map as in the comparative reports.
                Configuracion.Tag = capitalSocaialNominal;
                Dictionary<string, string> columnsMaping = new Dictionary<string, string>();
                dtResult = AplicarEsquemaeMovCtasDePatrimonio(dt, ref columnsMaping);
                dtResult = ActualizarTotalResultadoDelEjecicio(dtResult, columnsMaping);
            }
            return dtResult;
        }


        /// <summary>
        /// Every Seccion method sends the same eight parameters: date format, company, period,
        /// account usage, the three dates and the show-report flag. They differ only in the stored
        /// procedure they name.
        /// </summary>
        DataTable SeccionActivosFijos() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp()); 
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo); 
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo); 
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara); 
            refParam.Add("FechaDesde", Configuracion.FechaDesde); 
            refParam.Add("FechaHasta", Configuracion.FechaHasta); 
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGActivoFijo), refParam);
        }

        /// <summary>
        /// Same parameters as SeccionActivosFijos, run against the accumulated depreciation
        /// procedure.
        /// </summary>
        DataTable SeccionDepreciacion() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGDepreciacionAF), refParam);
        }

        /// <summary>
        /// Same parameters as SeccionActivosFijos, run against the inventories procedure.
        /// </summary>
        DataTable SeccionInventarios() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGInventarios), refParam);
        }

        /// <summary>
        /// Same parameters as SeccionActivosFijos, run against the other-assets procedure.
        /// </summary>
        DataTable SeccionOtrosActivos() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGOtrosActivos), refParam);
        }

        /// <summary>
        /// Same parameters as SeccionActivosFijos, run against the liabilities procedure.
        /// </summary>
        DataTable SeccionPasivos() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGPasivos), refParam);
        }

        /// <summary>
        /// Same parameters as SeccionActivosFijos, run against the equity procedure.
        /// </summary>
        DataTable SeccionPatrimonio() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGPatrimonio), refParam);
        }

        /// <summary>
        /// Same parameters as SeccionActivosFijos, run against the order-accounts procedure. It is
        /// called only for companies that use order accounts.
        /// </summary>
        DataTable SeccionCuentasDeOrden() {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGDeOrden), refParam);
        }

        /// <summary>
        /// Unlike the sections, this query takes the previous period's closing date and the current
        /// period's opening date instead of the FechaDesde–FechaHasta range. The appended result
        /// row is added only when the query returns rows.
        /// </summary>
        DataTable ObtenerMovCtasDePatrimonio(eTipoInforme eTipoInforme) {
            DataTable dt = null;
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", Balances.clsLibBalances.DateFormatTemp()); 
            refParam.Add("ConsecutivoCompania", Balances.clsLibBalances.ConsecutivoMultiArchivo); 
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo); 
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara); 
            refParam.Add("FechaCierrePeriodoAnt", Configuracion.CompaniaActual.FechaCierreDelPeriodoAnt(Configuracion.ConsecutivoPeriodo));
            refParam.Add("FechaAperturaPeriodoAct", Configuracion.PeriodoActual.FechaApertura);
            dt = clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BalanceMovCtasDePatrimonio), refParam);
            AgregarResultadoDelEjercicioPeriodoActual(ref dt);
            return dt;
        }

        /// <summary>
        /// A row for the current period's profit or loss is appended by copying the last row of the
        /// query result. A result with no rows, or no table, is left as it is.
        /// </summary>
        private void AgregarResultadoDelEjercicioPeriodoActual(ref DataTable vDtResult) {
            if (!LibCyretra.DbAdo.LibDataTable.DataTableHasRows(vDtResult)) {
                return;
            }
            // The clone switches to the standard income-statement scheme and the detailed
            // financial income statement. This lets MontoResultadoDelEjercicio compute the
            // period's profit or loss without touching Configuracion.
            clsInformeConfiguracion infConfig = Configuracion.Clone();
            infConfig.EsquemaDeBalance = Balances.clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(Balances.clsLibBalances.ConsecutivoMultiArchivo,
                Configuracion.ConsecutivoPeriodo, eTipoEsquemaDeBalance.EstadoDeResultado, Configuracion, Worker);
            infConfig.InformeBalance = clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero;
            decimal gananciaPerdidaPeriodoAct = clsInformeEstadoDeResultado.MontoResultadoDelEjercicio(infConfig, Worker);

            DataRow newRow = vDtResult.NewRow();
            // The copied CodigoCuenta decides where the row lands when pivoted. A closing-of-year
            // account goes to Superavit (Pérdida) and the capital stock account goes to the
            // capital column. Any other account gets a new column named after the overwritten
            // DescripcionCuenta.
            LibCyretra.DbAdo.LibDataTable.CopyValuesFromRow1ToRow2(vDtResult.Rows[vDtResult.Rows.Count - 1], newRow);
            newRow["DescripcionCuenta"] = "Ganancia y Pérdida del Periodo Actual";
            newRow["DescripcionMov"] = "Ganancia y Pérdida del Periodo Actual";
            newRow["Monto1"] = gananciaPerdidaPeriodoAct;
            LibCyretra.DbAdo.LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(vDtResult, newRow);
        }

        /// <summary>
        /// Pivots movement rows into the table built by DtEstructuraMovCtasDePatrimonio. There is
        /// one row per distinct DescripcionMov and one amount column per equity account caption.
        /// Returns null on null input or cancellation. Input without rows returns the empty
        /// structure.
        /// </summary>
        DataTable AplicarEsquemaeMovCtasDePatrimonio(DataTable valDt, ref Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }
            // The caller's dictionary is replaced by a new one, which
            // DtEstructuraMovCtasDePatrimonio then fills.
            valColumnsMaping = new Dictionary<string, string>();
            DataTable esquemaDt = DtEstructuraMovCtasDePatrimonio(valDt, ref valColumnsMaping);
            if (LibCyretra.DbAdo.LibDataTable.DataTableHasRows(valDt)) {
                // Progress is reported per source row. TasksPercent 50 over 200 rows gives 0.25
                // per row.
                double casaSum = (double)this.TasksPercent / (double)valDt.Rows.Count;
                foreach (DataRow row in valDt.Rows) {
                    if (BackGroundWorkerCancellPending()) {
                        return null;
                    }
                    NotificarProgreso(casaSum, "Aplicando esquema movimientos cuentas de patrimonio....");
                    string codigoCuenta = LibConvert.ToStr(row["CodigoCuenta"]);
                    string valColumnaMonto = ObtenerDescripcionDeColumnainformeEdoDeMovCtasDePatrimonio(codigoCuenta, LibConvert.ToStr(row["DescripcionCuenta"]));
                    string vDescripcionMov = LibConvert.ToStr(row["DescripcionMov"]);
                    // Single quotes are doubled so that a description containing an apostrophe
                    // still forms a valid DataTable filter.
                    string rowFilter = "Descripcion='" + vDescripcionMov.Replace("'", "''") + "'";
                    DataRow foundRow = Balances.clsLibBalances.FindDataTableRow(esquemaDt, rowFilter);
                    // Output rows are keyed by description only, so rows from different accounts
                    // with the same description share one output row. For example, "Aumento" with
                    // 100 on capital and 50 on another account gives one row holding 100 and 50,
                    // and Total Patrimonio shows 150.
                    if (foundRow == null) {
                        foundRow = esquemaDt.NewRow();
                        foundRow["CodigoCuenta"] = row["CodigoCuenta"].ToString();
                        foundRow["Descripcion"] = vDescripcionMov;
                        // The new row's amount column starts at its default of 0, so the sum
                        // begins from zero.
                        foundRow[valColumnaMonto] = LibConvert.ToDec(foundRow[valColumnaMonto]) + LibConvert.ToDec(row["Monto1"]);
                        esquemaDt.Rows.Add(foundRow);
                    } else {
                        // CodigoCuenta is overwritten by each contributing row, so it ends with
                        // the last one's code.
                        foundRow["CodigoCuenta"] = row["CodigoCuenta"].ToString();
                        foundRow["Descripcion"] = vDescripcionMov;
                        foundRow[valColumnaMonto] = LibConvert.ToDec(foundRow[valColumnaMonto]) + LibConvert.ToDec(row["Monto1"]);
                    }
                }
            }
            return esquemaDt;
        }

        DataTable ActualizarTotalResultadoDelEjecicio(DataTable valDt, Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }
            if (Configuracion.CompaniaActual.DefinicionCuentas.ContainsKey("CierreDelEjercicio")) {
                string codigoCuenta = Configuracion.CompaniaActual.DefinicionCuentas["CierreDelEjercicio"];
                string rowFilter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", codigoCuenta);
                DataRow foundRow = Balances.clsLibBalances.FindDataTableRow(valDt, rowFilter);
                if (foundRow != null) {
                    clsInformeConfiguracion infConfig = Configuracion.Clone();
                    infConfig.EsquemaDeBalance = Balances.clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(Balances.clsLibBalances.ConsecutivoMultiArchivo,
                        Configuracion.ConsecutivoPeriodo, eTipoEsquemaDeBalance.EstadoDeResultado, Configuracion, Worker);
                    infConfig.InformeBalance = clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero;
                    decimal gananciaPerdida = clsInformeEstadoDeResultado.MontoResultadoDelEjercicio(infConfig, Worker);
                }
            }
            return valDt;
        }

        /// <summary>
        /// Writes the year's profit or loss into the row of the company's CierreDelEjercicio
        /// account. The figure comes from clsInformeEstadoDeResultado on a clone using the standard
        /// income-statement scheme. Nothing changes when that account is not defined or has no row
        /// in valDt.
        /// </summary>
        DataTable ActualizarTotalResultadoDelEjecicio(DataTable valDt) {
            if (valDt == null) {
                return null;
            }
            if (Configuracion.CompaniaActual.DefinicionCuentas.ContainsKey("CierreDelEjercicio")) {
                string codigoCuenta = Configuracion.CompaniaActual.DefinicionCuentas["CierreDelEjercicio"];
                string rowFilter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", codigoCuenta);
                DataRow foundRow = Balances.clsLibBalances.FindDataTableRow(valDt, rowFilter);
                if (foundRow != null) {
                    clsInformeConfiguracion infConfig = Configuracion.Clone();
                    infConfig.EsquemaDeBalance = Balances.clsEsquemaDeBalanceNav.ObtenerEsquemaEstandar(Balances.clsLibBalances.ConsecutivoMultiArchivo,
                        Configuracion.ConsecutivoPeriodo, eTipoEsquemaDeBalance.EstadoDeResultado, Configuracion, Worker);
                    infConfig.InformeBalance = clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero;
                    clsPeriodo periodo = new clsPeriodo();
                    // The historical-versus-restated report needs both figures from one call. In a
                    // period where EsAnoBaseDpc10 is true, Monto2 repeats the historical figure.
                    if (Configuracion.InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado) {
                        decimal resultadELHist = 0;
                        decimal resultadoELReexp = 0;
                        clsInformeEstadoDeResultado.MontoaResultadoDelEjercicioHistocoVsReexp(ref resultadELHist, ref resultadoELReexp, infConfig, Worker);
                        if (valDt.Columns.Contains("Monto1")) {
                            foundRow["Monto1"] = resultadELHist;
                        }
                        if (valDt.Columns.Contains("Monto2")) {
                            if (Configuracion.PeriodoActual.EsAnoBaseDpc10) {
                                foundRow["Monto2"] = resultadELHist;
                            } else {
                                foundRow["Monto2"] = resultadoELReexp;
                            }
                        }
                    } else {
                        decimal gananciaPerdida = clsInformeEstadoDeResultado.MontoResultadoDelEjercicio(infConfig, Worker);
                        // Monto is preferred. Monto1 is written only when the table has no Monto
                        // column.
                        if (valDt.Columns.Contains("Monto")) {
                            foundRow["Monto"] = gananciaPerdida;
                        } else if (valDt.Columns.Contains("Monto1")) {
                            foundRow["Monto1"] = gananciaPerdida;
                        }
                    }
                }
            }
            return valDt;
        }

        /// <summary>
        /// Builds the empty output for the equity statement: CodigoCuenta, Descripcion, one decimal
        /// column per distinct caption with default 0, and a computed Total Patrimonio. With
        /// captions "Capital Social Actualizado (*)" and "Reserva", the total's expression is
        /// "[Capital Social Actualizado (*)]+[Reserva]+[Superavit (Pérdida)]". A null input gives
        /// just the two text columns and an empty map.
        /// </summary>
        DataTable DtEstructuraMovCtasDePatrimonio(DataTable valDt, ref Dictionary<string, string> refColumnsMaping) {
            const string columaResultados = "Superavit (Pérdida)";
            const string columTotalPatrimonio = "Total Patrimonio";
            DataTable eDt = new DataTable("Balance");
            // The invariant locale makes the table's string comparisons in filters independent of
            // the user's culture.
            eDt.Locale = System.Globalization.CultureInfo.InvariantCulture;
            eDt.Columns.Add("CodigoCuenta", typeof(string));
            eDt.Columns.Add("Descripcion", typeof(string));
            if (valDt != null) {
                string exppresionComun = string.Empty;
                foreach (DataRow r in valDt.Rows) {
                    string codigoCuenta = LibConvert.ToStr(r["CodigoCuenta"]);
                    string val = ObtenerDescripcionDeColumnainformeEdoDeMovCtasDePatrimonio(codigoCuenta, LibConvert.ToStr(r["DescripcionCuenta"]));
                    if (!eDt.Columns.Contains(val)) {
                        DataColumn newCol = new System.Data.DataColumn(val, typeof(System.Decimal));
                        newCol.DefaultValue = 0;
                        // Every caption except the results column is mapped to Monto1. Total
                        // Patrimonio is added to the map at the end.
                        if (val != columaResultados) {
                            refColumnsMaping.Add(val, "Monto1");
                        }
                        eDt.Columns.Add(newCol);
                        if (exppresionComun.Length > 0) {
                            exppresionComun += "+";
                        }
                        exppresionComun += "[" + val + "]";
                    }
                }
                // The results column is added even when no row maps to it, so the total's
                // expression always names it.
                if (!eDt.Columns.Contains(columaResultados)) {
                    eDt.Columns.Add(new System.Data.DataColumn(columaResultados, typeof(System.Decimal)) { DefaultValue = 0 });
                    if (exppresionComun.Length > 0) {
                        exppresionComun += "+";
                    }
                    exppresionComun += "[" + columaResultados + "]";
                }
                // Added last so that every column named in the expression already exists. Each
                // row's value is the sum of its amount columns.
                DataColumn colTotal = new System.Data.DataColumn(columTotalPatrimonio, typeof(System.Decimal));
                colTotal.Expression = exppresionComun;
                eDt.Columns.Add(colTotal);
                refColumnsMaping.Add(columTotalPatrimonio, "Monto1");
            }
            return eDt;
        }

        /// <summary>
        /// Compares assets with liabilities plus equity for each mapped value column. When any
        /// column differs, every row gets the Descuadre flag and one shared message listing each
        /// unbalanced column on its own line. A null input gives null.
        /// </summary>
        DataTable AgregarColectillaDescuadreSiAplica(DataTable valDt, Dictionary<string, string> valColumnsMaping) {
            if (valDt == null) {
                return null;
            }
            if (LibCyretra.DbAdo.LibDataTable.DataTableHasRows(valDt)) {
                string descuadre = string.Empty;
                bool isDescuadre = false;
                // The n-th map entry is checked against SaldoNivel n. The index advances even when
                // an entry is skipped for a missing column.
                int columnIndex = 1;
                foreach (var columnMap in valColumnsMaping) {
                    // The step is recomputed on each pass but is the same every time: TasksPercent
                    // split across the map entries.
                    double casaSum = (double)this.TasksPercent / (double)valColumnsMaping.Count;
                    if (BackGroundWorkerCancellPending()) {
                        break;
                    }
                    NotificarProgreso(casaSum, "Verificando existencia de descuadre....");
                    string columnNivelSaldo = "SaldoNivel" + columnIndex.ToString();
                    if (valDt.Columns.Contains(columnMap.Value) && valDt.Columns.Contains(columnNivelSaldo)) {
                        // Assets are summed over rows whose parent is the assets total.
                        // Liabilities plus equity come from their own total row.
                        string rowFilterTotAct = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuentaPadre", eTipoEsquemaDeBalanceMov.TotaliazaActivo.ToString());
                        string rowFilterTotAPMP = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.CalculaPasivoMasPatrimonio.ToString());
                        decimal totalActivo = Balances.clsLibBalances.SumDataTableRows(valDt, columnMap.Value, rowFilterTotAct);
                        decimal totalPasivMasPatr = Balances.clsLibBalances.SumDataTableRows(valDt, columnMap.Value, rowFilterTotAPMP);

                        // Liabilities plus equity carry the opposite sign to assets, so the
                        // difference works out to assets plus that total. 1000 and −1000 give 0.
                        // 1000 and −990 give 10, which is an imbalance.
                        decimal vMontoDescuadre = (totalActivo - (totalPasivMasPatr * decimal.MinusOne));
                        bool columnaDescuadrada = vMontoDescuadre != 0;
                        if (columnaDescuadrada) {
                            isDescuadre = true;
                            // The detailed financial variant labels the line with the report
                            // type's name. Other variants use the map key, such as a period name.
                            if (Configuracion.InformeBalance == clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero) {
                                descuadre += Configuracion.TipoInforme.ToString() + " Monto Descuadre: " + LibCyretra.Aos.Base.LibConvert.NumToString(vMontoDescuadre, eSignoConvNum.NumberNegDecimalStayNegative) + "\n";
                            } else {
                                descuadre += columnMap.Key + " Monto Descuadre: " + LibCyretra.Aos.Base.LibConvert.NumToString(vMontoDescuadre, eSignoConvNum.NumberNegDecimalStayNegative) + "\n";
                            }
                        }
                    }
                    columnIndex++;
                }
                // Marking stops early on cancellation, which can leave only some rows flagged.
                if (isDescuadre) {
                    foreach (DataRow row in valDt.Rows) {
                        if (BackGroundWorkerCancellPending()) {
                            break;
                        }
                        row["Descuadre"] = LibConvert.BoolToSN(true);
                        row["DescripcionDescuadre"] = descuadre;
                    }
                }
            }
            return valDt;
        }

        /// <summary>
        /// Chooses the equity-statement column for an account. The two closing-of-year accounts
        /// share Superavit (Pérdida), capital stock gets its own caption, and any other account
        /// uses its description. &amp;&amp; binds tighter than ||, so each key check pairs with its
        /// own comparison. A null DefinicionCuentas yields the description.
        /// </summary>
        private string ObtenerDescripcionDeColumnainformeEdoDeMovCtasDePatrimonio(string valCodigoCuenta, string valDescripcionCuenta) {
            string result = valDescripcionCuenta;
            if (Configuracion.CompaniaActual.DefinicionCuentas != null) {
                if (Configuracion.CompaniaActual.DefinicionCuentas.ContainsKey("CierreDelEjercicio")
                    && valCodigoCuenta == Configuracion.CompaniaActual.DefinicionCuentas["CierreDelEjercicio"]
                    || Configuracion.CompaniaActual.DefinicionCuentas.ContainsKey("CierreEjerciciosAnteriores")
                    && valCodigoCuenta == Configuracion.CompaniaActual.DefinicionCuentas["CierreEjerciciosAnteriores"]) {
                    result = "Superavit (Pérdida)";
                } else if (Configuracion.CompaniaActual.DefinicionCuentas.ContainsKey("CapitalSocial")
                    && valCodigoCuenta == Configuracion.CompaniaActual.DefinicionCuentas["CapitalSocial"]) {
                    result = "Capital Social Actualizado (*)";
                }
            }
            return result;
        }  

        /// <summary>
        /// Sums Monto1 over the raw query rows of the capital stock account, before the pivot.
        /// Returns 0 when no such account is defined.
        /// </summary>
        decimal ObtenerCapitalSocialNominal(DataTable valDt) {
            decimal capitalNominal = 0;
            if (Configuracion.CompaniaActual.DefinicionCuentas.ContainsKey("CapitalSocial")) {
                string codigoCuenta = Configuracion.CompaniaActual.DefinicionCuentas["CapitalSocial"];
                string rowFilter = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", codigoCuenta);
                capitalNominal = Balances.clsLibBalances.SumDataTableRows(valDt, "Monto1", rowFilter);
            }
            return capitalNominal;
        }

        /// <summary>
        /// Adds one decimal column, default 0, per balance table, named after the table. Returns
        /// the names joined by LibString.TAB(). Null valDt gives an empty string. Cancellation
        /// returns an empty string but keeps any columns already added.
        /// </summary>
        string AddColumnasAlInformeDosOMasPeriodos(DataTable[] valBalances, ref DataTable valDt) {
            if (valDt == null) {
                return string.Empty;
            }
            string columnMaping = string.Empty;
            if (valBalances != null && valBalances.Length > 0) {
                foreach (var balance in valBalances) {
                    if (BackGroundWorkerCancellPending()) {
                        return string.Empty;
                    }
                    DataColumn dc = new System.Data.DataColumn(balance.TableName, typeof(System.Decimal));
                    dc.DefaultValue = 0;
                    valDt.Columns.Add(dc);
                    if (columnMaping.Length > 0) {
                        columnMaping += LibCyretra.Aos.Base.LibString.TAB();
                    }
                    columnMaping += balance.TableName;
                   
                }
            }
            return columnMaping;
        }

        /// <summary>
        /// Like AddColumnasAlInformeDosOMasPeriodos, plus a computed Diferencia column: the first
        /// table's column minus each later one. With A=500 and B=300, "([A]-[B])" gives 200.
        /// </summary>
        string AddColumnasAlInformePorDiferencia(DataTable[] valBalances, ref DataTable valDt) {
            string columnMaping = string.Empty;
            string exppresionComun = string.Empty;
            if (valDt != null && valBalances != null && valBalances.Length > 0) {
                foreach (var balance in valBalances) {
                    if (BackGroundWorkerCancellPending()) {
                        return string.Empty;
                    }
                    DataColumn dc = new System.Data.DataColumn(balance.TableName, typeof(System.Decimal));
                    dc.DefaultValue = 0;
                    valDt.Columns.Add(dc);
                    if (columnMaping.Length > 0) {
                        columnMaping += LibCyretra.Aos.Base.LibString.TAB();
                    }
                    columnMaping += balance.TableName;
                    if (exppresionComun.Length > 0) {
                        exppresionComun += "-";
                    }
                    exppresionComun += "[" + balance.TableName + "]";
                }
                DataColumn colDiferencia = new System.Data.DataColumn("Diferencia", typeof(System.Decimal));
                colDiferencia.DefaultValue = 0;
                colDiferencia.Expression = "(" + exppresionComun + ")";
                valDt.Columns.Add(colDiferencia);
            }
            // This append runs even when nothing was added. Null input then returns the separator
            // followed by Diferencia.
            columnMaping += LibCyretra.Aos.Base.LibString.TAB() + "Diferencia";
            return columnMaping;
        }

        /// <summary>
        /// Adds the amounts of the Pasivo and Patrimonio rows in one value column. It gives 0 when
        /// that column is missing, and 0 for whichever of the two rows is absent, as far as
        /// SumDataTableRows returns 0 for no match.
        /// </summary>
        decimal CalcularTotalPasivoMasPatrimonio(DataTable valDt, string valColumnaMonto) {
            string rowFilterPasivo = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.Pasivo.ToString());
            string rowFilterPatrimonio = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.Patrimonio.ToString());
            decimal totalPasivo= 0;
            decimal totalPatrimonio = 0;
            if (valDt.Columns.Contains(valColumnaMonto)) {
                totalPasivo = Balances.clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, rowFilterPasivo);
                totalPatrimonio = Balances.clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, rowFilterPatrimonio);
            }
            return totalPasivo + totalPatrimonio;
        }
    }
}
