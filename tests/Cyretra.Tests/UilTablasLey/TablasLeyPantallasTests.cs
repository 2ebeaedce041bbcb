/*
 * Tests on the law-table screens (tax unit value, N2 rate and withholding table) through their
 * list view models, navigation classes and menus. The constructor installs the table of every
 * concrete MEF data component in the assembly and grants the user table permissions. It also
 * routes messages to a console service and captures console output in `_Salida`, so rejected
 * actions can be checked by their printed text. Each test sets `_Usuario.AlEditar` to play the
 * user: it fills the editing view model and executes its action. `Filas` re-runs the list search
 * before counting, and `Instalar` loads each list's table from its file and asserts success per
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using Cyretra.Comun.Brl.TablasLey;
using Cyretra.Comun.Ccl.TablasLey;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using Cyretra.Comun.Uil.TablasLey;
using Cyretra.Comun.Uil.TablasLey.ViewModel;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Uil;
using Xunit;

namespace Cyretra.Tests.UilTablasLey {
    /// <summary>Las pantallas de las tablas de ley (009) por sus menús, sus listas y el ViewModel de la unidad tributaria.</summary>
    [Collection("BaseDeDatos")]
    public class TablasLeyPantallasTests : BaseDeDatosEnMemoria {
        /// <summary>
        /// Its `AlEditar` hook receives the view model of each edit screen the list opens; a null
        /// hook leaves the screen untouched.
        /// </summary>
        private readonly LibConsoleMessagesService _Usuario = new LibConsoleMessagesService();
        private readonly StringWriter _Salida = new StringWriter();

        /// <summary>
        /// Runs before every test. `Activator.CreateInstance` needs a parameterless constructor on
        /// each component type found.
        /// </summary>
        public TablasLeyPantallasTests() {
            foreach (Type vTipo in typeof(clsValorUTED).Assembly.GetTypes().Where(vT => typeof(ILibMefDalComponent).IsAssignableFrom(vT) && !vT.IsAbstract)) {
                ((ILibMefDalComponent)Activator.CreateInstance(vTipo)).InstallTable();
            }
            // Grants the insert, modify, delete and query permissions on tables to the test user.
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"),
                new[] { "Tablas.Insertar", "Tablas.Modificar", "Tablas.Eliminar", "Tablas.Consultar" });
            LibMessages.Service = _Usuario;
            Console.SetOut(_Salida);
        }

        private static int Filas<TVM, T>(LibCyretra.Aos.UI.Mvvm.LibMngViewModel<TVM, T> valLista) where TVM : LibCyretra.Aos.UI.Mvvm.LibInputViewModelBase<T> where T : class, new() {
            // The search runs before counting, so the count reflects the database now and not the
            // last load of `Items`.
            valLista.ExecuteSearchAndInitLookAndFeel();
            return valLista.Items.Count;
        }

        private static void Instalar(params ILibMefInstallValues[] valListas) {
            foreach (ILibMefInstallValues vLista in valListas) {
                // The list's type name is the failure message, showing which table could not be
                // installed.
                Assert.True(vLista.InstallFromFile(), vLista.GetType().Name);
            }
        }

        [Fact]
        public void CadaTablaSeInstalaPorSuGanchoMefSeBuscaYSeReinstalaDesdeSuArchivo() {
            ValorUTMngViewModel vValores = new ValorUTMngViewModel();
            TarifaN2MngViewModel vTarifa = new TarifaN2MngViewModel();
            TablaRetencionMngViewModel vRetenciones = new TablaRetencionMngViewModel();
            Instalar(vValores, vTarifa, vRetenciones);
            // The files hold 4 values, 3 rates and 8 withholdings. The last value is 177 and the
            // rates are numbered 1 to 3.
            Assert.Equal(new[] { 4, 3, 8 }, new[] { Filas(vValores), Filas(vTarifa), Filas(vRetenciones) });
            Assert.Equal(177m, vValores.Items.Last().MontoUnidadTributaria);
            Assert.Equal(new[] { 1, 2, 3 }, vTarifa.Items.Select(vT => vT.Consecutivo));
            // Deleting the first item of each table through its navigation class leaves one row
            // fewer in each (3, 2, 7).
            new clsValorUTNav().DoAction(new List<ValorUT> { vValores.Items[0].Model }, eAccionSR.Eliminar);
            new clsTarifaN2Nav().DoAction(new List<TarifaN2> { vTarifa.Items[0].Model }, eAccionSR.Eliminar);
            new clsTablaRetencionNav().DoAction(new List<TablaRetencion> { vRetenciones.Items[0].Model }, eAccionSR.Eliminar);
            Assert.Equal(new[] { 3, 2, 7 }, new[] { Filas(vValores), Filas(vTarifa), Filas(vRetenciones) });
            ((ILibMenu)new clsValorUTMenu()).Ejecuta(eAccionSR.ReInstalar, 1);
            ((ILibMenu)new clsTarifaN2Menu()).Ejecuta(eAccionSR.ReInstalar, 1);
            // Reinstalling through the menus' `ReInstalar` action and through the list command
            // brings back the file's full contents (4, 3, 8).
            vRetenciones.ReinstallCommand.Execute(null);
            Assert.Equal(new[] { 4, 3, 8 }, new[] { Filas(vValores), Filas(vTarifa), Filas(vRetenciones) });
        }

        [Fact]
        public void LaUnidadTributariaSeCreaModificaYEliminaConSusValidaciones() {
            ValorUTMngViewModel vLista = new ValorUTMngViewModel();
            Instalar(new MonedaMngViewModel(), vLista);
            Assert.Equal(4, Filas(vLista));
            DateTime vGaceta = new DateTime(2022, 1, 3);
            // Fills every field the record needs with currency VED, using the same gazette and
            // start date, then runs the action that saves it.
            Action<ValorUTViewModel, decimal> vLlenar = (vValor, vMonto) => {
                vValor.FechaEnGacetaOficial = vGaceta;
                vValor.FechaDeInicioDeVigencia = vGaceta;
                vValor.MontoUnidadTributaria = vMonto;
                vValor.CodigoMoneda = "VED";
                vValor.ActionCommand.Execute(null);
            };
            // Un monto en cero: la regla del registro lo rechaza y no se graba.
            _Usuario.AlEditar = vEntrada => vLlenar((ValorUTViewModel)vEntrada, 0m);
            // The amount of zero is rejected, so the count stays at 4 and the rule's message
            // appears in the captured output.
            vLista.CreateCommand.Execute(null);
            Assert.Equal(4, Filas(vLista));
            Assert.Contains("El Monto debe ser mayor a cero (0)", _Salida.ToString());
            _Usuario.AlEditar = vEntrada => vLlenar((ValorUTViewModel)vEntrada, 9m);
            vLista.CreateCommand.Execute(null);
            Assert.Equal(5, Filas(vLista));
            // La vigencia antes de la gaceta: la pantalla lo rechaza; después se modifica el monto y la moneda grabada se conserva.
            vLista.CurrentItem = vLista.Items.Last();
            // The first save, with the start date one day before the gazette, must leave
            // `ActionCompleted` false. The second attempt, in the same edit session, corrects the
            // date and saves amount 9.5.
            _Usuario.AlEditar = vEntrada => {
                ValorUTViewModel vValor = (ValorUTViewModel)vEntrada;
                vValor.FechaDeInicioDeVigencia = vGaceta.AddDays(-1);
                vValor.ActionCommand.Execute(null);
                Assert.False(vValor.ActionCompleted);
                vValor.FechaDeInicioDeVigencia = vGaceta;
                vValor.MontoUnidadTributaria = 9.5m;
                vValor.ActionCommand.Execute(null);
            };
            vLista.UpdateCommand.Execute(null);
            Assert.Contains("Fecha de Inicio de Vigencia no puede ser menor que la Fecha Gaceta Oficial", _Salida.ToString());
            // Reads the stored row directly. The gazette date 2022-01-03 belongs only to the
            // record created above, so `Single` finds exactly it.
            ValorUT vGrabado = new clsValorUTNav().GetData(eProcessMessageType.SpName, "ValorUTSCH", null).Single(vV => vV.FechaEnGacetaOficial == vGaceta);
            Assert.Equal(9.5m, vGrabado.MontoUnidadTributaria);
            // The currency was not touched in this edit, yet the stored row still holds VED.
            Assert.Equal("VED", vGrabado.CodigoMoneda);
            vLista.CurrentItem = vLista.Items.Last();
            // The hook is cleared so that no earlier editing lambda runs while the delete is
            // carried out.
            _Usuario.AlEditar = null;
            vLista.DeleteCommand.Execute(null);
            Assert.Equal(4, Filas(vLista));
        }

        [Fact]
        public void ElSelectorDeMonedaYLosSelectoresParaInteropEscogenSuRegistro() {
            Instalar(new MonedaMngViewModel(), new ValorUTMngViewModel(), new TarifaN2MngViewModel());
            ValorUTViewModel vValor = new ValorUTViewModel(new ValorUT(), eAccionSR.Insertar);
            vValor.InitializeViewModel(eAccionSR.Insertar);
            // The partial code "VE" resolves to VED, and the linked currency object is loaded with
            // its name.
            vValor.ChooseCodigoMonedaCommand.Execute("VE");
            Assert.Equal("VED", vValor.CodigoMoneda);
            Assert.Equal("Bolívar digital", vValor.ConexionCodigoMoneda.Nombre);
            XmlDocument vEscogido = null;
            Assert.True(clsValorUTMenu.ChooseFromInterop(ref vEscogido, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("MontoUnidadTributaria", "127") }, null));
            // The chosen row is returned as XML, with the amount written to two decimals.
            Assert.Equal("127.00", vEscogido.DocumentElement.FirstChild["MontoUnidadTributaria"].InnerText);
            // The same document reference is reused; the row matching `UTDesde` 3000 is the third
            // rate.
            Assert.True(clsTarifaN2Menu.ChooseFromInterop(ref vEscogido, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("UTDesde", "3000") }, null));
            Assert.Equal("3", vEscogido.DocumentElement.FirstChild["Consecutivo"].InnerText);
        }
    }
}
