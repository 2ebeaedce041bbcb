/*
 * Runs each table menu's install action, then opens the matching list ViewModel by reflection and
 * checks how many rows it shows. It then edits a bank through the list's UpdateCommand to show
 * that a second Instalar keeps the edit while ReInstalar restores the installed rows. The base
 * class supplies the console messages service, whose AlEditar callback plays the user in the
 * editor. It also supplies the reflection helpers Filas, Escribir and Ejecutar.
 */
using System;
using System.Linq;
using Cyretra.Comun.Uil.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using LibCyretra.Aos.Base;
using Xunit;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>Los menús como los llama el programa: instalar los datos de su tabla o abrir su búsqueda.</summary>
    public class MenuTests : PantallasEnMemoria {
        /// <summary>
        /// Creates the list ViewModel through its parameterless constructor, runs its search and
        /// counts Items through Filas; if a type lacks that method, GetMethod returns null and the
        /// Invoke call throws.
        /// </summary>
        private static int Buscar(Type valLista) {
            object vLista = Activator.CreateInstance(valLista);
            valLista.GetMethod("ExecuteSearchAndInitLookAndFeel").Invoke(vLista, null);
            return Filas(vLista);
        }

        [Fact]
        public void CadaMenuInstalaSuTablaYElBancoSoloReinstalaConReInstalar() {
            // Each tuple holds the menu, the action it receives, the list ViewModel type that
            // shows its table, and the row count expected after the action, for example 12 rows
            // for the perpetual calendar after Insertar.
            Tuple<ILibMenu, eAccionSR, Type, int>[] vMenus = {
                Tuple.Create((ILibMenu)new clsBancoMenu(), eAccionSR.Instalar, typeof(BancoMngViewModel), 4),
                Tuple.Create((ILibMenu)new clsMonedaMenu(), eAccionSR.Instalar, typeof(MonedaMngViewModel), 5),
                Tuple.Create((ILibMenu)new clsAlicuotaIVAMenu(), eAccionSR.InstallDefaultData, typeof(AlicuotaIVAMngViewModel), 1),
                Tuple.Create((ILibMenu)new clsCalendarioPerpetuoMenu(), eAccionSR.Insertar, typeof(CalendarioPerpetuoMngViewModel), 12),
                Tuple.Create((ILibMenu)new clsCIIUMenu(), eAccionSR.InstallDefaultData, typeof(CIIUMngViewModel), 5),
                Tuple.Create((ILibMenu)new clsCiudadMenu(), eAccionSR.InstallDefaultData, typeof(CiudadMngViewModel), 4),
                Tuple.Create((ILibMenu)new clsEstadoProvinciaMenu(), eAccionSR.Install, typeof(EstadoProvinciaMngViewModel), 3),
                Tuple.Create((ILibMenu)new clsMonedaLocalMenu(), eAccionSR.InstallDefaultData, typeof(MonedaLocalMngViewModel), 4),
                Tuple.Create((ILibMenu)new clsMunicipioMenu(), eAccionSR.InstallDefaultData, typeof(MunicipioMngViewModel), 5),
                Tuple.Create((ILibMenu)new clsPaisMenu(), eAccionSR.InstallDefaultData, typeof(PaisMngViewModel), 5),
            };
            foreach (Tuple<ILibMenu, eAccionSR, Type, int> vMenu in vMenus) {
                vMenu.Item1.Ejecuta(vMenu.Item2, 1);
                // The ViewModel type name is the failure message, so a wrong count names its
                // table.
                Assert.True(vMenu.Item4 == Buscar(vMenu.Item3), vMenu.Item3.Name);
            }
            CIIUMngViewModel vCiiu = new CIIUMngViewModel();
            vCiiu.ExecuteSearchAndInitLookAndFeel();
            Assert.Equal("0111 0112 A 0111 0112", string.Join(" ", vCiiu.Items.Select(vC => vC.Codigo)));
            BancoMngViewModel vBancos = new BancoMngViewModel();
            vBancos.ExecuteSearchAndInitLookAndFeel();
            // The editor opened by UpdateCommand gets its Nombre set and its action accepted, so
            // the current bank is saved as "Cambiado".
            Usuario.AlEditar = vEntrada => { Escribir(vEntrada, "Nombre", "Cambiado"); Ejecutar(vEntrada, "ActionCommand"); };
            Ejecutar(vBancos, "UpdateCommand");
            ((ILibMenu)new clsBancoMenu()).Ejecuta(eAccionSR.Instalar, 1);
            vBancos.ExecuteSearchAndInitLookAndFeel();
            Assert.Equal("Cambiado", vBancos.CurrentItem.Nombre);
            ((ILibMenu)new clsBancoMenu()).Ejecuta(eAccionSR.ReInstalar, 1);
            vBancos.ExecuteSearchAndInitLookAndFeel();
            // ReInstalar replaces the edited row, and the count stays at the 4 rows the first
            // Instalar produced.
            Assert.NotEqual("Cambiado", vBancos.CurrentItem.Nombre);
            Assert.Equal(4, vBancos.Items.Count);
        }
    }
}
