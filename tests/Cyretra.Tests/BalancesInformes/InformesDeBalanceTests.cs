/*
 * Drives the balance-report classes one step at a time through reflection, feeding them hand-built
 * DataTables in place of stored-procedure results. Configuracion builds a report configuration
 * from XML and attaches a schema; Seccion builds a section's rows; Informe instantiates a report
 * class by name. Llamar invokes non-public methods; Pasos chains steps so each works on the
 * previous result; Mostrar renders the final table to a text file and reads its lines back. Celda
 * locates a value in that text by row prefix and header column, so each test traces section
 * amounts through totals and checks the rendered numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyretra.Axi.Ccl.Balances;
using Cyretra.Axi.Uil.Balances;
using LibCyretra.Reportes;
using Xunit;

namespace Cyretra.Tests.BalancesInformes {
    /// <summary>
    /// Los informes de balance de 005 sobre las filas que devolverían los procedimientos BG*, GyP* y
    /// BalanceMovCtasDePatrimonio (no hay SQL Server aquí): los pasos de cada informe, en el orden en que
    /// su EjecutarInforme los junta, y clsInformeRpt.MostrarInforme, que entrega el informe al sustituto del
    /// renderizador (un archivo de texto en Informes/).
    /// </summary>
    public class InformesDeBalanceTests {
        /// <summary>
        /// Report classes are looked up by name in this assembly, so Informe can create them from a
        /// string.
        /// </summary>
        private static readonly Assembly _Balances = typeof(clsWrpBalance).Assembly;

        #region Ayudas
        /// <summary>
        /// The XML declares two periods with period 2 as current. The schema title set below is the
        /// first part of every rendered title line.
        /// </summary>
        private static clsInformeConfiguracion Configuracion(clsInformeRpt.eInformeBalance valInforme, int valNivel, params clsEsquemaDeBalanceMovNav[] valLineas) {
            clsInformeConfiguracion vConfig = new clsWrpBalance().CreateInformeConfiguracion(
                "<GpData><Compania><ConsecutivoCompania>1</ConsecutivoCompania><Nombre>Comercial Andina</Nombre><NumeroDeRIF>J-1</NumeroDeRIF>"
                + "<NombreMoneda>Bolívares</NombreMoneda></Compania>"
                + "<Periodos><GpResult><ConsecutivoPeriodo>1</ConsecutivoPeriodo><FechaApertura>01/01/2022</FechaApertura><FechaCierre>31/12/2022</FechaCierre></GpResult>"
                + "<GpResult><ConsecutivoPeriodo>2</ConsecutivoPeriodo><FechaApertura>01/01/2023</FechaApertura><FechaCierre>31/12/2023</FechaCierre></GpResult></Periodos>"
                + "<Periodo><ConsecutivoPeriodo>2</ConsecutivoPeriodo><FechaApertura>01/01/2023</FechaApertura><FechaCierre>31/12/2023</FechaCierre></Periodo></GpData>");
            vConfig.InformeBalance = valInforme;
            vConfig.Nivel = valNivel;
            vConfig.EsquemaDeBalance = new clsEsquemaDeBalanceNav { TituloInforme = "Balance Andino" };
            vConfig.EsquemaDeBalance.MovimientosDeEsquema.AddRange(valLineas);
            return vConfig;
        }

        /// <summary>
        /// Every line is built with Visible and MostrarLineaDeTotal set to true.
        /// </summary>
        private static clsEsquemaDeBalanceMovNav Linea(string valCodigo, string valPadre, string valDescripcion, eTipoEsquemaDeBalanceMov valTipo, int valNivel, eNivelDeDetalle valDetalle, eNaturaleza valNaturaleza, eDescripcionDefCuenta valDefinicion) {
            return new clsEsquemaDeBalanceMovNav { CodigoCuenta = valCodigo, CodigoCuentaPadre = valPadre, DescripcionCuenta = valDescripcion, TipoMovimiento = valTipo,
                NivelCuenta = valNivel, NivelDetalle = valDetalle, Naturaleza = valNaturaleza, DescripcionDefCuenta = valDefinicion, Visible = true, MostrarLineaDeTotal = true };
        }

        /// <summary>Las filas de un procedimiento de sección: código, descripción y Monto1 (crédito menos débito).</summary>
        private static DataTable Seccion(params object[] valFilas) {
            // Empty sections (Seccion()) still carry the three columns, which the no-data test
            // uses.
            DataTable vDt = new DataTable();
            vDt.Columns.Add("CodigoCuenta", typeof(string));
            vDt.Columns.Add("DescripcionCuenta", typeof(string));
            vDt.Columns.Add("Monto1", typeof(decimal));
            // Arguments are flat triples of code, description and amount. A length that is not a
            // multiple of 3 throws IndexOutOfRangeException.
            for (int i = 0; i < valFilas.Length; i += 3) {
                vDt.Rows.Add(valFilas[i], valFilas[i + 1], Convert.ToDecimal(valFilas[i + 2]));
            }
            return vDt;
        }

        /// <summary>
        /// The class must have a constructor taking the configuration. A misspelt name gives a null
        /// Type and CreateInstance then throws.
        /// </summary>
        private static object Informe(string valClase, clsInformeConfiguracion valConfig) {
            return Activator.CreateInstance(_Balances.GetType("Cyretra.Axi.Uil.Balances." + valClase), valConfig);
        }

        /// <summary>Llama al método no público de ese nombre y con tantos parámetros.</summary>
        private static object Llamar(object valObjeto, string valMetodo, params object[] valArgs) {
            // A Type argument means a static call on that type. The loop climbs base types because
            // DeclaredOnly limits each lookup to one level.
            for (Type vTipo = valObjeto as Type ?? valObjeto.GetType(); vTipo != null; vTipo = vTipo.BaseType) {
                // Methods are matched by name and parameter count only, so the first overload with
                // that many parameters wins regardless of parameter types.
                MethodInfo vMetodo = vTipo.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(vM => vM.Name == valMetodo && vM.GetParameters().Length == valArgs.Length);
                if (vMetodo != null) {
                    // Invoke wraps any exception thrown by the method in a
                    // TargetInvocationException, which the last test unwraps.
                    return vMetodo.Invoke(vMetodo.IsStatic ? null : valObjeto, valArgs);
                }
            }
            throw new MissingMethodException(valMetodo);
        }

        /// <summary>
        /// Steps listed here take only the table. Every other step in Pasos also receives the
        /// column map.
        /// </summary>
        private static readonly string[] _PasosDeUnaTabla = { "ActualizarCuentasCalculadas", "TotalizarCuentas", "FiltrarCuentas", "ActualizarNivelInf", "ActualizarColumnasSaldoNivel" };

        /// <summary>Los pasos de un informe, uno tras otro, sobre la tabla que deja el anterior; los que no son de una tabla llevan también el mapa de columnas.</summary>
        private static DataTable Pasos(object valInforme, DataTable valDt, Dictionary<string, string> valMapa, params string[] valPasos) {
            foreach (string vPaso in valPasos) {
                // Each step's returned table replaces valDt, so the order of valPasos is the order
                // the report applies them.
                valDt = (DataTable)(_PasosDeUnaTabla.Contains(vPaso) ? Llamar(valInforme, vPaso, valDt) : Llamar(valInforme, vPaso, valDt, valMapa));
            }
            return valDt;
        }

        /// <summary>Entrega el informe como lo hacen los formularios al terminar y devuelve lo que el renderizador escribió.</summary>
        private static string[] Mostrar(DataTable valDt, clsInformeConfiguracion valConfig) {
            // The file name is built the way the report builds it, from the schema title, report
            // kind and report type.
            string vNombre = (string)Llamar(new clsInformeRpt(), "ReportName", valConfig.EsquemaDeBalance.TituloInforme, valConfig.InformeBalance, valConfig.TipoInforme);
            string vArchivo = Path.Combine(LibReport.CarpetaDeInformes, vNombre + ".txt");
            // Removing the previous output means a missing render fails at ReadAllLines instead of
            // reading an earlier test's file.
            File.Delete(vArchivo);
            // Passing the Type makes Llamar call MostrarInforme statically.
            Llamar(typeof(clsInformeRpt), "MostrarInforme", valDt, valConfig);
            return File.ReadAllLines(vArchivo);
        }
        #endregion Ayudas

        /// <summary>
        /// Single-amount reports: the lone Monto1 column is mapped to "Monto".
        /// </summary>
        private static readonly Dictionary<string, string> _MontoUnico = new Dictionary<string, string> { { "Monto1", "Monto" } };

        /// <summary>
        /// Un esquema de balance como lo leen los informes: el encabezado de cada sección, sus cuentas de
        /// detalle y su total (con el código que suman Pasivo más Patrimonio y el descuadre), y el total de
        /// pasivo más patrimonio.
        /// </summary>
        private static clsEsquemaDeBalanceMovNav[] EsquemaBalance() {
            // Detail lines point at their total through CodigoCuentaPadre, e.g. Caja's parent
            // "Activo" is the code of TOTAL ACTIVO. The test totals add up along that link.
            return new[] {
                Linea("TituloActivos", "", "ACTIVO", eTipoEsquemaDeBalanceMov.EncabezadoDeSeccion, 1, eNivelDeDetalle.Encabezado, eNaturaleza.Deudora, eDescripcionDefCuenta.Activo),
                Linea("1.01", "Activo", "Caja", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Deudora, eDescripcionDefCuenta.Activo),
                Linea("1.02", "Activo", "Bancos", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Deudora, eDescripcionDefCuenta.Activo),
                Linea("1.03", "Activo", "Inventario", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Deudora, eDescripcionDefCuenta.Activo),
                Linea("Activo", "TotaliazaActivo", "TOTAL ACTIVO", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Deudora, eDescripcionDefCuenta.Activo),
                Linea("TituloPasivos", "", "PASIVO", eTipoEsquemaDeBalanceMov.EncabezadoDeSeccion, 1, eNivelDeDetalle.Encabezado, eNaturaleza.Acreedora, eDescripcionDefCuenta.Pasivo),
                Linea("2.01", "Pasivo", "Proveedores", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Acreedora, eDescripcionDefCuenta.Pasivo),
                Linea("Pasivo", "", "TOTAL PASIVO", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Pasivo),
                Linea("TituloPatrimonio", "", "PATRIMONIO", eTipoEsquemaDeBalanceMov.EncabezadoDeSeccion, 1, eNivelDeDetalle.Encabezado, eNaturaleza.Acreedora, eDescripcionDefCuenta.Patrimonio),
                Linea("3.01", "Patrimonio", "Capital", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Acreedora, eDescripcionDefCuenta.Patrimonio),
                Linea("Patrimonio", "", "TOTAL PATRIMONIO", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Patrimonio),
                Linea("CalculaPasivoMasPatrimonio", "", "TOTAL PASIVO Y PATRIMONIO", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Patrimonio) };
        }

        /// <summary>
        /// Un esquema de estado de resultado de una compañía sin costo de ventas: ingresos, gastos y las líneas
        /// que el informe calcula (su código es el nombre del tipo de línea que cada total busca).
        /// </summary>
        private static clsEsquemaDeBalanceMovNav[] EsquemaResultado() {
            // Each detail's parent is the code of the total line above it: Ventas and Otros
            // ingresos feed TOTAL INGRESOS, Sueldos and Intereses feed TOTAL GASTOS.
            return new[] {
                Linea("IngresosNetosDelPeriodo", "", "TOTAL INGRESOS", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Ingreso),
                Linea("4.01", "IngresosNetosDelPeriodo", "Ventas", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Acreedora, eDescripcionDefCuenta.Ingreso),
                Linea("4.02", "IngresosNetosDelPeriodo", "Otros ingresos", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Acreedora, eDescripcionDefCuenta.Ingreso),
                Linea("GastosFinancierosDelPeriodo", "", "TOTAL GASTOS", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Deudora, eDescripcionDefCuenta.Gastos),
                Linea("6.01", "GastosFinancierosDelPeriodo", "Sueldos", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Deudora, eDescripcionDefCuenta.Gastos),
                Linea("6.02", "GastosFinancierosDelPeriodo", "Intereses", eTipoEsquemaDeBalanceMov.Detalle, 2, eNivelDeDetalle.Detalle, eNaturaleza.Deudora, eDescripcionDefCuenta.Gastos),
                Linea("ResultadoAntesDeImpuestos", "", "RESULTADO ANTES DE IMPUESTOS", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Gastos),
                Linea("ResultadoDelEjercicio", "", "RESULTADO DEL EJERCICIO", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Gastos),
                Linea("UtilidadNeta", "", "UTILIDAD NETA", eTipoEsquemaDeBalanceMov.Total, 1, eNivelDeDetalle.Subtotal, eNaturaleza.Acreedora, eDescripcionDefCuenta.Gastos) };
        }

        /// <summary>Las cuentas calculadas que el anfitrión le da al informe cuando se las pide.</summary>
        private static void AnfitrionConCuentasCalculadas(clsInformeConfiguracion valConfig, string valCodigo, decimal valHistorico, decimal valAjustado) {
            // The handler is added, not replaced, and answers every request with the same single
            // row.
            valConfig.ObtenerCuentasCalculadasEvent += (vSender, vArgs) => {
                vArgs.Cuentas = new DataTable();
                vArgs.Cuentas.Columns.Add("CodigoCuenta");
                vArgs.Cuentas.Columns.Add("DescripcionCuenta");
                vArgs.Cuentas.Columns.Add("MontoHistorico", typeof(decimal));
                vArgs.Cuentas.Columns.Add("MontoAjustado", typeof(decimal));
                // Amounts follow the section sign convention. A historic -250 appears as 250 and
                // an adjusted -400 as 400 in the rendered columns.
                vArgs.Cuentas.Rows.Add(valCodigo, "Calculada", valHistorico, valAjustado);
            };
        }

        private static string N(decimal valMonto) {
            // "N2" uses the current culture, the same one the renderer formats with, so expected
            // and rendered text match.
            return valMonto.ToString("N2");
        }

        /// <summary>El valor de la columna en la fila del informe escrito que empieza con valFila.</summary>
        private static string Celda(string[] valLineas, string valFila, string valColumna) {
            // The header line is the first one starting with "Descripcion"; its tab-separated
            // names give the column positions.
            string[] vEncabezado = valLineas.First(vL => vL.StartsWith("Descripcion")).Split('\t');
            // The row prefix plus a tab must match exactly one line; Single throws on none or
            // several. An unknown column gives index -1, which throws when used.
            return valLineas.Single(vL => vL.StartsWith(valFila + "\t")).Split('\t')[Array.IndexOf(vEncabezado, valColumna)];
        }

        [Fact]
        public void BalanceGeneralDetalladoConLasCuentasCalculadasDelAnfitrion() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero, 2, EsquemaBalance());
            // Inventario arrives with 0 from its section; the host's historic -250 replaces it.
            AnfitrionConCuentasCalculadas(vConfig, "1.03", -250, -400);
            object vInforme = Informe("clsInformeBalanceGeneral", vConfig);
            // Sections are passed in order activo, pasivo, patrimonio, and the report-type name
            // becomes the table name.
            DataTable vFilas = (DataTable)Llamar(vInforme, "JoinDataTables", vConfig.TipoInforme.ToString(),
                new[] { Seccion("1.01", "Caja", -300, "1.02", "Bancos", -700, "1.03", "Inventario", 0), Seccion("2.01", "Proveedores", 600), Seccion("3.01", "Capital", 650) });
            DataTable vDt = Pasos(vInforme, vFilas, _MontoUnico, "AplicarEsquemaMultiMontos", "ActualizarCuentasCalculadas", "TotalizarCuentas", "FiltrarCuentas",
                "ActualizarNivelInf", "ActualizarColumnasSaldoNivel", "AgregarColectillaDescuadreSiAplica");
            string[] vLineas = Mostrar(vDt, vConfig);
            Assert.Equal("Balance Andino - Detallado Financiero - Valores Nominales", vLineas[0]);
            Assert.Contains("txtNombreCompania: Comercial Andina - RIF J-1", vLineas);
            // El inventario trae el monto histórico que calculó el anfitrión; las cuentas van en el primer nivel y los totales en el segundo.
            Assert.Equal(N(250), Celda(vLineas, "   1.03 - Inventario", "SaldoNivel1"));
            // 300 + 700 + 250 = 1250. Pasivo 600 plus Patrimonio 650 gives the same 1250, so the
            // Descuadre cell stays empty.
            Assert.Equal(N(1250), Celda(vLineas, "TOTAL ACTIVO", "SaldoNivel2"));
            Assert.Equal(N(600), Celda(vLineas, "TOTAL PASIVO", "SaldoNivel2"));
            Assert.Equal(N(1250), Celda(vLineas, "TOTAL PASIVO Y PATRIMONIO", "SaldoNivel2"));
            Assert.Equal(string.Empty, Celda(vLineas, "TOTAL ACTIVO", "Descuadre"));
        }

        [Fact]
        public void BalanceGeneralHistoricoVsReexpresadoPideElFactorDeInflacion() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.BalanceGeneralHistoricoVsReexpresado, 2, EsquemaBalance());
            // The cut-off date set next falls after the current period's close.
            vConfig.TipoInforme = eTipoInforme.Ajustado;
            vConfig.FechaCorte = new DateTime(2024, 3, 31);
            AnfitrionConCuentasCalculadas(vConfig, "1.03", -250, -400);
            List<DateTime> vCortes = new List<DateTime>();
            vConfig.ObtenerFactorDeInflacionEvent += (vSender, vArgs) => { vCortes.Add(vArgs.FechaCorte); vArgs.FactorDeInflacion = 1.6m; };
            object vInforme = Informe("clsInformeBalanceGeneral", vConfig);
            DataTable vHistorico = (DataTable)Llamar(vInforme, "JoinDataTables", eTipoInforme.BalanceHistorico.ToString(),
                new[] { Seccion("1.01", "Caja", -300, "1.02", "Bancos", -700), Seccion("2.01", "Proveedores", 600), Seccion("3.01", "Capital", 650) });
            DataTable vReexpresado = (DataTable)Llamar(vInforme, "JoinDataTables", eTipoInforme.BalanceReexpresado.ToString(),
                new[] { Seccion("1.01", "Caja", -300, "1.02", "Bancos", -1120), Seccion("2.01", "Proveedores", 600), Seccion("3.01", "Capital", 1220) });
            // Each source table's name chooses the amount column it fills after MargeCuentas
            // merges them.
            Dictionary<string, string> vMapa = new Dictionary<string, string> { { vHistorico.TableName, "Monto1" }, { vReexpresado.TableName, "Monto2" } };
            DataTable vDt = Pasos(vInforme, (DataTable)Llamar(vInforme, "MargeCuentas", new[] { vHistorico, vReexpresado }, 0), vMapa, "AplicarEsquemaMultiMontos",
                "ActualizarCuentasCalculadas", "TotalizarCuentasMultiMontos", "FiltrarCuentas", "ActualizarNivelInf", "ActualizarColumnasSaldoNivelMultiMontos", "AgregarColectillaDescuadreSiAplica");
            string[] vLineas = Mostrar(vDt, vConfig);
            // El período cierra antes de la fecha de corte: el informe le pidió el factor al anfitrión.
            Assert.Equal(new[] { new DateTime(2024, 3, 31) }, vCortes);
            Assert.Equal("Balance Andino - Valores Nominales vs Actualizado - Reajustado", vLineas[0]);
            Assert.Equal(new[] { N(250), N(400) }, new[] { Celda(vLineas, "   1.03 - Inventario", "SaldoNivel1"), Celda(vLineas, "   1.03 - Inventario", "SaldoNivel2") });
            // Historic 300 + 700 + 250 = 1250; reexpressed 300 + 1120 + 400 = 1820, where 400 is
            // the host's adjusted amount.
            Assert.Equal(new[] { N(1250), N(1820) }, new[] { Celda(vLineas, "TOTAL ACTIVO", "SaldoNivel1"), Celda(vLineas, "TOTAL ACTIVO", "SaldoNivel2") });
            // 600 + 650 = 1250 and 600 + 1220 = 1820, matching the activo totals.
            Assert.Equal(new[] { N(1250), N(1820) }, new[] { Celda(vLineas, "TOTAL PASIVO Y PATRIMONIO", "SaldoNivel1"), Celda(vLineas, "TOTAL PASIVO Y PATRIMONIO", "SaldoNivel2") });
            Assert.Equal(string.Empty, Celda(vLineas, "TOTAL ACTIVO", "Descuadre"));
        }

        [Fact]
        public void BalanceGeneralComparativoDeDosPeriodosSenalaElPeriodoDescuadrado() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.BalanceGeneralComparativoDosOMasPeriodos, 2, EsquemaBalance());
            vConfig.FechaDesde = new DateTime(2022, 1, 1);
            object vInforme = Informe("clsInformeBalanceGeneral", vConfig);
            // Una tabla por período, con el nombre del período; el de 2022 no cuadra por 50.
            DataTable v2022 = (DataTable)Llamar(vInforme, "JoinDataTables", "2022-2022", new[] { Seccion("1.01", "Caja", -500), Seccion("2.01", "Proveedores", 200), Seccion("3.01", "Capital", 250) });
            DataTable v2023 = (DataTable)Llamar(vInforme, "JoinDataTables", "2023-2023", new[] { Seccion("1.01", "Caja", -300, "1.02", "Bancos", -700), Seccion("2.01", "Proveedores", 600), Seccion("3.01", "Capital", 400) });
            Dictionary<string, string> vMapa = new Dictionary<string, string> { { "2022-2022", "Monto1" }, { "2023-2023", "Monto2" } };
            // The report also reads the period map from Tag; its keys become the column labels
            // checked below.
            vConfig.Tag = vMapa;
            DataTable vDt = Pasos(vInforme, (DataTable)Llamar(vInforme, "MargeCuentas", new[] { v2022, v2023 }, 0), vMapa, "AplicarEsquemaMultiMontos", "TotalizarCuentasMultiMontos",
                "FiltrarCuentas", "ActualizarNivelInf", "ActualizarColumnasSaldoNivelMultiMontos", "AgregarColectillaDescuadreSiAplica");
            string[] vLineas = Mostrar(vDt, vConfig);
            Assert.Equal(new[] { "lblSaldoNivel1: 2022-2022", "lblSaldoNivel2: 2023-2023", "txtTotalColumnas: 2" }, vLineas.Where(vL => vL.StartsWith("lblSaldoNivel") || vL.StartsWith("txtTotal")));
            // Bancos has no row for 2022, so that column shows 0.
            Assert.Equal(new[] { N(0), N(700) }, new[] { Celda(vLineas, "   1.02 - Bancos", "SaldoNivel1"), Celda(vLineas, "   1.02 - Bancos", "SaldoNivel2") });
            Assert.Equal(new[] { N(500), N(1000) }, new[] { Celda(vLineas, "TOTAL ACTIVO", "SaldoNivel1"), Celda(vLineas, "TOTAL ACTIVO", "SaldoNivel2") });
            // 2022 has activo 500 against 200 + 250 = 450; 2023 has 1000 against 600 + 400.
            Assert.Equal(new[] { N(450), N(1000) }, new[] { Celda(vLineas, "TOTAL PASIVO Y PATRIMONIO", "SaldoNivel1"), Celda(vLineas, "TOTAL PASIVO Y PATRIMONIO", "SaldoNivel2") });
            // The 2022 difference is 450 − 500 = −50, reported on the last patrimonio detail row
            // with a literal backslash-n ending.
            Assert.Equal("2022-2022 Monto Descuadre: " + N(-50) + "\\n", Celda(vLineas, "   3.01 - Capital", "DescripcionDescuadre"));
        }

        [Fact]
        public void EstadoDeResultadoDetallado() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFinanciero, 2, EsquemaResultado());
            object vInforme = Informe("clsInformeEstadoDeResultado", vConfig);
            DataTable vFilas = (DataTable)Llamar(vInforme, "JoinDataTables", vConfig.TipoInforme.ToString(),
                new[] { Seccion("4.01", "Ventas", 5000, "4.02", "Otros ingresos", 200), null, Seccion("6.01", "Sueldos", -1200, "6.02", "Intereses", -300) });
            DataTable vDt = Pasos(vInforme, vFilas, _MontoUnico, "AplicarEsquemaMultiMontos", "ActualizarCuentasCalculadas", "TotalizarCuentasMultiMontos", "FiltrarCuentas",
                "ActualizarNivelInf", "ActualizarColumnasSaldoNivel");
            string[] vLineas = Mostrar(vDt, vConfig);
            Assert.Equal("Balance Andino - Valores Nominales", vLineas[0]);
            // Ingresos 5000 + 200 = 5200.
            Assert.Equal(N(5200), Celda(vLineas, "TOTAL INGRESOS", "SaldoNivel2"));
            Assert.Equal(N(1200), Celda(vLineas, "   6.01 - Sueldos", "SaldoNivel1"));
            Assert.Equal(N(1500), Celda(vLineas, "TOTAL GASTOS", "SaldoNivel2"));
            // 5200 − (1200 + 300) = 3700, which carries unchanged down to UTILIDAD NETA.
            Assert.Equal(N(3700), Celda(vLineas, "RESULTADO ANTES DE IMPUESTOS", "SaldoNivel2"));
            Assert.Equal(N(3700), Celda(vLineas, "UTILIDAD NETA", "SaldoNivel2"));
        }

        [Fact]
        public void EstadoDeResultadoComparativoDeDosPeriodos() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.EstadoResultadoComparativoDosOMasPeriodos, 2, EsquemaResultado());
            vConfig.FechaDesde = new DateTime(2022, 1, 1);
            vConfig.EsInformeComparativo = true;
            object vInforme = Informe("clsInformeEstadoDeResultado", vConfig);
            DataTable v2022 = (DataTable)Llamar(vInforme, "JoinDataTables", "2022-2022", new[] { Seccion("4.01", "Ventas", 4000), null, Seccion("6.01", "Sueldos", -1000) });
            DataTable v2023 = (DataTable)Llamar(vInforme, "JoinDataTables", "2023-2023", new[] { Seccion("4.01", "Ventas", 5200), null, Seccion("6.01", "Sueldos", -1200, "6.02", "Intereses", -300) });
            Dictionary<string, string> vMapa = new Dictionary<string, string> { { "2022-2022", "Monto1" }, { "2023-2023", "Monto2" } };
            vConfig.Tag = vMapa;
            DataTable vDt = Pasos(vInforme, (DataTable)Llamar(vInforme, "MargeCuentas", new[] { v2022, v2023 }, 0), vMapa, "AplicarEsquemaMultiMontos", "TotalizarCuentasMultiMontos",
                "FiltrarCuentas", "ActualizarNivelInf", "ActualizarColumnasSaldoNivelMultiMontos");
            string[] vLineas = Mostrar(vDt, vConfig);
            Assert.Equal("Balance Andino - Comparativo Dos o Más Períodos - Valores Nominales", vLineas[0]);
            Assert.Contains("lblSaldoNivel2: 2023-2023", vLineas);
            // Intereses has no 2022 row, so its first column is 0.
            Assert.Equal(new[] { N(0), N(300) }, new[] { Celda(vLineas, "   6.02 - Intereses", "SaldoNivel1"), Celda(vLineas, "   6.02 - Intereses", "SaldoNivel2") });
            // 4000 − 1000 = 3000 for the first period and 5200 − 1500 = 3700 for the second.
            Assert.Equal(new[] { N(3000), N(3700) }, new[] { Celda(vLineas, "RESULTADO DEL EJERCICIO", "SaldoNivel1"), Celda(vLineas, "RESULTADO DEL EJERCICIO", "SaldoNivel2") });
            Assert.Equal(new[] { N(3000), N(3700) }, new[] { Celda(vLineas, "UTILIDAD NETA", "SaldoNivel1"), Celda(vLineas, "UTILIDAD NETA", "SaldoNivel2") });
        }

        /// <summary>Las filas de BalanceMovCtasDePatrimonio, con la de la ganancia del período que el informe les añade al final.</summary>
        private static string[] MovimientosDePatrimonio(clsInformeConfiguracion valConfig, params object[] valFilas) {
            // Arguments are flat quadruples of code, account description, movement description and
            // amount.
            object vInforme = Informe("clsInformeBalanceGeneral", valConfig);
            DataTable vFilas = new DataTable();
            vFilas.Columns.Add("CodigoCuenta");
            vFilas.Columns.Add("DescripcionCuenta");
            vFilas.Columns.Add("DescripcionMov");
            vFilas.Columns.Add("Monto1", typeof(decimal));
            for (int i = 0; i < valFilas.Length; i += 4) {
                vFilas.Rows.Add(valFilas[i], valFilas[i + 1], valFilas[i + 2], Convert.ToDecimal(valFilas[i + 3]));
            }
            // The report reads the nominal share capital from Tag while rendering, so it is stored
            // before the steps run.
            valConfig.Tag = Llamar(vInforme, "ObtenerCapitalSocialNominal", vFilas);
            // An explicit array is passed so that the method's second, by-reference result can be
            // read back from vArgs[1] after the call.
            object[] vArgs = { vFilas, null };
            DataTable vDt = (DataTable)Llamar(vInforme, "AplicarEsquemaeMovCtasDePatrimonio", vArgs);
            return Mostrar((DataTable)Llamar(vInforme, "ActualizarTotalResultadoDelEjecicio", vDt, vArgs[1]), valConfig);
        }

        [Fact]
        public void EstadoDeMovimientoDeLasCuentasDePatrimonio() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio, 2);
            vConfig.CompaniaActual.DefinicionCuentas.Add("CapitalSocial", "3.01");
            vConfig.CompaniaActual.DefinicionCuentas.Add("CierreEjerciciosAnteriores", "3.09");
            // CapitalSocial points at 3.01 and CierreEjerciciosAnteriores at 3.09, which decide
            // the columns the movement rows fall into.
            string[] vLineas = MovimientosDePatrimonio(vConfig, "3.01", "Capital Social", "Saldo al inicio", 1000, "3.02", "Reserva Legal", "Saldo al inicio", 100,
                "3.01", "Capital Social", "Aumento de capital", 500, "3.09", "Resultados Acumulados", "Saldo al inicio", -50,
                "3.09", "Ganancia y Pérdida del Periodo Actual", "Ganancia y Pérdida del Periodo Actual", 700);
            Assert.Equal("Estado de Movimiento de las Cuentas de Patrimonio - Valores Nominales", vLineas[0]);
            // 1000 + 500 from the two Capital Social rows.
            Assert.Contains("txtT_Coletilla: 1500.00", vLineas);
            Assert.Equal(new[] { "Descripcion", "Capital Social Actualizado (*)", "Reserva Legal", "Superavit (Pérdida)", "Total Patrimonio" },
                vLineas.First(vL => vL.StartsWith("Descripcion")).Split('\t'));
            // 1000 + 100 − 50 = 1050 across the "Saldo al inicio" rows.
            Assert.Equal("1050", Celda(vLineas, "Saldo al inicio", "Total Patrimonio"));
            Assert.Equal("700", Celda(vLineas, "Ganancia y Pérdida del Periodo Actual", "Superavit (Pérdida)"));
            Assert.Contains("txtT_SaldoNivel1_SecTotales: 1500", vLineas);
            // Total column 1050 + 500 + 700 = 2250.
            Assert.Contains("txtT_SaldoNivel4_SecTotales: 2250", vLineas);
        }

        [Fact]
        public void EstadoDeMovimientoDePatrimonioSinCuentasDeCierreSumaSuTotal() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.EdoDeMovCtasDePatrimonio, 2);
            string[] vLineas = MovimientosDePatrimonio(vConfig, "3.01", "Capital Social", "Saldo al inicio", 1000, "3.01", "Capital Social", "Aumento de capital", 500);
            // La columna de resultados queda vacía, en cero: el total de cada fila y el de la columna se suman igual.
            Assert.Equal(new[] { "1000", "500" }, new[] { Celda(vLineas, "Saldo al inicio", "Total Patrimonio"), Celda(vLineas, "Aumento de capital", "Total Patrimonio") });
            // 1000 + 500 = 1500 in the total column.
            Assert.Contains("txtT_SaldoNivel3_SecTotales: 1500", vLineas);
        }

        [Fact]
        public void InformeSinFilasDiceQueNoHayDatos() {
            clsInformeConfiguracion vConfig = Configuracion(clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero, 2);
            object vInforme = Informe("clsInformeBalanceGeneral", vConfig);
            DataTable vFilas = (DataTable)Llamar(vInforme, "JoinDataTables", vConfig.TipoInforme.ToString(), new[] { Seccion(), Seccion(), Seccion() });
            DataTable vDt = Pasos(vInforme, vFilas, _MontoUnico, "AplicarEsquemaMultiMontos", "ActualizarCuentasCalculadas", "TotalizarCuentas", "FiltrarCuentas",
                "ActualizarNivelInf", "ActualizarColumnasSaldoNivel", "AgregarColectillaDescuadreSiAplica");
            string[] vLineas = Mostrar(vDt, vConfig);
            Assert.Equal("Balance Andino - Detallado Financiero - Valores Nominales", vLineas[0]);
            // With no rows, the header is the second-to-last line and the no-data notice is the
            // last.
            Assert.StartsWith("DescripcionArreglada\t", vLineas[vLineas.Length - 2]);
            Assert.Equal("No hay datos para este informe.", vLineas[vLineas.Length - 1]);
            // Sin movimientos de patrimonio no hay fila que copiar para la ganancia del período: la tabla queda como vino.
            DataTable vSinMovimientos = Seccion();
            Llamar(vInforme, "AgregarResultadoDelEjercicioPeriodoActual", vSinMovimientos);
            // The cast makes the params array hold one null element. A bare null would bind as the
            // array itself and Llamar would fail on its Length.
            Llamar(vInforme, "AgregarResultadoDelEjercicioPeriodoActual", (object)null);
            Assert.Equal(0, vSinMovimientos.Rows.Count);
        }

        [Fact]
        public void SinServidorSqlElInformeSeDetieneEnSuPrimerProcedimiento() {
            object vInforme = Informe("clsInformeBalanceGeneral", Configuracion(clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFinanciero, 2, EsquemaBalance()));
            // Without a database the first stored-procedure call fails. Llamar surfaces that as a
            // TargetInvocationException, so the message is read from the inner exception.
            Exception vError = Assert.Throws<TargetInvocationException>(() => Llamar(vInforme, "EjecutarInforme")).InnerException;
            Assert.Contains("El procedimiento almacenado " + clsBalancesDbAccess.GetFullSpName(clsBalanceSpNames.BGActivoFijo) + " no existe.", vError.Message);
        }
    }
}
