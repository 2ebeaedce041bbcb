/*
 * Tests the exchange rate processes through their menus and view models, reading stored rows back
 * with Tasas and messages from Salida. The constructor installs the currency table from its file
 * first, so codes such as USD and EUR exist before any rate is stored. Screens are answered
 * through Usuario.AlEditar lambdas that fill fields and run the screen's command; the sync test
 * calls a private method by reflection and starts a local rate server on the port of the
 * UrlTipoDeCambioSunat setting.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using Cyretra.Stubs.TipoDeCambioSunat;
using System.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using Xunit;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>Los procesos de la tasa de cambio: la tasa del día que piden otros módulos, la sincronización y la importación.</summary>
    public class CambioTests : PantallasEnMemoria {
        public CambioTests() {
            ((ILibMefInstallValues)new MonedaMngViewModel()).InstallFromFile();
        }

        private static List<Cambio> Tasas() {
            return new clsCambioNav().GetData(eProcessMessageType.SpName, "CambioSCH", null).ToList();
        }

        [Fact]
        public void LaPantallaDeLaTasaDelDiaLaInsertaParaEsaFechaYLaDevuelve() {
            DateTime vFecha = new DateTime(2024, 5, 2);
            Usuario.AlEditar = vEntrada => {
                Escribir(vEntrada, "CambioAMonedaLocal", 36.5m);
                Ejecutar(vEntrada, "ActionCommand");
            };
            // The method returns the stored rate as text; comparing with 36.5m.ToString() keeps
            // both sides on the same culture formatting.
            string vCambio = new clsCambioMenu().MostrarPantallaParaInsertarCambio("USD", vFecha);
            Cambio vInsertado = Tasas().Single();
            // Joining code, date and rate into one string lets a failure show all three at once.
            Assert.Equal("USD " + vFecha + " 36.5", vInsertado.CodigoMoneda + " " + vInsertado.FechaDeVigencia + " " + vInsertado.CambioAMonedaLocal);
            Assert.Equal(36.5m.ToString(), vCambio);
        }
    
        /// <summary>El botón Sincronizar sólo está en Perú; fuera de él la prueba llama a su acción.</summary>
        [Fact]
        public void SincronizarTraeLaTasaDelDiaDelServicio() {
            CambioMngViewModel vLista = new CambioMngViewModel();
            MethodInfo vSincronizar = typeof(CambioMngViewModel).GetMethod("ExecuteSincronizarTasaDeCambio", BindingFlags.NonPublic | BindingFlags.Instance);
            using (new clsServidorTipoDeCambio(new Uri(ConfigurationManager.AppSettings["UrlTipoDeCambioSunat"]).Port, LibDate.Today(), 3.712m, 0.008m)) {
                vSincronizar.Invoke(vLista, null);
                // The first call inserts 3.712 for today; the second, with the server still up,
                // finds today's rate and asks before modifying it.
                Assert.Equal(3.712m, Tasas().Single().CambioAMonedaLocal);
                vSincronizar.Invoke(vLista, null);
            }
            // With the server disposed the call cannot connect and the stored row stays as it was.
            vSincronizar.Invoke(vLista, null);
            Cambio vSincronizado = Tasas().Single();
            // The sale rate 3.720 equals 3.712 plus the 0.008 given to the server.
            Assert.Equal("USD " + LibDate.Today() + " 3.712 3.720", vSincronizado.CodigoMoneda + " " + vSincronizado.FechaDeVigencia + " " + vSincronizado.CambioAMonedaLocal + " " + vSincronizado.CambioAMonedaLocalVenta);
            Assert.Contains("Se sincronizó las tasa del día con la SUNAT", Salida.ToString());
            Assert.Contains("Esta seguro que desea modificar", Salida.ToString());
            Assert.Contains("No se pudo establecer conexión", Salida.ToString());
        }

        [Fact]
        public void ImportarCambioInsertaLasTasasDelArchivoYActualizaLaDelDiaQueYaTenia() {
            new clsCambioNav().InsertarTasaDeCambioParaElDia("USD", new DateTime(2024, 5, 2), 30m, 30m);
            string vArchivo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(vArchivo, new[] { "USD;02/05/2024;36.5;36.7", "EUR;03/05/2024;39.1;39.4" });
            Usuario.AlEditar = vEntrada => {
                Escribir(vEntrada, "NombreDelArchivo", vArchivo);
                Escribir(vEntrada, "TipoDeSeparacion", eExportDelimiterType.PointAndComma);
                Ejecutar(vEntrada, "ImportarCommand");
            };
            Ejecutar(new CambioMngViewModel(), "ImportarCambioCommand");
            // Only two rows remain, so 02/05/2024 was read as day then month, the same date as the
            // row inserted at the start, and USD was updated rather than duplicated; sorting makes
            // the check independent of query order.
            Assert.Equal(new[] { "EUR 39.1 39.4", "USD 36.5 36.7" }, Tasas().Select(vC => vC.CodigoMoneda + " " + vC.CambioAMonedaLocal + " " + vC.CambioAMonedaLocalVenta).OrderBy(vT => vT));
            Assert.Contains("Se importaron 2 tasas de cambio.", Salida.ToString());
        }
    }
}
