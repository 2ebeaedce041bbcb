// Sustituto del marco de trabajo (generación anterior): configurar un informe (LibARReport,
// LibARScript, LibGraphPrnSettings, LibGraphPrnMargins) y entregarlo (LibReport). El renderizador no
// se reconstruye: SendReportToDevice pasa los datos y textos del informe a LibRenderer (LibCyretra), que los escribe en un archivo.
using System;
using System.Data;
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
            refRpt.Controls[valControl] = valFunc + "([" + valDataField + "])";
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
            refRpt.Controls["NoData"] = "No hay datos para este informe.";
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

        /// <summary>Entrega al renderizador sustituto el informe (título, textos y filas), que lo escribe en CarpetaDeInformes/valName.txt.</summary>
        public static bool SendReportToDevice(ActiveReport valRpt, int valCopies, ePrintingDevice valDevice, string valName, bool valShowDialog, eExportFileFormat valFormat, string valFile, bool valOpen) {
            LibRenderer.Escribir(valName, valRpt.Controls.Where(vC => !valRpt.Visibility.ContainsKey(vC.Key) || valRpt.Visibility[vC.Key]).Select(vC => vC.Key + ": " + vC.Value),
                valRpt.DataSource == null ? null : valRpt.DataSource.Columns.Cast<DataColumn>().Select(vC => vC.ColumnName),
                valRpt.DataSource == null ? null : valRpt.DataSource.Rows.Cast<DataRow>().Select(vRow => vRow.ItemArray.Select(vV => Convert.ToString(vV))));
            return true;
        }
    }
}
