/*
 * Builds income-statement report tables of three kinds: a one-column detailed statement, a
 * historical versus re-expressed comparison, and a comparison across the periods between two
 * dates. Each kind fetches revenue, cost-of-sales and expense sections from stored procedures and
 * lays them out against the configured balance schema. Reserve and closing entry lines are
 * inserted after the matching schema rows, and then the four result rows (UtilidadBruta,
 * ResultadoAntesDeImpuestos, ResultadoDelEjercicio, UtilidadNeta) are rewritten from the rows
 * above them. The dictionary passed along the pipeline maps a source name to the result amount
 * column it fills, such as Monto1 to Monto or a period name to Monto2. Steps check for
 * cancellation and report progress through the inherited worker, and several of them write
 * TipoInforme, EsInformeComparativo or Tag into Configuracion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Axi.Ccl.Balances;
using System.Data;
using LibCyretra.Base;
using LibCyretra.DbAdo;
using LibCyretra.Aos.Base;
using LibCyretra.DefGen;

namespace Cyretra.Axi.Uil.Balances
{
    /// <summary>
    /// Supplies the income-statement versions of the account, schema and totalling steps, whose
    /// tables are then passed to the inherited FiltrarCuentas, ActualizarNivelInf and level-column
    /// methods.
    /// </summary>
    internal class clsInformeEstadoDeResultado : clsInformeBase
    {
        /// <summary>
        /// Used when no progress manager is given; Worker is not assigned here.
        /// </summary>
        public clsInformeEstadoDeResultado(clsInformeConfiguracion initConfiguracion)
            : base(initConfiguracion)
        {
        }

        public clsInformeEstadoDeResultado(clsInformeConfiguracion initConfiguracion, LibProgressManager initWorker)
            : base(initConfiguracion)
        {
            // Per-period instances created in ObtenerCuentasPeriodosEntreDosFechas receive this
            // same manager, so their progress and cancellation checks go through one worker.
            this.Worker = initWorker;
        }

        /// <summary>
        /// Any InformeBalance value other than the five listed returns null, so callers must handle
        /// a null table. The three detailed variants share one method, and nothing here branches on
        /// which of them was chosen.
        /// </summary>
        public override DataTable EjecutarInforme()
        {
            switch (Configuracion.InformeBalance)
            {
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal:
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero:
                case clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoContable:
                    return EjecutarInformeDetallado();
                case clsInformeRpt.eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                    return EjecutarInformeHistoricoVsReexpresado();
                case clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                    return EjecutarInformeComparativoDosOMasPeriodos();
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Fetches the sections for the given report type and joins them into one table.
        /// valTipoInforme is written into Configuracion.TipoInforme and stays there after the call
        /// returns.
        /// </summary>
        protected override DataTable ObtenerCuentas(eTipoInforme valTipoInforme)
        {
            DataTable dtIngrs = null;
            DataTable dtCosto = null;
            DataTable dtEgrs = null;
            Configuracion.TipoInforme = valTipoInforme;
            // Each section step reports a sixth of TasksPercent, and at most three steps run. With
            // TasksPercent 60, each step reports 10, for 30 in total.
            double perReporte = (TasksPercent) / 6d;
            if (!BackGroundWorkerCancellPending())
            {
                NotificarProgreso(perReporte, "Creando Sección de Ingresos....");
                dtIngrs = SeccionIngresos();
            }
            // The cost-of-sales section is fetched only for companies with UsaCostoDeVentas;
            // otherwise dtCosto stays null.
            if (Configuracion.CompaniaActual.UsaCostoDeVentas && !BackGroundWorkerCancellPending())
            {
                NotificarProgreso(perReporte, "Creando Sección de Costos de Venta....");
                dtCosto = SeccionCostoDeVenta();
            }
            if (!BackGroundWorkerCancellPending())
            {
                NotificarProgreso(perReporte, "Creando Sección de Egresos....");
                dtEgrs = SeccionEgresos();
            }
            // A section skipped by cancellation or by the cost-of-sales setting is passed as a
            // null entry in this array.
            DataTable dtAux = JoinDataTables(valTipoInforme.ToString(), new DataTable[] { dtIngrs, dtCosto, dtEgrs });
            return dtAux;
        }

        /// <summary>
        /// Returns null for a null input or on cancellation. The result is a new table built from
        /// the column map, with one row per schema movement added in schema order. With no schema
        /// or an empty one, the empty structure table is returned and the fetched rows are not
        /// used.
        /// </summary>
        protected override DataTable AplicarEsquemaMultiMontos(DataTable valDt, Dictionary<string, string> valColumnsMaping)
        {
            if (valDt == null)
                return null;
            DataTable dtAux = DtEstructuraBalanceMultiMontos(valColumnsMaping);
            if (Configuracion.EsquemaDeBalance != null && Configuracion.EsquemaDeBalance.MovimientosDeEsquema != null && Configuracion.EsquemaDeBalance.MovimientosDeEsquema.Count > 0)
            {
                // Progress is split evenly over the movements: TasksPercent 40 over 8 movements
                // reports 5 each.
                double perReporte = (double)(TasksPercent) / (double)Configuracion.EsquemaDeBalance.MovimientosDeEsquema.Count;
                foreach (clsEsquemaDeBalanceMovNav oMovEsqBalance in Configuracion.EsquemaDeBalance.MovimientosDeEsquema)
                {
                    if (BackGroundWorkerCancellPending())
                        return null;
                    NotificarProgreso(perReporte, "Aplicando esquema.... (" + oMovEsqBalance.CodigoCuenta + ")");
                    // The row is built from the source accounts and appended at once, so the row
                    // order follows MovimientosDeEsquema.
                    DataRow drAux = CrearEsquemaMovimiento(valDt, valColumnsMaping, dtAux, oMovEsqBalance);
                    LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(dtAux, drAux);
                    // Reserve entry lines are appended right after the pre-tax row, ahead of later
                    // movements. Their CodigoCuenta is what CalcularTotalResultadoDelEjercicio
                    // later adds up.
                    if (oMovEsqBalance.TipoMovimiento == eTipoEsquemaDeBalanceMov.ResultadoAntesDeImpuestos)
                    {
                        //Agregar las lineas de los asientos de reserva y luego totalizar para que se sume también aquí
                        dtAux = AgregarLineasAsientosDeReserva(dtAux, oMovEsqBalance, valColumnsMaping);
                    }
                    // Closing entry lines follow the result-of-the-year row in the same way, and
                    // they feed CalcularTotalUtilidadNeta.
                    if (oMovEsqBalance.TipoMovimiento == eTipoEsquemaDeBalanceMov.ResultadoDelEjercicio)
                    {
                        //Agregar las lineas de los asientos de cierre y luego totalizar para que se sume también aquí
                        dtAux = AgregarLineasAsientosDeCierre(dtAux, oMovEsqBalance, valColumnsMaping);
                    }
                } //foreach (clsEsquemaDeBalanceMovNav oMovEsqBalance in Configuracion.EsquemaDeBalance.MovimientosDeEsquema)
                // Runs only when a schema was applied, after all rows, including the reserve and
                // closing lines, are in place.
                dtAux = EstablecerVisibilidadLineasDeSeccion(dtAux);
            }
            return dtAux;
        }

        /// <summary>
        /// Runs one sub-report per period between FechaDesde and FechaCorte and returns their
        /// tables in period order. Each sub-report works on a clone of the configuration that
        /// carries the period's consecutive and opening and closing dates. Returns an empty array
        /// when no periods are found and null on cancellation.
        /// </summary>
        protected override DataTable[] ObtenerCuentasPeriodosEntreDosFechas(out Dictionary<string, string> valColumnsMap,eTipoInforme valTipoInforme)
        {
            valColumnsMap = new Dictionary<string, string>();
            List<DataTable> dataTables = new List<DataTable>();
            clsPeriodo[] periodos = Configuracion.GetPeriodosEntreDosFechas(Configuracion.FechaDesde, Configuracion.FechaCorte);
            if (periodos != null)
            {
                int cant = 0;
                double perReporte = (double)(TasksPercent) / (double)Configuracion.EsquemaDeBalance.MovimientosDeEsquema.Count;
                foreach (clsPeriodo per in periodos)
                {
                    if (BackGroundWorkerCancellPending())
                        return null;
                    NotificarProgreso(perReporte, "Calculando periodo " + per.NombreDePeriodo + "....");
                    clsInformeConfiguracion refAuxConfiguracion = Configuracion.Clone();
                    refAuxConfiguracion.ConsecutivoPeriodo = per.ConsecutivoPeriodo;
                    refAuxConfiguracion.FechaDesde = per.FechaApertura;
                    refAuxConfiguracion.FechaHasta = per.FechaCierre;
                    // Every sub-report is forced to the detailed financial kind, whatever kind the
                    // caller chose. Only ObtenerCuentas and ActualizarCuentasCalculadas run on it,
                    // not the schema step.
                    refAuxConfiguracion.InformeBalance = clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero;
                    clsInformeEstadoDeResultado infor = new clsInformeEstadoDeResultado(refAuxConfiguracion, this.Worker);
                    DataTable dtAux = infor.ObtenerCuentas(valTipoInforme);
                    // Calculated accounts are resolved per period here, which is why the
                    // comparative pipeline does not call ActualizarCuentasCalculadas after
                    // merging.
                    dtAux = infor.ActualizarCuentasCalculadas(dtAux);
                    if (dtAux != null)
                    {
                        // cant counts only periods that returned a table, so the columns stay
                        // consecutive. If the second of three periods yields null, the other two
                        // map to Monto1 and Monto2.
                        cant += 1;
                        dtAux.TableName = per.NombreDePeriodo;
                        dataTables.Add(dtAux);
                        // Period names must be distinct, because Dictionary.Add throws on a
                        // repeated key.
                        valColumnsMap.Add(dtAux.TableName, "Monto" + cant.ToString());
                    }
                }
            }

            // Periods that returned null leave no entry, so the array may be shorter than the
            // period list.
            return dataTables.ToArray();
        }

        /// <summary>
        /// Runs the base totalling first, then overwrites the four result rows with the formulas
        /// below, whatever the base left in them.
        /// </summary>
        protected override DataTable TotalizarCuentasMultiMontos(DataTable valDt, Dictionary<string, string> valColumnsMaping)
        {
            base.TotalizarCuentasMultiMontos(valDt, valColumnsMaping);
            return CalcularTotalesDeSeccion(valDt, valColumnsMaping);
        }

        /// <summary>
        /// Finds each result row by a CodigoCuenta equal to its enum name and writes every mapped
        /// amount column. Only the first match is written, and a missing row or column is skipped.
        /// The order matters: the result of the year reads the pre-tax row written just before it,
        /// and net profit reads the result of the year.
        /// </summary>
        private DataTable CalcularTotalesDeSeccion(DataTable valDt, Dictionary<string, string> valColumnsMaping)
        {
            if (valDt == null)
                return null;
            string refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.UtilidadBruta).ToString());
            DataRow[] drAlicuota = valDt.Select(refFiltro);
            if (drAlicuota != null && drAlicuota.Length > 0)
            {
                foreach (var monto in valColumnsMaping)
                {
                   // Only the mapping values are used here, as result column names; the keys are
                   // not.
                   if (valDt.Columns.Contains(monto.Value))
                        drAlicuota[0][monto.Value] = CalcularTotalUtilidadBruta(valDt, monto.Value);
                }
  
            }
            // Pre-tax is computed again from the section summary rows, not from the gross profit
            // row just written.
            refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.ResultadoAntesDeImpuestos).ToString());
             drAlicuota = valDt.Select(refFiltro);
            if (drAlicuota != null && drAlicuota.Length > 0)
            {
                foreach (var monto in valColumnsMaping)
                {
                    if (valDt.Columns.Contains(monto.Value))
                        drAlicuota[0][monto.Value] = CalcularTotalResultadoAntesDeImpuestos(valDt, monto.Value);
                }
            }

            // Reads the pre-tax row value written in the previous block.
            refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.ResultadoDelEjercicio.ToString());
            drAlicuota = valDt.Select(refFiltro);
            if (drAlicuota != null && drAlicuota.Length > 0)
            {
                foreach (var monto in valColumnsMaping)
                {
                    if (valDt.Columns.Contains(monto.Value))
                        drAlicuota[0][monto.Value] = CalcularTotalResultadoDelEjercicio(valDt, monto.Value);

                }
            }

            // Reads the result-of-the-year row written in the previous block.
            refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.UtilidadNeta.ToString());
            drAlicuota = valDt.Select(refFiltro);
            if (drAlicuota != null && drAlicuota.Length > 0)
            {
                foreach (var monto in valColumnsMaping)
                {
                    if (valDt.Columns.Contains(monto.Value))
                        drAlicuota[0][monto.Value] = CalcularTotalUtilidadNeta(valDt, monto.Value);
                }
            }
            // The same table instance is returned, with the result rows changed in place.
            return valDt;
        }

        /// <summary>
        /// Adds the net income and cost-of-sales summary rows as stored, with no subtraction, so
        /// costs lower the result only when they are negative amounts. For example, income 1000 and
        /// cost -300 give 700. Returns 0 when the column is missing.
        /// </summary>
        private decimal CalcularTotalUtilidadBruta(DataTable valDt, string valColumnaMonto)
        {
            string refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.IngresosNetosDelPeriodo).ToString());
            string refFiltro1 = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.ResultadoCostoDeVentaDelPeriodo).ToString());
            decimal MontoIngresoNetoDelPeriodo = 0;
            decimal MontoResultadoCostoDeVentaDelPeriodo = 0;
            if (valDt.Columns.Contains(valColumnaMonto))
            {
               MontoIngresoNetoDelPeriodo = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltro);
               MontoResultadoCostoDeVentaDelPeriodo = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltro1);
            }
            return  MontoIngresoNetoDelPeriodo + MontoResultadoCostoDeVentaDelPeriodo;
        }

        /// <summary>
        /// Sums the net income, cost-of-sales and financial expense rows, each added as stored:
        /// 1000, -300 and -50 give 650.
        /// </summary>
        private decimal CalcularTotalResultadoAntesDeImpuestos(DataTable valDt, string valColumnaMonto)
        {
            string refFiltroIngresosNetos = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.IngresosNetosDelPeriodo).ToString());
            string refFiltroCostoDeVenta = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.ResultadoCostoDeVentaDelPeriodo).ToString());
            string refFiltroGastoFinanciero = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.GastosFinancierosDelPeriodo).ToString());

            decimal MontoIngresosNetos = 0;
            decimal MontoCostoDeVenta = 0;
            decimal MontoGastoFinanciero = 0;
            if (valDt.Columns.Contains(valColumnaMonto))
            {
                MontoIngresosNetos = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltroIngresosNetos);
                MontoCostoDeVenta = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltroCostoDeVenta);
                MontoGastoFinanciero = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltroGastoFinanciero);
            }
            return MontoIngresosNetos + MontoCostoDeVenta + MontoGastoFinanciero;
        }

        /// <summary>
        /// Adds every inserted reserve entry line to the pre-tax row: pre-tax 650 with reserve
        /// lines of -100 and -20 gives 530.
        /// </summary>
        private decimal CalcularTotalResultadoDelEjercicio(DataTable valDt, string valColumnaMonto)
        {
            string refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.AsientoDeReserva.ToString());
            string refFiltro1 = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.ResultadoAntesDeImpuestos).ToString());
            decimal MontoAsientoDeReserva= 0;
            decimal MontoResultadoAntesImpuesto = 0;
            if (valDt.Columns.Contains(valColumnaMonto))
            {
                MontoAsientoDeReserva = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltro);
                MontoResultadoAntesImpuesto = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltro1);
            }
            return MontoAsientoDeReserva + MontoResultadoAntesImpuesto;
        }

        /// <summary>
        /// Same pattern for the closing entries on top of the result of the year. The decimal sum
        /// is returned typed as object, and the caller assigns it straight to a DataRow cell.
        /// </summary>
        private object CalcularTotalUtilidadNeta(DataTable valDt, string valColumnaMonto)
        {
            string refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.AsientoDeCierre.ToString());
            string refFiltro1 = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", (eTipoEsquemaDeBalanceMov.ResultadoDelEjercicio).ToString());
            decimal MontoAsientoDeCierre = 0;
            decimal MontoResultadoDelEjercicio = 0;
            if (valDt.Columns.Contains(valColumnaMonto))
            {
                MontoAsientoDeCierre = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltro);
                MontoResultadoDelEjercicio = clsLibBalances.SumDataTableRows(valDt, valColumnaMonto, refFiltro1);
            }
            return MontoAsientoDeCierre + MontoResultadoDelEjercicio;
        }
        //-----------------------------------------------
        //   Métodos de ejecución de informes por tipo
        //-----------------------------------------------
        private DataTable EjecutarInformeDetallado()
        {
            // Marks the run as non-comparative. In the map, the key Monto1 names the amount column
            // read from the entry tables and the value Monto names the single result column.
            this.Configuracion.EsInformeComparativo = false;
            DataTable dtRes = null;
            DataTable dtAux = ObtenerCuentas(Configuracion.TipoInforme);
            Dictionary<string, string> columnsMaping = new Dictionary<string, string>();
            columnsMaping.Add("Monto1", "Monto");
            // Null accounts give a null result. Otherwise each step takes the table the previous
            // step returned, in this fixed order.
            if (dtAux != null)
            {
                dtRes = AplicarEsquemaMultiMontos(dtAux, columnsMaping);
                dtRes = ActualizarCuentasCalculadas(dtRes);
                dtRes = TotalizarCuentasMultiMontos(dtRes, columnsMaping);
                dtRes = FiltrarCuentas(dtRes);
                dtRes = ActualizarNivelInf(dtRes);
                dtRes = ActualizarColumnasSaldoNivel(dtRes);
            }

            return dtRes;
        }

        private DataTable EjecutarInformeHistoricoVsReexpresado()
        {
            DataTable dtRes = null;
            Configuracion.EsInformeComparativo = true;
            // Two fetches with different report types; afterwards Configuracion.TipoInforme is
            // left as ReExpresado.
            DataTable dtAux = ObtenerCuentas(eTipoInforme.Normal);
            DataTable dtAuxReex = ObtenerCuentas(eTipoInforme.ReExpresado);

            // Both tables are merged, and the map sends the historical amounts to Monto1 and the
            // re-expressed ones to Monto2, keyed by each table's name.
            DataTable dtMarge = MargeCuentas(new DataTable[] { dtAux, dtAuxReex }, 0);
            Dictionary<string, string> columnsMaping = new Dictionary<string, string>();
            columnsMaping.Add(dtAux.TableName, "Monto1");
            columnsMaping.Add(dtAuxReex.TableName, "Monto2");
            if (dtMarge != null)
            {
                dtRes = AplicarEsquemaMultiMontos(dtMarge, columnsMaping);
                dtRes = ActualizarCuentasCalculadas(dtRes);
                dtRes = TotalizarCuentasMultiMontos(dtRes, columnsMaping);
                dtRes = FiltrarCuentas(dtRes);
                dtRes = this.ActualizarNivelInf(dtRes);
                // Uses the multi-amount level update, because the result has Monto1 and Monto2
                // instead of the single Monto column.
                dtRes = ActualizarColumnasSaldoNivelMultiMontos(dtRes, columnsMaping);
            }
            return dtRes;
        }

        private DataTable EjecutarInformeComparativoDosOMasPeriodos()
        {
            Configuracion.EsInformeComparativo = true;
            DataTable dtRes = null;
            Dictionary<string, string> columnsMaping;
            // Passes the configured report type, but each period still runs as a detailed
            // financial sub-report.
            DataTable[] arrDtAux = ObtenerCuentasPeriodosEntreDosFechas(out columnsMaping, this.Configuracion.TipoInforme);
            if (arrDtAux != null)
            {
                // The period-name to column map is stored on Configuracion.Tag.
                this.Configuracion.Tag = columnsMaping;
                DataTable dtMarge = MargeCuentas(arrDtAux, 0);
                if (dtMarge != null)
                {
                    // There is no ActualizarCuentasCalculadas step here, because each period table
                    // already had it applied.
                    dtRes = AplicarEsquemaMultiMontos(dtMarge, columnsMaping);
                    dtRes = TotalizarCuentasMultiMontos(dtRes, columnsMaping);
                    dtRes = FiltrarCuentas(dtRes);
                    dtRes = ActualizarNivelInf(dtRes);
                    dtRes = ActualizarColumnasSaldoNivelMultiMontos(dtRes, columnsMaping);
                }
            }
            return dtRes;
        }

        //---------------------------------------------------
        //   Métodos para Obtener las tablas de las secciones
        //---------------------------------------------------
        private DataTable SeccionIngresos()
        {
            string refFiltro = string.Empty;
            refFiltro = LibDb.Sql.SqlBoolValueWithAnd(refFiltro, "ParaBalanceFiscalAntesISLR", false);
            refFiltro = LibDb.Sql.SqlBoolValueWithAnd(refFiltro, "ParaBalanceFiscalSaldoInicial", false);
            // Under the intermittent inventory method, accounts with AfectaCostoDeVenta are also
            // left out of income.
            if (Configuracion.PeriodoActual.MetodoCalculoCostoDeVenta == eMetodoCalculoCostoDeVenta.InventarioIntermitente)
            {
                refFiltro = LibDb.Sql.SqlBoolValueWithAnd(refFiltro, "AfectaCostoDeVenta", false);
            }
            refFiltro = LibDb.Sql.SqlEnumValueWithOperators(refFiltro, "NivelDetalle", (int)eNivelDeDetalle.Todos, "AND", "<>");
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            // The same parameter set is used by every section and entry query. ConsecutivoPeriodo
            // and the dates come from the configuration, which per-period clones override.
            refParam.Add("DateFormat", clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            refParam.Add("SqlWhere", refFiltro);
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.GyPIngresos), refParam);
        }

        /// <summary>
        /// Same parameters as the income query, but no SqlWhere filter is sent.
        /// </summary>
        DataTable SeccionCostoDeVenta()
        {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.GyPCostoVenta), refParam);
        }

        DataTable SeccionEgresos()
        {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.GyPEgresos), refParam);
        }

        /// <summary>
        /// Fetches the reserve entries that are inserted after the pre-tax row.
        /// </summary>
        DataTable AsientosDeReserva()
        {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.GyPAsientosDeReserva), refParam);
        }

        /// <summary>
        /// Fetches the closing entries that are inserted after the result-of-the-year row.
        /// </summary>
        DataTable AsientosDeCierre()
        {
            Dictionary<string, object> refParam = new Dictionary<string, object>();
            refParam.Add("DateFormat", clsLibBalances.DateFormatTemp());
            refParam.Add("ConsecutivoCompania", clsLibBalances.ConsecutivoMultiArchivo);
            refParam.Add("ConsecutivoPeriodo", Configuracion.ConsecutivoPeriodo);
            refParam.Add("CuentaUsadaPara", Configuracion.CuentaUsadaPara);
            refParam.Add("FechaDesde", Configuracion.FechaDesde);
            refParam.Add("FechaHasta", Configuracion.FechaHasta);
            refParam.Add("FechaCorte", Configuracion.FechaCorte);
            refParam.Add("MostrarInforme", Configuracion.ParametroMostrarInforme());
            return clsBalancesDbAccess.ExecuteDataTable(clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.GyPAsientosDeCierre), refParam);
        }

        /// <summary>
        /// Appends one line per reserve entry to valDt and returns the same table. Nothing is added
        /// when valDt is empty, when cancellation is pending, or when the query returns no rows.
        /// </summary>
        private DataTable AgregarLineasAsientosDeReserva(DataTable valDt, clsEsquemaDeBalanceMovNav valEsqMov, Dictionary<string, string> valColumnsMaping)
        {
            if (LibDataTable.DataTableHasRows(valDt) && !BackGroundWorkerCancellPending())
            {
                DataTable dtAsientos = AsientosDeReserva();
                if (LibDataTable.DataTableHasRows(dtAsientos))
                {
                    foreach (DataRow dr in dtAsientos.Rows)
                    {
                        DataRow drNew = valDt.NewRow();
                        // The schema movement fills the row's defaults first; the assignments
                        // below then override the code, description, type and display fields.
                        valEsqMov.SetDataRowWithValues(eAccionSR.Insertar, drNew);

                        // CalcularTotalResultadoDelEjercicio filters on this code; changing it
                        // drops these lines from that total.
                        drNew["CodigoCuenta"] = eTipoEsquemaDeBalanceMov.AsientoDeReserva.ToString();
                        drNew["DescripcionArreglada"] = dr["DescripcionCuenta"].ToString();
                        drNew["DescripcionDefCuenta"] = valEsqMov.DescripcionDefCuenta;

                        drNew["Naturaleza"] = eNaturaleza.NoAplica;
                        drNew["TipoMovimiento"] = LibConvert.EnumToDbValue((int)eTipoEsquemaDeBalanceMov.AsientoDeReserva);
                        drNew["TipoLinea"] = DeterminarTipoLinea(eTipoEsquemaDeBalanceMov.AsientoDeReserva, false, false);
                        drNew["TotalUsaDobleRaya"] = false.BoolToSN();
                        drNew["MostrarLineaDeTotal"] = false.BoolToSN();
                        drNew["Visible"] = true.BoolToSN();
                        drNew["NivelDetalle"] = eNivelDeDetalle.Bajo;
                        // Copies each amount from the entry table's key column to the result's
                        // value column. If the column is missing on either side, that amount is
                        // left unset.
                        foreach (var columnMonto in valColumnsMaping)
                        {
                            if (dtAsientos.Columns.Contains(columnMonto.Key))
                            {
                                decimal monto = LibConvert.ToDec(dr[columnMonto.Key]);
                                if (valDt.Columns.Contains(columnMonto.Value))
                                    drNew[columnMonto.Value] = monto;
                            }
                        }
                        LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(valDt, drNew);
                    }
                }
            }
            return valDt;
        }

        /// <summary>
        /// Mirrors AgregarLineasAsientosDeReserva for the closing entries. The description gets the
        /// Mov. Cierre prefix, and CodigoCuenta is the AsientoDeCierre name that
        /// CalcularTotalUtilidadNeta sums.
        /// </summary>
        private DataTable AgregarLineasAsientosDeCierre(DataTable valDt, clsEsquemaDeBalanceMovNav valEsqMov, Dictionary<string, string> valColumnsMaping)
        {
            if (LibDataTable.DataTableHasRows(valDt) && !BackGroundWorkerCancellPending())
            {
                DataTable dtAsientos = AsientosDeCierre();
                if (LibDataTable.DataTableHasRows(dtAsientos))
                {
                    foreach (DataRow dr in dtAsientos.Rows)
                    {
                        DataRow drNew = valDt.NewRow();
                        valEsqMov.SetDataRowWithValues(eAccionSR.Insertar, drNew);

                        drNew["CodigoCuenta"] = eTipoEsquemaDeBalanceMov.AsientoDeCierre.ToString();
                        drNew["DescripcionArreglada"] = "Mov. Cierre - " + dr["DescripcionCuenta"].ToString();
                        drNew["DescripcionDefCuenta"] = valEsqMov.DescripcionDefCuenta;

                        drNew["Naturaleza"] = eNaturaleza.NoAplica;
                        drNew["TipoMovimiento"] = LibConvert.EnumToDbValue((int)eTipoEsquemaDeBalanceMov.AsientoDeReserva);
                        drNew["TipoLinea"] = DeterminarTipoLinea(eTipoEsquemaDeBalanceMov.AsientoDeReserva, false, false);
                        drNew["TotalUsaDobleRaya"] = false.BoolToSN();
                        drNew["MostrarLineaDeTotal"] = false.BoolToSN();
                        drNew["Visible"] = true.BoolToSN();
                        drNew["NivelDetalle"] = eNivelDeDetalle.Bajo;
                        foreach (var columnMonto in valColumnsMaping)
                        {
                            if (dtAsientos.Columns.Contains(columnMonto.Key))
                            {
                                decimal monto = LibConvert.ToDec(dr[columnMonto.Key]);
                                if (valDt.Columns.Contains(columnMonto.Value))
                                    drNew[columnMonto.Value] = monto;
                            }
                        }
                        LibDataTable.AddNewRowToDataTableAndFillItWithSourceValues(valDt, drNew);
                    }
                }
            }
            return valDt;
        }
        //---------------------
        // Métodos Estáticos
        //---------------------
        public static decimal MontoResultadoDelEjercicio(clsInformeConfiguracion valConfiguracion, LibProgressManager initWorker)
        {
            // Runs a full detailed report for valConfiguracion, whatever its InformeBalance holds.
            // Returns the sum of Monto over rows coded UtilidadNeta, or 0 when no table or no
            // Monto column comes back.
            clsInformeEstadoDeResultado infor = new clsInformeEstadoDeResultado(valConfiguracion,initWorker);
            DataTable dtAux = infor.EjecutarInformeDetallado();
            string refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.UtilidadNeta.ToString());
            decimal MontoResultadoDelEjercicio = 0;
            if (dtAux != null && dtAux.Columns.Contains("Monto"))
            {
                MontoResultadoDelEjercicio = LibConvert.ToDec(dtAux.Compute("SUM(Monto)", refFiltro));
            }
            return MontoResultadoDelEjercicio;
        }
        public static void MontoaResultadoDelEjercicioHistocoVsReexp(ref decimal refMontoHistorico, ref decimal refMontoReexpresado,clsInformeConfiguracion valConfiguracion, LibProgressManager initWorker)
        {
            // Runs the historical versus re-expressed report directly, whatever InformeBalance
            // holds, and returns the net profit of each column through the ref parameters.
            clsInformeEstadoDeResultado infor = new clsInformeEstadoDeResultado(valConfiguracion, initWorker);
            DataTable dtAux = infor.EjecutarInformeHistoricoVsReexpresado();
            string refFiltro = LibDb.Sql.SqlValueWithAnd(string.Empty, "CodigoCuenta", eTipoEsquemaDeBalanceMov.UtilidadNeta.ToString());
            // Both outputs are reset to 0 first, so a missing table or column yields 0 rather than
            // the caller's earlier value.
            refMontoHistorico = 0;
            refMontoReexpresado = 0;
            if (dtAux != null && dtAux.Columns.Contains("Monto1"))
            {
                refMontoHistorico = LibConvert.ToDec(dtAux.Compute("SUM(Monto1)", refFiltro));
            }
            if (dtAux != null && dtAux.Columns.Contains("Monto2"))
            {
                refMontoReexpresado = LibConvert.ToDec(dtAux.Compute("SUM(Monto2)", refFiltro));
            }
        }
    }
}
