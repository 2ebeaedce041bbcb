/*
 * Drives VmaxComClass through fiscal and non-fiscal documents, reports, device configuration and
 * the network adapter, checking each return code and the Retorno structures that each query fills.
 * Nearly every test runs inside ConImpresora, which opens a port, resets the printer, runs the
 * test body and closes the port in a finally block. Return codes are compared as uint, so calls
 * whose results have another type are cast first. Values held only in non-public fields are read
 * by name through Guardado, and invoice numbers through UltimaFactura, which depends on
 * ObtenerContadores succeeding.
 */
using System;
using VmaxComVe;
using Xunit;

namespace Cyretra.Tests.VmaxComVe
{
    // Los trabajos de VmaxComClass contra el sustituto de vmax3fpi.dll (stubs/vmax3fpi). La
    // impresora guarda su estado durante todo el proceso, por eso las pruebas comparan contra lo
    // que ella misma informaba antes y corren en una sola coleccion.
    [Collection("vmax3fpi")]
    public class VmaxComClassTests
    {
        /// <summary>
        /// Return codes the class passes back. OK is zero, and every other assertion names the
        /// exact code, so a call refused for the wrong reason still fails the test.
        /// </summary>
        private const uint OK = 0;
        private const uint ERR_PUERTO_CERRADO = 0x0101;
        private const uint ERR_PUERTO_INEXISTENTE = 0x0102;
        private const uint ERR_ESTADO_INVALIDO = 0x0202;
        private const uint ERR_RED_NO_ENCONTRADA = 0x0302;
        private const uint INVALID_PARAM = 0x1002;
        private const uint INVALID_FUNCTION = 0xFFFE;

        /// <summary>
        /// Reset runs before the test body, so each test starts with no document left open by an
        /// earlier one. The finally block closes the port even when an assertion throws, so the
        /// next test can open the same port again.
        /// </summary>
        private static void ConImpresora(string valPuerto, Action<VmaxComClass> valPrueba)
        {
            VmaxComClass insImpresora = new VmaxComClass();
            Assert.Equal(OK, insImpresora.AbrirPuerto(valPuerto));
            try {
                Assert.Equal(OK, insImpresora.Reset());
                valPrueba(insImpresora);
            } finally {
                insImpresora.CerrarPuerto();
            }
        }

        // Las lineas, el ancho de carro y la SD quedan en campos que la clase no publica.
        private static T Guardado<T>(VmaxComClass valImpresora, string valCampo)
        {
            // The field is looked up by its exact private name. A misspelt name makes GetField
            // return null, and the following GetValue call then throws a NullReferenceException
            // instead of failing an assertion.
            return (T)typeof(VmaxComClass).GetField(valCampo, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(valImpresora);
        }

        private static uint UltimaFactura(VmaxComClass valImpresora)
        {
            // ObtenerContadores refreshes RetornoContadores. Without this call, the counter read
            // on the next line would be whatever the last query left there.
            Assert.Equal(OK, (uint)valImpresora.ObtenerContadores());
            return valImpresora.RetornoContadores.uiUltFacturaAbierta;
        }

        [Fact]
        public void GetVersion_UneLaVersionDeLaClaseYLaDeLaBiblioteca()
        {
            string vVersion = null;
            new VmaxComClass().GetVersion(ref vVersion);
            // The expected string joins the class version and the library version with a single
            // space.
            Assert.Equal("VMAXCOM.DLL v1.14.058 vmax3fpi (sustituto) 1.0", vVersion);
            string vClave = "v4.0.30319";
            // With this key, VersionNetFrameWork is expected to return false.
            Assert.False(new VmaxComClass().VersionNetFrameWork(ref vClave));
        }

        [Fact]
        public void Puerto_SeAbreYCierraYSinPuertoLosComandosDevuelvenError()
        {
            VmaxComClass insImpresora = new VmaxComClass();
            // An empty name and a name that is not COM-style both count as bad parameters. "COM9"
            // passes that check but fails with ERR_PUERTO_INEXISTENTE, and a bare "1" is accepted.
            Assert.Equal(INVALID_PARAM, insImpresora.AbrirPuerto(""));
            Assert.Equal(INVALID_PARAM, insImpresora.AbrirPuerto("LPT1"));
            Assert.Equal(ERR_PUERTO_INEXISTENTE, insImpresora.AbrirPuerto("COM9"));
            Assert.Equal(OK, insImpresora.AbrirPuerto("1"));
            Assert.Equal(OK, insImpresora.CerrarPuerto());
            // A second close reports the port as closed. From here on, every command, including
            // the network calls whose results are cast, returns that same code.
            Assert.Equal(ERR_PUERTO_CERRADO, insImpresora.CerrarPuerto());
            Assert.Equal(ERR_PUERTO_CERRADO, insImpresora.ObtenerEstado());
            Assert.Equal(ERR_PUERTO_CERRADO, insImpresora.Item("Pan", "1000", "100", "G", "0"));
            Assert.Equal(ERR_PUERTO_CERRADO, insImpresora.ConfigurarFuente(1));
            Assert.Equal(ERR_PUERTO_CERRADO, (uint)insImpresora.PagoCF("100", "Efectivo", 1));
            Assert.Equal(ERR_PUERTO_CERRADO, (uint)insImpresora.ObtenerInfoVcom());
        }

        [Fact]
        public void EstadoYDatos_DeLaImpresora()
        {
            ConImpresora("COM1", insImpresora => {
                Assert.Equal(OK, insImpresora.ObtenerEstado());
                VmaxComClass.stRetornoStatus vEstado = insImpresora.RetornoObtenerEstado;
                Assert.Equal("0", vEstado.sStatusFiscal);
                // bCK_VAL is the XOR of the six other bCK_ bytes and the character '0'. The test
                // checks it against the fields of the same reply rather than against a fixed
                // value.
                Assert.Equal(vEstado.bCK_STI ^ vEstado.bCK_STV ^ vEstado.bCK_IMP ^ vEstado.bCK_PRT ^ vEstado.bCK_INT ^ vEstado.bCK_SI2 ^ (byte)'0', vEstado.bCK_VAL);
                Assert.Equal(OK, insImpresora.ObtenerEstadoImpresora());
                Assert.Equal("LISTO", insImpresora.RetornoStatusImpresora.sStatus);
                Assert.Equal(OK, insImpresora.ObtenerVersionFirmware());
                Assert.Equal("2.14", insImpresora.RetornoVersionFirmware.sVersionFw);
                Assert.Equal(OK, insImpresora.ObtenerCaracteristicasFirmware());
                VmaxComClass.stRetornoObtenerCaracteristicasFirmware vCaracteristicas = insImpresora.RetornoObtenerCaracteristicasFirmware;
                Assert.Equal("VE", vCaracteristicas.sIdPais);
                Assert.Equal(2, vCaracteristicas.usVersionFwH);
                Assert.Equal(14, vCaracteristicas.usVersionFwL);
                Assert.Equal("VMAX-280", vCaracteristicas.sModelo);
                Assert.Equal(2048u, vCaracteristicas.uiCapacidadMf);
                Assert.Equal(OK, insImpresora.ObtenerDatosSerializacion());
                VmaxComClass.stRetornoObtenerDatosSerializacion vSeriales = insImpresora.RetornoObtenerDatosSerializacion;
                Assert.Equal("ZPA1000001", vSeriales.sSerialFiscal);
                Assert.Equal("PR10000001", vSeriales.sSerialPrinter);
                Assert.Equal("KT10000001", vSeriales.sSerialKit);
                Assert.Equal("MF10000001", vSeriales.sSerialMf);
                Assert.Equal("MA10000001", vSeriales.sSerialMa);
                Assert.Equal(OK, insImpresora.ObtenerFechaHora());
                // The printer date must match today's date in ddMMyyyy form.
                // DispositivoYConfiguracion sets the clock back to the current time so this still
                // holds after it runs, because the printer keeps its state.
                Assert.Equal(DateTime.Now.ToString("ddMMyyyy"), insImpresora.RetornoObtenerFechaHora.sFecha);
                // The time comes back as four digits, in HHmm form.
                Assert.Equal(4, insImpresora.RetornoObtenerFechaHora.sHora.Length);
                Assert.Equal(OK, insImpresora.ObtenerAnchoCarro());
                Assert.Equal(48u, Guardado<VmaxComClass.stRetornoObtenerAnchoCarro>(insImpresora, "pRetornoObtenerAnchoCarro").uiCW);
                Assert.Equal(OK, insImpresora.ObtenerDatosFiscalizacion());
                VmaxComClass.stRetornoObtenerDatosFiscalizacion vFiscal = insImpresora.RetornoObtenerDatosFiscalizacion;
                Assert.Equal("J-31234567-8", vFiscal.sRifContribuyente);
                Assert.Equal(new ushort[] { 1600, 800, 3100 }, new[] { vFiscal.usTasa1, vFiscal.usTasa2, vFiscal.usTasa3 });
                Assert.Equal(OK, insImpresora.ObtenerInfoSD());
                VmaxComClass.stRetornoObtenerInfoSD vSD = Guardado<VmaxComClass.stRetornoObtenerInfoSD>(insImpresora, "pRetornoObtenerInfoSD");
                Assert.Equal("ZPA1000001", vSD.sSerial);
                Assert.Equal(1u, vSD.uiID);
                Assert.Equal("8GB", vSD.sTamaño);
                Assert.Equal(OK, insImpresora.ObtenerLineasEncabezado(2));
                Assert.Equal("RIF J-31234567-8", Guardado<VmaxComClass.stRetornoObtenerLineas>(insImpresora, "pRetornoObtenerLineasEncabezado").sLinea);
                Assert.Equal(OK, insImpresora.ObtenerLineasCola(1));
                Assert.Equal(INVALID_PARAM, insImpresora.ObtenerLineasEncabezado(12));
                uint vFacturaAntes = UltimaFactura(insImpresora);
                Assert.Equal(OK, insImpresora.AbrirCF2("Cliente", "V-1", "1", "", "", "", ""));
                // Opening an invoice raises the last-opened counter by exactly one. For example,
                // if the counter read 41, it reads 42 after AbrirCF2.
                Assert.Equal(vFacturaAntes + 1, UltimaFactura(insImpresora));
                Assert.Equal(OK, insImpresora.ObtenerEstado());
                // Status "1" means an invoice is open. "0" means idle, "2" a credit note and "3" a
                // non-fiscal document, as asserted in the other tests.
                Assert.Equal("1", insImpresora.RetornoObtenerEstado.sStatusFiscal);
                Assert.Equal(OK, insImpresora.Cancelar());
                Assert.Equal(OK, (uint)insImpresora.ObtenerContadores());
                // Cancelling records the open invoice's number as the last voided invoice. It is
                // the same number that UltimaFactura returned just before.
                Assert.Equal(vFacturaAntes + 1, insImpresora.RetornoContadores.uiUltFacturaAnulada);
            });
        }

        [Fact]
        public void Factura_ConItemsDescuentosYPagos()
        {
            ConImpresora("COM1", insImpresora => {
                // An item is rejected until a fiscal document is open.
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.Item("Pan", "1000", "100", "G", "0"));
                Assert.Equal(OK, insImpresora.AbrirCF("Comercial Los Andes C.A.", "J-40123456-7", "1", "", "", "", ""));
                uint vNumero = insImpresora.RetornoAbrirFactura.uiNumeroFactura;
                Assert.Equal(vNumero, UltimaFactura(insImpresora));
                // A second AbrirCF is refused while an invoice is still open.
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.AbrirCF("Otro", "V-1", "1", "", "", "", ""));
                // 2 x 45,50 (G) + 38,75 (E) + 1,5 kg x 10,00 (A) - 5,00 de descuento de item (G) - 1 x 2,00 devuelto (E)
                Assert.Equal(OK, insImpresora.Item("Harina de maiz 1 kg", "2000", "4550", "G", "0"));
                Assert.Equal(OK, insImpresora.Item("Arroz blanco 1 kg", "1000", "3875", "E", "0"));
                Assert.Equal(OK, insImpresora.Item2("Queso blanco", "1500", "1000", "A", "0", "kg"));
                Assert.Equal(OK, insImpresora.ItemDesc("Promocion harina", "1000", "500", "G", "0"));
                Assert.Equal(OK, insImpresora.ItemDev("Bolsa", "1000", "200", "E", "0"));
                // A discount larger than the amount accumulated is rejected with INVALID_PARAM.
                // The invoice stays as it was, which the subtotal of 15616 confirms.
                Assert.Equal(INVALID_PARAM, insImpresora.ItemDesc("Descuento mayor", "1000", "999999", "A", "0"));
                Assert.Equal(OK, insImpresora.Subtotal());
                // G 8600 + IVA 1376; E 3675; A 1500 + IVA 465
                Assert.Equal(15616u, insImpresora.RetornoSubtotal.uiSubtotal);
                // descuento de 1,00 sobre G y recargo de 0,50 sobre E
                Assert.Equal(OK, insImpresora.DescuentoCF("Descuento", "0", "100", "0", "0"));
                Assert.Equal(OK, insImpresora.RecargoCF("Recargo", "50", "0", "0", "0", "0"));
                // SubtotalT with 10000 reports IGTF of 300, which is 3% of 10000. The discount and
                // return lines are left out of the item count, so only the three sale lines are
                // counted.
                Assert.Equal(OK, insImpresora.SubtotalT("10000"));
                VmaxComClass.stRetornoSubtotalIT vDetalle = insImpresora.RetornoSubtotalIT;
                Assert.Equal(3725d, vDetalle.llTotVenta_E);
                Assert.Equal(8500d, vDetalle.llTotVenta_G);
                Assert.Equal(1360d, vDetalle.llTotAlicuotaG);
                Assert.Equal(1500d, vDetalle.llTotVenta_A);
                Assert.Equal(465d, vDetalle.llTotAlicuotaA);
                Assert.Equal(3u, vDetalle.uiCantidadItems);
                Assert.Equal(300d, vDetalle.llTotIGTF);
                Assert.Equal(15550d, vDetalle.llSubtotal);
                Assert.Equal(OK, insImpresora.SubtotalT_sinRetorno("00000000010000"));
                // This subtotal is the 15550 total plus the 300 of IGTF.
                Assert.Equal(15850u, insImpresora.RetornoSubtotal.uiSubtotal);
                Assert.Equal(OK, (uint)insImpresora.PagoCF("10000", "Efectivo", 1));
                // After the cash payment of 10000, the invoice can neither be closed nor take new
                // items. The card payment of 5550 then brings the payments to 15550, the
                // llSubtotal value, and the close succeeds.
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.Cerrar());
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.Item("Tarde", "1000", "100", "G", "0"));
                Assert.Equal(OK, (uint)insImpresora.PagoCF("5550", "Tarjeta", 2));
                Assert.Equal(OK, insImpresora.Cerrar2("Gracias", "", "Vuelva pronto", ""));
                Assert.Equal(OK, insImpresora.ObtenerEstado());
                Assert.Equal("0", insImpresora.RetornoObtenerEstado.sStatusFiscal);
                Assert.Equal(OK, insImpresora.ReimprimirDocumento("1", vNumero.ToString()));
                // Reprinting works for the invoice just closed and fails for the number after it,
                // which has not been issued yet.
                Assert.Equal(INVALID_PARAM, insImpresora.ReimprimirDocumento("1", (vNumero + 1).ToString()));
            });
        }

        [Fact]
        public void Factura_ModeloSinDatosDelClienteEnLaTramaYNotaDeCredito()
        {
            ConImpresora("COM2", insImpresora => {
                Assert.Equal(OK, insImpresora.ObtenerCaracteristicasFirmware());
                // COM2 reports a different model from COM1, so port-dependent behaviour is checked
                // on each port separately.
                Assert.Equal("VMAX-220F", insImpresora.RetornoObtenerCaracteristicasFirmware.sModelo);
                // si la apertura falla, las lineas del cliente no se imprimen ni tapan el error
                Assert.Equal(OK, insImpresora.AbrirDNF());
                // Both AbrirCF and AbrirCF2 are refused while the non-fiscal document is open.
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.AbrirCF("Cliente", "V-1", "1", "", "", "", ""));
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.AbrirCF2("Cliente", "V-1", "1", "", "", "", ""));
                Assert.Equal(OK, insImpresora.CerrarDNF());
                // el nombre largo ocupa dos lineas de 40 caracteres
                Assert.Equal(OK, insImpresora.AbrirCF("Distribuidora de Viveres del Centro y Occidente C.A.", "J-30999888-1", "1", "", "", "", ""));
                Assert.Equal(OK, insImpresora.Item("Cafe molido", "1000", "2500", "R", "0"));
                Assert.Equal(OK, insImpresora.Subtotal());
                // Rate R adds 200 to the 2500 item, which is 8% and matches the second fiscal rate
                // of 800.
                Assert.Equal(2700u, insImpresora.RetornoSubtotal.uiSubtotal);
                Assert.Equal(OK, (uint)insImpresora.PagoCF("2700", "Efectivo", 1));
                Assert.Equal(OK, insImpresora.Cerrar());

                Assert.Equal(OK, (uint)insImpresora.ObtenerContadores());
                uint vUltimaNota = insImpresora.RetornoContadores.uiUltNCAbierta;
                // Type "2" opens a credit note. The extra arguments give the reference number, the
                // serial, the date and the time. The number returned is the last credit-note
                // counter plus one, and that counter is unchanged once the note is closed.
                Assert.Equal(OK, insImpresora.AbrirCF("Distribuidora", "J-30999888-1", "2", "00000007", "ZPB2000002", "13/12/2026", "1030"));
                Assert.Equal(vUltimaNota + 1, insImpresora.RetornoAbrirFactura.uiNumeroFactura);
                Assert.Equal(OK, insImpresora.Item("Cafe molido", "1000", "2500", "R", "0"));
                Assert.Equal(OK, (uint)insImpresora.PagoCF("2700", "Efectivo", 1));
                Assert.Equal(OK, insImpresora.Cerrar());
                Assert.Equal(OK, (uint)insImpresora.ObtenerContadores());
                Assert.Equal(vUltimaNota + 1, insImpresora.RetornoContadores.uiUltNCAbierta);
            });
            ConImpresora("COM1", insImpresora => {
                // On COM1 the reference serial is the printer's own. The note opens and the status
                // shows "2". A second Cancelar fails because no document is open any more.
                Assert.Equal(OK, insImpresora.AbrirCF("Distribuidora", "J-30999888-1", "2", "00000007", "ZPA1000001", "13/12/2026", "1030"));
                Assert.Equal(OK, insImpresora.ObtenerEstado());
                Assert.Equal("2", insImpresora.RetornoObtenerEstado.sStatusFiscal);
                Assert.Equal(OK, insImpresora.Cancelar());
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.Cancelar());
            });
        }

        [Fact]
        public void DocumentoNoFiscal_ConTextoPlanoConEstiloYCodigoDeBarras()
        {
            ConImpresora("COM1", insImpresora => {
                // Non-fiscal text and closing are both refused until AbrirDNF has been called.
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.TextoNoFiscal("Sin documento"));
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.CerrarDNF());
                Assert.Equal(OK, insImpresora.AbrirDNF());
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.AbrirCF("Cliente", "V-1", "1", "", "", "", ""));
                Assert.Equal(OK, insImpresora.TextoNoFiscal("Comprobante de entrega"));
                Assert.Equal(OK, insImpresora.TextoNoFiscalEnriquecido("Hola mundo", false, false, false, false, false, false, 0, "0", "0", 0));
                Assert.Equal(OK, insImpresora.TextoNoFiscalEnriquecido("TOTAL", true, false, true, true, false, false, 0, "0", "0", 0));
                // Only this call sets the last flag, and it also passes the trailing numeric and
                // string arguments that the other two calls leave at zero.
                Assert.Equal(OK, insImpresora.TextoNoFiscalEnriquecido("7591234567890", false, false, false, false, false, true, 67, "60", "2", 1));
                Assert.Equal(OK, insImpresora.ObtenerEstado());
                Assert.Equal("3", insImpresora.RetornoObtenerEstado.sStatusFiscal);
                Assert.Equal(OK, insImpresora.CerrarDNF());
            });
        }

        [Fact]
        public void Reportes_ZAvanzaLaMemoriaFiscal()
        {
            ConImpresora("COM1", insImpresora => {
                // A first Z report closes anything earlier in the day. The invoice that follows is
                // then the only one counted: 10000 on G plus 16% comes to 11600.
                Assert.Equal(OK, insImpresora.ReporteZ());
                Assert.Equal(OK, insImpresora.AbrirCF("Cliente", "V-12345678", "1", "", "", "", ""));
                Assert.Equal(OK, insImpresora.Item("Servicio", "1000", "10000", "G", "0"));
                // X and Z reports are both refused while an invoice is open.
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.ReporteX());
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.ReporteZ());
                Assert.Equal(OK, (uint)insImpresora.PagoCF("11600", "Efectivo", 1));
                Assert.Equal(OK, insImpresora.Cerrar());
                Assert.Equal(OK, insImpresora.ReporteX());
                Assert.Equal(OK, insImpresora.ReporteZ());

                // An empty argument asks for the latest Z. Two Z reports have been run in this
                // test, so its number is at least 2.
                Assert.Equal(OK, (uint)insImpresora.ObtenerReporteMf(""));
                VmaxComClass.stRetornoMF vZ = insImpresora.RetornoMF;
                Assert.True(vZ.uiUltNumZ >= 2);
                // This report gives totals in hundredths, 10000 for 100.00, and the rate as 1600.
                // ObtenerReporteMf2 gives the same values in units, 100 and 16.
                Assert.Equal(10000u, vZ.uiTotVenta_G);
                Assert.Equal(1600, vZ.uiAlicuota_G);
                Assert.Equal(1u, vZ.uiTotalFacturasDiarias);
                Assert.Equal("ZPA1000001", vZ.sSerial);
                // llTasaIGTF is stored in hundredths, so dividing by 100 gives 3.
                Assert.Equal(3d, vZ.llTasaIGTF / 100);
                Assert.Equal(OK, (uint)insImpresora.ObtenerReporteMf((vZ.uiUltNumZ - 1).ToString()));
                Assert.Equal(vZ.uiUltNumZ - 1, insImpresora.RetornoMF.uiUltNumZ);
                // Asking for a Z one past the latest is rejected, while the one before it is
                // returned.
                Assert.Equal(INVALID_PARAM, (uint)insImpresora.ObtenerReporteMf((vZ.uiUltNumZ + 1).ToString()));

                Assert.Equal(OK, (uint)insImpresora.ObtenerReporteMf2(vZ.uiUltNumZ.ToString()));
                VmaxComClass.stRetornoMF2 vZ2 = insImpresora.RetornoMF2;
                Assert.Equal(vZ.uiUltNumZ, vZ2.uiUltNumZ);
                Assert.Equal(100d, vZ2.llBiVenta_G);
                Assert.Equal(16d, vZ2.llIvaVenta_G);
                Assert.Equal(16d, vZ2.llAlicuota_G);
                Assert.Equal(1u, vZ2.uiTotalFacturasDiarias);

                Assert.Equal(OK, insImpresora.ReporteMfNumZ("1", vZ.uiUltNumZ.ToString()));
                // A range whose start is above its end is rejected.
                Assert.Equal(INVALID_PARAM, insImpresora.ReporteMfNumZ("3", "2"));
                // The end date is written with dashes and is still accepted. The date 31/02 fails
                // because it does not exist.
                Assert.Equal(OK, insImpresora.ReporteMfFecha("01/12/2026", "13-12-2026"));
                Assert.Equal(INVALID_PARAM, insImpresora.ReporteMfFecha("31/02/2026", "13/12/2026"));
                Assert.Equal(OK, insImpresora.ReporteZ());
                Assert.Equal(OK, (uint)insImpresora.ObtenerReporteMf2(""));
                Assert.Equal(vZ.uiUltNumZ + 1, insImpresora.RetornoMF2.uiUltNumZ);
                Assert.Equal(2u, insImpresora.RetornoMF2.uiTotalRmf);
                // A Z report run with no invoices since the last one shows zero daily invoices.
                Assert.Equal(0u, insImpresora.RetornoMF2.uiTotalFacturasDiarias);

                Assert.Equal(OK, insImpresora.ObtenerReporteInformativo());
                VmaxComClass.stRetornoMI vInfo = insImpresora.RetornoMI;
                Assert.Equal("J-31234567-8", vInfo.sRif);
                // The informative report gives the same three rates as ObtenerDatosFiscalizacion.
                Assert.Equal(new uint[] { 1600, 800, 3100 }, new[] { vInfo.sTasa_1, vInfo.sTasa_2, vInfo.sTasa_3 });
                Assert.Equal("ZPA1000001", vInfo.sSerial);
                Assert.Equal("300", vInfo.sTasaIGTF);
            });
        }

        [Fact]
        public void DispositivoYConfiguracion()
        {
            ConImpresora("COM2", insImpresora => {
                Assert.Equal(OK, insImpresora.AvanzarLinea());
                Assert.Equal(OK, insImpresora.AbrirCajonDinero(1));
                // Drawer 1 opens and drawer 7 is rejected.
                Assert.Equal(INVALID_PARAM, insImpresora.AbrirCajonDinero(7));
                Assert.Equal(OK, insImpresora.AbrirGavetaDinero());
                Assert.Equal(OK, insImpresora.ConfigurarFechaHora("24122026", "1830"));
                Assert.Equal(OK, insImpresora.ObtenerFechaHora());
                Assert.Equal("24122026", insImpresora.RetornoObtenerFechaHora.sFecha);
                // Day 32 is rejected. The next line puts the clock back to the current time
                // because the state persists for the rest of the process.
                Assert.Equal(INVALID_PARAM, insImpresora.ConfigurarFechaHora("32122026", "1830"));
                Assert.Equal(OK, insImpresora.ConfigurarFechaHora(DateTime.Now.ToString("ddMMyyyy"), DateTime.Now.ToString("HHmm")));

                Assert.Equal(OK, insImpresora.ConfigurarLineasEncabezado(3, "Año fiscal, dirección"));
                Assert.Equal(OK, insImpresora.ObtenerLineasEncabezado(3));
                // The header text is read back with the accents removed: "Año" becomes "Ano" and
                // "dirección" becomes "direccion".
                Assert.Equal("Ano fiscal, direccion", Guardado<VmaxComClass.stRetornoObtenerLineas>(insImpresora, "pRetornoObtenerLineasEncabezado").sLinea);
                Assert.Equal(OK, insImpresora.ConfigurarLineasCola(2, "Vuelva pronto"));
                Assert.Equal(OK, insImpresora.ObtenerLineasCola(2));
                Assert.Equal("Vuelva pronto", Guardado<VmaxComClass.stRetornoObtenerLineas>(insImpresora, "pRetornoObtenerLineasCola").sLinea);
                Assert.Equal(OK, insImpresora.ConfigurarLineasCola(2, ""));
                Assert.Equal(OK, insImpresora.ObtenerLineasCola(2));
                // Setting a tail line to an empty string clears it.
                Assert.Equal("", Guardado<VmaxComClass.stRetornoObtenerLineas>(insImpresora, "pRetornoObtenerLineasCola").sLinea);

                Assert.Equal(OK, insImpresora.ConfigurarFuente(2, 42));
                Assert.Equal(OK, insImpresora.ObtenerAnchoCarro());
                // The width given to ConfigurarFuente is what ObtenerAnchoCarro then reports. A
                // width of 12 is rejected, and font 1 with width 40 is set afterwards.
                Assert.Equal(42u, Guardado<VmaxComClass.stRetornoObtenerAnchoCarro>(insImpresora, "pRetornoObtenerAnchoCarro").uiCW);
                Assert.Equal(INVALID_PARAM, insImpresora.ConfigurarFuente(2, 12));
                Assert.Equal(OK, insImpresora.ConfigurarFuente(1, 40));

                Assert.Equal(OK, insImpresora.AbrirCF2("Cliente", "V-1", "1", "", "", "", ""));
                // The font cannot be changed while an invoice is open. Reset then leaves the
                // printer idle, with status "0".
                Assert.Equal(ERR_ESTADO_INVALIDO, insImpresora.ConfigurarFuente(1));
                Assert.Equal(OK, insImpresora.Reset());
                Assert.Equal(OK, insImpresora.ObtenerEstado());
                Assert.Equal("0", insImpresora.RetornoObtenerEstado.sStatusFiscal);

                // These three calls return INVALID_FUNCTION on this printer.
                Assert.Equal(INVALID_FUNCTION, insImpresora.ConfigurarDatosFiscalizacion("Razon", "Direccion", "J-1", 1600, 800, 3100));
                Assert.Equal(INVALID_FUNCTION, insImpresora.ConfigurarRif("J-1"));
                Assert.Equal(INVALID_FUNCTION, insImpresora.ObtenerFuente());
            });
        }

        [Fact]
        public void AdaptadorDeRed_WifiYEthernet()
        {
            ConImpresora("COM1", insImpresora => {
                Assert.Equal(OK, (uint)insImpresora.ObtenerInfoVcom());
                Assert.Equal("VCOM-IW", insImpresora.RetornoObtenerInfoVcom.sModelo);
                Assert.StartsWith("v1.2.", insImpresora.RetornoObtenerInfoVcom.sVersion);
                Assert.Equal(ERR_RED_NO_ENCONTRADA, (uint)insImpresora.EstablecerRedInalambrica("Vecino", "clave-secreta"));
                // After failing to join the network, the connection query returns 0x0301 and
                // reports the state as DISCONNECTED.
                Assert.Equal(0x0301u, (uint)insImpresora.ObtenerEstadoConexion());
                Assert.Equal("DISCONNECTED", insImpresora.RetornoObtenerEstadoConexion.sEstado);
                // The short password "corta" is rejected as a parameter, and "Almacen" with a
                // longer password connects.
                Assert.Equal(INVALID_PARAM, (uint)insImpresora.EstablecerRedInalambrica("Oficina", "corta"));
                Assert.Equal(OK, (uint)insImpresora.EstablecerRedInalambrica("Almacen", "clave-secreta"));
                Assert.Equal(OK, (uint)insImpresora.ObtenerEstadoConexion());
                Assert.Equal("CONNECTED", insImpresora.RetornoObtenerEstadoConexion.sEstado);
                Assert.Equal(OK, (uint)insImpresora.ObtenerInfoRed());
                Assert.Equal("Almacen", insImpresora.RetornoObtenerInfoRed.sSsid);
                Assert.Equal("Good", insImpresora.RetornoObtenerInfoRed.sSignalQty);
                Assert.Equal(OK, (uint)insImpresora.ObtenerListaRedes());
                // The list is a series of name,value pairs, each ending in a semicolon.
                Assert.Equal("Oficina,97;Almacen,52;Invitados,31;", insImpresora.RetornoObtenerListaRedes.sListaRedes);
                Assert.Equal(OK, (uint)insImpresora.EstablecerUrl("http://localhost:5000/fiscal"));
                Assert.Equal(OK, (uint)insImpresora.ObtenerUrl());
                Assert.Equal("http://localhost:5000/fiscal", insImpresora.RetornoObtenerUrl.sUrl);
                Assert.Equal(OK, (uint)insImpresora.EstablecerClave("token-123"));
                Assert.Equal(INVALID_PARAM, (uint)insImpresora.EstablecerClave(""));
                string vVersionAntes = insImpresora.RetornoObtenerInfoVcom.sVersion;
                Assert.Equal(OK, (uint)insImpresora.ActualizarFw("vcom_1_3.bin"));
                // The overload that takes a number returns 0xFFFF. The one that takes a file name
                // succeeds and changes the version that ObtenerInfoVcom reports next.
                Assert.Equal(0xFFFFu, (uint)insImpresora.ActualizarFw(5));
                Assert.Equal(OK, (uint)insImpresora.ObtenerInfoVcom());
                Assert.NotEqual(vVersionAntes, insImpresora.RetornoObtenerInfoVcom.sVersion);
            });
            ConImpresora("COM2", insImpresora => {
                // On COM2 the connection query succeeds without joining any network first.
                Assert.Equal(OK, (uint)insImpresora.ObtenerEstadoConexion());
                Assert.Equal(OK, (uint)insImpresora.EstablecerUrl("http://localhost:8081/api/fiscal"));
                Assert.Equal(OK, (uint)insImpresora.ObtenerUrl());
                Assert.Equal("http://localhost:8081/api/fiscal", insImpresora.RetornoObtenerUrl.sUrl);
                // Both URLs are read back exactly as they were set, with and without a port
                // number.
                Assert.Equal(OK, (uint)insImpresora.EstablecerUrl("http://localhost/api"));
                Assert.Equal(OK, (uint)insImpresora.ObtenerUrl());
                Assert.Equal("http://localhost/api", insImpresora.RetornoObtenerUrl.sUrl);
            });
        }
    }
}
