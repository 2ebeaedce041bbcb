/*
 * Runs the balance-schema module against the in-memory database. Each test gets a fresh instance
 * whose constructor installs a scripted search-list user, redirects LibDefGen messages into a
 * list, and creates both tables through clsWrpBalance.Execute. Grabar and Leer save and read a
 * schema the way the wizard does. The tests then check storage, line updates and deletes, column
 * truncation, the search entry points, copying between companies and report-configuration parsing.
 * Dispose puts the two static hooks back so later test classes do not inherit them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Cyretra.Axi.Ccl.Balances;
using Cyretra.Axi.Uil.Balances;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Navigator;
using Xunit;

namespace Cyretra.Tests.Balances {
    /// <summary>
    /// Los esquemas de balance (005) por su entrada clsWrpBalance.Execute y por los navegadores, como los
    /// unen el asistente y el copiador, sobre la base de datos en memoria. Las ventanas WPF no cargan
    /// bajo Mono: el trabajo que abre una se detiene allí (TypeLoadException de su clase).
    /// </summary>
    public class EsquemasDeBalanceTests : BaseDeDatosEnMemoria, IDisposable {
        /// <summary>
        /// The company key sits under Periodo. The search with this string lists only schemas saved
        /// with ConsecutivoMultiArchivo 1: "Uno" and "Dos", not company 2's.
        /// </summary>
        private const string Parametros = "<Parametros><Periodo><ConsecutivoPeriodo>1</ConsecutivoPeriodo></Periodo></Parametros>";
        private readonly clsWrpBalance _Balance = new clsWrpBalance();
        private readonly Usuario _Usuario = new Usuario();
        /// <summary>
        /// Every text the module sends to LibDefGen.MostrarMensaje during a test lands here, so
        /// tests can assert on list titles and rows.
        /// </summary>
        private readonly List<string> _Mensajes = new List<string>();

        /// <summary>
        /// The service and the message hook must be in place before table creation, because the
        /// constructor's Execute may already report through them. A false result fails the test
        /// before it starts.
        /// </summary>
        public EsquemasDeBalanceTests() {
            LibMessages.Service = _Usuario;
            LibCyretra.DefGen.LibDefGen.MostrarMensaje = _Mensajes.Add;
            Assert.True(_Balance.Execute("CrearTablasEsquemaDeBalances", "1", string.Empty));
        }

        /// <summary>
        /// Both hooks are static. Leaving this class's Usuario or message list attached would make
        /// other test classes record into objects of a finished test.
        /// </summary>
        public void Dispose() {
            LibMessages.Service = null;
            LibCyretra.DefGen.LibDefGen.MostrarMensaje = Console.WriteLine;
        }

        /// <summary>El usuario de la lista de búsqueda: anota las filas que se le ofrecen y escoge la de la posición pedida (ninguna con -1).</summary>
        private class Usuario : LibConsoleMessagesService, ILibMessagesService {
            /// <summary>
            /// Index of the row to return from the search list. The default -1 returns null, as if
            /// the user closed the list without choosing.
            /// </summary>
            internal int Escoger = -1;
            /// <summary>
            /// Stays null when no search list was ever shown, which the Configurar test relies on.
            /// </summary>
            internal IList Ofrecidas;

            /// <summary>
            /// Records what was offered and returns the chosen row, or null when Escoger is
            /// negative.
            /// </summary>
            object ILibMessagesService.ChooseRecord(string valTitle, IList valRecords) {
                Ofrecidas = valRecords;
                return Escoger >= 0 ? valRecords[Escoger] : null;
            }
        }

        /// <summary>
        /// ClrRecord runs first so that every field not set below starts from its cleared value.
        /// CodigoCuentaPadre ties a line to its parent's CodigoCuenta, e.g. "1.1.01" under "1.1".
        /// </summary>
        private static clsEsquemaDeBalanceMovNav Linea(eTipoEsquemaDeBalanceMov valTipo, string valCodigo, string valPadre, string valDescripcion) {
            clsEsquemaDeBalanceMovNav vLinea = new clsEsquemaDeBalanceMovNav();
            vLinea.ClrRecord();
            vLinea.TipoMovimiento = valTipo;
            vLinea.CodigoCuenta = valCodigo;
            vLinea.CodigoCuentaPadre = valPadre;
            vLinea.DescripcionCuenta = valDescripcion;
            return vLinea;
        }

        /// <summary>Un esquema con su sección de activos, un encabezado con código (ManejaCodigo) y dos cuentas, grabado como lo graba el asistente.</summary>
        private static clsEsquemaDeBalanceNav Grabar(int valCompania, string valDescripcion) {
            // Callers read Consecutivo from the returned object after the insert, so the insert
            // leaves the assigned number on it.
            clsEsquemaDeBalanceNav vEsquema = new clsEsquemaDeBalanceNav();
            vEsquema.ClrRecord();
            vEsquema.ConsecutivoMultiArchivo = valCompania;
            vEsquema.Descripcion = valDescripcion;
            vEsquema.TituloInforme = "Balance General";
            vEsquema.MovimientosDeEsquema = new List<clsEsquemaDeBalanceMovNav> {
                Linea(eTipoEsquemaDeBalanceMov.Activo, "Activo", string.Empty, "ACTIVO"),
                Linea(eTipoEsquemaDeBalanceMov.ManejaCodigo, "1.1", "Activo", "Activo circulante"),
                Linea(eTipoEsquemaDeBalanceMov.CuentaContable, "1.1.01", "1.1", "Caja"),
                Linea(eTipoEsquemaDeBalanceMov.CuentaContable, "1.1.02", "1.1", "Bancos") };
            string vError = string.Empty;
            // vError is filled by the insert on failure and becomes the assertion message.
            Assert.True(clsEsquemaDeBalanceNav.InsertarEsquemaDeBalance(vEsquema, null, ref vError), vError);
            return vEsquema;
        }

        /// <summary>El esquema leído como lo lee el asistente (LeerEsquemaDeBalance): el registro y sus líneas.</summary>
        private static clsEsquemaDeBalanceNav Leer(int valCompania, int valConsecutivo) {
            // The company must be set before searching, because the lines' foreign key is company
            // plus schema consecutive.
            clsEsquemaDeBalanceNav vEsquema = new clsEsquemaDeBalanceNav { ConsecutivoMultiArchivo = valCompania };
            Assert.True(vEsquema.SearchByConsecutivo(valConsecutivo, true));
            // Lines are loaded separately from the header record; without this call
            // MovimientosDeEsquema would not hold the stored lines.
            vEsquema.ObtenerMovimientosDeBalance(null);
            return vEsquema;
        }

        /// <summary>
        /// The whole lines table across all schemas and companies, so row counts are totals, not
        /// per schema.
        /// </summary>
        private static DataTable Lineas() {
            return LibTablas.Tabla(new clsEsquemaDeBalanceMovNav().GetTableName());
        }

        [Fact]
        public void CrearTablasCreaLasDosTablasEnLaBaseDeDatosYSuClaveForanea() {
            Assert.True(LibDb.Db.TableExists("EsquemaDeBalance"));
            Assert.True(LibDb.Db.TableExists("EsquemaDeBalanceMov"));
            LibDb.LibForeignKey vFk = LibDb.Db.ForeignKeys.Single(vF => vF.ChildTable == "EsquemaDeBalanceMov");
            Assert.Equal("EsquemaDeBalance", vFk.ParentTable);
            Assert.Equal(new[] { "ConsecutivoMultiArchivo", "ConsecutivoEsquema" }, vFk.ChildColumns);
            // A second creation call on existing tables still returns true.
            Assert.True(_Balance.Execute("CrearTablasEsquemaDeBalances", "1", string.Empty));
        }

        [Fact]
        public void UnEsquemaSeGrabaConSusLineasYSeModificaYEliminaUnaLinea() {
            int vConsecutivo = Grabar(1, "Balance resumido").Consecutivo;
            clsEsquemaDeBalanceNav vLeido = Leer(1, vConsecutivo);
            Assert.Equal(new[] { "ACTIVO", "Activo circulante", "Caja", "Bancos" }, vLeido.MovimientosDeEsquema.Select(vL => vL.DescripcionCuenta));
            // The second line keeps its ManejaCodigo type through the save and read.
            Assert.Equal(eTipoEsquemaDeBalanceMov.ManejaCodigo, vLeido.MovimientosDeEsquema[1].TipoMovimiento);

            vLeido.MovimientosDeEsquema[3].DescripcionCuenta = "Bancos nacionales";
            string vError = string.Empty;
            Assert.True(clsEsquemaDeBalanceNav.ActualizarEsquemaDeBalance(vLeido, null, ref vError), vError);
            // Still 4 rows after the update: the changed line replaces the stored one rather than
            // being added beside it.
            Assert.Equal(4, Lineas().Rows.Count);
            Assert.Equal("Bancos nacionales", Leer(1, vConsecutivo).MovimientosDeEsquema[3].DescripcionCuenta);

            vLeido = Leer(1, vConsecutivo);
            // Removes "Caja" from a fresh read. The update must delete that stored line, leaving
            // three.
            vLeido.MovimientosDeEsquema.RemoveAt(2);
            Assert.True(clsEsquemaDeBalanceNav.ActualizarEsquemaDeBalance(vLeido, null, ref vError), vError);
            Assert.Equal(new[] { "ACTIVO", "Activo circulante", "Bancos nacionales" }, Leer(1, vConsecutivo).MovimientosDeEsquema.Select(vL => vL.DescripcionCuenta));
        }

        [Fact]
        public void EliminarUnEsquemaBorraSusLineas() {
            int vOtro = Grabar(1, "Otro").Consecutivo;
            // Two schemas of 4 lines give 8 rows; deleting one leaves exactly the 4 of vOtro.
            Leer(1, Grabar(1, "A eliminar").Consecutivo).DeleteRecord();
            Assert.Equal(4, Lineas().Rows.Count);
            Assert.All(Lineas().Rows.Cast<DataRow>(), vFila => Assert.Equal(vOtro, Convert.ToInt32(vFila["ConsecutivoEsquema"])));
        }

        [Fact]
        public void UnaDescripcionMasLargaQueSuColumnaSeGuardaCortada() {
            // 38 'x' plus the 15-character suffix makes 53 characters. The read value is the first
            // 40, i.e. the x's plus "-s".
            int vConsecutivo = Grabar(1, new string('x', 38) + "-sobra-hasta-50").Consecutivo;
            Assert.Equal(new string('x', 38) + "-s", Leer(1, vConsecutivo).Descripcion);
        }

        [Fact]
        public void LaListaDeBusquedaMuestraLosEsquemasDeLaCompaniaYAbreElEscogido() {
            Grabar(1, "Uno");
            Grabar(1, "Dos");
            Grabar(2, "De otra compañía");
            Assert.True(_Balance.Execute("Consultar", "1", Parametros));
            Assert.Equal(new[] { "Uno", "Dos" }, _Usuario.Ofrecidas.Cast<DataRow>().Select(vF => vF["Descripcion"]));
            // Lines written through MostrarMensaje include a tab-separated row for "Dos".
            Assert.Contains("Dos\tBalanceGeneral", _Mensajes);
            // Sin parámetros no hay búsqueda, como en las demás entradas.
            Assert.False(_Balance.Execute("Consultar", "1", string.Empty));
            // Fuera de Axi la clave multiarchivo es el período que traen los parámetros.
            Assert.True(_Balance.Execute("Consultar", "1", "<Parametros><ConsecutivoPeriodo>2</ConsecutivoPeriodo></Parametros>"));
            Assert.Equal(new[] { "De otra compañía" }, _Usuario.Ofrecidas.Cast<DataRow>().Select(vF => vF["Descripcion"]));

            // Picking the second offered row ("Dos") makes the entry go on to open the input form,
            // which is where the TypeLoadException comes from.
            _Usuario.Escoger = 1;
            TypeLoadException vVentana = Assert.Throws<TypeLoadException>(() => _Balance.Execute("Consultar", "1", Parametros));
            Assert.EndsWith("frmEsquemaDeBalanceInput", vVentana.TypeName);
        }

        /// <summary>
        /// Configurar abre el editor sin lista de búsqueda, con la acción que EditarEsquema saca de su nombre y el formulario
        /// le pasa (FromAccionSR): Insertar, la única con que el editor crea un esquema (el editor no carga aquí).
        /// </summary>
        [Fact]
        public void ConfigurarAbreElEditorParaInsertarUnEsquema() {
            Assert.EndsWith("frmEsquemaDeBalanceInput", Assert.Throws<TypeLoadException>(() => _Balance.Execute("Configurar", "1", Parametros)).TypeName);
            Assert.Null(_Usuario.Ofrecidas);
            // The action name goes through LibEAccionSR.ToInt to an eAccionSR, then FromAccionSR
            // maps it to eAccionBalances.
            Assert.Equal(eAccionBalances.Insertar, clsEAccionBalances.FromAccionSR((eAccionSR)new LibEAccionSR().ToInt("Configurar")));
        }

        /// <summary>El esquema no tiene estado: anular y reactivar abren la lista con esa acción, que pasa al asistente con la fila escogida.</summary>
        [Theory]
        [InlineData("Anular", "Lista Anular: ")]
        [InlineData("Reactivar", "Lista 100: ")]
        public void AnularYReactivarAbrenLaListaConEsaAccionYNoCambianLosEsquemas(string valAccion, string valLista) {
            Grabar(1, "Uno");
            Assert.True(_Balance.Execute(valAccion, "1", Parametros));
            Assert.Contains(valLista, _Mensajes);
            // Exactly one row, the single saved schema, is offered. Escoger is -1, so none is
            // picked, and the line count shows the stored lines are untouched.
            Assert.Single(_Usuario.Ofrecidas);
            Assert.Equal(4, Lineas().Rows.Count);
        }

        /// <summary>Lo que hace el copiador (frmEsquemaDeBalanceCopiador.CopiarEsquemas) con los esquemas escogidos.</summary>
        private static bool Copiar(int valOrigen, int valDestino, out string outError) {
            outError = string.Empty;
            foreach (clsEsquemaDeBalanceNav vEsquema in clsEsquemaDeBalanceNav.ObtenerEsquemasDeBalanceDeCompania(valOrigen, null)) {
                vEsquema.ObtenerMovimientosDeBalance(null);
                vEsquema.ConsecutivoMultiArchivo = valDestino;
                // Zero makes the insert assign a new consecutive in the destination company
                // instead of reusing the source number.
                vEsquema.Consecutivo = 0;
                // Stops at the first failing schema. Schemas copied before it stay inserted in the
                // destination.
                if (!clsEsquemaDeBalanceNav.InsertarEsquemaDeBalance(vEsquema, null, ref outError)) {
                    return false;
                }
            }
            return true;
        }

        [Fact]
        public void LosEsquemasSeCopianAOtraCompania() {
            Grabar(1, "Uno");
            Grabar(1, "Dos");
            string vError;
            Assert.True(Copiar(1, 2, out vError), vError);
            // This overload returns the schemas with their lines already filled, which the next
            // assertion reads.
            List<clsEsquemaDeBalanceNav> vCopias = clsEsquemaDeBalanceNav.ObtenerEsquemasDeBalanceDeCompania(2, eTipoEsquemaDeBalance.BalanceGeneral, null);
            Assert.Equal(new[] { "Uno", "Dos" }, vCopias.Select(vE => vE.Descripcion));
            Assert.All(vCopias, vE => Assert.Equal(new[] { "ACTIVO", "Activo circulante", "Caja", "Bancos" }, vE.MovimientosDeEsquema.Select(vL => vL.DescripcionCuenta)));
            // The source company still has both schemas, each with its 4 lines.
            Assert.Equal(2, clsEsquemaDeBalanceNav.ObtenerEsquemasDeBalanceDeCompania(1, eTipoEsquemaDeBalance.BalanceGeneral, null).Count(vE => vE.MovimientosDeEsquema.Count == 4));
        }

        [Fact]
        public void UnaLineaQueNoSeCopiaNoDaLaCopiaPorBuena() {
            Grabar(1, "Uno");
            // Una línea guardada sin descripción (la valida el navegador al insertarla en la copia).
            Lineas().Rows[2]["DescripcionCuenta"] = string.Empty;
            string vError;
            Assert.False(Copiar(1, 2, out vError));
            // The error names the column the navigator rejected while inserting the copy.
            Assert.Contains("DescripcionCuenta", vError);
        }

        [Fact]
        public void LaConfiguracionDeLosInformesSeLeeDelXml() {
            clsInformeConfiguracion vConfiguracion = _Balance.CreateInformeConfiguracion(
                "<Parametros><TipoInforme>4</TipoInforme><Nivel>3</Nivel><IncluirCodigoCuenta>S</IncluirCodigoCuenta>"
                + "<Compania><ConsecutivoCompania>7</ConsecutivoCompania><Nombre>Demo C.A.</Nombre><UsaCuentasDeOrden>S</UsaCuentasDeOrden></Compania>"
                + "<Periodo><ConsecutivoCompania>9</ConsecutivoCompania><ConsecutivoPeriodo>3</ConsecutivoPeriodo><FechaApertura>01/01/2023</FechaApertura><FechaCierre>31/12/2023</FechaCierre></Periodo></Parametros>");
            // The value 4 in TipoInforme is read as eTipoInforme.Contable, and "S" flags become
            // true.
            Assert.Equal(eTipoInforme.Contable, vConfiguracion.TipoInforme);
            Assert.Equal(3, vConfiguracion.Nivel);
            Assert.True(vConfiguracion.IncluirCodigoCuenta);
            Assert.Equal("Demo C.A.", vConfiguracion.CompaniaActual.Nombre);
            Assert.True(vConfiguracion.CompaniaActual.UsaCuentasDeOrden);
            // The period's company comes from the Compania section (7), not from the 9 inside
            // Periodo.
            Assert.Equal(7, vConfiguracion.PeriodoActual.ConsecutivoCompania);
            Assert.Equal(3, vConfiguracion.ConsecutivoPeriodo);
            Assert.Equal(new DateTime(2023, 1, 1), vConfiguracion.FechaDesde);
            Assert.Equal(new DateTime(2023, 12, 31), vConfiguracion.FechaHasta);
            // FechaDesde and FechaHasta take the period's opening and closing dates; FechaCorte
            // defaults to the closing date.
            Assert.Equal(new DateTime(2023, 12, 31), vConfiguracion.FechaCorte);
            // Lo que la configuración escribe se vuelve a leer igual.
            vConfiguracion.EsInformeComparativo = true;
            // Round-trip through ParseToXml and ParseToEntity must keep these four fields,
            // including the comparative flag set just above.
            clsInformeConfiguracion vLeida = clsInformeConfiguracion.ParseToEntity(vConfiguracion.ParseToXml().ToString());
            Assert.Equal(new object[] { eTipoInforme.Contable, 3, true, true }, new object[] { vLeida.TipoInforme, vLeida.Nivel, vLeida.IncluirCodigoCuenta, vLeida.EsInformeComparativo });
            // Empty parameters produce no configuration at all.
            Assert.Null(_Balance.CreateInformeConfiguracion(string.Empty));
        }
    }
}
