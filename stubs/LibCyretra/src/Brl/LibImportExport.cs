// Sustituto del marco de trabajo: instalación de los valores iniciales de una tabla desde un archivo
// de texto delimitado (LibImportExport), los delimitadores (eExportDelimiterType), la carpeta de
// las tablas comunes de cada país (LibWorkPaths) y el contrato de las clases de importación.
// Cada línea del archivo es un registro; sus campos van, en orden, a los de la clase de importación. Sin
// separador (OnlyCRLF, Enter) cada línea es un campo, y un registro toma tantas líneas como campos tiene.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;

namespace LibCyretra.Aos.Base {
    public enum eExportDelimiterType {
        TAB = 0, Tab = 0, Tabulador = 0, Tabulator = 0, TabDelimiter = 0, UseTab = 0,
        SemiColon = 1, PointAndComma = 1,
        Tilde = 2,
        CommaDelimited = 3,
        OnlyCRLF = 4, Enter = 4
    }

    public static class LibEExportDelimiterType {
        /// <summary>El separador de campos; con OnlyCRLF o Enter no hay separador: cada línea es un solo campo.</summary>
        public static string ToDelimiter(eExportDelimiterType valType) {
            switch (valType) {
                case eExportDelimiterType.SemiColon: return ";";
                case eExportDelimiterType.Tilde: return "~";
                case eExportDelimiterType.CommaDelimited: return ",";
                case eExportDelimiterType.OnlyCRLF: return "";
                default: return "\t";
            }
        }
    }

    /// <summary>Una clase de importación: los campos de cada línea y quien guarda o borra los registros.</summary>
    public interface ILibImpExp {
        string[] Fields { get; }
        LibXmlResult Import(XmlReader valRecords, LibProgressManager valManager, bool valShowMessage);
        /// <summary>Borra los registros que creó una instalación anterior.</summary>
        bool DeleteInstalledRecords();
    }

    public static class LibWorkPaths {
        /// <summary>Carpeta TablasComunes/&lt;País&gt; al lado del programa; sin país, la del país configurado.</summary>
        public static string PathOfCommonTablesForCountry(string valCountry) {
            string vPais = LibString.IsNullOrEmpty(valCountry, true) ? LibDefGen.ProgramInfo.Country : valCountry.Trim();
            return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TablasComunes"), vPais);
        }

        public static string PathOfCommonTablesForCountry() {
            return PathOfCommonTablesForCountry("");
        }

        /// <summary>La carpeta de importación y exportación: ImportExport al lado del programa; se crea si falta.</summary>
        public static string ImportExportDir {
            get { return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportExport")).FullName; }
        }

        /// <summary>El diseño valRpxName.rpx del informe, en la carpeta Reportes/&lt;iniciales del programa&gt; al lado del programa.</summary>
        public static string PathOfRpxFile(string valRpxName, string valReportName, bool valIsStandard, string valProgramInitials) {
            return Path.Combine(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reportes"), valProgramInitials ?? string.Empty), valRpxName + ".rpx");
        }
    }
}

namespace LibCyretra.Aos.UI.Wpf {
    public static class LibImportExport {
        /// <summary>Inserta los registros del archivo; los que ya existen quedan como están. Falso si el archivo no existe.</summary>
        public static bool InstallData(string valFile, string valCaption, object valImpExp, string valDelimiter) {
            return Importar(valFile, valCaption, (ILibImpExp)valImpExp, valDelimiter, true);
        }

        public static bool ReInstallData(string valFile, string valCaption, object valImpExp, string valDelimiter) {
            return ReInstallData(valFile, valCaption, valImpExp, valDelimiter, true, false);
        }

        /// <summary>
        /// Vuelve a instalar el archivo: antes borra los registros de la instalación anterior, salvo que
        /// valOnlyAddMissing pida sólo agregar los que faltan (otro archivo de la misma tabla ya los borró).
        /// </summary>
        public static bool ReInstallData(string valFile, string valCaption, object valImpExp, string valDelimiter, bool valShowMessage, bool valOnlyAddMissing) {
            ILibImpExp vImpExp = (ILibImpExp)valImpExp;
            if (!File.Exists(valFile) || (!valOnlyAddMissing && !vImpExp.DeleteInstalledRecords())) {
                return false;
            }
            return Importar(valFile, valCaption, vImpExp, valDelimiter, valShowMessage);
        }

        private static bool Importar(string valFile, string valCaption, ILibImpExp valImpExp, string valDelimiter, bool valShowMessage) {
            if (!File.Exists(valFile)) {
                return false;
            }
            XElement vGpData = new XElement("GpData");
            string[] vLineas = File.ReadAllLines(valFile, Encoding.UTF8).Where(vL => vL.Trim().Length > 0).ToArray();
            int vPorRegistro = valDelimiter.Length == 0 ? Math.Max(1, valImpExp.Fields.Length) : 1;
            for (int vInicio = 0; vInicio < vLineas.Length; vInicio += vPorRegistro) {
                string[] vValores = valDelimiter.Length == 0 ? vLineas.Skip(vInicio).Take(vPorRegistro).ToArray() : vLineas[vInicio].Split(new[] { valDelimiter }, StringSplitOptions.None);
                vGpData.Add(new XElement("GpResult", valImpExp.Fields.Select((vCampo, vI) => new XElement(vCampo, vI < vValores.Length ? vValores[vI].Trim() : ""))));
            }
            using (XmlReader vReader = vGpData.CreateReader()) {
                valImpExp.Import(vReader, new LibProgressManager(), valShowMessage);
            }
            return true;
        }
    }
}

namespace LibCyretra.Aos.Base.Report {
    /// <summary>Los datos que imprime la lista de un módulo.</summary>
    public interface ILibReportInfo {
        XmlDocument GetDataForList(StringBuilder valParameters);
    }
}
