/*
 * Drives the dashboard screen against a local platform server, clsServidorPlataformaDashboard,
 * started per test on one fixed port. The constructor routes messages to a console service and
 * captures Console output in _Salida, so tests assert on message text; Dispose restores the
 * console and stops the server. Usuario sets the roles that decide which dashboards a user may
 * open. The "Ver" tests call the private execute method by reflection, then poll the progress flag
 * until the work ends, and read what the server received from Procesados.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using Cyretra.Comun.Uil.Dashboard;
using Cyretra.Comun.Uil.Dashboard.ViewModel;
using Cyretra.Stubs.PlataformaDashboard;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Cyretra.Tests.UilDashboard {
    /// <summary>
    /// El dashboard (007) contra el sustituto de la plataforma en el puerto de App.config, con la lista de
    /// stubs/PlataformaDashboard/dashboards.json (SAW: Bancos, Monedas y Resumen anual; NOM: Ausencias; CON: Bancos).
    /// </summary>
    public class DashboardTests : BaseDeDatosEnMemoria, IDisposable {
        private readonly StringWriter _Salida = new StringWriter();
        /// <summary>
        /// Kept so Dispose can put the real console back; otherwise later output would keep going
        /// into this instance's buffer.
        /// </summary>
        private readonly TextWriter _SalidaOriginal = Console.Out;
        /// <summary>
        /// Stays null until LevantarPlataforma runs, which is why Dispose checks it.
        /// </summary>
        private clsServidorPlataformaDashboard _Plataforma;

        public DashboardTests() {
            LibMessages.Service = new LibConsoleMessagesService();
            Console.SetOut(_Salida);
        }

        public void Dispose() {
            Console.SetOut(_SalidaOriginal);
            if (_Plataforma != null) {
                _Plataforma.Dispose();
            }
        }

        private void LevantarPlataforma(string valArchivo) {
            // Every test uses port 18766, so Dispose releases the server before the next test
            // starts another on the same port.
            _Plataforma = new clsServidorPlataformaDashboard(18766, valArchivo);
        }

        private static string ArchivoDashboards() {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dashboards.json");
        }

        private static void Usuario(params string[] valRoles) {
            // A role like Dashboard.Bancos grants one dashboard; the role Dashboard alone grants
            // none of them, as the no-permission test shows.
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), valRoles);
        }

        [Fact]
        public void ElMenuAbreElDashboardConLosDelProductoYSusPermisos() {
            LevantarPlataforma(ArchivoDashboards());
            Usuario("Dashboard.Bancos");
            DashboardViewModel vViewModel = null;
            ((LibConsoleMessagesService)LibMessages.Service).AlEditar = vVm => vViewModel = (DashboardViewModel)vVm;
            ((ILibMenu)new clsDashboardMenu()).Ejecuta(eAccionSR.Consultar, 1);
            Assert.NotNull(vViewModel);
            // El resumen anual se quita: SAW sin el módulo contable. El de NOM no es de este producto.
            Assert.Equal(new[] { "Bancos", "Monedas" }, vViewModel.DashboardDisponibles.Select(vD => vD.nombre).ToArray());
            // Only Bancos is enabled because the user holds Dashboard.Bancos and not
            // Dashboard.Monedas; Monedas is still listed with the default description, and the
            // third choice is hidden since just two remain.
            Assert.Equal(new[] { "Bancos", "Monedas" }, new[] { vViewModel.NombreDashboard1, vViewModel.NombreDashboard2 });
            Assert.True(vViewModel.rdbEnabled1);
            Assert.False(vViewModel.rdbEnabled2);
            Assert.Equal("Sin Descripción", vViewModel.Descripcion2);
            Assert.False(vViewModel.rdbVisible3);
        }

        [Fact]
        public void SinPermisoParaNingunDashboardAvisaYCierra() {
            LevantarPlataforma(ArchivoDashboards());
            Usuario("Dashboard");
            // Building the view model alone raises the alert; no menu call is needed.
            DashboardViewModel vViewModel = new DashboardViewModel();
            Assert.Contains("Alert (Dashboard): No hay Dashboard disponible para este usuario", _Salida.ToString());
            Assert.All(vViewModel.DashboardDisponibles, vD => Assert.False(vD.TienePermiso));
        }

        [Fact]
        public void ElMenuSinDashboardsParaElProductoDaSuMensaje() {
            string vArchivo = Path.GetTempFileName();
            // Copies the list without the SAW entries, so this product has nothing to show.
            File.WriteAllText(vArchivo, new JArray(JArray.Parse(File.ReadAllText(ArchivoDashboards())).Where(vD => (string)vD["producto"] != "SAW")).ToString());
            try {
                LevantarPlataforma(vArchivo);
                ((ILibMenu)new clsDashboardMenu()).Ejecuta(eAccionSR.Consultar, 1);
            } finally {
                File.Delete(vArchivo);
            }
            Assert.Contains("Error: No hay Dashboard disponible para este Producto.", _Salida.ToString());
            // No Editor line in the output means no screen was opened after the error.
            Assert.DoesNotContain("Editor:", _Salida.ToString());
        }

        [Fact]
        public void VerNoCorreSinElPlanDeActualizacionVigente() {
            LevantarPlataforma(ArchivoDashboards());
            Usuario("Dashboard", "Dashboard.Bancos");
            DashboardViewModel vViewModel = new DashboardViewModel();
            vViewModel.rdbIsChecked1 = true;
            // Without a current update plan the command cannot run, and calling Execute anyway
            // starts nothing: no progress bar and no request reaches the server.
            Assert.False(vViewModel.VerDashboardCommand.CanExecute(null));
            vViewModel.VerDashboardCommand.Execute(null);
            Assert.False(vViewModel.pgbVisibility);
            Assert.Empty(_Plataforma.Procesados);
        }

        /// <summary>"Ver" detrás de la revisión del plan de actualización, que el sustituto nunca da por vigente.</summary>
        [Fact]
        public void VerEnviaLasFilasDeLaConsultaYObtieneLaDireccionDelDashboard() {
            LevantarPlataforma(ArchivoDashboards());
            Usuario("Dashboard", "Dashboard.Bancos");
            // Banks go in with Consecutivo 2 before 1; the expected row order 0102, 0105 follows
            // insertion and code, not Consecutivo.
            InsertarBanco(2, "0102", "Banco de Venezuela");
            InsertarBanco(1, "0105", "Mercantil");
            DashboardViewModel vViewModel = new DashboardViewModel();
            vViewModel.rdbIsChecked1 = true;
            EjecutarVerDetrasDelPlan(vViewModel);
            // Single proves exactly one request reached the server.
            JObject vProcesado = _Plataforma.Procesados.Values.Single();
            Assert.Equal("bancosDashboard", (string)vProcesado["dashboard"]);
            Assert.Equal(new[] { "0102", "0105" }, vProcesado["data"]["Banco"].Select(vFila => (string)vFila["Codigo"]).ToArray());
            Assert.DoesNotContain("Auditoría:", _Salida.ToString());
        }

        [Fact]
        public void VerSinFilasAvisaQueNoHayData() {
            LevantarPlataforma(ArchivoDashboards());
            Usuario("Dashboard", "Dashboard.Bancos");
            DashboardViewModel vViewModel = new DashboardViewModel();
            vViewModel.rdbIsChecked1 = true;
            EjecutarVerDetrasDelPlan(vViewModel);
            Assert.Contains("Information (Dashboard): No se encontro data para generar el Dashboard.", _Salida.ToString());
            // With no bank rows nothing is sent to the server.
            Assert.Empty(_Plataforma.Procesados);
        }

        private static void EjecutarVerDetrasDelPlan(DashboardViewModel valViewModel) {
            // Invokes the private handler directly, so the plan check behind CanExecute is
            // skipped.
            typeof(DashboardViewModel).GetMethod("ExecuteVerDashboardCommand", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(valViewModel, null);
            Stopwatch vReloj = Stopwatch.StartNew();
            // Polls every 20 ms for up to 20 seconds; if the flag is still set the assert below
            // fails the test instead of leaving it hanging.
            while (valViewModel.pgbVisibility && vReloj.Elapsed < TimeSpan.FromSeconds(20)) {
                Thread.Sleep(20);
            }
            Assert.False(valViewModel.pgbVisibility);
        }

        private static void InsertarBanco(int valConsecutivo, string valCodigo, string valNombre) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInInteger("Consecutivo", valConsecutivo);
            vParams.AddInString("Codigo", valCodigo, 4);
            vParams.AddInString("Nombre", valNombre, 40);
            // Inserts through the Comun.Gp_BancoINS procedure with Codigo sized 4 and Nombre sized
            // 40.
            Assert.True(new LibDatabase().ExecSpNonQueryNonTransaction("Comun.Gp_BancoINS", vParams.Get()));
        }
    }
}
