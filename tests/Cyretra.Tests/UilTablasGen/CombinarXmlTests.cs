/*
 * Tests the menu that merges two withholding XML files. Archivo writes a small ISO-8859-1 document
 * with a period attribute and detail text into the temp folder, overwriting any file of that name,
 * and Combinar answers the screen with both paths and runs its command through the multi-file
 * menu. The test merges files of the same period, then tries one of another period, then calls
 * CombineDocuments with a missing file.
 */
using System.IO;
using System.Xml;
using Cyretra.Comun.Uil.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using LibCyretra.Aos.Base;
using Xunit;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>El menú que combina dos archivos XML de retenciones del mismo período en el segundo.</summary>
    public class CombinarXmlTests : PantallasEnMemoria {
        private static string Archivo(string valNombre, string valPeriodo, string valDetalle) {
            string vRuta = Path.Combine(Path.GetTempPath(), valNombre + ".xml");
            File.WriteAllText(vRuta, "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><RelacionRetencionesISLR RifAgente=\"J000000001\" Periodo=\"" + valPeriodo + "\"><DetalleRetencion>" + valDetalle + "</DetalleRetencion></RelacionRetencionesISLR>");
            return vRuta;
        }

        private void Combinar(string valSaw, string valIva) {
            Usuario.AlEditar = vPantalla => {
                Escribir(vPantalla, "NombreDelArchivoSAW", valSaw);
                Escribir(vPantalla, "NombreDelArchivoIVA", valIva);
                Ejecutar(vPantalla, "CombinarXMLCommand");
            };
            ((ILibMenuMultiFile)new clsCombinarXMLMenu()).Ejecuta(eAccionSR.Consultar, 0, null);
        }

        [Fact]
        public void CombinaLosArchivosDelMismoPeriodoYRechazaLosDeOtro() {
            string vIva = Archivo("uil5_iva", "202405", "B");
            Combinar(Archivo("uil5_saw", "202405", "A"), vIva);
            XmlDocument vCombinado = new XmlDocument();
            vCombinado.Load(vIva);
            // The IVA file receives the SAW detail after its own, giving B then A.
            Assert.Equal("BA", vCombinado.DocumentElement.InnerText);
            Assert.Contains("Proceso finalizado", Salida.ToString());
            // Rewrites the SAW file with another period; the merge must be refused and the IVA
            // file left unchanged.
            Combinar(Archivo("uil5_saw", "202406", "C"), vIva);
            Assert.Contains("período a reportar no es la misma", Salida.ToString());
            vCombinado.Load(vIva);
            Assert.Equal("BA", vCombinado.DocumentElement.InnerText);
            string vNoEsta = Path.Combine(Path.GetTempPath(), "uil5_noesta.xml");
            // A missing second file makes CombineDocuments return false and report its path.
            Assert.False(new CombinarArchivosXMLViewModel().CombineDocuments(vIva, vNoEsta, ""));
            Assert.Contains("El Archivo " + vNoEsta + " no existe", Salida.ToString());
        }
    }
}
