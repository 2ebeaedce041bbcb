/*
 * Keeps currency exchange rates on top of the shared clsTablasGenNav base, with clsCambioDat as
 * its data class and clsMonedaNav answering the Moneda module's search. Beyond the base
 * operations, it reads the dollar rate from a configured web service and keeps daily rates.
 * BuscarCambio finds the row for one currency and date through CambioGET, and the methods that
 * check, update and insert a day's rate build on it. GenerarRegistrosAdicionalesParaFinDeSemana
 * chains those to carry a Friday's rate forward. BuscarUltimoCambioDeMoneda picks the latest rate
 * on or before a date from the currency's full list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Brl.TablasGen {
    public class clsCambioNav : clsTablasGenNav<Cambio>, ICambioPdn {
        #region Constructores
        public clsCambioNav() : base("Cambio") {
        }
        #endregion //Constructores

        protected override ILibDataComponentWithSearch<IList<Cambio>, IList<Cambio>> CrearDat() {
            return new clsCambioDat();
        }

        /// <summary>
        /// Any module other than Moneda gets null; how letter case is compared is left to
        /// LibString.S1IsEqualToS2.
        /// </summary>
        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            return LibString.S1IsEqualToS2(valModule, "Moneda") ? new clsMonedaNav() : null;
        }

        #region ICambioPdn
        /// <summary>
        /// Lee el tipo de cambio del dólar publicado por la Sunat del servicio que nombra la clave
        /// "UrlTipoDeCambioSunat" del archivo de configuración; su respuesta es "dd/MM/yyyy|compra|venta|".
        /// Null si no hay clave o el servicio no responde.
        /// </summary>
        Cambio ICambioPdn.GetCambioSunat() {
            // A missing key gives null from AppSettings, and the blank check below then returns
            // null before any request is made.
            string vUrl = ConfigurationManager.AppSettings["UrlTipoDeCambioSunat"];
            if (LibString.IsNullOrEmpty(vUrl, true)) {
                return null;
            }
            try {
                string[] vPartes;
                using (WebClient vCliente = new WebClient()) {
                    // Trim drops surrounding spaces and line breaks; a response ending in a bar
                    // splits into four parts, and only the first three are used.
                    vPartes = vCliente.DownloadString(vUrl).Trim().Split('|');
                }
                // Parsing uses the invariant culture, so the amounts must use a dot as the decimal
                // separator and the date must have exactly two-digit day and month.
                return new Cambio {
                    CodigoMoneda = "USD",
                    FechaDeVigencia = DateTime.ParseExact(vPartes[0], "dd/MM/yyyy", CultureInfo.InvariantCulture),
                    CambioAMonedaLocal = decimal.Parse(vPartes[1], CultureInfo.InvariantCulture),
                    CambioAMonedaLocalVenta = decimal.Parse(vPartes[2], CultureInfo.InvariantCulture)
                };
            } catch (WebException) {
                // Only a WebException is turned into null here.
                return null;
            }
        }

        /// <summary>
        /// outTasa is the purchase rate, or 0 when that currency has no row for that day.
        /// </summary>
        public bool ExisteTasaDeCambioParaElDia(string valMoneda, DateTime valFecha, out decimal outTasa) {
            Cambio vCambio = BuscarCambio(valMoneda, valFecha);
            outTasa = vCambio == null ? 0 : vCambio.CambioAMonedaLocal;
            return vCambio != null;
        }

        /// <summary>
        /// Changes only an existing row; when the day has none it returns false and writes nothing.
        /// </summary>
        public bool ActualizarTasaDeCambioParaElDia(string valMoneda, DateTime valFecha, decimal valCompra, decimal valVenta) {
            Cambio vCambio = BuscarCambio(valMoneda, valFecha);
            if (vCambio == null) {
                return false;
            }
            vCambio.CambioAMonedaLocal = valCompra;
            vCambio.CambioAMonedaLocalVenta = valVenta;
            // The row keeps the key and timestamp read by BuscarCambio; only its two rates are
            // replaced.
            return ((ICambioDatPdn)new clsCambioDat()).UpdateListaDeCuentas(new List<Cambio> { vCambio }).Success;
        }

        public bool InsertarTasaDeCambioParaElDia(string valMoneda, DateTime valFecha, decimal valCompra, decimal valVenta) {
            // The time of day is dropped, so a value at 15:30 is stored as midnight of the same
            // day.
            Cambio vCambio = new Cambio { CodigoMoneda = valMoneda, FechaDeVigencia = valFecha.Date, CambioAMonedaLocal = valCompra, CambioAMonedaLocalVenta = valVenta };
            return ((ICambioDatPdn)new clsCambioDat()).InsertarListaDeCambio(new List<Cambio> { vCambio }, false).Success;
        }

        /// <summary>La tasa más reciente de la moneda hasta la fecha dada; devuelve su fecha y su monto.</summary>
        public bool BuscarUltimoCambioDeMoneda(string valMoneda, ref DateTime refFecha, ref decimal refMonto) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("CodigoMoneda", valMoneda, 4);
            DateTime vHasta = refFecha.Date;
            // Every row of the currency is loaded and filtered in memory, ignoring times: with
            // rates on the 1st and the 5th of a month and refFecha on the 3rd, the row of the 1st
            // is returned.
            Cambio vUltimo = GetData(eProcessMessageType.SpName, "CambioSCH", vParams.Get())
                .Where(vC => vC.FechaDeVigencia.Date <= vHasta).OrderByDescending(vC => vC.FechaDeVigencia).FirstOrDefault();
            if (vUltimo == null) {
                return false;
            }
            // refFecha comes back as the date of the rate found, which may be earlier than the
            // date asked for.
            refFecha = vUltimo.FechaDeVigencia;
            refMonto = vUltimo.CambioAMonedaLocal;
            return true;
        }

        /// <summary>La tasa de un viernes queda también para el sábado y el domingo que le siguen.</summary>
        public void GenerarRegistrosAdicionalesParaFinDeSemana(Cambio valRecord) {
            // A rate dated on any other weekday adds nothing.
            if (valRecord.FechaDeVigencia.DayOfWeek != DayOfWeek.Friday) {
                return;
            }
            decimal vTasa;
            // vDias 1 and 2 give Saturday and Sunday. Each day is updated when it already has a
            // row and inserted otherwise, so a second run updates those days again.
            for (int vDias = 1; vDias <= 2; vDias++) {
                DateTime vFecha = valRecord.FechaDeVigencia.Date.AddDays(vDias);
                if (ExisteTasaDeCambioParaElDia(valRecord.CodigoMoneda, vFecha, out vTasa)) {
                    ActualizarTasaDeCambioParaElDia(valRecord.CodigoMoneda, vFecha, valRecord.CambioAMonedaLocal, valRecord.CambioAMonedaLocalVenta);
                } else {
                    InsertarTasaDeCambioParaElDia(valRecord.CodigoMoneda, vFecha, valRecord.CambioAMonedaLocal, valRecord.CambioAMonedaLocalVenta);
                }
            }
        }
        #endregion //ICambioPdn

        /// <summary>
        /// Exact lookup by currency and date through CambioGET; null when no row matches.
        /// </summary>
        private Cambio BuscarCambio(string valMoneda, DateTime valFecha) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("CodigoMoneda", valMoneda, 4);
            vParams.AddInDateTime("FechaDeVigencia", valFecha, false);
            return GetData(eProcessMessageType.SpName, "CambioGET", vParams.Get()).FirstOrDefault();
        }
    }
}
