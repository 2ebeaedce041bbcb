/*
 * Covers the other paths of the generated data components: XML import in bulk and row by row,
 * master-detail save and read, validating several records at once, and migrating the old
 * dbo.MonedaLocal table into a view. Each import test builds its rows with Xml, which wraps
 * GpResult elements in a GpData root. It then checks both the table contents and the LibXmlResult
 * document that Import returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using Xunit;

namespace Cyretra.Tests.TablasGen {
    /// <summary>Importación XML, maestro y detalle, validación de varios registros y migración.</summary>
    public class ImportacionYMaestroDetalleTests : BaseDeDatosEnMemoria {
        /// <summary>
        /// Import expects a GpData root with one GpResult element per row. Xml adds the root around
        /// the rows it is given.
        /// </summary>
        private static XmlReader Xml(string valFilas) {
            return XmlReader.Create(new StringReader("<GpData>" + valFilas + "</GpData>"));
        }

        [Fact]
        public void LaMonedaSeCargaEnLoteEnLaTablaVaciaYLuegoFilaPorFilaAnotandoLaRepetida() {
            ILibDataImport vDat = new clsMonedaDat();
            ((ILibDataImportBulkInsert)vDat).Action = eActionImpExp.BulkInsert;
            LibXmlResult vLote = vDat.Import(Xml("<GpResult><Codigo>USD</Codigo><Nombre>Dolar</Nombre></GpResult><GpResult><Codigo>COP</Codigo><Nombre>Peso</Nombre></GpResult>"), new LibProgressManager(), false);
            Assert.Equal(2, new LibDatabase().RecordCountOfSql("SELECT * FROM dbo.Moneda"));
            // No Detalle element means the batch load reported no row.
            Assert.Empty(vLote.XmlDoc.GetElementsByTagName("Detalle"));
            LibXmlResult vFilas = vDat.Import(Xml("<GpResult><Codigo>USD</Codigo><Nombre>Otro</Nombre></GpResult><GpResult><Codigo>EUR</Codigo><Nombre>Euro</Nombre></GpResult>"), new LibProgressManager(), false);
            // 2 + 1 = 3: EUR is added and the repeated USD is not.
            Assert.Equal(3, new LibDatabase().RecordCountOfSql("SELECT * FROM dbo.Moneda"));
            XmlElement vDetalle = (XmlElement)vFilas.XmlDoc.GetElementsByTagName("Detalle").Cast<XmlNode>().Single();
            Assert.Equal("USD", vDetalle.InnerText);
            // The single Detalle names the skipped USD row, with the reason in its Atributo
            // attribute.
            Assert.Equal("Ya existe", vDetalle.GetAttribute("Atributo"));
        }

        [Fact]
        public void ElCambioSeImportaDelXml() {
            LibXmlResult vResult = ((ILibDataImport)new clsCambioDat()).Import(Xml("<GpResult><CodigoMoneda>USD</CodigoMoneda><FechaDeVigencia>2024-01-02T00:00:00</FechaDeVigencia><CambioAMonedaLocal>36.5</CambioAMonedaLocal></GpResult>"), new LibProgressManager(), false);
            // The result document's title carries the imported entity's name.
            Assert.Equal("Importación Cambio", vResult.XmlDoc.DocumentElement.GetAttribute("Titulo"));
            ILibDataComponent<IList<Cambio>, IList<Cambio>> vDat = new clsCambioDat();
            // Reads the rate back by currency and date to show the value from the XML was stored
            // as 36.5.
            Assert.Equal(36.5m, vDat.GetData(eProcessMessageType.SpName, "CambioGET", Parametros(new Cambio { CodigoMoneda = "USD", FechaDeVigencia = new DateTime(2024, 1, 2) }, "CodigoMoneda", "FechaDeVigencia")).Single().CambioAMonedaLocal);
        }

        [Fact]
        public void ElCalendarioPerpetuoGuardaSuDetalleSegunElTipoDeFeriado() {
            ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>> vDat = new clsCalendarioPerpetuoDat();
            CalendarioPerpetuo vEstadal = new CalendarioPerpetuo { Descripcion = "Dia de Lara", TipoDeFeriadoAsEnum = eTipoDeFeriado.Estadal };
            vEstadal.DetailCalendarioPerpetuoDetalle.Add(new CalendarioPerpetuoDetalle { CodigoEstadoProvinciaMunicipioCanton = "01", CodigoMunicipioCanton = "02" });
            // The true argument makes Insert also save the details, and GetData below reads them
            // back with the same flag.
            Assert.True(vDat.Insert(new List<CalendarioPerpetuo> { vEstadal }, true).Success);
            CalendarioPerpetuoDetalle vDetalle = vDat.GetData(eProcessMessageType.SpName, "CalendarioPerpetuoGET", Parametros(vEstadal, "Codigo"), true).Single().DetailCalendarioPerpetuoDetalle.Single();
            Assert.Equal("01", vDetalle.CodigoEstadoProvinciaMunicipioCanton);
            Assert.Equal("02", vDetalle.CodigoMunicipioCanton);
            CalendarioPerpetuo vSinMunicipio = new CalendarioPerpetuo { Descripcion = "Otro", TipoDeFeriadoAsEnum = eTipoDeFeriado.Estadal };
            vSinMunicipio.DetailCalendarioPerpetuoDetalle.Add(new CalendarioPerpetuoDetalle { CodigoEstadoProvinciaMunicipioCanton = "01" });
            // A state holiday detail with no municipality fails validation. The message names the
            // failing detail by its line, "Línea 1".
            Assert.Contains("Línea 1", Assert.Throws<CyretraValidationException>(() => vDat.Insert(new List<CalendarioPerpetuo> { vSinMunicipio }, true)).Message);
            CalendarioPerpetuo vNacional = new CalendarioPerpetuo { Descripcion = "Navidad", Fecha = new DateTime(2024, 12, 25), TipoDeFeriadoAsEnum = eTipoDeFeriado.Nacional };
            vNacional.DetailCalendarioPerpetuoDetalle.Add(new CalendarioPerpetuoDetalle { CodigoEstadoProvinciaMunicipioCanton = "01", CodigoMunicipioCanton = "02" });
            Assert.True(vDat.Insert(new List<CalendarioPerpetuo> { vNacional }, true).Success);
            // A national holiday is saved but its detail is not, so the read-back detail list is
            // empty.
            Assert.Empty(vDat.GetData(eProcessMessageType.SpName, "CalendarioPerpetuoGET", Parametros(vNacional, "Codigo"), true).Single().DetailCalendarioPerpetuoDetalle);
        }

        [Fact]
        public void LaValidacionDeVariosRegistrosDaElMensajeDeCadaUno() {
            ILibDataComponent<IList<Pais>, IList<Pais>> vDat = new clsPaisDat();
            StringBuilder vMensajes = new StringBuilder();
            // Two of the three countries are invalid (empty Codigo, empty Nombre), so ValidateAll
            // returns false and collects the message of each.
            Assert.False(vDat.ValidateAll(new List<Pais> { new Pais { Codigo = "", Nombre = "A" }, new Pais { Codigo = "B", Nombre = "" }, new Pais { Codigo = "C", Nombre = "C" } }, eAccionSR.Insertar, vMensajes));
            // Splitting on the Código message yields one more piece than there are occurrences.
            // Two pieces, after Skip(1), leave exactly one, so the message appears once.
            Assert.Single(vMensajes.ToString().Split(new[] { "El campo Código es requerido." }, StringSplitOptions.None).Skip(1));
            Assert.Contains("El campo Nombre es requerido.", vMensajes.ToString());
        }

        [Fact]
        public void LaMonedaLocalSeMigraDeLaTablaViejaDeDbo() {
            LibDbo vDbo = new LibDbo();
            // Creates the old table with its original column names, such as CodigoMonedaAnt,
            // NumeroDecimales, VigenteDesde and VigenteHasta.
            vDbo.Create("dbo.MonedaLocal", "CREATE TABLE dbo.MonedaLocal (\nCodigoPais VARCHAR(4)\n,CodigoMoneda VARCHAR(4)\n,CodigoMonedaAnt VARCHAR(4)\n,FactorDeConversion DECIMAL(25,4)\n,NumeroDecimales NUMERIC(10,0)\n,VigenteDesde SMALLDATETIME\n,VigenteHasta SMALLDATETIME\n,MostrarEtiquetaMoneda CHAR(1)\n,NombreOperador VARCHAR(20)\n,FechaUltimaModificacion SMALLDATETIME\n)");
            DataTable vVieja = new DataTable();
            foreach (string vColumna in new[] { "CodigoPais", "CodigoMoneda", "CodigoMonedaAnt", "FactorDeConversion", "NumeroDecimales", "VigenteDesde", "VigenteHasta", "MostrarEtiquetaMoneda" }) {
                vVieja.Columns.Add(vColumna, typeof(object));
            }
            vVieja.Rows.Add("VE", "VES", "VEF", 1000m, 2, new DateTime(2021, 10, 1), new DateTime(2030, 1, 1), "S");
            new LibDatabase().BulkInsert(vVieja, "dbo.MonedaLocal");
            clsMonedaLocalMD vMigracion = new clsMonedaLocalMD();
            // The order matters: the rows are migrated, then the old table is dropped, then a view
            // is created under the same dbo.MonedaLocal name.
            vMigracion.MigrarMonedaLocal();
            vMigracion.EliminarTablaDboMonedaLocal();
            Assert.True(vMigracion.CrearVistaDboMonedaLocal());
            Assert.False(vDbo.Exists("dbo.MonedaLocal"));
            Assert.True(vDbo.Exists("dbo.MonedaLocal", eDboType.View));
            ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>> vDat = new clsMonedaLocalDat();
            // Reading through the new component shows the renamed columns were mapped:
            // CodigoMonedaAnt to CodigoDeMonedaAnterior, NumeroDecimales to NumeroDeDecimales,
            // VigenteDesde to FechaDeVigenciaDesde.
            MonedaLocal vLeida = vDat.GetData(eProcessMessageType.SpName, "MonedaLocalGET", Parametros(new MonedaLocal { CodigoPais = "VE", CodigoMoneda = "VES" }, "CodigoPais", "CodigoMoneda")).Single();
            Assert.Equal("VEF", vLeida.CodigoDeMonedaAnterior);
            Assert.Equal(2, vLeida.NumeroDeDecimales);
            Assert.Equal(new DateTime(2021, 10, 1), vLeida.FechaDeVigenciaDesde);
        }
    }
}
