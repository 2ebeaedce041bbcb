/*
 * Builds the rows of the foreign-currency movements report for the base class. Its GetData turns
 * each array from Filas into a GpResult element whose children are named by Columnas. Filas takes
 * the period's entries up to FechaFinal from the base and keeps those from FechaInicial on. It
 * then pairs them with the foreign-currency accounts of the range, which come in ordinal code
 * order, and yields the rows lazily as GetData enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Brl.WinCont.Reportes;
using LibCyretra.Aos.Base;
using LibCyretra.Reportes;

namespace Cyretra.Contab.Rpt.WinCont {
    /// <summary>
    /// Los movimientos de las cuentas en moneda extranjera (las que tienen diferencia cambiaria) del rango, entre las dos
    /// fechas: una fila por asiento, con la cuenta, su moneda, la fecha y el número del comprobante, y el debe y el haber.
    /// </summary>
    public class clsInformeMovCuentasDiferenciaCambiaria : clsInformeDeCuentas {
        public clsInformeMovCuentasDiferenciaCambiaria(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat, LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc,
                DateTime initFechaInicial, DateTime initFechaFinal, string initCuentaDesde, string initCuentaHasta)
            : base(initPrintingDevice, initExportFileFormat, initAppMemInfo, initMfc, initFechaInicial, initFechaFinal, initCuentaDesde, initCuentaHasta) {
        }

        public override string Title {
            get { return "Asientos de Diferencia Cambiaria por Cuenta Contable"; }
        }

        /// <summary>
        /// GetData pairs the column at each position with the field at the same position of every
        /// row, so this list and the arrays in Filas must change together.
        /// </summary>
        protected override string[] Columnas() {
            return new[] { "Codigo", "Descripcion", "Moneda", "Fecha", "Comprobante", "DescripcionAsiento", "Debe", "Haber" };
        }

        protected override IEnumerable<string[]> Filas() {
            // Sorted once by date, then by voucher number compared ordinally, then by entry number
            // read as an integer, so each account's rows come out in that order.
            List<KeyValuePair<DateTime, XElement>> vAsientos = AsientosHastaLaFechaFinal().Where(vA => vA.Key >= FechaInicial)
                .OrderBy(vA => vA.Key).ThenBy(vA => vA.Value.GetPropertyString("NumeroComprobante"), StringComparer.Ordinal)
                .ThenBy(vA => LibConvert.ToInt(vA.Value.GetPropertyString("ConsecutivoAsiento"))).ToList();
            // Only accounts whose EsMonedaExtranjera flag reads as true through SNToBool appear in
            // the report.
            foreach (XElement vCuenta in CuentasDelRango().Where(vC => LibConvert.SNToBool(vC.GetPropertyString("EsMonedaExtranjera")))) {
                string vCodigo = vCuenta.GetPropertyString("Codigo");
                // An entry belongs to an account only when CuentaContable equals the code exactly,
                // so subaccount entries are not added to their parent.
                foreach (KeyValuePair<DateTime, XElement> vAsiento in vAsientos.Where(vA => vA.Value.GetPropertyString("CuentaContable") == vCodigo)) {
                    yield return new[] { vCodigo, vCuenta.GetPropertyString("Descripcion"), vCuenta.GetPropertyString("CodigoMoneda"), LibConvert.ToStr(vAsiento.Key, "dd/MM/yyyy"),
                        vAsiento.Value.GetPropertyString("NumeroComprobante"), vAsiento.Value.GetPropertyString("Descripcion"),
                        clsSaldos.Monto(Monto(vAsiento.Value, "MontoDebe")), clsSaldos.Monto(Monto(vAsiento.Value, "MontoHaber")) };
                }
            }
        }
    }
}
