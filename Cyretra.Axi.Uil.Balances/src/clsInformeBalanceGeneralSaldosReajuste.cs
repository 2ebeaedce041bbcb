/*
 * Builds the readjusted-balance table for the balance sheet by taking the accounts of the
 * configured report type through a fixed chain of steps, each step receiving the table returned by
 * the one before.
 */
using System.Collections.Generic;
using System.Data;

namespace Cyretra.Axi.Uil.Balances {
    // The other part of clsInformeBalanceGeneral: the balance sheet with the readjusted balances
    // (rpxBalanceGeneralSaldosReajuste), a single-amount report like the detailed one.
    partial class clsInformeBalanceGeneral {
        DataTable EjecutarInformeSaldosReajuste() {
            DataTable dtResult = null;
            DataTable balance = ObtenerCuentas(Configuracion.TipoInforme);
            // This one-entry map pairs Monto1 with Monto, and the same map is given both to
            // AplicarEsquemaMultiMontos and to AgregarColectillaDescuadreSiAplica, so both use the
            // same single amount column.
            Dictionary<string, string> columnsMaping = new Dictionary<string, string>();
            columnsMaping.Add("Monto1", "Monto");
            // When ObtenerCuentas returns null, no step runs and the method returns null.
            if (balance != null) {
                dtResult = AplicarEsquemaMultiMontos(balance, columnsMaping);
                // The order is fixed because each call replaces dtResult with its own output. A
                // step therefore only sees the work of the steps above it.
                dtResult = ActualizarCuentasCalculadas(dtResult);
                dtResult = TotalizarCuentas(dtResult);
                dtResult = FiltrarCuentas(dtResult);
                dtResult = ActualizarNivelInf(dtResult);
                dtResult = ActualizarColumnasSaldoNivel(dtResult);
                dtResult = AgregarColectillaDescuadreSiAplica(dtResult, columnsMaping);
            }
            return dtResult;
        }
    }
}
