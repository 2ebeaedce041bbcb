/*
 * Drives the accounting screens and processes through their menus, MEF screens and ViewModels, on
 * top of the tables the base class installs. The constructor seeds company 1 and period 1 with
 * stored-procedure inserts, loads the Compania and Periodo memory groups and the Mfc data, and
 * grants every listed action on four modules. Tests play the user either with AlEditar, which
 * accepts the editor's action, or with AlMostrar, which leaves the callback to run the screen's
 * own command. They then check the tables directly through Columna. Export tests write into the
 * temp folder and poll the finished flag with Esperar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Uil.WinCont;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Xunit;

namespace Cyretra.Tests.UilWinCont {
    /// <summary>
    /// Las pantallas y procesos de Contabilidad (010) por sus menús, sus pantallas MEF y sus ViewModels, sobre la
    /// compañía 1 con el período 1 (2023): dos auxiliares de empleados (A1 con asientos), un centro de costos, dos cuentas y dos comprobantes.
    /// </summary>
    [Collection("BaseDeDatos")]
    public class WinContPantallasTests : PantallasWinContEnMemoria {
        public WinContPantallasTests() {
            // Month 3 of the period is open, and two levels are defined, with asiento entries at
            // level 2; the month and level tests below change these values.
            Insertar("Periodo", "ConsecutivoCompania", 1, "ConsecutivoPeriodo", 1, "FechaDeApertura", new DateTime(2023, 1, 1), "FechaDeCierre", new DateTime(2023, 12, 31),
                "PeriodoCerrado", "N", "Mes3Cerrado", "N", "Nivel1", 1, "NombreNivel1", "Grupo", "Nivel2", 2, "NombreNivel2", "SubGrupo", "NumeroNivelParaAsientos", 2);
            Insertar("Auxiliar", "ConsecutivoPeriodo", 1, "Consecutivo", 1, "Codigo", "A1", "Nombre", "Ana", "TipodeAuxiliar", "2");
            Insertar("Auxiliar", "ConsecutivoPeriodo", 1, "Consecutivo", 2, "Codigo", "B2", "Nombre", "Beto", "TipodeAuxiliar", "2");
            Insertar("CentroDeCostos", "ConsecutivoCompania", 1, "ConsecutivoPeriodo", 1, "Consecutivo", 1, "Codigo", "C1", "Descripcion", "Ventas");
            Insertar("Cuenta", "ConsecutivoPeriodo", 1, "Codigo", "1101", "ConsecutivoCompania", 1, "Descripcion", "Caja", "TieneSubCuentas", "N", "MetodoAjuste", "0", "SaldoInicial", 100m);
            Insertar("Comprobante", "ConsecutivoPeriodo", 1, "Numero", "0001", "Fecha", new DateTime(2023, 3, 5), "Descripcion", "Venta", "Status", "1", "EsDeApertura", "N");
            // The single asiento uses auxiliary A1 and cost center C1, which is why neither can be
            // deleted in the tests below.
            Insertar("Asiento", "ConsecutivoPeriodo", 1, "NumeroComprobante", "0001", "ConsecutivoAsiento", 1, "CuentaContable", "1101", "MontoDebe", 40m, "TipodeAuxiliar", "2", "CodigoAuxiliar", "A1", "CodigoCentroDeCostos", "C1");
            // Grupo replaces the whole named group, so a later call keeps only the pairs it
            // passes.
            Grupo("Compania", "ConsecutivoCompania", "1", "UsaAuxiliares", "S", "UsaCentroDeCostos", "S", "EsCatalogoGeneral", "N");
            Grupo("Periodo", "ConsecutivoPeriodo", "1", "FechaApertura", "2023-01-01", "FechaCierre", "2023-12-31", "FechaCierre3", "2023-03-31", "Mes3Cerrado", "N");
            // The Mfc data names company 1 and period 1, matching the seeded rows.
            LibGlobalValues.Instance.GetMfcInfo().LoadXml("<Mfc><Compania>1</Compania><Periodo>1</Periodo></Mfc>");
            string[] vModulos = { "Auxiliar", "Centro de Costo", "Parámetros Contabilidad", "Periodo" };
            string[] vAcciones = { "Insertar", "Modificar", "Eliminar", "Consultar", "Cambiar Código Auxiliar", "Unificar Auxiliares", "Cambiar Código Centro de Costo" };
            // Every module gets every action, 4 × 7 = 28 rights such as "Auxiliar.Insertar"; tests
            // that check refused commands replace this principal.
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), vModulos.SelectMany(vM => vAcciones.Select(vA => vM + "." + vA)).ToArray());
        }

        #region Ayudantes
        /// <summary>Una fila de una tabla de Contab, o del esquema que se nombra ("Comun.Tabla").</summary>
        internal static void Insertar(string valTabla, params object[] valPares) {
            // Name-value pairs are read two at a time; an odd count throws
            // IndexOutOfRangeException at the last name.
            LibGpParams vParams = new LibGpParams();
            for (int vI = 0; vI < valPares.Length; vI += 2) {
                object vValor = valPares[vI + 1];
                // The value's runtime type picks the parameter kind: int, decimal with 2 as its
                // last argument, or DateTime; anything else is cast to string, so a long or bool
                // value throws InvalidCastException.
                if (vValor is int) { vParams.AddInInteger((string)valPares[vI], (int)vValor); }
                else if (vValor is decimal) { vParams.AddInDecimal((string)valPares[vI], (decimal)vValor, 2); }
                else if (vValor is DateTime) { vParams.AddInDateTime((string)valPares[vI], (DateTime)vValor); }
                else { vParams.AddInString((string)valPares[vI], (string)vValor, 100); }
            }
            using (LibDatabase vDb = new LibDatabase()) {
                // A dotted name supplies its own schema: "Comun.CriterioDeDistribucion" calls the
                // CriterioDeDistribucionINS procedure of Comun, while "Cuenta" calls CuentaINS of
                // Contab.
                string[] vNombre = valTabla.Contains('.') ? valTabla.Split('.') : new[] { "Contab", valTabla };
                // Runs without a transaction, one call per row.
                vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(vNombre[0], vNombre[1] + "INS"), vParams.Get());
            }
        }

        private static string[] Columna(string valTabla, string valColumna) {
            using (LibDatabase vDb = new LibDatabase()) {
                // Calls the table's SCH procedure in Contab with no parameters and returns the
                // column from each GpResult row, in the order the procedure gives them; only
                // Contab tables can be read this way.
                return vDb.LoadFromSp(vDb.ToSpName("Contab", valTabla + "SCH"), null, 30).ToXElement().Elements("GpResult").Select(vF => vF.GetPropertyString(valColumna)).ToArray();
            }
        }

        /// <summary>El usuario de una pantalla de proceso: la llena y ejecuta lo que ella ofrece.</summary>
        private void AlMostrar<TVM>(Action<TVM> valUsuario) where TVM : class {
            // Unlike AlEditar, no ActionCommand runs here, so the callback itself must execute
            // whatever the process screen offers.
            _Usuario.AlEditar = vVm => valUsuario((TVM)vVm);
        }

        private static void Menu(ILibMenuMultiFile valMenu, eAccionSR valAccion) {
            // Passes the memory groups set by Grupo, so the menu sees the company and period
            // values the test last loaded.
            valMenu.Ejecuta(valAccion, 1, LibGlobalValues.Instance.GetAppMemInfo().GlobalValues);
        }

        /// <summary>Espera a que termine el proceso en segundo plano de una exportación.</summary>
        private static void Esperar(Func<bool> valTerminado) {
            // Polls every 50 ms up to 200 times, about 10 seconds in all, and returns after that
            // even if the process has not finished.
            for (int vI = 0; vI < 200 && !valTerminado(); vI++) {
                Thread.Sleep(50);
            }
        }

        private static string Archivo(string valNombre) {
            // Builds a name inside the system temp folder; a subfolder part such as "NoExiste/" is
            // kept, giving a path into a folder that does not exist.
            return Path.Combine(Path.GetTempPath(), valNombre);
        }
        #endregion

        [Fact]
        public void AuxiliaresSeBuscanCreanModificanYNoSeEliminaElQueTieneAsientos() {
            AuxiliarMngViewModel vLista = new AuxiliarMngViewModel();
            // The list holds rows as soon as it is constructed, in the order A1, B2.
            Assert.Equal(new[] { "A1", "B2" }, vLista.Items.Select(vA => vA.Codigo));
            // This callback serves CreateCommand and is replaced before UpdateCommand opens its
            // own editor.
            AlEditar<AuxiliarViewModel>(vVm => { vVm.Codigo = "C3"; vVm.Nombre = "Carla"; });
            vLista.CreateCommand.Execute(null);
            AlEditar<AuxiliarViewModel>(vVm => vVm.Nombre = "Beto Ruiz");
            vLista.CurrentItem = vLista.Items.First(vA => vA.Codigo == "B2");
            vLista.UpdateCommand.Execute(null);
            // Cleared before the delete, so no edit is applied if an editor opens.
            _Usuario.AlEditar = null;
            vLista.CurrentItem = vLista.Items.First(vA => vA.Codigo == "A1");
            vLista.DeleteCommand.Execute(null);
            // A1 is still listed because its asiento blocks the delete, and C3 was added at the
            // end.
            Assert.Equal(new[] { "A1", "B2", "C3" }, vLista.Items.Select(vA => vA.Codigo));
            // Reading the table confirms the stored names, not just what the list shows.
            Assert.Equal(new[] { "Ana", "Beto Ruiz", "Carla" }, Columna("Auxiliar", "Nombre"));
        }

        [Fact]
        public void UnAuxiliarCambiaDeCodigoYSeUnificaConOtro() {
            AuxiliarMngViewModel vLista = new AuxiliarMngViewModel();
            vLista.CurrentItem = vLista.Items.First(vA => vA.Codigo == "B2");
            // B2 cannot take A1, a code already in use, so the table is unchanged.
            AlEditar<AuxiliarCambiarCodigoViewModel>(vVm => { vVm.NuevoCodigo = "A1"; vVm.ConfirmeNuevoCodigo = "A1"; });
            vLista.CambiarCodigoCommand.Execute(null);
            Assert.Equal(new[] { "A1", "B2" }, Columna("Auxiliar", "Codigo"));
            AlEditar<AuxiliarCambiarCodigoViewModel>(vVm => { vVm.NuevoCodigo = "B9"; vVm.ConfirmeNuevoCodigo = "B9"; });
            vLista.CambiarCodigoCommand.Execute(null);
            // The list shows the new code without a reload.
            Assert.Equal(new[] { "A1", "B9" }, vLista.Items.Select(vA => vA.Codigo));
            vLista.CurrentItem = vLista.Items.First(vA => vA.Codigo == "A1");
            AlEditar<AuxiliarUnificarAuxiliarViewModel>(vVm => vVm.SustituirPor = "B9");
            // Unifying removes A1 and moves its asiento to B9.
            vLista.UnificarAuxiliarCommand.Execute(null);
            Assert.Equal(new[] { "B9" }, vLista.Items.Select(vA => vA.Codigo));
            Assert.Equal(new[] { "B9" }, Columna("Asiento", "CodigoAuxiliar"));
        }

        [Fact]
        public void LosCentrosDeCostosSeCreanCambianDeCodigoYElUsadoNoSeElimina() {
            CentroDeCostosMngViewModel vLista = new CentroDeCostosMngViewModel();
            // Unlike the auxiliary list, this list needs an explicit search before Items holds
            // rows.
            vLista.ExecuteSearchAndInitLookAndFeel();
            Assert.Equal(new[] { "C1" }, vLista.Items.Select(vC => vC.Codigo));
            AlEditar<CentroDeCostosViewModel>(vVm => { vVm.Codigo = "C2"; vVm.Descripcion = "Compras"; });
            vLista.CreateCommand.Execute(null);
            _Usuario.AlEditar = null;
            vLista.CurrentItem = vLista.Items.First(vC => vC.Codigo == "C1");
            // C1 is used by the asiento, so the delete leaves it in place.
            vLista.DeleteCommand.Execute(null);
            AlEditar<CentroDeCostosCambiarCodigoViewModel>(vVm => { vVm.NuevoCodigo = "C7"; vVm.ConfirmeNuevoCodigo = "C7"; });
            vLista.CurrentItem = vLista.Items.First(vC => vC.Codigo == "C1");
            vLista.CambiarCodigoCommand.Execute(null);
            // The codes are sorted before comparing, so the check does not depend on list order.
            Assert.Equal(new[] { "C2", "C7" }, vLista.Items.Select(vC => vC.Codigo).OrderBy(vC => vC));
            // The asiento follows the renamed cost center.
            Assert.Equal(new[] { "C7" }, Columna("Asiento", "CodigoCentroDeCostos"));
        }
    
        [Fact]
        public void UnMesSeCierraYLuegoSeReabrePorSuMenu() {
            // ArrayMesCerrado offers exactly one month, and the column that changes is
            // Mes3Cerrado.
            AlMostrar<AbrirCerrarMesViewModel>(vVm => { vVm.MesCerrado = vVm.ArrayMesCerrado.Single(); vVm.ExecuteActionCommand.Execute(null); });
            Menu(new clsAbrirCerrarMesMenu(), eAccionSR.Editar);
            // Editar on this menu closes the month, which is stored as S.
            Assert.Equal("S", Columna("Periodo", "Mes3Cerrado").Single());
            // The Periodo group is rewritten to say month 3 is closed, matching the table, before
            // Abrir reopens the month.
            Grupo("Periodo", "ConsecutivoPeriodo", "1", "FechaCierre", "2023-12-31", "FechaCierre3", "2023-03-31", "Mes3Cerrado", "S");
            Menu(new clsAbrirCerrarMesMenu(), eAccionSR.Abrir);
            Assert.Equal("N", Columna("Periodo", "Mes3Cerrado").Single());
        }

        [Fact]
        public void ElNivelParaAsientosYElDeImpresionCambianAlNivelEscogido() {
            // Both groups describe the two levels, and asiento entries start at level 2.
            Grupo("Periodo", "ConsecutivoPeriodo", "1", "NivelParaAsientos", "2", "NombreNivel1", "Grupo", "NombreNivel2", "SubGrupo");
            Grupo("Niveles", "NumeroNivelParaImpresion", "2", "Nivel1", "1", "NombreNivel1", "Grupo", "Nivel2", "2", "NombreNivel2", "SubGrupo");
            // Picking the level named Grupo moves asiento entries to level 1.
            AlMostrar<CambiarNivelesParaAsientoViewModel>(vVm => { vVm.NombreNivel = "Grupo"; vVm.ExecuteActionCommand.Execute(null); });
            Menu(new clsCambiarNivelParaAsientosMenu(), eAccionSR.Modificar);
            // The print screen offers a single level name, which ends up stored as level 2.
            AlMostrar<CambiarNivelParaImprimirViewModel>(vVm => { vVm.NombreNivel = vVm.ArrayNombreNivel.Single(); vVm.ExecuteActionCommand.Execute(null); });
            Menu(new clsCambiarNivelParaImpresionMenu(), eAccionSR.Modificar);
            Assert.Equal(new[] { "1", "2" }, new[] { Columna("Periodo", "NumeroNivelParaAsientos").Single(), Columna("Periodo", "NumeroNivelParaImpresion").Single() });
        }
    
        [Fact]
        public void LosAuxiliaresSeGeneranDesdeLosClientes() {
            // Adm.Cliente is not among the installed tables, so the test creates it and its INS
            // and SCH procedures before Insertar can add a client.
            new LibDbo().Create("Adm.Cliente", "CREATE TABLE Adm.Cliente (\nConsecutivoCompania NUMERIC(10,0),\nCodigo VARCHAR(10),\nNombre VARCHAR(60),\nNumeroRIF VARCHAR(20))");
            using (LibStoredProc vSp = new LibStoredProc()) {
                vSp.CreateStoredProcedure("Adm.Gp_ClienteINS", "", "");
                vSp.CreateStoredProcedure("Adm.Gp_ClienteSCH", "", "");
            }
            Insertar("Adm.Cliente", "ConsecutivoCompania", 1, "Codigo", "CL1", "Nombre", "Cliente Uno", "NumeroRIF", "J-1");
            AuxiliarMngViewModel vLista = new AuxiliarMngViewModel();
            // Each client becomes an auxiliary under the client's code, listed after A1 and B2.
            vLista.GenerarAuxiliarClientesCommand.Execute(null);
            Assert.Equal(new[] { "A1", "B2", "CL1" }, vLista.Items.Select(vA => vA.Codigo));
            // Quien no puede insertar auxiliares no los genera.
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), new[] { "Auxiliar.Consultar", "Auxiliar.Modificar" });
            // Without Auxiliar.Insertar, neither the client nor the supplier generation command
            // can run.
            Assert.False(vLista.GenerarAuxiliarClientesCommand.CanExecute(null) || vLista.GenerarAuxiliarProveedoresCommand.CanExecute(null));
        }

        [Fact]
        public void LaEstructuraDeCostoSeAsignaALaCuentaEscogida() {
            // A parent account with sub-accounts, which the screen chooses below by code "11".
            Insertar("Cuenta", "ConsecutivoPeriodo", 1, "Codigo", "11", "ConsecutivoCompania", 1, "Descripcion", "Disponible", "TieneSubCuentas", "S", "TipoCuenta", "1", "MetodoAjuste", "0");
            // The dotted name sends this row to the Comun schema, with Consecutivo 4.
            Insertar("Comun.CriterioDeDistribucion", "ConsecutivoCompania", 1, "Consecutivo", 4, "Codigo", "CR4", "Descripcion", "Por ventas");
            AlMostrar<AsignarEstructuraDeCostoViewModel>(vVm => {
                vVm.ChooseCodigoCuentaCommand.Execute("11");
                vVm.TipoCosto = eTipoCosto.INDIRECTO;
                vVm.ChooseCodigoCriterioDeDistribucionCommand.Execute("CR4");
                // The callback chooses the account, cost type and criterion, then runs the
                // assignment itself; no ActionCommand follows.
                vVm.AsignarEstructuraDeCostoCommand.Execute(null);
            });
            Menu(new clsAsignarEstructuraDeCostoMenu(), eAccionSR.Modificar);
            // Reads the last row that Contab.CuentaSCH returns and expects INDIRECTO stored as "1"
            // and the criterion's Consecutivo 4.
            Assert.Equal(new[] { "1", "4" }, new[] { "TipoCosto", "ConsecutivoCriterioDeDistribucion" }.Select(vC => Columna("Cuenta", vC).Last()));
        }

        [Fact]
        public void LosParametrosContablesSeLeenYSeModificanSoloConLaCuentaDeReexpresionCompleta() {
            // The installed value, read before any change, is what ReadCommand must show.
            string vInstalado = Columna("ParametrosGen", "NombreBalanceGeneral").Single();
            ParametrosContabilidadMngViewModel vLista = new ParametrosContabilidadMngViewModel();
            string vLeido = null;
            AlMostrar<ParametrosContabilidadViewModel>(vVm => vLeido = vVm.ViewModelParametrosGen.NombreBalanceGeneral);
            // ReadCommand opens the editor, whose callback only records the name.
            vLista.ReadCommand.Execute(null);
            AlMostrar<ParametrosContabilidadViewModel>(vVm => {
                vVm.ViewModelParametrosGen.NombreBalanceGeneral = "Balance de Prueba";
                vVm.ModificarCommand.Execute(null);
                // With the default conversion setting, ModificarCommand leaves DialogResult false;
                // once ExpresarBalancesEnDiferentesMonedas is set, the second call goes through.
                Assert.False(vVm.DialogResult);
                vVm.ViewModelParametrosConciliacion.ExpresarBalancesEnDiferentesMonedas = eExpresarBalancesEnMonedaExtrangera.ConBaseEnUnicaMonedaFuncional;
                vVm.ModificarCommand.Execute(null);
            });
            vLista.UpdateCommand.Execute(null);
            // Compares the value the read showed and the value now stored against the installed
            // value and the new one.
            Assert.Equal(new[] { vInstalado, "Balance de Prueba" }, new[] { vLeido, Columna("ParametrosGen", "NombreBalanceGeneral").Single() });
            // Con sólo el derecho de consultar se leen, pero no se modifican.
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), new[] { "Parámetros Contabilidad.Consultar" });
            // ReadCommand stays available while UpdateCommand is disabled.
            Assert.Equal(new[] { true, false }, new[] { vLista.ReadCommand.CanExecute(null), vLista.UpdateCommand.CanExecute(null) });
        }

        [Fact]
        public void LosComprobantesSeExportanAUnArchivoYUnaCarpetaQueNoExisteSeRechaza() {
            // Both export attempts are made inside the callback, on the ViewModel the menu opened.
            AlMostrar<ComprobanteExportarDatosViewModel>(vVm => {
                vVm.NombreDelArchivo = Archivo("NoExiste/CO.EXP");
                vVm.CustomActionCommand.Execute(null);
                // A folder that does not exist is refused before the progress panel appears.
                Assert.False(vVm.IsVisibleProgressPanel);
                // A GUID in the name keeps each run's file distinct.
                vVm.NombreDelArchivo = Archivo("CO" + Guid.NewGuid().ToString("N") + ".EXP");
                vVm.CustomActionCommand.Execute(null);
                Esperar(() => vVm.DialogResult);
                // The seeded comprobante number must appear in the file.
                Assert.Contains("0001", File.ReadAllText(vVm.NombreDelArchivo));
            });
            Menu(new clsExportarComprobantesMenu(), eAccionSR.Modificar);
        }

        [Fact]
        public void ElCatalogoDeCuentasSeExportaDesdeImportarExportarYUnaCarpetaQueNoExisteSeRechaza() {
            UIMefWinContImportarExportar vPantalla = new UIMefWinContImportarExportar();
            vPantalla.InitializeIfNecessary();
            string vArchivo = Archivo("CU" + Guid.NewGuid().ToString("N") + ".EXP");
            AlMostrar<CuentaExportarDatosViewModel>(vVm => {
                vVm.NombreDelArchivo = Archivo("NoExiste/CU.EXP");
                vVm.CustomActionCommand.Execute(null);
                vVm.NombreDelArchivo = vArchivo;
                vVm.CustomActionCommand.Execute(null);
            });
            // Finds the single ribbon button labelled "Exportar Cuentas" across all tabs and
            // groups and runs it, which opens the export screen handled by the callback above.
            vPantalla.RibbonTabData.SelectMany(vT => vT.GroupDataCollection).SelectMany(vG => vG.ControlDataCollection).Single(vB => vB.Label == "Exportar Cuentas").Command.Execute(null);
            // The seeded account 1101 appears in the exported catalog.
            Assert.Contains("1101", File.ReadAllText(vArchivo));
        }

        [Fact]
        public void LosDatosDeAxISeExportanYUnNombreDeMasDeOchoLetrasSeRechaza() {
            // "AX" plus six digits gives eight letters before the extension, which is within the
            // limit; "NombreLargo" has eleven and is refused.
            string vArchivo = Archivo("AX" + new Random().Next(100000, 999999) + ".exp");
            AlMostrar<AxIExportarDatosViewModel>(vVm => {
                vVm.NombreDelArchivo = Archivo("NombreLargo.exp");
                vVm.CustomActionCommand.Execute(null);
                Assert.False(vVm.IsVisibleProgressPanel);
                vVm.NombreDelArchivo = vArchivo;
                vVm.CustomActionCommand.Execute(null);
                Esperar(() => vVm.DialogResult);
            });
            Menu(new clsExportarDatosAxiMenu(), eAccionSR.Modificar);
            // The file is read only after the menu returns, once the wait inside the callback is
            // over.
            Assert.Contains("1101", File.ReadAllText(vArchivo));
        }

        [Fact]
        public void LosDatosDeISLRSeExportanALaCarpetaEscogidaYUnaCarpetaQueNoExisteSeRechaza() {
            // This replaces the Compania group, and the export names its file after Nombre.
            Grupo("Compania", "ConsecutivoCompania", "1", "Codigo", "1", "Nombre", "Mi Empresa");
            // A fresh folder for each run, so exactly one file is found in it afterwards.
            string vCarpeta = Directory.CreateDirectory(Archivo("ISLR" + Guid.NewGuid().ToString("N"))).FullName;
            AlMostrar<ISLRExportarDatosViewModel>(vVm => {
                // A subfolder that was never created counts as missing.
                vVm.RutaDelArchivo = Path.Combine(vCarpeta, "NoExiste");
                vVm.CustomActionCommand.Execute(null);
                Assert.False(vVm.IsVisibleProgressPanel);
                vVm.RutaDelArchivo = vCarpeta;
                vVm.CustomActionCommand.Execute(null);
                Esperar(() => vVm.DialogResult);
            });
            Menu(new clsExportarDatosISLRMenu(), eAccionSR.Modificar);
            // The space in "Mi Empresa" is dropped from the file name prefix.
            Assert.StartsWith("DER_MiEmpresa_", Path.GetFileName(Directory.GetFiles(vCarpeta).Single()));
        }
    }
}
