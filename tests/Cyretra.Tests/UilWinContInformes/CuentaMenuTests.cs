/*
 * Tests on the account reports of `clsCuentaMenu`, its account pickers and the asset-group input
 * layer, using the helpers of the in-memory base class (`Insertar`, `Grupo`, `_Usuario`,
 * `_Salida`). The constructor seeds accounts, three vouchers and the period, level and parameter
 * groups. It also sets company 1 and period 1 and grants asset-group permissions. It points the
 * renderer at a temp folder and empties that folder, so any report file found later was written by
 * the current test. `Informe` makes the user hook fill the chosen report's parameters and run it.
 * It then reads the rendered text file, so each report test compares tab-separated rows. Other
 * tests call the pickers by reflection, capture the export formats requested through a custom
 * message service, and drive `clsGrupoDeActivosIpl` directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Xml;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Uil.WinCont;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Uil;
using LibCyretra.Reportes;
using Xunit;
using Cyretra.Tests.UilWinCont;
using static Cyretra.Tests.UilWinCont.WinContPantallasTests;

namespace Cyretra.Tests.UilWinContInformes {
    /// <summary>
    /// Los informes de cuentas de clsCuentaMenu, sus selectores de cuentas y el grupo de activos de la generación anterior,
    /// sobre la compañía 1 con el período 1 (2023), de niveles 1, 1 y 2 caracteres: las cuentas 1 y 11 de título, 1101 Caja
    /// (saldo inicial 100), 1102 Banco en dólares (50, moneda extranjera) y 2101 Proveedores, con tres comprobantes.
    /// (La prueba de las cuentas de título agrega 3000, 3100 y 3101 con ceros a la derecha.)
    /// </summary>
    [Collection("BaseDeDatos")]
    public class CuentaMenuTests : PantallasWinContEnMemoria {
        /// <summary>
        /// The renderer writes each report here as its title plus ".txt".
        /// </summary>
        private readonly string _Carpeta = Path.Combine(Path.GetTempPath(), "InformesCuentaMenu");

        public CuentaMenuTests() {
            Cuenta("1", "Activo", "S", 0m);
            Cuenta("11", "Disponible", "S", 0m);
            Cuenta("1101", "Caja", "N", 100m);
            // The extra pairs mark 1102 as a foreign-currency account in USD and as a fixed-asset
            // account. The diff-currency report and the picker rules below depend on this.
            Cuenta("1102", "Banco USD", "N", 50m, "EsMonedaExtranjera", "S", "CodigoMoneda", "USD", "EsActivoFijo", "S");
            Cuenta("2101", "Proveedores", "N", 0m);
            Comprobante("0001", new DateTime(2023, 1, 10), "1101", 40m, 0m, "2101", 0m, 40m);
            Comprobante("0002", new DateTime(2023, 2, 15), "1102", 30m, 0m, "1101", 0m, 30m);
            Comprobante("0003", new DateTime(2023, 3, 20), "1102", 0m, 5m, "2101", 5m, 0m);
            Grupo("Periodo", "ConsecutivoPeriodo", "1", "FechaApertura", "2023-01-01", "FechaCierre", "2023-12-31");
            // Levels of 1, 1 and 2 characters give codes such as 1, 11 and 1101.
            Grupo("Niveles", "Nivel1", "1", "NombreNivel1", "Grupo", "Nivel2", "1", "NombreNivel2", "SubGrupo", "Nivel3", "2", "NombreNivel3", "Cuenta", "NumeroNivelParaImpresion", "3");
            Grupo("Parametros", "InformeMonedaExtranjera", "N", "valValidarCuentaTitulo", "S");
            LibGlobalValues.Instance.GetMfcInfo().LoadXml("<Mfc><Compania>1</Compania><Periodo>1</Periodo></Mfc>");
            Thread.CurrentPrincipal = new GenericPrincipal(new CustomIdentity("PRUEBA"), new[] { "Grupo De Activos.Insertar", "Grupo De Activos.Modificar", "Grupo De Activos.Eliminar" });
            LibRenderer.CarpetaDeInformes = _Carpeta;
            // Leftover files from earlier runs are deleted, so that `Informe` returning null means
            // this run rendered nothing.
            if (Directory.Exists(_Carpeta)) {
                Directory.Delete(_Carpeta, true);
            }
        }

        #region Ayudantes
        private static void Cuenta(string valCodigo, string valDescripcion, string valDeTitulo, decimal valSaldoInicial, params object[] valOtros) {
            // Every account belongs to period 1 of company 1. `valDeTitulo` "S" marks a title
            // account, and any extra name/value pairs are appended to the insert.
            Insertar("Cuenta", new object[] { "ConsecutivoPeriodo", 1, "Codigo", valCodigo, "ConsecutivoCompania", 1, "Descripcion", valDescripcion, "TieneSubCuentas", valDeTitulo, "SaldoInicial", valSaldoInicial }.Concat(valOtros).ToArray());
        }

        /// <summary>Un comprobante del período 1 con dos asientos: cuenta, debe y haber de cada uno.</summary>
        private static void Comprobante(string valNumero, DateTime valFecha, string valCuenta1, decimal valDebe1, decimal valHaber1, string valCuenta2, decimal valDebe2, decimal valHaber2) {
            // The voucher is inserted with status "1" and as not being an opening voucher. Its two
            // lines are numbered 1 and 2.
            Insertar("Comprobante", "ConsecutivoPeriodo", 1, "Numero", valNumero, "Fecha", valFecha, "Descripcion", "Comprobante " + valNumero, "Status", "1", "EsDeApertura", "N");
            Insertar("Asiento", "ConsecutivoPeriodo", 1, "NumeroComprobante", valNumero, "ConsecutivoAsiento", 1, "CuentaContable", valCuenta1, "Descripcion", "Asiento 1", "MontoDebe", valDebe1, "MontoHaber", valHaber1);
            Insertar("Asiento", "ConsecutivoPeriodo", 1, "NumeroComprobante", valNumero, "ConsecutivoAsiento", 2, "CuentaContable", valCuenta2, "Descripcion", "Asiento 2", "MontoDebe", valDebe2, "MontoHaber", valHaber2);
        }

        /// <summary>
        /// Corre el menú de cuentas; en la pantalla de informes, el usuario llena los parámetros del informe que ofrece y pide
        /// su salida (la acción de la pantalla). Devuelve las líneas del archivo que dejó el renderizador, o null si no dejó ninguno.
        /// </summary>
        private string[] Informe<TVM>(string valTitulo, Action<TVM> valParametros) where TVM : class {
            // The reports screen is opened by the menu. The hook casts its selected report to the
            // expected view model, sets the parameters and runs the screen's action, which renders
            // the file.
            _Usuario.AlEditar = vVm => {
                LibReportsViewModel vPantalla = (LibReportsViewModel)vVm;
                valParametros((TVM)vPantalla.SelectedReport);
                vPantalla.ActionCommand.Execute(null);
            };
            ((ILibMenuMultiFile)new clsCuentaMenu()).Ejecuta(eAccionSR.Consultar, 1, LibGlobalValues.Instance.GetAppMemInfo().GlobalValues);
            string vArchivo = Path.Combine(_Carpeta, valTitulo + ".txt");
            // `Skip(2)` drops the file's first two lines so only data rows are compared. A missing
            // file yields null, which callers use to detect that no report was produced.
            return File.Exists(vArchivo) ? File.ReadAllLines(vArchivo).Skip(2).ToArray() : null;
        }

        #endregion

        [Fact]
        public void ElInformeDeSaldosMensualesDaElSaldoDeCadaCuentaAlFinalDeCadaMes() {
            string[] vFilas = Informe<clsInformeDeSaldosMensualesViewModel>("Informe De Saldos Mensuales", vVm => {
                vVm.CuentaDesde = "1101";
                vVm.CuentaHasta = "1102";
                vVm.FechaFinal = new DateTime(2023, 3, 31);
            });
            // Balances start from the initial balance. Caja is 100 + 40 = 140 in January, then 140
            // − 30 = 110 in February and unchanged in March. Banco USD is 50, then 50 + 30 = 80,
            // then 80 − 5 = 75. Months without movement still produce a row.
            Assert.Equal(new[] {
                "1101\tCaja\tEnero 2023\t40.00\t0.00\t140.00", "1101\tCaja\tFebrero 2023\t0.00\t30.00\t110.00", "1101\tCaja\tMarzo 2023\t0.00\t0.00\t110.00",
                "1102\tBanco USD\tEnero 2023\t0.00\t0.00\t50.00", "1102\tBanco USD\tFebrero 2023\t30.00\t0.00\t80.00", "1102\tBanco USD\tMarzo 2023\t0.00\t5.00\t75.00" }, vFilas);
            // A range with no accounts produces a file with no data rows, so the result is empty
            // rather than null.
            Assert.Empty(Informe<clsInformeDeSaldosMensualesViewModel>("Informe De Saldos Mensuales", vVm => { vVm.CuentaDesde = "3000"; vVm.CuentaHasta = "3999"; }));
        }

        [Fact]
        public void LasCuentasDeTituloSumanSusSubcuentasHastaElNivelDeDetalleYDesdeLaFechaInicial() {
            Grupo("Compania", "UsaCeroALaDerecha", "S");
            Cuenta("3000", "Patrimonio", "S", 0m);
            Cuenta("3100", "Capital", "S", 0m);
            Cuenta("3101", "Capital social", "N", 0m);
            Comprobante("0004", new DateTime(2023, 2, 20), "2101", 100m, 0m, "3101", 0m, 100m);
            string[] vFilas = Informe<clsInformeDeSaldosMensualesViewModel>("Informe De Saldos Mensuales", vVm => {
                // The second level-of-detail option limits rows to title accounts here. Only 1,
                // 11, 3000 and 3100 appear, and detail accounts such as 1101 do not.
                vVm.NivelDeDetalle = vVm.ArrayNivelDeDetalle[1];
                vVm.FechaFinal = new DateTime(2023, 3, 31);
                vVm.FechaInicial = new DateTime(2023, 2, 1);
            });
            // Activo sums 1101 and 1102. January's movement still counts toward the balance even
            // though it falls before `FechaInicial` and gets no row. That gives 150 + 40 = 190 in
            // February, where the 30 debit and 30 credit cancel, and 190 − 5 = 185 in March. With
            // trailing zeros on, 3000 and 3100 both collect 3101's 100 credit as −100.
            Assert.Equal(new[] { "1\tActivo\tFebrero 2023\t30.00\t30.00\t190.00", "1\tActivo\tMarzo 2023\t0.00\t5.00\t185.00",
                "11\tDisponible\tFebrero 2023\t30.00\t30.00\t190.00", "11\tDisponible\tMarzo 2023\t0.00\t5.00\t185.00",
                "3000\tPatrimonio\tFebrero 2023\t0.00\t100.00\t-100.00", "3000\tPatrimonio\tMarzo 2023\t0.00\t0.00\t-100.00",
                "3100\tCapital\tFebrero 2023\t0.00\t100.00\t-100.00", "3100\tCapital\tMarzo 2023\t0.00\t0.00\t-100.00" }, vFilas);
        }

        /// <summary>El servicio que recibe los informes pedidos: anota con qué formato se piden.</summary>
        private class Formatos : LibConsoleMessagesService, ILibMessagesService {
            internal readonly List<eExportFileFormat> Pedidos = new List<eExportFileFormat>();

            void ILibMessagesService.ShowReport(ILibRpt valReport) {
                // Records the format of each report handed to the service instead of rendering it;
                // the cast assumes every report is a `clsInformeDeCuentas`.
                Pedidos.Add(((Cyretra.Contab.Brl.WinCont.Reportes.clsInformeDeCuentas)valReport).ExportFileFormat);
            }
        }

        [Fact]
        public void ElLibroElectronicoTxtPideElInformeComoArchivoDeTexto() {
            Formatos vServicio = new Formatos();
            LibMessages.Service = vServicio;
            clsInformesVariosViewModel vPantalla = new clsInformesVariosViewModel();
            vPantalla.GenerarATxtCommand.Execute(null);
            vPantalla.GenerarAExcelCommand.Execute(null);
            // The text command asks for TXT and the Excel command for XLS, in that order.
            Assert.Equal("TXT XLS", string.Join(" ", vServicio.Pedidos));
        }

        [Fact]
        public void UnaFechaFueraDelPeriodoNoDaInforme() {
            // A final date in 2024 lies outside the 2023 period, so no file is written and the
            // period message is printed.
            Assert.Null(Informe<clsInformeDeSaldosMensualesViewModel>("Informe De Saldos Mensuales", vVm => vVm.FechaFinal = new DateTime(2024, 1, 31)));
            Assert.Contains("Esta fecha no pertenece al período actual", _Salida.ToString());
        }

        [Fact]
        public void ElInformeDeDiferenciaCambiariaDaLosMovimientosDeLasCuentasEnMonedaExtranjera() {
            Grupo("Parametros", "InformeMonedaExtranjera", "S");
            string vTitulo = "Asientos de Diferencia Cambiaria por Cuenta Contable";
            // Only 1102 is a foreign-currency account, so only its two movements are listed, with
            // dates as day/month/year. Ending at January 31 gives no rows, because 1102's first
            // movement is on February 15.
            Assert.Equal(new[] { "1102\tBanco USD\tUSD\t15/02/2023\t0002\tAsiento 1\t30.00\t0.00", "1102\tBanco USD\tUSD\t20/03/2023\t0003\tAsiento 1\t0.00\t5.00" },
                Informe<clsInformeMovCuentasDiferenciaCambiariaViewModel>(vTitulo, vVm => { }));
            Assert.Empty(Informe<clsInformeMovCuentasDiferenciaCambiariaViewModel>(vTitulo, vVm => vVm.FechaFinal = new DateTime(2023, 1, 31)));
        }

        [Fact]
        public void ElSelectorDelInformeDeDiferenciaCambiariaOfreceSoloCuentasEnMonedaExtranjeraQueNoSonDeTitulo() {
            clsInformeMovCuentasDiferenciaCambiariaViewModel vVm = new clsInformeMovCuentasDiferenciaCambiariaViewModel();
            vVm.ChooseCuentaDesdeCommand.Execute("");
            // An empty filter leaves one candidate, 1102, as the only non-title foreign-currency
            // account, and it is written into `CuentaDesde`.
            Assert.Equal("1102", vVm.CuentaDesde);
        }

        /// <summary>El selector de cuentas de clsCuentaMenu para el código dado, sin ventana dueña (por reflexión: la prueba no compila contra WPF).</summary>
        private static bool Escoger(string valSelector, string valCodigo) {
            List<LibSearchDefaultValues> vCriterio = new List<LibSearchDefaultValues> { new LibSearchDefaultValues("Codigo", valCodigo) };
            // `ChooseFromInterop` takes three arguments, with the document first. The other
            // pickers take four, with the owner window first. In both shapes, `vArgs.Length - 3`
            // points at the by-reference document slot, which `Invoke` writes back into the array.
            object[] vArgs = valSelector == "ChooseFromInterop" ? new object[] { null, vCriterio, null } : new object[] { null, null, vCriterio, null };
            bool vResult = (bool)typeof(clsCuentaMenu).GetMethod(valSelector).Invoke(null, vArgs);
            // The document must hold the requested code even when the picker returns false, so a
            // rejection comes from the picker's rules and not from a failed lookup.
            Assert.Equal(valCodigo, ((XmlDocument)vArgs[vArgs.Length - 3]).SelectSingleNode("//Codigo").InnerText);
            return vResult;
        }

        [Fact]
        public void LosSelectoresDeCuentasRechazanLasQueSusReglasNoAdmiten() {
            // Title account 11 passes the interop picker but not `ChooseCuenta`. Fixed-asset 1102
            // passes `ChooseCuenta` but not `ChooseCuentaReglas`, and 2101 passes both. Exactly
            // the two rejections print an information message each.
            Assert.True(Escoger("ChooseFromInterop", "11"));
            Assert.False(Escoger("ChooseCuenta", "11"));
            Assert.True(Escoger("ChooseCuenta", "1102"));
            Assert.False(Escoger("ChooseCuentaReglas", "1102"));
            Assert.True(Escoger("ChooseCuentaReglas", "2101"));
            Assert.Equal(new[] { "Information (Información): La Cuenta Seleccionada es de Título.",
                "Information (Información): Esta es una Cuenta de Activo Fijo, por lo tanto no puede ser utilizada en esta Definición." },
                _Salida.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void UnGrupoDeActivosSeInsertaModificaYElQueUsaUnaCuentaNoSeElimina() {
            ILibView vIpl = new clsGrupoDeActivosIpl(LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo());
            string vError;
            GrupoDeActivos vGrupo = new GrupoDeActivos { ConsecutivoPeriodo = 1, Codigo = 7, Nombre = "Vehículos", CasillaIAE = "A1", CuentaDepreciacionAcumulada = "1102", CuentaGastosDepreciacion = "2101" };
            Assert.True(vIpl.InsertRecord(vGrupo, out vError));
            // Without `CasillaIAE` the insert fails, and the error text names that field.
            Assert.False(vIpl.InsertRecord(new GrupoDeActivos { ConsecutivoPeriodo = 1, Codigo = 8, Nombre = "Equipos" }, out vError));
            Assert.Contains("Casilla IAE", vError);
            clsGrupoDeActivosIpl vLectura = (clsGrupoDeActivosIpl)vIpl;
            // Loads group 7 of period 1 into `ListGrupoDeActivos`, and the modified copy taken
            // from there is sent to `UpdateRecord`.
            vLectura.FindAndSetObject(1, 7);
            vGrupo = vLectura.ListGrupoDeActivos[0];
            vGrupo.Nombre = "Vehículos y motos";
            Assert.True(vIpl.UpdateRecord(vGrupo, eAccionSR.Modificar, out vError));
            // An account now refers to group 7, so the delete below must throw
            // `CyretraAlertException` and leave the group in place.
            Insertar("Cuenta", "ConsecutivoPeriodo", 1, "Codigo", "1201", "ConsecutivoCompania", 1, "Descripcion", "Motos", "CodigoGrupoActivo", 7);
            vLectura.FindAndSetObject(1, 7);
            Assert.Equal("Vehículos y motos", vLectura.ListGrupoDeActivos[0].Nombre);
            Assert.Throws<CyretraAlertException>(() => vIpl.DeleteRecord(vLectura.ListGrupoDeActivos[0]));
            Assert.Single(vLectura.ListGrupoDeActivos);
        }
    }
}
