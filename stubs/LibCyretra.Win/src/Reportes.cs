// Sustituto del marco de trabajo (generación anterior): configurar un informe (LibARReport,
// LibARScript, LibGraphPrnSettings, LibGraphPrnMargins) y entregarlo (LibReport). El renderizador no
// se reconstruye: SendReportToDevice pasa a LibRenderer (LibCyretra), que los escribe en un archivo de texto,
// los textos del informe, las filas con los campos que sus controles enlazan y sus resúmenes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace LibCyretra.Reportes {
    public static class LibARReport {
        public static string PromptEmittedOnDateAtHour {
            get { return "Emitido el " + DateTime.Now.ToString("dd/MM/yyyy") + " a las " + DateTime.Now.ToString("HH:mm"); }
        }

        /// <summary>Anota el diseño del informe; el renderizador sustituto no lo lee.</summary>
        public static bool LoadLayout(ActiveReport refRpt, string valPath) {
            refRpt.LayoutPath = valPath;
            return true;
        }

        public static bool ConfigDataSource(ActiveReport refRpt, DataTable valData) {
            refRpt.DataSource = valData;
            return valData != null;
        }

        public static void ConfigFieldStr(ActiveReport refRpt, string valControl, string valText, string valDataField) {
            refRpt.Controls[valControl] = string.IsNullOrEmpty(valDataField) ? valText : "[" + valDataField + "]";
        }

        public static void ConfigFieldDec(ActiveReport refRpt, string valControl, string valText, string valDataField) {
            ConfigFieldStr(refRpt, valControl, valText, valDataField);
        }

        public static void ConfigLabel(ActiveReport refRpt, string valControl, string valText) {
            refRpt.Controls[valControl] = valText;
        }

        public static void ConfigHeader(ActiveReport refRpt, string valCompany, string valEmitDate, string valTitle, string valPageNumber, string valDates, bool valPrintPageNumber, bool valPrintEmitDate) {
            ChangeControlVisibility(refRpt, valPageNumber, valPrintPageNumber);
            ChangeControlVisibility(refRpt, valEmitDate, valPrintEmitDate);
        }

        public static void ConfigGroupHeader(ActiveReport refRpt, string valSection, string valDataField, GroupKeepTogether valKeepTogether, RepeatStyle valRepeat, bool valNewPage) {
            refRpt.Groups.Add(valSection + (string.IsNullOrEmpty(valDataField) ? string.Empty : "=" + valDataField));
        }

        public static void ConfigSummaryField(ActiveReport refRpt, string valControl, string valDataField, SummaryFunc valFunc, string valGroup, SummaryRunning valRunning, SummaryType valType) {
            refRpt.Summaries[valControl] = new KeyValuePair<SummaryFunc, string>(valFunc, valDataField);
        }

        public static void ChangeControlVisibility(ActiveReport refRpt, string valControl, bool valVisible) {
            refRpt.Visibility[valControl] = valVisible;
        }

        public static void ChangeSectionPropertiesVisibleAndHeight(ActiveReport refRpt, string valSection, bool valVisible, float valHeight) {
            refRpt.Visibility[valSection] = valVisible;
        }
    }

    public static class LibARScript {
        /// <summary>El informe sin filas dice que no hay datos.</summary>
        public static void AddNoDataEvent(ActiveReport refRpt) {
            refRpt.NoDataText = "No hay datos para este informe.";
        }
    }

    /// <summary>Ayudas que el diseño del informe llama desde su guion.</summary>
    public class LibScript {
    }

    public static class LibGraphPrnSettings {
        public static bool PrintPageNumber { get; set; } = true;
        public static bool PrintEmitDate { get; set; } = true;
    }

    public static class LibGraphPrnMargins {
        public static void SetGeneralMargins(ActiveReport refRpt, PageOrientation valOrientation) {
        }

        public static void SetSpecialMarginsAndStoreIfNeccesary(ActiveReport refRpt, string valKey, bool valUseTop, decimal valTop, bool valUseBottom, decimal valBottom,
            bool valUseRight, decimal valRight, bool valUseGutter, decimal valGutter, bool valUseOrientation, PageOrientation valOrientation, bool valStore,
            bool valUseLeft, decimal valLeft, bool valUseWidth, decimal valWidth) {
        }
    }

    public static class LibReport {
        /// <summary>La carpeta donde el renderizador sustituto deja los informes; por omisión, Informes al lado del programa.</summary>
        public static string CarpetaDeInformes {
            get { return LibRenderer.CarpetaDeInformes; }
            set { LibRenderer.CarpetaDeInformes = value; }
        }

        /// <summary>
        /// Entrega al renderizador sustituto, que lo escribe en CarpetaDeInformes/valName.txt, el informe: el título, los
        /// textos de sus controles visibles, una línea por fila con los campos que esos controles enlazan (un salto de
        /// línea dentro de un campo se escribe \n), el aviso de que no hay datos si no hay filas, y el valor de cada
        /// campo de resumen visible.
        /// </summary>
        public static bool SendReportToDevice(ActiveReport valRpt, int valCopies, ePrintingDevice valDevice, string valName, bool valShowDialog, eExportFileFormat valFormat, string valFile, bool valOpen) {
            List<string> vTextos = new List<string>();
            DataTable vDatos = valRpt.DataSource;
            List<string> vCampos = new List<string>();
            foreach (var vControl in valRpt.Controls.Where(vC => EsVisible(valRpt, vC.Key))) {
                bool vEnlazado = vControl.Value != null && vControl.Value.StartsWith("[") && vControl.Value.EndsWith("]");
                string vCampo = vEnlazado ? vControl.Value.Substring(1, vControl.Value.Length - 2) : null;
                if (!vEnlazado) {
                    vTextos.Add(vControl.Key + ": " + vControl.Value);
                } else if (vDatos != null && vDatos.Columns.Contains(vCampo) && !vCampos.Contains(vCampo)) {
                    vCampos.Add(vCampo);
                }
            }
            List<string> vPie = new List<string>();
            if (vDatos != null) {
                if (vDatos.Rows.Count == 0 && valRpt.NoDataText != null) {
                    vPie.Add(valRpt.NoDataText);
                }
                foreach (var vResumen in valRpt.Summaries.Where(vS => EsVisible(valRpt, vS.Key) && vDatos.Columns.Contains(vS.Value.Value))) {
                    object vValor = vDatos.Compute(vResumen.Value.Key + "([" + vResumen.Value.Value + "])", string.Empty);
                    vPie.Add(vResumen.Key + ": " + Convert.ToString(vValor, CultureInfo.InvariantCulture));
                }
            }
            LibRenderer.Escribir(valName, vTextos, vDatos == null ? null : vCampos,
                vDatos == null ? null : vDatos.Rows.Cast<DataRow>().Select(vRow => vCampos.Select(vC => Convert.ToString(vRow[vC], CultureInfo.InvariantCulture).Replace("\n", "\\n"))), vPie);
            return true;
        }

        private static bool EsVisible(ActiveReport valRpt, string valControl) {
            return !valRpt.Visibility.ContainsKey(valControl) || valRpt.Visibility[valControl];
        }
    }
}
