// Sustituto del servicio web del tipo de cambio del dólar que publica la Sunat: escucha en
// 127.0.0.1 en el puerto que se le da y responde a cada pedido "dd/MM/yyyy|compra|venta|" con la
// fecha de publicación y las tasas que se le dieron; la venta es la compra más el margen dado.
//   TipoDeCambioSunat.exe PUERTO COMPRA MARGEN   (termina con Enter)
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

namespace Cyretra.Stubs.TipoDeCambioSunat {
    public class clsServidorTipoDeCambio : IDisposable {
        #region Variables
        private readonly HttpListener _Escucha = new HttpListener();
        private readonly DateTime _Fecha;
        private readonly decimal _Compra;
        private readonly decimal _Venta;
        #endregion

        public clsServidorTipoDeCambio(int initPuerto, DateTime initFecha, decimal initCompra, decimal initMargen) {
            _Fecha = initFecha;
            _Compra = initCompra;
            _Venta = initCompra + initMargen;
            Url = "http://127.0.0.1:" + initPuerto + "/";
            _Escucha.Prefixes.Add(Url);
            _Escucha.Start();
            new Thread(Atender) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        private void Atender() {
            while (_Escucha.IsListening) {
                try {
                    HttpListenerContext vContexto = _Escucha.GetContext();
                    byte[] vRespuesta = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0:dd/MM/yyyy}|{1:0.000}|{2:0.000}|", _Fecha, _Compra, _Venta));
                    vContexto.Response.ContentType = "text/plain";
                    vContexto.Response.OutputStream.Write(vRespuesta, 0, vRespuesta.Length);
                    vContexto.Response.Close();
                } catch (HttpListenerException) {
                    return;
                } catch (ObjectDisposedException) {
                    return;
                }
            }
        }

        public void Dispose() {
            _Escucha.Close();
        }

        public static void Main(string[] args) {
            using (clsServidorTipoDeCambio vServidor = new clsServidorTipoDeCambio(int.Parse(args[0]), DateTime.Today, decimal.Parse(args[1], CultureInfo.InvariantCulture), decimal.Parse(args[2], CultureInfo.InvariantCulture))) {
                Console.WriteLine(vServidor.Url);
                Console.ReadLine();
            }
        }
    }
}
