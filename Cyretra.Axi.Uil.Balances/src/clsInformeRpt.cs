/*
 * Builds and prints the balance-sheet and income-statement reports on the ActiveReports engine.
 * MostrarInforme creates an empty ActiveReport and a new instance of the class, then passes the
 * report, the data table and the configuration to ConfigurarInforme. ConfigurarInforme uses the
 * requested report kind to choose one configure method. Each configure method derives a title with
 * ReportName and a layout file name with RpxFileName, loads that layout, binds the table, fills
 * the header and data controls, and sets margins. The report is sent to the output device only
 * when configuration succeeds. No state is shared between calls.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Cyretra.Axi.Ccl.Balances;
using LibCyretra.Base;
using LibCyretra.Aos.Base;
using LibCyretra.DefGen;
using LibCyretra.Reportes;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace Cyretra.Axi.Uil.Balances {
    /// <summary>
    /// Has no fields, so every instance behaves the same. MostrarInforme is the entry point shown
    /// here. ConfigurarInforme and the configure methods are private and run in one pass per
    /// report. RpxFileName and ReportName are internal, pure string lookups with no side effects.
    /// </summary>
    public class clsInformeRpt {

        #region Constructor
        //Descripción: Constructor por defecto de clsInformeRpt
        public clsInformeRpt() {

        }
        #endregion //Constructor
        #region Declaraciones

        /// <summary>
        /// Identifies which report to build; the value is read from the configuration's
        /// InformeBalance property. Values after Ninguno count up from 1 in declaration order, so
        /// inserting a member in the middle shifts the numeric value of every member after it and
        /// of the aliases computed from them.
        /// </summary>
        public enum eInformeBalance {
            /// <summary>
            /// Zero is the "no report" value. ConfigurarInforme has no case for it and returns
            /// false, so MostrarInforme prints nothing.
            /// </summary>
            Ninguno = 0,
            /// <summary>
            /// Numbered 1; the members that follow are 2 through 14 in the order written, ending
            /// with EstadoResultadoDetalladoContable = 14.
            /// </summary>
            EstadoResultadoDetalladoFiscal,
            EstadoResultadoDetalladoFinanciero,
            EstadoResultadoHistoricoVsReexpresado,
            EstadoResultadoComparativoDosOMasPeriodos,
            BalanceGeneralDetalladoFiscal,
            BalanceGeneralDetalladoActualizado,
            BalanceGeneralSaldosReajuste,
            BalanceGeneralDetalladoFinanciero,
            BalanceGeneralHistoricoVsReexpresado,
            BalanceGeneralComparativoDosOMasPeriodos,
            BalanceGeneralPorDiferencnias,
            EdoDeMovCtasDePatrimonio,
            BalanceGeneralDetalladoContable,
            /// <summary>
            /// Value 14. EstadoCambioPatrimonio below is defined as this plus one, so the extra
            /// names continue the numbering from 15.
            /// </summary>
            EstadoResultadoDetalladoContable,
            // Names that frmCuentaBalanceInformesFinancieros and gsesquemasdebalance (another
            // version) use: the same report shares the value; the ones with no report here follow.
            NoAplica = Ninguno,
            /// <summary>
            /// These aliases share a value with an earlier member. For example,
            /// BalanceGeneralClasico equals BalanceGeneralDetalladoFinanciero (8), so both names
            /// are routed to the same configure method. A switch cannot list an alias and its
            /// target as separate cases, because C# rejects duplicate case values.
            /// </summary>
            BalanceGeneralClasico = BalanceGeneralDetalladoFinanciero,
            BalanceGeneralInflacionario = BalanceGeneralHistoricoVsReexpresado,
            EstadoResultadosClasico = EstadoResultadoDetalladoFinanciero,
            EstadoResultadosInflacionario = EstadoResultadoHistoricoVsReexpresado,
            /// <summary>
            /// Value 15. This member and the ones after it (16 to 22) have no case in
            /// ConfigurarInforme, RpxFileName or ReportName. They produce false, an empty layout
            /// name and an empty base title.
            /// </summary>
            EstadoCambioPatrimonio = EstadoResultadoDetalladoContable + 1,
            EstadoCambioPatrimonioInflacionario,
            EstadoCambioGastosOperacionales,
            BalanceGeneralTensorial,
            BalanceInflacionarioActividadCorriente,
            BalanceRegimeNiff,
            BalanceClasicoActividadCorriente,
            /// <summary>
            /// Last member, value 22, reached by counting up from EstadoCambioPatrimonio = 15.
            /// </summary>
            BalanceRegimeRegular
        }

        #endregion

        #region Funciones de inicialización del reporte

        /// <summary>
        /// Dispatches to the configure method for the requested report and passes its success flag
        /// back. The flag is true only when the layout file loaded and the data table was bound. A
        /// report that returns false has been only partly prepared and must not be printed.
        /// </summary>
        private bool ConfigurarInforme(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            // Only the fourteen primary members have cases. An alias reaches its target's case
            // because it has the same numeric value.
            switch (valConfiguracion.InformeBalance) {
                case eInformeBalance.EstadoResultadoDetalladoFiscal:
                    return ConfigurarEstadoResultadoDetalladoFiscal(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.EstadoResultadoDetalladoFinanciero:
                    return ConfigurarEstadoResultadoDetalladoFinanciero(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                    return ConfigurarEstadoResultadoHistoricoVsReexpresado(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                    return ConfigurarEstadoResultadoComparativoDosOMasPeriodos(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralDetalladoFiscal:
                    return ConfigurarBalanceGeneralDetalladoFiscal(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralDetalladoActualizado:
                    return ConfigurarBalanceGeneralDetalladoActualizado(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralSaldosReajuste:
                    return ConfigurarBalanceGeneralSaldosReajuste(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralDetalladoFinanciero:
                    return ConfigurarBalanceGeneralDetalladoFinanciero(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                    return ConfigurarBalanceGeneralHistoricoVsReexpresado(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                    return ConfigurarBalanceGeneralComparativoDosOMasPeriodos(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralPorDiferencnias:
                    return ConfigurarBalanceGeneralPorDiferencnias(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.EdoDeMovCtasDePatrimonio:
                    return ConfigurarEdoDeMovCtasDePatrimonio(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.EstadoResultadoDetalladoContable:
                    return ConfigurarEstadoResultadoDetalladoContable(refRpt, valDtReporte, valConfiguracion);
                case eInformeBalance.BalanceGeneralDetalladoContable:
                    return ConfigurarBalanceGeneralDetalladoContable(refRpt, valDtReporte, valConfiguracion);
                // Covers Ninguno/NoAplica and every value from 15 to 22, so no report is
                // configured for them.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Detailed fiscal income statement that uses the shared detailed layout. The title is
        /// fixed text plus the suffix for the configured TipoInforme. The header, detail columns
        /// and two group headers are configured, and margins depend on the number of account levels
        /// shown.
        /// </summary>
        private bool ConfigurarEstadoResultadoDetalladoFiscal(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // The title is computed once and reused three times: as the layout path argument, as
            // the visible title label, and as the base of the margin profile name in
            // AsignaMargenesBalancesSegunNivel.
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            // RpxFileName returns the layout base name. For this report it is
            // "rpxBalanceDetallado", which seven reports share. The report title and the program
            // initials are passed alongside it to locate the file.
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            // The layout must be loaded before the data source is bound and before any control is
            // touched. Every control name used below has to exist in the loaded layout. If either
            // step fails, result stays false and the method returns without touching any control.
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            // Reached only after both the layout load and the data binding succeeded.
            if (result) {
                // As the calls in this class show, the third argument of ConfigFieldStr is fixed
                // text and the fourth is a data column name. Here the company name is fixed text
                // with no column, while the detail fields below pass an empty text and a column.
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                // The emitted-date label receives the library's prompt text before ConfigHeader
                // runs.
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                // ConfigHeader receives the five header control names configured just above, plus
                // the global settings for printing page numbers and emission date.
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                // The account line is bound to the DescripcionArreglada column. Every column named
                // in this block must exist in the data table, so changing the query that fills the
                // table requires keeping these names in step.
                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                // Monto is the only column bound with the decimal variant here. Every other column
                // in this block, including the level balances, is bound as a string.
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                // Ten level-balance columns, SaldoNivel1 to SaldoNivel10, are bound to controls
                // with matching numbers. Adding a level needs both a new control in the layout and
                // a new line here.
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                // The totals group header has no grouping column, passed as an empty string. It
                // uses FirstDetail keep-together and repeats on every page (RepeatStyle.All).
                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                // Starts a new group whenever DescripcionDefCuenta changes. For the grouping to
                // come out right, rows of the same section must be adjacent in the table.
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                // Registers the library's handler for a report that receives no rows.
                LibARScript.AddNoDataEvent(refRpt);
                // Exposes a LibScript instance to the layout's script under the name
                // insUtilScript. Any script in the layout that refers to that name depends on this
                // registration.
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Margins depend on the configured number of levels. This call uses the overload
                // that leaves mixed mode off.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            // A false value tells MostrarInforme not to print.
            return result;
        }

        /// <summary>
        /// Detailed financial income statement. The steps and bindings are the same as the fiscal
        /// version, and it shares the rpxBalanceDetallado layout. Only the title differs:
        /// ReportName uses the schema title itself as the base, followed by the TipoInforme suffix.
        /// </summary>
        private bool ConfigurarEstadoResultadoDetalladoFinanciero(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            // The same header, detail and group setup as the fiscal income statement follows, so
            // the layout must have the same control names.
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Non-mixed margin setup. From level 4 up, a special margin profile named after
                // this report's title is always applied.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Nominal versus restated income statement. ReportName is always called with
        /// eTipoInforme.Contable, so the title gets no type suffix whatever the configured type is.
        /// Only two level columns are bound, and margins are fixed to the general portrait setting
        /// regardless of the level count.
        /// </summary>
        private bool ConfigurarEstadoResultadoHistoricoVsReexpresado(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // Passing Contable leaves the title as the base "title - Valores Nominales vs
            // Actualizado" with nothing appended. If the schema title is empty, the base becomes
            // "Falta Titulo - Valores Nominales vs Actualizado".
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, eTipoInforme.Contable);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                // The rpxBalanceHistoricoVsReexpresado layout is bound to SaldoNivel1 and
                // SaldoNivel2 only, which presumably hold the nominal and restated amounts.
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Unlike most reports here, this one does not call
                // AsignaMargenesBalancesSegunNivel, so configuring more levels does not widen the
                // left margin.
                LibGraphPrnMargins.SetGeneralMargins(refRpt, PageOrientation.Portrait);
            }
            return result;
        }

        /// <summary>
        /// Income statement comparing two or more periods. Column headers come from a dictionary
        /// passed in the configuration's Tag. The header labels are numbered to match the
        /// SaldoNivel data columns, and the number of columns is written to a hidden-or-visible
        /// text control for the layout to use.
        /// </summary>
        private bool ConfigurarEstadoResultadoComparativoDosOMasPeriodos(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                // The cast with "as" yields null when Tag is null or of any other type. In that
                // case no header labels are set or shown and txtTotalColumnas is left as the
                // layout defines it.
                Dictionary<string, string> tags = valConfiguracion.Tag as Dictionary<string, string>;
                if (tags != null) {
                    int idx = 1;
                    // Headers follow the dictionary's enumeration order, and idx pairs the nth key
                    // with the nth SaldoNivel column. With keys "2023" and "2024", lblSaldoNivel1
                    // shows "2023", lblSaldoNivel2 shows "2024", and txtTotalColumnas gets "2".
                    foreach (var item in tags) {
                        // Only the key is used, as the label's fixed text. The dictionary values
                        // are not read by this method.
                        LibARReport.ConfigFieldStr(refRpt, "lblSaldoNivel" + idx.ToString(), item.Key, string.Empty);
                        // Label visibility is switched on only for the labels that received a key.
                        // Any label past the dictionary's count keeps the visibility set in the
                        // layout.
                        LibARReport.ChangeControlVisibility(refRpt, "lblSaldoNivel" + idx.ToString(), true);
                        idx++;
                    }
                    // The count is written as text, for example "3" for three periods.
                    LibARReport.ConfigFieldStr(refRpt, "txtTotalColumnas", tags.Count.ToString(), string.Empty);
                }
                // All ten SaldoNivel columns are bound whether or not the dictionary supplied a
                // header for them. The data table must therefore have all ten columns.
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Level-based margins in non-mixed mode, as in the detailed reports.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Detailed fiscal balance sheet. Steps match the detailed fiscal income statement and use
        /// the same rpxBalanceDetallado layout. The difference is the fixed title "Balance General
        /// Detallado Fiscal" plus the configured type suffix.
        /// </summary>
        private bool ConfigurarBalanceGeneralDetalladoFiscal(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // For example, with TipoInforme Nominal the title becomes "Balance General Detallado
            // Fiscal - Valores Nominales". The schema title is not used for this report.
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Left margin grows with the level count from level 4 up.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Detailed fiscal balance sheet with updated values. It uses the shared detailed layout,
        /// and its fixed base title is "Balance General Detallado Fiscal Actualizado". Bindings,
        /// groups and margins are the same as in the fiscal balance.
        /// </summary>
        private bool ConfigurarBalanceGeneralDetalladoActualizado(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // With TipoInforme Actualizado, the title reads "Balance General Detallado Fiscal
            // Actualizado - Actualizado (Valores Constantes)".
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Readjustment balances at the start of the fiscal period. This report has its own layout,
        /// rpxBalanceGeneralSaldosReajuste, but binds the same set of columns as the detailed
        /// reports. That layout must therefore provide all the same control names.
        /// </summary>
        private bool ConfigurarBalanceGeneralSaldosReajuste(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // Fixed base title "Saldo Reajuste inicio del Período Fiscal Actualizado" followed by
            // the type suffix.
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Detailed financial balance sheet. It passes the enum constant instead of the configured
        /// value to ReportName and RpxFileName. Because the dispatcher routes only this value (or
        /// its alias BalanceGeneralClasico) here, the outcome is the same either way. This report
        /// does not bind TipoCuenta.
        /// </summary>
        private bool ConfigurarBalanceGeneralDetalladoFinanciero(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // The title is the schema title with " - Detallado Financiero" appended, then the type
            // suffix. For "Balance" with Reajustado it becomes "Balance - Detallado Financiero -
            // Reajustado".
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, eInformeBalance.BalanceGeneralDetalladoFinanciero, valConfiguracion.TipoInforme);
            // Resolves to rpxBalanceDetallado, the layout shared with the other detailed reports.
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(eInformeBalance.BalanceGeneralDetalladoFinanciero), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                // txtTipoCuenta is not bound here, unlike the fiscal versions. The control keeps
                // whatever the layout gives it.
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Non-mixed margins, so the special profile is applied from level 4 regardless of
                // IsRunningAxi.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Nominal versus restated balance sheet, the balance-sheet counterpart of
        /// ConfigurarEstadoResultadoHistoricoVsReexpresado. It shares that method's layout, binds
        /// only two level columns, forces Contable in the title and uses fixed portrait margins.
        /// </summary>
        private bool ConfigurarBalanceGeneralHistoricoVsReexpresado(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // Forcing Contable means no type suffix. For "Balance" the title is "Balance - Valores
            // Nominales vs Actualizado".
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, eTipoInforme.Contable);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Fixed general portrait margins. The configured level count does not affect this
                // report's page setup.
                LibGraphPrnMargins.SetGeneralMargins(refRpt, PageOrientation.Portrait);
            }
            return result;
        }

        /// <summary>
        /// Balance sheet comparing two or more periods. It uses the same layout and the same
        /// Tag-driven column headers as the comparative income statement, so both methods must
        /// change together if the header mechanism changes.
        /// </summary>
        private bool ConfigurarBalanceGeneralComparativoDosOMasPeriodos(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                // Tag must be a Dictionary of string to string for headers to appear. Any other
                // object is ignored without error.
                Dictionary<string, string> tags = valConfiguracion.Tag as Dictionary<string, string>;
                if (tags != null) {
                    int idx = 1;
                    foreach (var item in tags) {
                        LibARReport.ConfigFieldStr(refRpt, "lblSaldoNivel" + idx.ToString(), item.Key, string.Empty);
                        LibARReport.ChangeControlVisibility(refRpt, "lblSaldoNivel" + idx.ToString(), true);
                        idx++;
                    }
                    // Writes the number of periods, for example "4" when four keys were supplied.
                    LibARReport.ConfigFieldStr(refRpt,"txtTotalColumnas", tags.Count.ToString(), string.Empty);
                }
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Level-based margins, non-mixed.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Balance by differences. It has its own layout, rpxBalanceGeneralPorDiferencnias, and
        /// reuses the Tag-driven header loop from the comparative reports. Its title ends in "  -
        /// por Diferencias" with two spaces before the dash, as written in ReportName.
        /// </summary>
        private bool ConfigurarBalanceGeneralPorDiferencnias(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);
                // The header block and the detail bindings run with no blank line between them,
                // but the order of calls is the same as in the other detailed reports.
                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                // Column headers work as in the comparative reports: the nth key labels
                // lblSaldoNivel n, and a Tag that is not a string dictionary leaves the headers
                // untouched.
                Dictionary<string, string> tags = valConfiguracion.Tag as Dictionary<string, string>;
                if (tags != null) {
                    int idx = 1;
                    foreach (var item in tags) {
                        LibARReport.ConfigFieldStr(refRpt, "lblSaldoNivel" + idx.ToString(), item.Key, string.Empty);
                        LibARReport.ChangeControlVisibility(refRpt, "lblSaldoNivel" + idx.ToString(), true);
                        idx++;
                    }
                    LibARReport.ConfigFieldStr(refRpt, "txtTotalColumnas", tags.Count.ToString(), string.Empty);
                }
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName);
            }
            return result;
        }

        /// <summary>
        /// Statement of movements in equity accounts. Unlike the other reports, its columns are not
        /// fixed. Every decimal column of the data table gets a header, a detail value and a group
        /// subtotal, numbered in order of appearance. A decimal total passed in Tag is printed as a
        /// closing figure.
        /// </summary>
        private bool ConfigurarEdoDeMovCtasDePatrimonio(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // Fixed base title "Estado de Movimiento de las Cuentas de Patrimonio" followed by the
            // configured type suffix.
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);
                // The only fixed detail binding is the Descripcion column. It is bound as text and
                // is not counted as a numeric column below.
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcion", string.Empty, "Descripcion");
                
                // Tag is converted to a decimal with the library's converter. Callers are expected
                // to pass the overall total there instead of the header dictionary used by the
                // comparative reports.
                decimal totales = LibConvert.ToDec(valConfiguracion.Tag);
                // The total is formatted with two decimals and set as fixed text, with no data
                // column bound.
                LibARReport.ConfigFieldDec(refRpt, "txtT_Coletilla", LibConvert.ToStr(totales, 2), String.Empty);
                // idx counts decimal columns only. Non-decimal columns are skipped without using
                // up a number, so the controls stay contiguous.
                int idx = 1;
                // Columns are taken in the table's column order. With columns Descripcion
                // (string), Capital (decimal) and Reserva (decimal), Capital goes to position 1
                // and Reserva to position 2.
                foreach (DataColumn column in valDtReporte.Columns) {
                    // Only columns whose DataType is exactly decimal qualify. A numeric column
                    // typed as double or int is left out of the report.
                    if (column.DataType == typeof(decimal)) {
                        string id = idx.ToString();
                        // The column name itself becomes the header text, so the query's column
                        // aliases are what the reader sees. For example, txtHSaldoNivel1 shows
                        // "Capital".
                        LibARReport.ConfigFieldStr(refRpt, "txtHSaldoNivel" + id, column.ColumnName, string.Empty);
                        LibARReport.ChangeControlVisibility(refRpt, "txtHSaldoNivel" + id, true);
                        // The detail control for position n is bound to the same column by name,
                        // using the decimal variant.
                        LibARReport.ConfigFieldDec(refRpt, "txtSaldoNivel" + id, string.Empty, column.ColumnName);
                        LibARReport.ChangeControlVisibility(refRpt, "txtSaldoNivel" + id, true);
                        // A running subtotal of the column is reset per GHSecTotales group. The
                        // same column name is used as the summary field for that position.
                        LibARReport.ConfigSummaryField(refRpt, "txtT_SaldoNivel" + id + "_SecTotales", column.ColumnName, SummaryFunc.Sum, "GHSecTotales", SummaryRunning.Group, SummaryType.SubTotal);
                        // Each header, detail and subtotal control starts from the layout's
                        // visibility setting and is turned on only for positions that found a
                        // decimal column. Unused positions keep the layout's visibility.
                        LibARReport.ChangeControlVisibility(refRpt, "txtT_SaldoNivel" + id + "_SecTotales", true);
                        idx++;
                    }
                }
                // Only the totals group is configured here, and it repeats on each page (OnPage)
                // instead of RepeatStyle.All. There is no DescripcionDefCuenta grouping and no
                // insUtilScript item in this report.
                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.OnPage, true);
                LibARScript.AddNoDataEvent(refRpt);
                // Uses mixed mode. From level 4 up, the special margins are applied only when
                // IsRunningAxi is false. Otherwise the layout's own margins remain.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName, true);
            }
            return result;
        }

        /// <summary>
        /// Accounting detailed balance sheet. It fixes both the report kind and Contable in the
        /// title, reuses the detailed layout, leaves TipoCuenta unbound, and can show a signature
        /// section filled from the legal representative and accountant in the configuration.
        /// Margins use mixed mode.
        /// </summary>
        private bool ConfigurarBalanceGeneralDetalladoContable(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // With the kind fixed and Contable passed, the title is the schema title alone, or
            // "Falta Titulo" when the schema title is empty.
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, eInformeBalance.BalanceGeneralDetalladoContable, eTipoInforme.Contable);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(eInformeBalance.BalanceGeneralDetalladoContable), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                // The signature section is considered only when the current company has this flag
                // set. Otherwise RFDatosFirmas keeps the layout's visibility and height.
                if (valConfiguracion.CompaniaActual.UsaDatosParaLaFirmaEnInformes) {
                    // At least one of the two people must be present. If both are null, nothing in
                    // the signature section is changed.
                    if (valConfiguracion.Representante != null || valConfiguracion.Contador != null) {
                        // Makes the section visible and sets its height to the fixed 1.553 used by
                        // both accounting reports. Changing the layout's signature controls may
                        // need this value to match.
                        LibARReport.ChangeSectionPropertiesVisibleAndHeight(refRpt, "RFDatosFirmas", true, 1.553f);
                        if (valConfiguracion.Representante != null) {
                            // The representative's name is passed both as fixed text and as the
                            // column argument, so the method call runs twice. A null Representante
                            // skips this line, leaving the control as the layout sets it.
                            LibARReport.ConfigFieldStr(refRpt, "txtNombreRepresentanteLegal", valConfiguracion.Representante.NombreRepresentante(), valConfiguracion.Representante.NombreRepresentante());
                        }
                        if (valConfiguracion.Contador != null) {
                            // The accountant's name, RUC number and RNC number each go into their
                            // own control. All three are skipped together when Contador is null.
                            LibARReport.ConfigFieldStr(refRpt, "txtContadorGeneral", valConfiguracion.Contador.NombreContador(), valConfiguracion.Contador.NombreContador());
                            LibARReport.ConfigFieldStr(refRpt, "txtNumeroRuc", valConfiguracion.Contador.NumeroRUCContador(), valConfiguracion.Contador.NumeroRUCContador());
                            LibARReport.ConfigFieldStr(refRpt, "txtNumeroRNC", valConfiguracion.Contador.NumeroRNCContador(), valConfiguracion.Contador.NumeroRNCContador());
                        }
                    }
                }

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Mixed-mode margins. When IsRunningAxi is true and the level is 4 or more, no
                // margins are set by this class.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName, true);
            }
            return result;
        }

        /// <summary>
        /// Accounting detailed income statement. Its steps match the accounting balance sheet,
        /// including the optional signature section, but it binds TipoCuenta and takes the report
        /// kind from the configuration instead of a constant.
        /// </summary>
        private bool ConfigurarEstadoResultadoDetalladoContable(ActiveReport refRpt, DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            bool result = false;
            // Contable is forced, so the title is just the schema title. For example, "Estado de
            // Resultados" stays unchanged even when the configured type is Nominal.
            string reportName = ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, eTipoInforme.Contable);
            string path = LibWorkPaths.PathOfRpxFile(RpxFileName(valConfiguracion.InformeBalance), reportName, true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, path)) {
                if (LibARReport.ConfigDataSource(refRpt, valDtReporte)) {
                    result = true;
                }
            }
            if (result) {
                LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valConfiguracion.CompaniaActual.NombreCompaniaParaInformes(), string.Empty);
                LibARReport.ConfigLabel(refRpt, "lblTituloInforme", reportName);
                LibARReport.ConfigLabel(refRpt, "lblExpresadoEn", valConfiguracion.CompaniaActual.ExpresadoEnMonedaLocal());
                LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", valConfiguracion.FechaInicialYFinal());
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
                LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme", "txtNroDePagina", "lblFechaInicialYFinal", LibGraphPrnSettings.PrintPageNumber, LibGraphPrnSettings.PrintEmitDate);

                LibARReport.ConfigFieldStr(refRpt, "txtCodigoDescripcionCta", string.Empty, "DescripcionArreglada");
                LibARReport.ConfigFieldStr(refRpt, "txtNivelInf", string.Empty, "NivelInf");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoCuenta", string.Empty, "TipoCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtTipoLinea", string.Empty, "TipoLinea");
                LibARReport.ConfigFieldDec(refRpt, "txtMonto", string.Empty, "Monto");
                LibARReport.ConfigFieldStr(refRpt, "txtDescuadre", string.Empty, "Descuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionDescuadre", string.Empty, "DescripcionDescuadre");
                LibARReport.ConfigFieldStr(refRpt, "txtDescripcionSeccion", string.Empty, "DescripcionDefCuenta");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel1", string.Empty, "SaldoNivel1");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel2", string.Empty, "SaldoNivel2");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel3", string.Empty, "SaldoNivel3");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel4", string.Empty, "SaldoNivel4");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel5", string.Empty, "SaldoNivel5");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel6", string.Empty, "SaldoNivel6");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel7", string.Empty, "SaldoNivel7");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel8", string.Empty, "SaldoNivel8");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel9", string.Empty, "SaldoNivel9");
                LibARReport.ConfigFieldStr(refRpt, "txtSaldoNivel10", string.Empty, "SaldoNivel10");

                // Same rule as the balance sheet: the company flag must be on and at least one of
                // Representante or Contador must be set before the section is shown.
                if (valConfiguracion.CompaniaActual.UsaDatosParaLaFirmaEnInformes) {
                    if (valConfiguracion.Representante != null || valConfiguracion.Contador != null) {
                        LibARReport.ChangeSectionPropertiesVisibleAndHeight(refRpt, "RFDatosFirmas", true, 1.553f);
                        if (valConfiguracion.Representante != null) {
                            LibARReport.ConfigFieldStr(refRpt, "txtNombreRepresentanteLegal", valConfiguracion.Representante.NombreRepresentante(), valConfiguracion.Representante.NombreRepresentante());
                        }
                        if (valConfiguracion.Contador != null) {
                            LibARReport.ConfigFieldStr(refRpt, "txtContadorGeneral", valConfiguracion.Contador.NombreContador(), valConfiguracion.Contador.NombreContador());
                            LibARReport.ConfigFieldStr(refRpt, "txtNumeroRuc", valConfiguracion.Contador.NumeroRUCContador(), valConfiguracion.Contador.NumeroRUCContador());
                            LibARReport.ConfigFieldStr(refRpt, "txtNumeroRNC", valConfiguracion.Contador.NumeroRNCContador(), valConfiguracion.Contador.NumeroRNCContador());
                        }
                    }
                }

                LibARReport.ConfigGroupHeader(refRpt, "GHSecTotales", string.Empty, GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARReport.ConfigGroupHeader(refRpt, "GHSecDescripcionDEF", "DescripcionDefCuenta", GroupKeepTogether.FirstDetail, RepeatStyle.All, true);
                LibARScript.AddNoDataEvent(refRpt);
                refRpt.AddNamedItem("insUtilScript", new LibScript());
                // Mixed mode, so on the IsRunningAxi path margins are left to the layout from
                // level 4 up.
                AsignaMargenesBalancesSegunNivel(refRpt, valConfiguracion.Nivel, reportName, true);
            }
            return result;
        }

        /// <summary>
        /// Shorthand for the non-mixed case. Non-mixed callers always get the special margins from
        /// level 4 up.
        /// </summary>
        private static void AsignaMargenesBalancesSegunNivel(ActiveReport refRpt, int valNivel, string valReportName) {
            AsignaMargenesBalancesSegunNivel(refRpt, valNivel, valReportName, false);
        }

        /// <summary>
        /// Below level 4 it applies the general portrait margins. From level 4 up it applies
        /// special portrait margins whose left value grows with the level, under a profile name
        /// made from the title and the level. In mixed mode the special margins are applied only
        /// when IsRunningAxi is false.
        /// </summary>
        private static void AsignaMargenesBalancesSegunNivel(ActiveReport refRpt, int valNivel, string valReportName, bool valUsaModoMixto) {
            // Levels 0 to 3, and any negative value, take the general portrait margins with no
            // profile name.
            if (valNivel < 4) {
                LibGraphPrnMargins.SetGeneralMargins(refRpt, PageOrientation.Portrait);
            } else {
                // The left value grows by 0.9 per level starting from 7.5. Level 4 gives 7.5 + 3.6
                // = 11.1, level 5 gives 12.0, and level 10 gives 16.5. No upper bound is applied.
                decimal margenIzquierdo = 7.5M + valNivel * 0.9M;
                // For a report titled "Balance - Detallado Financiero" at level 5, the name is
                // "Balance - Detallado Financiero- N. 5". There is no space before the dash, and
                // the title includes any type suffix, so each title and level combination gets its
                // own name.
                string margenName = valReportName + "- N. " + LibConvert.ToStr(valNivel);
                // Only the equity movements report and the two accounting reports pass true here.
                if (valUsaModoMixto) {
                    // In mixed mode the special margins are skipped when IsRunningAxi returns
                    // true. No margin call is made at all in that case, unlike levels below 4,
                    // which still get general margins.
                    if (!clsLibBalances.IsRunningAxi()) {
                        LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary(refRpt, margenName, true, 0.5M, true, 0.5M, true, 0.5M, true, 0.25M, true, PageOrientation.Portrait, false, true, margenIzquierdo, true, 11M);
                    }
                } else {
                    // The same call as in mixed mode, with identical arguments, but applied
                    // unconditionally.
                    LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary(refRpt, margenName, true, 0.5M, true, 0.5M, true, 0.5M, true, 0.25M, true, PageOrientation.Portrait, false, true, margenIzquierdo, true, 11M);
                }
            }
        }

        /// <summary>
        /// Maps a report kind to the base name of its layout file. Several kinds share one layout,
        /// which ties their control names together. For example, all seven detailed kinds must find
        /// txtCodigoDescripcionCta and txtSaldoNivel1 to 10 in rpxBalanceDetallado.
        /// </summary>
        internal string RpxFileName(eInformeBalance valInforme) {
            switch (valInforme) {
                case eInformeBalance.EstadoResultadoDetalladoFiscal:
                case eInformeBalance.EstadoResultadoDetalladoFinanciero:
                case eInformeBalance.BalanceGeneralDetalladoFiscal:
                case eInformeBalance.BalanceGeneralDetalladoActualizado:
                case eInformeBalance.BalanceGeneralDetalladoFinanciero: 
                case eInformeBalance.BalanceGeneralDetalladoContable:
                case eInformeBalance.EstadoResultadoDetalladoContable:
                    // Shared by the fiscal, updated, financial and accounting detailed reports for
                    // both statements. A control added for one of them appears in all seven.
                    return "rpxBalanceDetallado";
                case eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                case eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                    // Both nominal-versus-restated reports use this layout, which only needs two
                    // level columns.
                    return "rpxBalanceHistoricoVsReexpresado";
                case eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                case eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                    // Both comparative reports use this layout, which must contain lblSaldoNivel
                    // labels and txtTotalColumnas for the Tag-driven headers.
                    return "rpxBalanceComparativoDosOMasPeriodos";
                case eInformeBalance.BalanceGeneralSaldosReajuste:
                    return "rpxBalanceGeneralSaldosReajuste";
                case eInformeBalance.BalanceGeneralPorDiferencnias:
                    return "rpxBalanceGeneralPorDiferencnias";
                case eInformeBalance.EdoDeMovCtasDePatrimonio:
                    return "rpxEdoDeMovCtasDePatrimonio";
                // Values 0 and 15 to 22 get an empty name. ConfigurarInforme never reaches a
                // configure method for them, so this result is not used for loading.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the visible report title in two steps. First a base chosen by report kind, which
        /// is either fixed text, the schema title, or the schema title plus a qualifier. Then a
        /// suffix chosen by the report type. The result is also used to locate the layout and to
        /// name margin profiles.
        /// </summary>
        internal string ReportName(string valTitulo, eInformeBalance valInforme, eTipoInforme valTipoInforme) {
            string result = string.Empty;
            // An empty or null schema title is replaced before use, so reports built from the
            // schema title never show an empty title. For example,
            // BalanceGeneralComparativoDosOMasPeriodos with no title gives "Falta Titulo -
            // Comparativo Dos o Más Períodos".
            if (LibString.IsNullOrEmpty(valTitulo)) {
                valTitulo = "Falta Titulo";
            }
            // Kinds without a case (0 and 15 to 22) leave result as the empty string, so only the
            // type suffix remains. For example, Nominal gives " - Valores Nominales".
            switch (valInforme) {
                case eInformeBalance.EstadoResultadoDetalladoFiscal:
                    result = "Estado de Resultado - Detallado Fiscal";
                    break;
                case eInformeBalance.EstadoResultadoDetalladoFinanciero:
                    // The financial income statement and both accounting reports use the schema
                    // title unchanged as their base.
                    result = valTitulo;
                    break;
                case eInformeBalance.EstadoResultadoHistoricoVsReexpresado:
                    result = valTitulo + " - Valores Nominales vs Actualizado";
                    break;
                case eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos:
                    result = valTitulo + " - Comparativo Dos o Más Períodos";
                    break;
                case eInformeBalance.EstadoResultadoDetalladoContable:
                    result = valTitulo;
                    break;
                case eInformeBalance.BalanceGeneralDetalladoFiscal:
                    result = "Balance General Detallado Fiscal";
                    break;
                case eInformeBalance.BalanceGeneralDetalladoActualizado:
                    result = "Balance General Detallado Fiscal Actualizado";
                    break;
                case eInformeBalance.BalanceGeneralSaldosReajuste:
                    result = "Saldo Reajuste inicio del Período Fiscal Actualizado";
                    break;
                case eInformeBalance.BalanceGeneralDetalladoFinanciero:
                    result = valTitulo + " - Detallado Financiero";
                    break;
                case eInformeBalance.BalanceGeneralHistoricoVsReexpresado:
                    result = valTitulo + " - Valores Nominales vs Actualizado";
                    break;
                case eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos:
                    result = valTitulo + " - Comparativo Dos o Más Períodos";
                    break;
                case eInformeBalance.BalanceGeneralPorDiferencnias:
                    // The literal has two spaces before the dash. "Balance" becomes "Balance  -
                    // por Diferencias".
                    result = valTitulo + "  - por Diferencias";
                    break;
                case eInformeBalance.EdoDeMovCtasDePatrimonio:
                    result = "Estado de Movimiento de las Cuentas de Patrimonio";
                    break;
                case eInformeBalance.BalanceGeneralDetalladoContable:
                    result = valTitulo;
                    break;
            }
            // The suffix depends only on the type. A type value not listed here, or Contable, adds
            // nothing.
            switch (valTipoInforme) {
                case eTipoInforme.Nominal:
                    // For example, "Balance General Detallado Fiscal" with Nominal becomes
                    // "Balance General Detallado Fiscal - Valores Nominales".
                    result += " - Valores Nominales";
                    break;
                case eTipoInforme.Reajustado:
                    result += " - Reajustado";
                    break;
                case eTipoInforme.Actualizado:
                    result += " - Actualizado (Valores Constantes)";
                    break;
                case eTipoInforme.ActualizadoMixto:
                    result += " - Actualizado Mixto";
                    break;
                // Contable leaves the base title as it is. Configure methods pass this value to
                // suppress the suffix.
                case eTipoInforme.Contable:
                    result = result ?? "";
                    break;
            }
            // Never null. At minimum it is the empty string, when there is no base and no suffix.
            return result;
        }

        /// <summary>
        /// Entry point that builds, configures and outputs one report. Nothing is sent when the
        /// report kind is unsupported, the layout fails to load, or the data table cannot be bound.
        /// The caller gets no indication of which of these happened.
        /// </summary>
        internal static void MostrarInforme(DataTable valDtReporte, clsInformeConfiguracion valConfiguracion) {
            // A new report and a new instance are created per call. No configured report is reused
            // between calls.
            ActiveReport rpt = new ActiveReport();
            clsInformeRpt obj = new clsInformeRpt();
            // The success flag from the dispatcher decides whether output happens. A partly
            // configured report is simply dropped.
            if (obj.ConfigurarInforme(rpt, valDtReporte, valConfiguracion)) {
                // The name given to the output call is rebuilt from the configured TipoInforme.
                // For reports whose configure method forces Contable, this name can carry a type
                // suffix that the printed title lacks. The other arguments pass the configured
                // printing device and export format.
                LibReport.SendReportToDevice(rpt, 1, valConfiguracion.PrintingDevice, obj.ReportName(valConfiguracion.EsquemaDeBalance.TituloInforme, valConfiguracion.InformeBalance, valConfiguracion.TipoInforme), true, valConfiguracion.ExportFileFormat, string.Empty, false);
            }
        }

        #endregion
    }
}
