// Sustituto del motor de informes (DataDynamics ActiveReports): el informe guarda lo que se le
// configura (datos, textos de sus controles, campos que enlaza, resúmenes, grupos, visibilidad) para que
// el renderizador lo entregue.
using System.Collections.Generic;
using System.Data;

namespace DataDynamics.ActiveReports {
    public enum GroupKeepTogether { None, FirstDetail, All }

    public enum RepeatStyle { None, OnPage, OnColumn, All, OnPageIncludeNoDetail }

    public enum SummaryFunc { Sum, Avg, Count, Min, Max }

    public enum SummaryRunning { None, Group, All }

    public enum SummaryType { None, SubTotal, GrandTotal, PageCount, PageTotal }

    public class ActiveReport {
        #region Propiedades
        public string LayoutPath { get; set; }
        public DataTable DataSource { get; set; }
        /// <summary>Texto o campo de datos de cada control, por nombre.</summary>
        public Dictionary<string, string> Controls { get; } = new Dictionary<string, string>();
        public Dictionary<string, bool> Visibility { get; } = new Dictionary<string, bool>();
        public Dictionary<string, object> NamedItems { get; } = new Dictionary<string, object>();
        public List<string> Groups { get; } = new List<string>();
        /// <summary>El aviso que el informe muestra cuando no tiene filas.</summary>
        public string NoDataText { get; set; }
        /// <summary>Los campos de resumen: control, función y campo de datos que resume.</summary>
        public Dictionary<string, KeyValuePair<SummaryFunc, string>> Summaries { get; } = new Dictionary<string, KeyValuePair<SummaryFunc, string>>();
        #endregion Propiedades

        public void AddNamedItem(string valName, object valItem) {
            NamedItems[valName] = valItem;
        }
    }
}

namespace DataDynamics.ActiveReports.Document {
    public enum PageOrientation { Default, Portrait, Landscape }
}
