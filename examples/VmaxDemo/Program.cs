/*
 * Drives one session with the fiscal printer library. It opens the port named on the command line,
 * reads status, firmware and features, issues a two-item invoice paid with its own subtotal,
 * prints the X report and reads the counters. Each call returns a uint code that Mostrar prints.
 * Each call's data is read afterwards from the matching Retorno* property.
 */
using System;
using VmaxComVe;

namespace VmaxDemo
{
    // Ejemplo de uso de VmaxComClass (biblioteca COM de la impresora fiscal) contra el sustituto
    // de vmax3fpi.dll: abre el puerto, consulta el estado, emite una factura de dos items y hace
    // el reporte X.
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // The first argument names the port, for example "COM3"; with no arguments "COM1" is
            // used.
            string valPuerto = args.Length > 0 ? args[0] : "COM1";
            VmaxComClass insImpresora = new VmaxComClass();
            string vVersion = "";
            // GetVersion fills vVersion through the ref parameter.
            insImpresora.GetVersion(ref vVersion);
            Console.WriteLine("Version: " + vVersion);
            uint vResultado = insImpresora.AbrirPuerto(valPuerto);
            Mostrar("AbrirPuerto " + valPuerto, vResultado);
            // A nonzero code ends the run with exit code 1, before the try block, so no
            // CerrarPuerto is attempted.
            if (vResultado != 0) return 1;
            try {
                Mostrar("ObtenerEstado", insImpresora.ObtenerEstado());
                Console.WriteLine("  status fiscal: " + insImpresora.RetornoObtenerEstado.sStatusFiscal);
                Mostrar("ObtenerVersionFirmware", insImpresora.ObtenerVersionFirmware());
                Console.WriteLine("  firmware: " + insImpresora.RetornoVersionFirmware.sVersionFw);
                Mostrar("ObtenerCaracteristicasFirmware", insImpresora.ObtenerCaracteristicasFirmware());
                VmaxComClass.stRetornoObtenerCaracteristicasFirmware vCaracteristicas = insImpresora.RetornoObtenerCaracteristicasFirmware;
                Console.WriteLine("  pais: " + vCaracteristicas.sIdPais + ", marca: " + vCaracteristicas.sMarca + ", modelo: " + vCaracteristicas.sModelo
                    + ", version: " + vCaracteristicas.usVersionFwH + "." + vCaracteristicas.usVersionFwL);
                // Opens the invoice; RetornoAbrirFactura is read only after this call.
                Mostrar("AbrirCF", insImpresora.AbrirCF("Comercial Los Andes C.A.", "J-40123456-7", "1", "", "", "", ""));
                Console.WriteLine("  factura: " + insImpresora.RetornoAbrirFactura.uiNumeroFactura + ", ultima anulada: " + insImpresora.RetornoAbrirFactura.uiUltNumeroCancelado);
                Mostrar("Item", insImpresora.Item("Harina de maiz 1 kg", "2000", "4550", "G", "0"));
                Mostrar("Item", insImpresora.Item("Arroz blanco 1 kg", "1000", "3875", "E", "0"));
                Mostrar("Subtotal", insImpresora.Subtotal());
                // The subtotal comes back in hundredths and is passed unchanged, as text, to
                // PagoCF as the amount paid.
                uint vSubtotal = insImpresora.RetornoSubtotal.uiSubtotal;
                Console.WriteLine("  subtotal (centesimas): " + vSubtotal);
                Mostrar("PagoCF", insImpresora.PagoCF(vSubtotal.ToString(), "Efectivo", 1));
                Mostrar("Cerrar", insImpresora.Cerrar());
                Mostrar("ReporteX", insImpresora.ReporteX());
                Mostrar("ObtenerContadores", insImpresora.ObtenerContadores());
                Console.WriteLine("  ultima factura: " + insImpresora.RetornoContadores.uiUltFacturaAbierta);
            } finally {
                // Closing in finally runs even when a call throws after the port opened.
                Mostrar("CerrarPuerto", insImpresora.CerrarPuerto());
            }
            // Error codes after the port opens are only printed; the exit code stays 0.
            return 0;
        }

        private static void Mostrar(string valOperacion, uint valResultado)
        {
            // A code of 0 prints "OK"; any other code prints as four hex digits, so 26 prints
            // "error 0x001A".
            Console.WriteLine(valOperacion + ": " + (valResultado == 0 ? "OK" : "error 0x" + valResultado.ToString("X4")));
        }
    }
}
