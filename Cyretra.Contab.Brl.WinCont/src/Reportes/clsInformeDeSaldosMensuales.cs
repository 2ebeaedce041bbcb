using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Brl.WinCont.Reportes;
using LibCyretra.Aos.Base;
using LibCyretra.Reportes;

namespace Cyretra.Contab.RptOXml.Wincont {
    /// <summary>
    /// El saldo de las cuentas al final de cada mes entre las dos fechas: las del rango hasta el nivel de detalle pedido, cada
    /// una con sus subcuentas (las que empiezan con su código cortado en el largo de su nivel). Una fila por cuenta y mes: el debe y el haber del mes y el
    /// saldo (saldo inicial más debe menos haber de los asientos del período) al último día del mes, o a la fecha final.
    /// </summary>
    public class clsInformeDeSaldosMensuales : clsInformeDeCuentas {
        private readonly int _NivelDeDetalle;

        public clsInformeDeSaldosMensuales(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat, LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc,
                DateTime initFechaInicial, DateTime initFechaFinal, int initNivelDeDetalle, string initCuentaDesde, string initCuentaHasta)
            : base(initPrintingDevice, initExportFileFormat, initAppMemInfo, initMfc, initFechaInicial, initFechaFinal, initCuentaDesde, initCuentaHasta) {
            _NivelDeDetalle = initNivelDeDetalle;
        }

        public override string Title {
            get { return "Informe De Saldos Mensuales"; }
        }

        protected override string[] Columnas() {
            return new[] { "Codigo", "Descripcion", "Mes", "Debe", "Haber", "Saldo" };
        }

        protected override IEnumerable<string[]> Filas() {
            List<KeyValuePair<DateTime, XElement>> vAsientos = AsientosHastaLaFechaFinal();
            List<XElement> vCuentas = new clsFilasDeTabla(new clsCuentaED()).Leer(clsFiltro.Crear("ConsecutivoPeriodo", ConsecutivoPeriodo));
            foreach (XElement vCuenta in CuentasDelRango().Where(vC => clsNivelesCuenta.Instance.CodeLevel(vC.GetPropertyString("Codigo")) <= _NivelDeDetalle)) {
                string vCodigo = vCuenta.GetPropertyString("Codigo");
                string vInicio = clsNivelesCuenta.Instance.CodeOfItsLevel(vCodigo);
                decimal vSaldo = vCuentas.Where(vC => vC.GetPropertyString("Codigo").StartsWith(vInicio, StringComparison.Ordinal)).Sum(vC => Monto(vC, "SaldoInicial"));
                List<KeyValuePair<DateTime, XElement>> vDeLaCuenta = vAsientos.Where(vA => vA.Value.GetPropertyString("CuentaContable").StartsWith(vInicio, StringComparison.Ordinal)).ToList();
                vSaldo += vDeLaCuenta.Where(vA => vA.Key < FechaInicial).Sum(vA => Monto(vA.Value, "MontoDebe") - Monto(vA.Value, "MontoHaber"));
                for (DateTime vMes = new DateTime(FechaInicial.Year, FechaInicial.Month, 1); vMes <= FechaFinal; vMes = vMes.AddMonths(1)) {
                    DateTime vDesde = vMes < FechaInicial ? FechaInicial : vMes;
                    List<XElement> vDelMes = vDeLaCuenta.Where(vA => vA.Key >= vDesde && vA.Key < vMes.AddMonths(1)).Select(vA => vA.Value).ToList();
                    decimal vDebe = vDelMes.Sum(vA => Monto(vA, "MontoDebe"));
                    decimal vHaber = vDelMes.Sum(vA => Monto(vA, "MontoHaber"));
                    vSaldo += vDebe - vHaber;
                    yield return new[] { vCodigo, vCuenta.GetPropertyString("Descripcion"), LibDate.MonthToName(vMes.Month) + " " + vMes.Year, clsSaldos.Monto(vDebe), clsSaldos.Monto(vHaber), clsSaldos.Monto(vSaldo) };
                }
            }
        }
    }
}
