/*
 * Tests that drive the business layer of the general tables through the Nav classes, as the
 * screens call them, on the in-memory database base class. They sit in the xUnit collection
 * "BaseDeDatos", so they never run in parallel with other tests of that collection. xUnit builds a
 * new instance for each test, so the constructor runs before every test. Param and Archivo build
 * the query parameters and the paths of the install files that most tests pass to GetData and
 * InstallData.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Stubs.TipoDeCambioSunat;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Wpf;
using Xunit;

namespace Cyretra.Tests.BrlTablasGen {
    /// <summary>Los trabajos de la capa de negocio de las tablas generales, por las clases Nav como las llaman las pantallas.</summary>
    [Collection("BaseDeDatos")]
    public class NavTests : BaseDeDatosEnMemoria {
        /// <summary>
        /// Installs the VAT rate table (clsAlicuotaIVAED) before each test. The bool that
        /// InstallTable returns is ignored, so a false here does not stop the test.
        /// </summary>
        public NavTests() {
            ((ILibMefDalComponent)new clsAlicuotaIVAED()).InstallTable();
        }

        /// <summary>
        /// One string input of size 100. Callers pass its Get() as the parameters of a stored
        /// query, as in Param("Codigo", "VE").Get() for PaisGET.
        /// </summary>
        private static LibGpParams Param(string valNombre, string valValor) {
            LibGpParams vResult = new LibGpParams();
            vResult.AddInString(valNombre, valValor, 100);
            return vResult;
        }

        /// <summary>
        /// The path of a file in the common tables folder of a country, as in Archivo("Venezuela",
        /// "Pais.txt").
        /// </summary>
        private static string Archivo(string valPais, string valNombre) {
            return Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry(valPais), valNombre);
        }

        [Fact]
        public void BancoSeBuscaLeeInsertaModificaYEliminaPorDoAction() {
            ILibBusinessComponentWithSearch<IList<Banco>, IList<Banco>> vNav = new clsBancoNav();
            Assert.True(vNav.DoAction(new List<Banco> { new Banco { Codigo = "0001", Nombre = "Banco Uno" } }, eAccionSR.Insertar).Success);
            // With "0001" stored, the next code proposed by ProximoCodigo is "0002".
            Assert.Equal("0002", vNav.QueryInfo(eProcessMessageType.Message, "ProximoCodigo", null).GetPropertyString("Codigo"));
            // An empty Nombre is rejected by throwing CyretraValidationException, not by a result
            // whose Success is false.
            Assert.Throws<CyretraValidationException>(() => vNav.DoAction(new List<Banco> { new Banco { Codigo = "0002", Nombre = "" } }, eAccionSR.Insertar));
            Banco vLeido = vNav.GetData(eProcessMessageType.SpName, "BancoGET", Param("Codigo", "0001").Get()).Single();
            vLeido.Nombre = "Banco Dos";
            Assert.True(vNav.CanBeChoosen(new List<Banco> { vLeido }, eAccionSR.Modificar));
            Assert.True(vNav.DoAction(new List<Banco> { vLeido }, eAccionSR.Modificar, null).Success);
            // BancoSCH with no parameters returns every row. Single proves the modification
            // replaced the row instead of adding a second one.
            vLeido = vNav.GetData(eProcessMessageType.SpName, "BancoSCH", null).Single();
            Assert.Equal("Banco Dos", vLeido.Nombre);
            Assert.True(vNav.DoAction(new List<Banco> { vLeido }, eAccionSR.Eliminar).Success);
            Assert.Empty(vNav.GetData(eProcessMessageType.SpName, "BancoSCH", null));
        }

        [Fact]
        public void LaListaDeBusquedaTraeLosRegistrosDelModuloYLaListaImpresaLosMismos() {
            Assert.True(LibImportExport.InstallData(Archivo("Venezuela", "Pais.txt"), "Pais", new clsPaisImpExp(), LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tabulator)));
            XmlDocument vDoc = null;
            // GetDataFromModule fills vDoc through ref. Each row comes back as a GpResult node
            // with one child per field.
            Assert.True(new clsPaisNav().GetDataFromModule("Pais", ref vDoc, Param("Codigo", "VE").Get()));
            Assert.Equal("Venezuela", vDoc.SelectSingleNode("//GpResult/Nombre").InnerText);
            ILibReportInfo vRpt = new clsPaisRpt();
            // The printed list counts the same 5 rows that Pais.txt loaded. The reinstall test
            // below builds on this count.
            Assert.Equal(5, vRpt.GetDataForList(null).SelectNodes("//GpResult").Count);
        }

        [Fact]
        public void CadaArchivoDeInstalacionLlenaSuTabla() {
            // Loads one file, using the file name as the failure message. It then compares the
            // expected count with what the search returns at that moment.
            Action<string, string, ILibImpExp, eExportDelimiterType, Func<int>, int> vInstalar = (vPais, vArchivo, vImpExp, vDelimitador, vContar, vFilas) => {
                Assert.True(LibImportExport.InstallData(Archivo(vPais, vArchivo), vArchivo, vImpExp, LibEExportDelimiterType.ToDelimiter(vDelimitador)), vArchivo);
                Assert.True(vFilas == vContar(), vArchivo + ": " + vContar());
            };
            vInstalar("Venezuela", "Banco.txt", new clsBancoImpExp(), eExportDelimiterType.TAB, () => new clsBancoNav().GetData(eProcessMessageType.SpName, "BancoSCH", null).Count, 4);
            // Ciiu.txt and Ciiu2004.txt are both counted through CIIUSCH, and the two holiday
            // files through CalendarioPerpetuoSCH. Each second expected count (5, 12) is therefore
            // the total the search returns after both loads, not the rows of the second file
            // alone.
            vInstalar("Venezuela", "Ciiu.txt", new clsCIIUImpExp(eTablaCiiu.ActividadEconomica), eExportDelimiterType.Tabulador, () => new clsCIIUNav().GetData(eProcessMessageType.SpName, "CIIUSCH", null).Count, 3);
            vInstalar("Venezuela", "Ciiu2004.txt", new clsCIIUImpExp(eTablaCiiu.EstablecimientoPrincipal), eExportDelimiterType.Tabulador, () => new clsCIIUNav().GetData(eProcessMessageType.SpName, "CIIUSCH", null).Count, 5);
            vInstalar("Venezuela", "DiasFeriadosFijos.txt", new clsCalendarioPerpetuoImpExp(), eExportDelimiterType.PointAndComma, () => new clsCalendarioPerpetuoNav().GetData(eProcessMessageType.SpName, "CalendarioPerpetuoSCH", null, false).Count, 8);
            vInstalar("Venezuela", "DiasFeriadosMovibles.txt", new clsCalendarioPerpetuoMovibleImpExp(), eExportDelimiterType.PointAndComma, () => new clsCalendarioPerpetuoNav().GetData(eProcessMessageType.SpName, "CalendarioPerpetuoSCH", null, false).Count, 12);
            vInstalar("Venezuela", "Ciudad.txt", new clsCiudadImpExp(), eExportDelimiterType.UseTab, () => new clsCiudadNav().GetData(eProcessMessageType.SpName, "CiudadSCH", null).Count, 4);
            vInstalar("Venezuela", "Provincia.txt", new clsEstadoProvinciaImpExp(), eExportDelimiterType.TabDelimiter, () => new clsEstadoProvinciaNav().GetData(eProcessMessageType.SpName, "EstadoProvinciaSCH", null).Count, 3);
            vInstalar("Venezuela", "Cantones.txt", new clsMunicipioCantonImpExp(), eExportDelimiterType.TabDelimiter, () => new clsMunicipioCantonNav().GetData(eProcessMessageType.SpName, "MunicipioCantonSCH", null).Count, 3);
            vInstalar("Venezuela", "Parroquia.txt", new clsParroquiaImpExp(), eExportDelimiterType.TabDelimiter, () => new clsParroquiaNav().GetData(eProcessMessageType.SpName, "ParroquiaSCH", null).Count, 3);
            vInstalar("Venezuela", "Monedas.txt", new clsMonedaImpExp(), eExportDelimiterType.Tabulador, () => new clsMonedaNav().GetData(eProcessMessageType.SpName, "MonedaSCH", null).Count, 5);
            vInstalar("Venezuela", "MonedaLocal.txt", new clsMonedaLocalImpExp(), eExportDelimiterType.Tilde, () => new clsMonedaLocalNav().GetData(eProcessMessageType.SpName, "MonedaLocalSCH", null).Count, 4);
            // Sorting by text length gives a fixed order whatever order the search returns. For
            // example, factor 1000 with 2 decimals gives "1000/2", which falls between "1/2" and
            // "100000/2".
            Assert.Equal("1/2 1000/2 100000/2 1000000/2", string.Join(" ", new clsMonedaLocalNav().GetData(eProcessMessageType.SpName, "MonedaLocalSCH", null).Select(vM => vM.FactorDeConversion.ToString("0") + "/" + vM.NumeroDeDecimales).OrderBy(vT => vT.Length)));
            vInstalar("Venezuela", "Municipio.txt", new clsMunicipioImpExp(), eExportDelimiterType.OnlyCRLF, () => new clsMunicipioNav().GetData(eProcessMessageType.SpName, "MunicipioSCH", null).Count, 5);
            vInstalar("Peru", "ConveniosSunat.txt", new clsConveniosSunatImpExp(), eExportDelimiterType.SemiColon, () => new clsConveniosSunatNav().GetData(eProcessMessageType.SpName, "ConveniosSunatSCH", null).Count, 4);
            vInstalar("Peru", "PaisSunat.txt", new clsPaisSunatImpExp(), eExportDelimiterType.Tabulator, () => new clsPaisSunatNav().GetData(eProcessMessageType.SpName, "PaisSunatSCH", null).Count, 3);
            vInstalar("Peru", "Ubigeo.txt", new clsUbigeoImpExp(), eExportDelimiterType.CommaDelimited, () => new clsUbigeoNav().GetData(eProcessMessageType.SpName, "UbigeoSCH", null).Count, 4);
            // A missing file makes InstallData return false rather than throw.
            Assert.False(LibImportExport.InstallData(Archivo("Venezuela", "NoExiste.txt"), "", new clsPaisImpExp(), "\t"));
        }

        [Fact]
        public void ReinstalarDevuelveLosRegistrosDelArchivoYConservaLosDelUsuario() {
            string vArchivo = Archivo("Venezuela", "Pais.txt");
            ILibBusinessComponentWithSearch<IList<Pais>, IList<Pais>> vNav = new clsPaisNav();
            LibImportExport.InstallData(vArchivo, "Pais", new clsPaisImpExp(), "\t");
            Pais vVenezuela = vNav.GetData(eProcessMessageType.SpName, "PaisGET", Param("Codigo", "VE").Get()).Single();
            vVenezuela.Nombre = "Vzla";
            vNav.DoAction(new List<Pais> { vVenezuela }, eAccionSR.Modificar);
            vNav.DoAction(new List<Pais> { new Pais { Codigo = "AR", Nombre = "Argentina" } }, eAccionSR.Insertar);
            // After reinstalling, the file row VE gets back its name Venezuela. The row AR, which
            // is not in the file, stays: 5 rows from the file plus 1 gives the 6 checked below.
            Assert.True(LibImportExport.ReInstallData(vArchivo, "Pais", new clsPaisImpExp(), "\t"));
            Assert.Equal("Venezuela", vNav.GetData(eProcessMessageType.SpName, "PaisGET", Param("Codigo", "VE").Get()).Single().Nombre);
            Assert.Equal(6, vNav.GetData(eProcessMessageType.SpName, "PaisSCH", null).Count);
        }

        [Fact]
        public void CambioUltimaTasaTasaDelDiaYFinDeSemana() {
            ICambioPdn vNav = new clsCambioNav();
            // Starts a week before today and steps back to a Friday, so its Saturday and Sunday
            // are also past days. For example, if today is a Wednesday, Today-7 is a Wednesday,
            // and five steps back reach the previous Friday.
            DateTime vViernes = LibDate.Today().AddDays(-7);
            while (vViernes.DayOfWeek != DayOfWeek.Friday) {
                vViernes = vViernes.AddDays(-1);
            }
            decimal vTasa;
            // Before any insert, no rate exists for that Friday.
            Assert.False(vNav.ExisteTasaDeCambioParaElDia("USD", vViernes, out vTasa));
            Assert.True(vNav.InsertarTasaDeCambioParaElDia("USD", vViernes.AddDays(-1), 36m, 36.2m));
            Assert.True(vNav.InsertarTasaDeCambioParaElDia("USD", vViernes, 36.5m, 36.7m));
            Assert.True(vNav.ActualizarTasaDeCambioParaElDia("USD", vViernes, 37m, 37.2m));
            Assert.True(vNav.ExisteTasaDeCambioParaElDia("USD", vViernes, out vTasa));
            // The out value is the purchase rate (CambioAMonedaLocal) after the update: 37, not
            // the sale rate 37.2 or the inserted 36.5.
            Assert.Equal(37m, vTasa);
            vNav.GenerarRegistrosAdicionalesParaFinDeSemana(new Cambio { CodigoMoneda = "USD", FechaDeVigencia = vViernes, CambioAMonedaLocal = 37m, CambioAMonedaLocalVenta = 37.2m });
            DateTime vFecha = vViernes.AddDays(3);
            decimal vMonto = 0;
            // Searching from the Monday (Friday + 3) finds the last stored day on or before it,
            // the generated Sunday (Friday + 2), with the Friday rate of 37.
            Assert.True(vNav.BuscarUltimoCambioDeMoneda("USD", ref vFecha, ref vMonto));
            Assert.Equal(vViernes.AddDays(2), vFecha);
            Assert.Equal(37m, vMonto);
            // Thursday and Friday as inserted, plus the Saturday and Sunday generated from the
            // Friday, make 4 rows.
            Assert.Equal(4, new clsCambioNav().GetData(eProcessMessageType.SpName, "CambioSCH", null).Count);
        }

        [Fact]
        public void CambioSunatSeLeeDelServicioQueNombraLaConfiguracion() {
            // The configured service must point to the local host. The stub server then listens on
            // the same port the business class calls.
            Uri vUrl = new Uri(ConfigurationManager.AppSettings["UrlTipoDeCambioSunat"]);
            Assert.Equal("127.0.0.1", vUrl.Host);
            // The stub answers with a purchase rate of 3.712 and a sale rate of 3.712 + 0.008 =
            // 3.720, written with three decimals. The decimal 3.720 equals 3.72m, because decimal
            // equality ignores trailing zeros.
            using (new clsServidorTipoDeCambio(vUrl.Port, new DateTime(2024, 5, 3), 3.712m, 0.008m)) {
                Cambio vCambio = ((ICambioPdn)new clsCambioNav()).GetCambioSunat();
                Assert.Equal(new DateTime(2024, 5, 3), vCambio.FechaDeVigencia);
                Assert.Equal(3.712m, vCambio.CambioAMonedaLocal);
                Assert.Equal(3.72m, vCambio.CambioAMonedaLocalVenta);
            }
            // Once the server is disposed, nothing answers on the port, and GetCambioSunat returns
            // null instead of throwing.
            Assert.Null(((ICambioPdn)new clsCambioNav()).GetCambioSunat());
        }

        [Fact]
        public void AlicuotaIVAInsertaElRegistroPorDefectoUnaVez() {
            IAlicuotaIVAPdn vPdn = new clsAlicuotaIVANav();
            Assert.True(vPdn.InsertDefaultRecord());
            // A second call still returns true, but the search below finds one row only (Single),
            // with a general rate of 16.
            Assert.True(vPdn.InsertDefaultRecord());
            ILibBusinessComponentWithSearch<IList<AlicuotaIVA>, IList<AlicuotaIVA>> vNav = new clsAlicuotaIVANav();
            AlicuotaIVA vLeida = vNav.GetData(eProcessMessageType.SpName, "AlicuotaIVASCH", null).Single();
            Assert.Equal(16m, vLeida.MontoAlicuotaGeneral);
            // Inserting another rate with the same start date as the default record throws.
            Assert.ThrowsAny<Exception>(() => vNav.DoAction(new List<AlicuotaIVA> { new AlicuotaIVA { FechaDeInicioDeVigencia = vLeida.FechaDeInicioDeVigencia, MontoAlicuotaGeneral = 12 } }, eAccionSR.Insertar));
        }
    }
}
