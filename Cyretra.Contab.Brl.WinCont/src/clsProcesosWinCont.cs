using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;

namespace Cyretra.Contab.Brl.WinCont {
    /// <summary>Los comprobantes de un período: búsqueda y exportación a un archivo con sus asientos.</summary>
    public class clsComprobanteProcesos : ILibBusinessSearch, IComprobantePdn {
        #region Variables
        private readonly clsFilasDeTabla _Comprobantes = new clsFilasDeTabla(new clsComprobanteED());
        private readonly clsFilasDeTabla _Asientos = new clsFilasDeTabla(new clsAsientoED());
        #endregion //Variables

        public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            return _Comprobantes.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
        }

        /// <summary>
        /// Escribe los comprobantes escogidos del período: por cada uno, una línea "C" (número, fecha, descripción, status) y una
        /// línea "A" por asiento (cuenta, descripción, debe, haber, auxiliar, centro de costos). Falso si la carpeta no existe.
        /// </summary>
        public bool ExportarComprobantes(int valConsecutivoPeriodo, string valArchivo, eExportDelimiterType valSeparador, bool valExportarApertura,
                eTipoDeExportacionComprobante valTipoDeExportacion, eCualesComprobantesExportar valCuales, string valNumeroDesde, string valNumeroHasta,
                DateTime valFechaInicial, DateTime valFechaFinal, LibProgressManager valManager) {
            IEnumerable<Comprobante> vComprobantes = _Comprobantes.Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo)).Select(vFila => ComoComprobante(vFila))
                .Where(vC => valExportarApertura || !vC.EsDeAperturaAsBool)
                .Where(vC => valCuales == eCualesComprobantesExportar.TodosLosComprobantes
                    || (valCuales == eCualesComprobantesExportar.SoloAprobados ? vC.StatusAsEnum == eStatusComprobante.Aprobado : vC.StatusAsEnum == eStatusComprobante.Contabilizado));
            switch (valTipoDeExportacion) {
                case eTipoDeExportacionComprobante.RangoDeFechas:
                    vComprobantes = vComprobantes.Where(vC => vC.Fecha.Date >= valFechaInicial.Date && vC.Fecha.Date <= valFechaFinal.Date);
                    break;
                case eTipoDeExportacionComprobante.RangoDeComprobantes:
                    vComprobantes = vComprobantes.Where(vC => string.CompareOrdinal(vC.Numero, valNumeroDesde) >= 0 && string.CompareOrdinal(vC.Numero, valNumeroHasta) <= 0);
                    break;
                default:
                    vComprobantes = vComprobantes.Where(vC => string.CompareOrdinal(vC.Numero, valNumeroDesde) >= 0);
                    break;
            }
            List<string[]> vLineas = new List<string[]>();
            foreach (Comprobante vComprobante in vComprobantes.OrderBy(vC => vC.Numero, StringComparer.Ordinal)) {
                vLineas.Add(new[] { "C", vComprobante.Numero, LibConvert.ToStr(vComprobante.Fecha, "dd/MM/yyyy"), vComprobante.Descripcion, vComprobante.StatusAsEnum.ToString() });
                vLineas.AddRange(_Asientos.Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "NumeroComprobante", vComprobante.Numero))
                    .OrderBy(vA => LibConvert.ToInt(vA.GetPropertyString("ConsecutivoAsiento")))
                    .Select(vA => new[] { "A", vA.GetPropertyString("CuentaContable"), vA.GetPropertyString("Descripcion"), clsSaldos.Monto(LibConvert.ToDec(vA.GetPropertyString("MontoDebe"))),
                        clsSaldos.Monto(LibConvert.ToDec(vA.GetPropertyString("MontoHaber"))), vA.GetPropertyString("CodigoAuxiliar"), vA.GetPropertyString("CodigoCentroDeCostos") }));
            }
            return clsArchivoDeExportacion.Escribir(valArchivo, valSeparador, vLineas);
        }

        internal static Comprobante ComoComprobante(XElement valFila) {
            return new Comprobante { Numero = valFila.GetPropertyString("Numero"), Fecha = valFila.Element("Fecha").ToDate(), Descripcion = valFila.GetPropertyString("Descripcion"),
                Status = valFila.GetPropertyString("Status"), EsDeApertura = valFila.GetPropertyString("EsDeApertura") };
        }
    }

    /// <summary>Los saldos de las cuentas de un período, por cuenta, a partir de su saldo inicial y de los asientos.</summary>
    internal static class clsSaldos {
        /// <summary>Código, descripción, saldo inicial, debe y haber de cada cuenta del período; con fechas, sólo los asientos de comprobantes entre ellas.</summary>
        internal static IEnumerable<string[]> DeCuentas(IEnumerable<XElement> valCuentas, int valConsecutivoPeriodo, DateTime? valDesde, DateTime? valHasta) {
            HashSet<string> vComprobantes = new HashSet<string>(new clsFilasDeTabla(new clsComprobanteED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo))
                .Where(vC => valDesde == null || (vC.Element("Fecha").ToDate().Date >= valDesde.Value.Date && vC.Element("Fecha").ToDate().Date <= valHasta.Value.Date))
                .Select(vC => vC.GetPropertyString("Numero")));
            List<XElement> vAsientos = new clsFilasDeTabla(new clsAsientoED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo))
                .Where(vA => vComprobantes.Contains(vA.GetPropertyString("NumeroComprobante"))).ToList();
            foreach (XElement vCuenta in valCuentas.OrderBy(vC => vC.GetPropertyString("Codigo"), StringComparer.Ordinal)) {
                string vCodigo = vCuenta.GetPropertyString("Codigo");
                List<XElement> vDeLaCuenta = vAsientos.Where(vA => vA.GetPropertyString("CuentaContable") == vCodigo).ToList();
                yield return new[] { vCodigo, vCuenta.GetPropertyString("Descripcion"), Monto(LibConvert.ToDec(vCuenta.GetPropertyString("SaldoInicial"))),
                    Monto(vDeLaCuenta.Sum(vA => LibConvert.ToDec(vA.GetPropertyString("MontoDebe")))), Monto(vDeLaCuenta.Sum(vA => LibConvert.ToDec(vA.GetPropertyString("MontoHaber")))) };
            }
        }

        internal static string Monto(decimal valMonto) {
            return valMonto.ToString("0.00", CultureInfo.InvariantCulture);
        }

        internal static bool EsDeLaCompania(int valConsecutivoCompania, int valConsecutivoPeriodo) {
            return new clsFilasDeTabla(new clsPeriodoED()).Leer(clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania, "ConsecutivoPeriodo", valConsecutivoPeriodo)).Count > 0;
        }
    }

    /// <summary>Exporta las cuentas de un período al programa de ajuste por inflación (AXI).</summary>
    public class clsAXIProcesos : IAXIPdn {
        /// <summary>
        /// Una línea por cuenta: código, descripción, saldo inicial, debe, haber y partida (M monetaria, N no monetaria); las
        /// partidas que se piden, sin las de título si no se incluyen y sólo las de activo fijo si se pide. Para AXI 2 la primera
        /// línea da el método de ajuste. Falso si el período no es de la compañía o la carpeta no existe.
        /// </summary>
        public bool Exportar(int valConsecutivoCompania, int valConsecutivoPeriodo, string valArchivo, ePartidaExportacionAxi valPartida, eDPC10MetodoAjuste valMetodoAjuste,
                eExportDelimiterType valSeparador, bool valSoloActivosFijosDelPeriodo, bool valExportaAAxiDos, bool valIncluyeCuentasTitulo, LibProgressManager valManager) {
            if (!clsSaldos.EsDeLaCompania(valConsecutivoCompania, valConsecutivoPeriodo)) {
                return false;
            }
            List<XElement> vCuentas = new clsFilasDeTabla(new clsCuentaED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo))
                .Where(vC => valIncluyeCuentasTitulo || !LibConvert.SNToBool(vC.GetPropertyString("TieneSubCuentas")))
                .Where(vC => !valSoloActivosFijosDelPeriodo || LibConvert.SNToBool(vC.GetPropertyString("EsActivoFijo")))
                .Where(vC => valPartida == ePartidaExportacionAxi.Todos || (int)valPartida - 1 == LibConvert.ToInt(vC.GetPropertyString("MetodoAjuste"))).ToList();
            Dictionary<string, string> vPartidas = vCuentas.ToDictionary(vC => vC.GetPropertyString("Codigo"), vC => LibConvert.ToInt(vC.GetPropertyString("MetodoAjuste")) == (int)eMetodoAjuste.Monetaria ? "M" : "N");
            IEnumerable<string[]> vLineas = clsSaldos.DeCuentas(vCuentas, valConsecutivoPeriodo, null, null).Select(vL => vL.Concat(new[] { vPartidas[vL[0]] }).ToArray());
            if (valExportaAAxiDos) {
                vLineas = new[] { new[] { valMetodoAjuste.ToString() } }.Concat(vLineas);
            }
            return clsArchivoDeExportacion.Escribir(valArchivo, valSeparador, vLineas);
        }
    }

    /// <summary>Exporta los saldos de las cuentas entre la apertura y el cierre, para la declaración del ISLR.</summary>
    public class clsISLRProcesos : IISLRPdn {
        /// <summary>Una línea por cuenta de movimiento: código, descripción, saldo inicial, debe y haber, separados por tabulador. Falso si el período no es de la compañía o la carpeta no existe.</summary>
        public bool Exportar(int valConsecutivoCompania, int valConsecutivoPeriodo, string valRutaArchivo, DateTime valFechaApertura, DateTime valFechaCierre, LibProgressManager valManager) {
            if (!clsSaldos.EsDeLaCompania(valConsecutivoCompania, valConsecutivoPeriodo)) {
                return false;
            }
            IEnumerable<XElement> vCuentas = new clsFilasDeTabla(new clsCuentaED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo))
                .Where(vC => !LibConvert.SNToBool(vC.GetPropertyString("TieneSubCuentas")));
            return clsArchivoDeExportacion.Escribir(valRutaArchivo, eExportDelimiterType.TAB, clsSaldos.DeCuentas(vCuentas, valConsecutivoPeriodo, valFechaApertura, valFechaCierre));
        }
    }

    /// <summary>La reconversión monetaria de Venezuela del 1 de octubre de 2021.</summary>
    public class clsNoComunHelper : INoComun {
        /// <summary>Si la fecha de la reconversión cae dentro del período.</summary>
        public bool SePuedeAplicarReconversionMonetaria(DateTime valFechaApertura, DateTime valFechaCierre) {
            DateTime vFecha = FechaAplicaciondeReconversionMonetaria();
            return valFechaApertura.Date <= vFecha && vFecha <= valFechaCierre.Date;
        }

        public DateTime FechaAplicaciondeReconversionMonetaria() {
            return new DateTime(2021, 10, 1);
        }
    }

    /// <summary>El comprobante de reconversión monetaria y el período en que se aplica.</summary>
    public class clsComprobanteRecMonet : IComprobanteRecMonet {
        public bool ExisteComprobanteReconversionMonetaria(int valConsecutivoPeriodo) {
            return new clsFilasDeTabla(new clsComprobanteED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "EsDeReconversion", "S")).Count > 0;
        }

        /// <summary>El primer período que contiene la fecha de la reconversión; falso, con cero, si no hay ninguno.</summary>
        public bool ExistePeriodoDeReconversionMonetaria(out int outConsecutivoPeriodo) {
            clsNoComunHelper vReconversion = new clsNoComunHelper();
            XElement vPeriodo = new clsFilasDeTabla(new clsPeriodoED()).Leer(null)
                .FirstOrDefault(vP => vReconversion.SePuedeAplicarReconversionMonetaria(vP.Element("FechaDeApertura").ToDate(), vP.Element("FechaDeCierre").ToDate()));
            outConsecutivoPeriodo = vPeriodo == null ? 0 : LibConvert.ToInt(vPeriodo.GetPropertyString("ConsecutivoPeriodo"));
            return vPeriodo != null;
        }
    }
}
