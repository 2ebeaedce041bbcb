// Sustituto de la plataforma de dashboards, el servicio web externo al que 007 pide la lista de
// dashboards de su producto y envía los datos de uno para obtener su dirección. Escucha en 127.0.0.1 en
// el puerto que se le da, con la lista de dashboards configurada en un archivo JSON (dashboards.json):
//   GET  api/dashs?producto=P        {"status","total","dashboards"}: los dashboards del producto P
//   POST dashboards/process/URL/     recibe los datos (JSON con el objeto "data") del dashboard de esa URL
//                                    y responde {"hash"}: el SHA-256 de la URL y los datos recibidos
//   GET  dashboards/HASH             el dashboard armado con los datos que se enviaron (JSON)
// Todo pedido lleva la cabecera x-access-token; sin ella, 401.
//   PlataformaDashboard.exe PUERTO [ARCHIVO]   (termina con Enter; sin entrada, sigue hasta que lo detengan)
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Cyretra.Stubs.PlataformaDashboard {
    public class clsServidorPlataformaDashboard : IDisposable {
        #region Variables
        private readonly HttpListener _Escucha = new HttpListener();
        private readonly JArray _Dashboards;
        private readonly ConcurrentDictionary<string, JObject> _Procesados = new ConcurrentDictionary<string, JObject>();
        #endregion

        public clsServidorPlataformaDashboard(int initPuerto, string initArchivoDashboards) {
            _Dashboards = JArray.Parse(File.ReadAllText(initArchivoDashboards, Encoding.UTF8));
            Url = "http://127.0.0.1:" + initPuerto + "/";
            _Escucha.Prefixes.Add(Url);
            _Escucha.Start();
            new Thread(Atender) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        /// <summary>Los dashboards armados, por su hash: la URL del dashboard y los datos que se recibieron.</summary>
        public ConcurrentDictionary<string, JObject> Procesados {
            get { return _Procesados; }
        }

        private void Atender() {
            while (_Escucha.IsListening) {
                try {
                    HttpListenerContext vContexto = _Escucha.GetContext();
                    int vEstado;
                    string vRespuesta = Responder(vContexto.Request, out vEstado);
                    byte[] vBytes = Encoding.UTF8.GetBytes(vRespuesta);
                    vContexto.Response.StatusCode = vEstado;
                    vContexto.Response.ContentType = "application/json; charset=utf-8";
                    vContexto.Response.OutputStream.Write(vBytes, 0, vBytes.Length);
                    vContexto.Response.Close();
                } catch (HttpListenerException) {
                    return;
                } catch (ObjectDisposedException) {
                    return;
                }
            }
        }

        private string Responder(HttpListenerRequest valPedido, out int outEstado) {
            string vRuta = valPedido.Url.AbsolutePath.Trim('/');
            outEstado = 200;
            if (string.IsNullOrEmpty(valPedido.Headers["x-access-token"])) {
                outEstado = 401;
                return Error("Falta la cabecera x-access-token.");
            }
            if (valPedido.HttpMethod == "GET" && vRuta == "api/dashs") {
                string vProducto = valPedido.QueryString["producto"] ?? "";
                JArray vDelProducto = new JArray(_Dashboards.Where(vD => string.Equals((string)vD["producto"], vProducto, StringComparison.OrdinalIgnoreCase)));
                return new JObject(new JProperty("status", "ok"), new JProperty("total", vDelProducto.Count), new JProperty("dashboards", vDelProducto)).ToString(Formatting.None);
            }
            if (valPedido.HttpMethod == "POST" && vRuta.StartsWith("dashboards/process/")) {
                string vUrlDashboard = vRuta.Substring("dashboards/process/".Length);
                if (!_Dashboards.Any(vD => (string)vD["url"] == vUrlDashboard)) {
                    outEstado = 404;
                    return Error("No existe el dashboard " + vUrlDashboard + ".");
                }
                string vCuerpo;
                using (StreamReader vLector = new StreamReader(valPedido.InputStream, Encoding.UTF8)) {
                    vCuerpo = vLector.ReadToEnd();
                }
                JObject vDatos;
                try {
                    vDatos = JObject.Parse(vCuerpo);
                } catch (JsonReaderException) {
                    vDatos = null;
                }
                if (vDatos == null || vDatos["data"] == null) {
                    outEstado = 400;
                    return Error("Los datos del dashboard deben ser un objeto JSON con \"data\".");
                }
                string vHash = Hash(vUrlDashboard + "\n" + vCuerpo);
                _Procesados[vHash] = new JObject(new JProperty("dashboard", vUrlDashboard), new JProperty("data", vDatos["data"]));
                return new JObject(new JProperty("hash", vHash)).ToString(Formatting.None);
            }
            JObject vProcesado;
            if (valPedido.HttpMethod == "GET" && vRuta.StartsWith("dashboards/") && _Procesados.TryGetValue(vRuta.Substring("dashboards/".Length), out vProcesado)) {
                return vProcesado.ToString(Formatting.None);
            }
            outEstado = 404;
            return Error("No existe " + valPedido.HttpMethod + " /" + vRuta + ".");
        }

        private static string Hash(string valTexto) {
            using (SHA256 vSha = SHA256.Create()) {
                return string.Concat(vSha.ComputeHash(Encoding.UTF8.GetBytes(valTexto)).Select(vB => vB.ToString("x2")));
            }
        }

        private static string Error(string valMensaje) {
            return new JObject(new JProperty("status", "error"), new JProperty("message", valMensaje)).ToString(Formatting.None);
        }

        public void Dispose() {
            _Escucha.Close();
        }

        public static void Main(string[] args) {
            string vArchivo = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dashboards.json");
            using (clsServidorPlataformaDashboard vServidor = new clsServidorPlataformaDashboard(int.Parse(args[0]), vArchivo)) {
                Console.WriteLine(vServidor.Url);
                if (Console.ReadLine() == null) {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }
    }
}
