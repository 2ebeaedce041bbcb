using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Reportes;

namespace Cyretra.Contab.Brl.WinCont.Reportes {
    /// <summary>
    /// Lo común a los informes de cuentas del período en uso: a dónde van, la memoria y la compañía con que se piden, y
    /// sus datos, una fila (GpResult) por cada registro que calcula el informe, que el renderizador recibe.
    /// </summary>
    public abstract class clsInformeDeCuentas : ILibRpt {
        protected clsInformeDeCuentas(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat, LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc,
                DateTime initFechaInicial, DateTime initFechaFinal, string initCuentaDesde, string initCuentaHasta) {
            PrintingDevice = initPrintingDevice;
            ExportFileFormat = initExportFileFormat;
            AppMemoryInfo = initAppMemInfo ?? LibGlobalValues.Instance.GetAppMemInfo();
            Mfc = initMfc ?? LibGlobalValues.Instance.GetMfcInfo();
            FechaInicial = initFechaInicial.Date;
            FechaFinal = initFechaFinal.Date;
            CuentaDesde = initCuentaDesde ?? string.Empty;
            CuentaHasta = initCuentaHasta ?? string.Empty;
        }

        #region Propiedades
        public ePrintingDevice PrintingDevice { get; private set; }
        public eExportFileFormat ExportFileFormat { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }
        public DateTime FechaInicial { get; private set; }
        public DateTime FechaFinal { get; private set; }
        public string CuentaDesde { get; private set; }
        public string CuentaHasta { get; private set; }
        /// <summary>Recibe el avance del informe.</summary>
        public LibProgressManager Worker { get; set; }
        public abstract string Title { get; }

        protected int ConsecutivoPeriodo {
            get { return AppMemoryInfo.GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"); }
        }
        #endregion //Propiedades

        /// <summary>Los nombres de las columnas del informe, en el orden de los campos de cada fila.</summary>
        protected abstract string[] Columnas();

        protected abstract IEnumerable<string[]> Filas();

        public XmlDocument GetData() {
            string[] vColumnas = Columnas();
            XElement vDatos = new XElement("GpData", Filas().Select(vFila => new XElement("GpResult", vColumnas.Select((vC, vI) => new XElement(vC, vFila[vI])))));
            if (Worker != null) {
                Worker.ReportProgress(100, Title, vDatos.Elements().Count() + " filas", false);
            }
            return LibXml.CreateXmlDocument(vDatos);
        }

        /// <summary>Las cuentas de la compañía y el período cuyo código está entre CuentaDesde y CuentaHasta (un extremo vacío no limita).</summary>
        protected IEnumerable<XElement> CuentasDelRango() {
            return new clsFilasDeTabla(new clsCuentaED()).Leer(clsFiltro.Crear("ConsecutivoCompania", Mfc.GetInt("Compania"), "ConsecutivoPeriodo", ConsecutivoPeriodo))
                .Where(vC => (CuentaDesde.Length == 0 || string.CompareOrdinal(vC.GetPropertyString("Codigo"), CuentaDesde) >= 0)
                    && (CuentaHasta.Length == 0 || string.CompareOrdinal(vC.GetPropertyString("Codigo"), CuentaHasta) <= 0))
                .OrderBy(vC => vC.GetPropertyString("Codigo"), StringComparer.Ordinal);
        }

        /// <summary>Los asientos del período con la fecha de su comprobante, hasta FechaFinal.</summary>
        protected List<KeyValuePair<DateTime, XElement>> AsientosHastaLaFechaFinal() {
            Dictionary<string, XElement> vComprobantes = new clsFilasDeTabla(new clsComprobanteED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", ConsecutivoPeriodo))
                .ToDictionary(vC => vC.GetPropertyString("Numero"));
            return new clsFilasDeTabla(new clsAsientoED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", ConsecutivoPeriodo))
                .Where(vA => vComprobantes.ContainsKey(vA.GetPropertyString("NumeroComprobante")))
                .Select(vA => new KeyValuePair<DateTime, XElement>(vComprobantes[vA.GetPropertyString("NumeroComprobante")].Element("Fecha").ToDate().Date, vA))
                .Where(vA => vA.Key <= FechaFinal).ToList();
        }

        protected static decimal Monto(XElement valFila, string valColumna) {
            return LibConvert.ToDec(valFila.GetPropertyString(valColumna));
        }
    }
}
