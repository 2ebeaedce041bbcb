/*
 * Drives the accounting-period list and edit screens of company 1 as a user would, against an
 * in-memory database. The constructor seeds the company row, loads the global company and period
 * values and installs a principal with the insert, modify and posting-level roles. Tests register
 * through AlEditar what the user types once a list command opens a screen, run the command, then
 * read the stored row back through Fila.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml.Linq;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using Cyretra.Tests.UilWinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using Xunit;

namespace Cyretra.Tests.UilWinContPeriodo {
    /// <summary>
    /// Los períodos de Contabilidad (010) por su lista (PeriodoMngViewModel) y su pantalla (PeriodoViewModel), como la
    /// usa el usuario, sobre la compañía 1 sin períodos; los valores globales son los que el programa anfitrión carga
    /// al escoger la compañía y el período.
    /// </summary>
    [Collection("BaseDeDatos")]
    public class PeriodoPantallasTests : PantallasWinContEnMemoria {
        public PeriodoPantallasTests() {
            Grupo("Compania", "ConsecutivoCompania", "1", "EsCatalogoGeneral", "N");
            // The global values name company 1 and period 1 and are loaded before any test builds
            // a view model.
            LibGlobalValues.Instance.GetMfcInfo().LoadXml("<Mfc><Compania>1</Compania><Periodo>1</Periodo></Mfc>");
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), new[] { "Periodo.Insertar", "Periodo.Modificar", "Período.Cambiar Primer Nivel Para Asientos" });
        }

        #region Ayudantes
        private static XElement Fila() {
            using (LibDatabase vDb = new LibDatabase()) {
                // Single throws unless the search procedure returns exactly one row, so Fila is
                // only meaningful once one period exists.
                return vDb.LoadFromSp(vDb.ToSpName("Contab", "PeriodoSCH"), null, 30).ToXElement().Elements("GpResult").Single();
            }
        }

        /// <summary>Un período nuevo de tres niveles (1, 1 y 2 caracteres); los otros siete, sin largo, llevan nombre.</summary>
        private static void Niveles(PeriodoViewModel refVm) {
            // Lengths 1, 1 and 2 give a 4-character code with structure X.X.XX, which the
            // report-account test expects.
            refVm.Nivel1 = 1;
            refVm.Nivel2 = 1;
            refVm.Nivel3 = 2;
            refVm.NombreNivel1 = "Grupo";
            refVm.NombreNivel2 = "SubGrupo";
            refVm.NombreNivel3 = "Cuenta";
            refVm.NombreNivel4 = "Nivel 4";
            refVm.NombreNivel5 = "Nivel 5";
            refVm.NombreNivel6 = "Nivel 6";
            refVm.NombreNivel7 = "Nivel 7";
            refVm.NombreNivel8 = "Nivel 8";
            refVm.NombreNivel9 = "Nivel 9";
            refVm.NombreNivel10 = "Nivel 10";
        }
        #endregion

        [Fact]
        public void UnPeriodoSeCreaYSusNivelesCambian() {
            PeriodoMngViewModel vLista = new PeriodoMngViewModel();
            vLista.ExecuteSearchAndInitLookAndFeel();
            Assert.Empty(vLista.Items);
            // The callback must be registered before CreateCommand runs, since the command opens
            // the screen that invokes it.
            AlEditar<PeriodoViewModel>(vVm => { vVm.FechaDeApertura = new DateTime(2023, 1, 1); Niveles(vVm); vVm.CodigoCuentaCapitalSocial = "31015"; });
            vLista.CreateCommand.Execute(null);
            Assert.Equal(new DateTime(2023, 1, 1), vLista.Items.Single().FechaDeApertura);
            Assert.Equal("FechaDeApertura", vLista.VisibleColumns.Single(vC => vC.Header == "Fecha de Apertura").DisplayMemberPath);
            XElement vPeriodo = Fila();
            // The closing date is derived as the end of the opening year: 2023-01-01 gives
            // 2023-12-31.
            Assert.Equal(new DateTime(2023, 12, 31), vPeriodo.Element("FechaDeCierre").ToDate());
            // The capital account "31015" is stored as "3101", cut to the 4 characters of the
            // three levels (1+1+2).
            Assert.Equal(new[] { "1", "1", "1", "2", "0", "Cuenta", "3101", "2" }, new[] { "ConsecutivoPeriodo", "Nivel1", "Nivel2", "Nivel3", "Nivel4", "NombreNivel3", "CodigoCuentaCapitalSocial", "NumeroNivelParaAsientos" }.Select(vPeriodo.GetPropertyString));

            // Seeds the period data the level-change dialog works from: posting level 3 and the
            // three level names.
            Grupo("Periodo", "ConsecutivoPeriodo", "1", "NivelParaAsientos", "3", "NombreNivel1", "Grupo", "NombreNivel2", "SubGrupo", "NombreNivel3", "Cuenta");
            // Choosing "Cuenta", the third level's name, and running the dialog's action is
            // expected to store posting level 3; the casts presume the opened screen is
            // CambiarNivelesParaAsientoViewModel.
            _Usuario.AlEditar = vVm => { ((CambiarNivelesParaAsientoViewModel)vVm).NombreNivel = "Cuenta"; ((CambiarNivelesParaAsientoViewModel)vVm).ExecuteActionCommand.Execute(null); };
            vLista.CambiarPrimerNivelParaAsientoCommand.Execute(null);
            Assert.Equal("3", Fila().GetPropertyString("NumeroNivelParaAsientos"));
            // A fourth level of length 3 is added; the posting level stays at 3 after the update.
            AlEditar<PeriodoViewModel>(vVm => { vVm.Nivel4 = 3; vVm.NombreNivel4 = "Auxiliar"; });
            vLista.UpdateCommand.Execute(null);
            vPeriodo = Fila();
            Assert.Equal(new[] { "3", "Auxiliar", "3" }, new[] { "Nivel4", "NombreNivel4", "NumeroNivelParaAsientos" }.Select(vPeriodo.GetPropertyString));
        }

        [Fact]
        public void LaPantallaAbreEnDatosGeneralesYAlDefinirCuentasDeInformesEnSusCuentas() {
            PeriodoViewModel vVm = new PeriodoViewModel();
            vVm.InitializeViewModel(eAccionSR.Insertar);
            // Insert mode opens on tab 0 and enabled; the report-accounts mode moves to tab 3 and
            // disables editing.
            Assert.Equal(new object[] { 0, true }, new object[] { vVm.SelectedTab, vVm.IsEnabledForAction });
            vVm.InitializeViewModelParaDefinirCuentasInformes();
            Assert.Equal(new object[] { 3, false }, new object[] { vVm.SelectedTab, vVm.IsEnabledForAction });
        }

        [Fact]
        public void LosNivelesYLaFechaDeAperturaSeValidanAlCrearElPeriodo() {
            PeriodoViewModel vVm = new PeriodoViewModel();
            vVm.InitializeViewModel(eAccionSR.Insertar);
            Niveles(vVm);
            // Each change triggers one error: an opening date two months ahead, a zero second
            // level, a code of 1+0+20 = 21 characters over the limit of 20, and "Grupo" repeated
            // as a level name; Error joins all the messages.
            vVm.FechaDeApertura = DateTime.Today.AddMonths(2);
            vVm.Nivel2 = 0;
            vVm.Nivel3 = 20;
            vVm.NombreNivel2 = "Grupo";
            Assert.Contains("Fecha de Apertura: ", vVm.Error);
            Assert.Contains("El Grupo no puede ser cero.", vVm.Error);
            Assert.Contains("La longitud del código no puede ser mayor a 20", vVm.Error);
            Assert.Contains("No se admiten nombres de Niveles repetidos", vVm.Error);
            // Giving Nivel5 a length and then clearing Nivel4 still leaves Nivel4 at 0.
            vVm.Nivel5 = 2;
            vVm.Nivel4 = 0;
            Assert.Equal(0, vVm.Nivel4);
        }

        [Fact]
        public void LasCuentasDeInformesSeAjustanALaEstructuraDeNiveles() {
            PeriodoViewModel vVm = new PeriodoViewModel();
            vVm.InitializeViewModel(eAccionSR.Insertar);
            Niveles(vVm);
            // With zeros to the right, "31" is padded to the code length: 4 characters give
            // "3100", adding a level of 2 gives "310000", and shortening level 3 to 1 gives
            // "31000".
            vVm.CuentaConCerosALaDerecha = true;
            vVm.ChooseCodigoCuentaCierreDelEjercicioCommand.Execute("31");
            Assert.Equal(new[] { "3100", "X.X.XX", "4 Caracteres" }, new[] { vVm.CodigoCuentaCierreDelEjercicio, vVm.EstructActualCodigo, vVm.LongitudActualCodigo });
            vVm.Nivel4 = 2;
            Assert.Equal("310000", vVm.CodigoCuentaCierreDelEjercicio);
            vVm.Nivel3 = 1;
            Assert.Equal("31000", vVm.CodigoCuentaCierreDelEjercicio);
        }
    }
}
