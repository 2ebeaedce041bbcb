/*
 * Tests the table lists that load from their data files. The theory builds each list view model by
 * reflection, installs, searches, prints and, where the type has ReinstallCommand, reinstalls,
 * expecting the same row count at every step and in the report. Another test checks that reinstall
 * is offered only to users with the insert role, and the last reloads each MEF screen and counts
 * the rows its view shows.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Input;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using Cyretra.Comun.Uil.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Contracts;
using Xunit;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>La instalación de los datos de cada tabla desde su archivo, la búsqueda y la lista impresa.</summary>
    public class InstalacionTests : PantallasEnMemoria {
        /// <summary>
        /// Each row pairs a list view model with the rows its file should load; the report must
        /// hold one GpResult node per row, and a reinstall must not double them.
        /// </summary>
        [Theory]
        [InlineData(typeof(AlicuotaIVAMngViewModel), 1)]
        [InlineData(typeof(BancoMngViewModel), 4)]
        [InlineData(typeof(CalendarioPerpetuoMngViewModel), 12)]
        [InlineData(typeof(CIIUMngViewModel), 5)]
        [InlineData(typeof(CiudadMngViewModel), 4)]
        [InlineData(typeof(EstadoProvinciaMngViewModel), 3)]
        [InlineData(typeof(MonedaLocalMngViewModel), 4)]
        [InlineData(typeof(MonedaMngViewModel), 5)]
        [InlineData(typeof(MunicipioMngViewModel), 5)]
        [InlineData(typeof(PaisMngViewModel), 5)]
        public void CadaListaInstalaSuArchivoLoBuscaLoImprimeYLoReinstala(Type valLista, int valFilas) {
            object vLista = Activator.CreateInstance(valLista);
            Assert.True(((ILibMefInstallValues)vLista).InstallFromFile());
            valLista.GetMethod("ExecuteSearchAndInitLookAndFeel").Invoke(vLista, null);
            Assert.Equal(valFilas, Filas(vLista));
            Ejecutar(vLista, "PrintCommand");
            Assert.Equal(valFilas, Informe.GetData().SelectNodes("//GpResult").Count);
            // Lists without a ReinstallCommand property skip that step.
            if (valLista.GetProperty("ReinstallCommand") != null) {
                Ejecutar(vLista, "ReinstallCommand");
                Assert.Equal(valFilas, Filas(vLista));
            }
            Assert.DoesNotContain("Error", Salida.ToString());
        }

        [Fact]
        public void SoloQuienPuedeInsertarReinstalaUnaTabla() {
            Type[] vListas = { typeof(ConveniosSunatMngViewModel), typeof(MonedaMngViewModel), typeof(PaisMngViewModel), typeof(PaisSunatMngViewModel) };
            // The first role set has every right but insert, the second only insert; CanExecute
            // must follow the insert role, and the type name in the message tells which list
            // failed.
            foreach (string[] vRoles in new[] { new[] { "Tablas.Consultar", "Tablas.Modificar", "Tablas.Eliminar" }, new[] { "Tablas.Insertar" } }) {
                Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), vRoles);
                foreach (Type vLista in vListas) {
                    Assert.True(vRoles.Contains("Tablas.Insertar") == ((ICommand)Leer(Activator.CreateInstance(vLista), "ReinstallCommand")).CanExecute(null), vLista.Name);
                }
            }
        }
    
        [Fact]
        public void CadaPantallaMefMuestraLaListaDeSuTabla() {
            ((ILibMenu)new clsBancoMenu()).Ejecuta(eAccionSR.Instalar, 1);
            ((ILibMenu)new clsBancoMenu()).Ejecuta(eAccionSR.Instalar, 1);
            ((ILibMefInstallValues)new MonedaLocalMngViewModel()).InstallFromFile();
            ILibMefUilComponent[] vPantallas = { new UIMefTablasGenAlicuotaIVA(), new UIMefTablasGenBanco(), new UIMefTablasGenCIIU(), new UIMefTablasGenCalendarioPerpetuo(),
                new UIMefTablasGenCambio(), new UIMefTablasGenCiudad(), new UIMefTablasGenConveniosSunat(), new UIMefTablasGenDepartamento(), new UIMefTablasGenMonedaLocal() };
            foreach (ILibMefUilComponent vPantalla in vPantallas) {
                vPantalla.Reload();
                // Each screen must come out of Reload initialized with at least one ribbon tab;
                // its rows are read from the DataContext of its View.
                Assert.True(vPantalla.IsInitialized && vPantalla.RibbonTabData.Count > 0, vPantalla.Name);
                Assert.True((vPantalla.Name == "Banco" || vPantalla.Name == "Moneda Local" ? 4 : 0) == Filas(Leer(Leer(vPantalla, "View"), "DataContext")), vPantalla.Name);
            }
        }
    }
}
