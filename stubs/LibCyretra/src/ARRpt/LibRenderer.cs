// Sustituto del renderizador de informes (ActiveReports), el mismo para las dos generaciones del marco de
// trabajo: no dibuja, ni imprime, ni exporta; escribe en un archivo de texto lo que se le entrega (el nombre
// del informe, sus textos, sus columnas y sus filas), y dice en qué archivo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace LibCyretra.Reportes {
    public enum ePrintingDevice { Screen, Printer, File }

    public enum eExportFileFormat { PDF, XLS, RTF, TXT }

    public static class LibRenderer {
        /// <summary>La carpeta donde quedan los informes; por omisión, Informes al lado del programa.</summary>
        public static string CarpetaDeInformes { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Informes");

        /// <summary>Escribe CarpetaDeInformes/valName.txt: el nombre, los textos, las columnas, una fila por línea (separadas por tabulador) y el pie.</summary>
        public static string Escribir(string valName, IEnumerable<string> valTextos, IEnumerable<string> valColumnas, IEnumerable<IEnumerable<string>> valFilas, IEnumerable<string> valPie = null) {
            StringBuilder vTexto = new StringBuilder();
            vTexto.AppendLine(valName);
            foreach (string vLinea in valTextos) {
                vTexto.AppendLine(vLinea);
            }
            if (valColumnas != null) {
                vTexto.AppendLine(string.Join("\t", valColumnas));
                foreach (IEnumerable<string> vFila in valFilas) {
                    vTexto.AppendLine(string.Join("\t", vFila));
                }
            }
            foreach (string vLinea in valPie ?? Enumerable.Empty<string>()) {
                vTexto.AppendLine(vLinea);
            }
            Directory.CreateDirectory(CarpetaDeInformes);
            string vArchivo = Path.Combine(CarpetaDeInformes, string.Join("_", (valName ?? "Informe").Split(Path.GetInvalidFileNameChars())) + ".txt");
            File.WriteAllText(vArchivo, vTexto.ToString());
            return vArchivo;
        }

        /// <summary>Un informe de la generación actual: su título y sus datos, una fila por GpResult, las columnas las de la primera.</summary>
        public static string Escribir(LibCyretra.Aos.Base.ILibRpt valReport) {
            XmlDocument vDatos = valReport.GetData();
            List<XmlElement> vFilas = vDatos == null || vDatos.DocumentElement == null ? new List<XmlElement>() : vDatos.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
            List<string> vColumnas = vFilas.Count == 0 ? new List<string>() : vFilas[0].ChildNodes.OfType<XmlElement>().Select(vC => vC.Name).ToList();
            return Escribir(valReport.Title, Enumerable.Empty<string>(), vColumnas, vFilas.Select(vF => vColumnas.Select(vC => vF[vC] == null ? string.Empty : vF[vC].InnerText)));
        }
    }
}
