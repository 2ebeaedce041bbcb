/*
 * Runs the Contabilidad navigator, process and export operations against an in-memory catalog and
 * checks the resulting rows and files. The constructor installs the tables and fills one fixed
 * data set: period 1 of company 1, two auxiliaries, one cost centre, a parent and a leaf account,
 * and one entry in each of two vouchers. Each test then calls a navigator or process class. It
 * reads the changed tables back through Filas and Columna, which call the table's SCH procedure.
 * The base class resets the catalog before this constructor runs, so no test sees rows left by
 * another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Contracts;
using Xunit;

namespace Cyretra.Tests.ContabWinCont {
    /// <summary>Los procesos y exportaciones de Contabilidad sobre las filas: la compañía 1 con el período 1 (2023), un auxiliar, un centro de costos, dos cuentas y dos comprobantes.</summary>
    [Collection("BaseDeDatos")]
    public class ProcesosWinContTests : BaseDeDatosEnMemoria {
        /// <summary>
        /// A new GUID in the folder name gives each test instance its own export folder. That lets
        /// the nonexistent-subfolder case in the export test build its path from it.
        /// </summary>
        private readonly string _Carpeta = Path.Combine(Path.GetTempPath(), "WinContPruebas" + Guid.NewGuid().ToString("N"));

        public ProcesosWinContTests() {
            // Runs after the base constructor has reset the catalog. It installs a table for every
            // concrete ILibMefDalComponent found in the two assemblies, so the Contab procedures
            // used by Insertar exist before any row is inserted.
            foreach (Type vTipo in typeof(clsPeriodoED).Assembly.GetTypes().Concat(typeof(clsCriterioDeDistribucionED).Assembly.GetTypes()).Where(vT => !vT.IsAbstract && typeof(ILibMefDalComponent).IsAssignableFrom(vT))) {
                ((ILibMefDalComponent)Activator.CreateInstance(vTipo)).InstallTable();
            }
            Directory.CreateDirectory(_Carpeta);
            // Only two levels are defined (Nivel1 "Grupo", Nivel2 "SubGrupo"). The level test
            // relies on this to reject level 3. Mes3Cerrado and PeriodoCerrado start as "N", so
            // closing month 3 is a visible change.
            Insertar("Contab", "Periodo", "ConsecutivoCompania", 1, "ConsecutivoPeriodo", 1, "FechaDeApertura", new DateTime(2023, 1, 1), "FechaDeCierre", new DateTime(2023, 12, 31),
                "PeriodoCerrado", "N", "Mes3Cerrado", "N", "Nivel1", 1, "NombreNivel1", "Grupo", "Nivel2", 2, "NombreNivel2", "SubGrupo", "NumeroNivelParaAsientos", 2);
            // Both auxiliaries have TipodeAuxiliar "2", and each gets one entry below. The
            // code-change, unify and delete tests depend on that.
            Insertar("Contab", "Auxiliar", "ConsecutivoPeriodo", 1, "Consecutivo", 1, "Codigo", "A1", "Nombre", "Ana", "TipodeAuxiliar", "2");
            Insertar("Contab", "Auxiliar", "ConsecutivoPeriodo", 1, "Consecutivo", 2, "Codigo", "B2", "Nombre", "Beto", "TipodeAuxiliar", "2");
            Insertar("Contab", "CentroDeCostos", "ConsecutivoCompania", 1, "ConsecutivoPeriodo", 1, "Consecutivo", 1, "Codigo", "C1", "Descripcion", "Ventas");
            // 1101 is the leaf account with an opening balance of 100. Account 11 below has
            // TieneSubCuentas "S", and only 1101 appears in the AXI and ISLR export lines.
            Insertar("Contab", "Cuenta", "ConsecutivoPeriodo", 1, "Codigo", "1101", "ConsecutivoCompania", 1, "Descripcion", "Caja", "TieneSubCuentas", "N", "MetodoAjuste", "0", "SaldoInicial", 100m);
            Insertar("Contab", "Cuenta", "ConsecutivoPeriodo", 1, "Codigo", "11", "ConsecutivoCompania", 1, "Descripcion", "Disponible", "TieneSubCuentas", "S", "MetodoAjuste", "0");
            // Voucher 0001 (Status "1", 5 March) is the one exported as "Aprobado". Voucher 0002
            // (Status "2", 5 April) is the only one inside the ISLR range that starts on 1 April.
            Insertar("Contab", "Comprobante", "ConsecutivoPeriodo", 1, "Numero", "0001", "Fecha", new DateTime(2023, 3, 5), "Descripcion", "Venta", "Status", "1", "EsDeApertura", "N");
            Insertar("Contab", "Comprobante", "ConsecutivoPeriodo", 1, "Numero", "0002", "Fecha", new DateTime(2023, 4, 5), "Descripcion", "Cobro", "Status", "2", "EsDeApertura", "N");
            // The 0001 entry debits 40 with auxiliary A1 and cost centre C1. The 0002 entry
            // credits 15 with B2 and has no cost centre, which is why its CodigoCentroDeCostos
            // reads back as "".
            Insertar("Contab", "Asiento", "ConsecutivoPeriodo", 1, "NumeroComprobante", "0001", "ConsecutivoAsiento", 1, "CuentaContable", "1101", "MontoDebe", 40m, "TipodeAuxiliar", "2", "CodigoAuxiliar", "A1", "CodigoCentroDeCostos", "C1");
            Insertar("Contab", "Asiento", "ConsecutivoPeriodo", 1, "NumeroComprobante", "0002", "ConsecutivoAsiento", 1, "CuentaContable", "1101", "MontoHaber", 15m, "TipodeAuxiliar", "2", "CodigoAuxiliar", "B2");
        }

        /// <summary>
        /// Takes alternating name/value pairs, so valPares must have an even length. Each value
        /// must be an int, decimal, DateTime or string: ints, decimals (2 decimals) and dates get
        /// their own parameter type, and anything else goes through the string cast at length 100.
        /// </summary>
        private static void Insertar(string valEsquema, string valTabla, params object[] valPares) {
            LibGpParams vParams = new LibGpParams();
            for (int vI = 0; vI < valPares.Length; vI += 2) {
                object vValor = valPares[vI + 1];
                if (vValor is int) { vParams.AddInInteger((string)valPares[vI], (int)vValor); }
                else if (vValor is decimal) { vParams.AddInDecimal((string)valPares[vI], (decimal)vValor, 2); }
                else if (vValor is DateTime) { vParams.AddInDateTime((string)valPares[vI], (DateTime)vValor); }
                else { vParams.AddInString((string)valPares[vI], (string)vValor, 100); }
            }
            using (LibDatabase vDb = new LibDatabase()) {
                // Calls the schema's <Tabla>INS procedure directly, outside a transaction, so each
                // call is its own insert.
                vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(valEsquema, valTabla + "INS"), vParams.Get());
            }
        }

        private static List<XElement> Filas(string valTabla) {
            using (LibDatabase vDb = new LibDatabase()) {
                // Calls <Tabla>SCH with no parameters and returns every GpResult element, one per
                // row. Tests index [0] or use Single on the result.
                return vDb.LoadFromSp(vDb.ToSpName("Contab", valTabla + "SCH"), null, 30).ToXElement().Elements("GpResult").ToList();
            }
        }

        private static string[] Columna(string valTabla, string valColumna) {
            // Yields one column's values in the order the SCH procedure returns the rows. The
            // array assertions depend on that order.
            return Filas(valTabla).Select(vF => vF.GetPropertyString(valColumna)).ToArray();
        }

        [Fact]
        public void CerrarUnMesLoMarcaYUnPeriodoCerradoONombreDeMesInvalidoSeRechazan() {
            IPeriodoPdn vNav = new clsPeriodoNav();
            // With no month closed, the search for closed months (false) returns false. After
            // closing month 3 it returns true.
            Assert.False(vNav.BuscarSiExistenMesesAbiertosOCerrados(1, 1, false));
            Assert.True(vNav.AbrirCerrarMes(1, 1, "Mes3Cerrado", true));
            Assert.Equal("S", Filas("Periodo")[0].GetPropertyString("Mes3Cerrado"));
            Assert.True(vNav.BuscarSiExistenMesesAbiertosOCerrados(1, 1, false));
            // An empty month name is rejected.
            Assert.False(vNav.AbrirCerrarMes(1, 1, "", false));
            CerrarPeriodo();
            // After CerrarPeriodo sets PeriodoCerrado to "S", reopening month 3 fails and
            // Mes3Cerrado stays "S".
            Assert.False(vNav.AbrirCerrarMes(1, 1, "Mes3Cerrado", false));
            Assert.Equal("S", Filas("Periodo")[0].GetPropertyString("Mes3Cerrado"));
        }

        [Fact]
        public void CambiarNivelSoloAUnNivelDefinidoConSuNombre() {
            IPeriodoPdn vNav = new clsPeriodoNav();
            Assert.True(vNav.CambiarPrimerNivelAsiento(1, 1, 1, "Grupo"));
            Assert.True(vNav.CambiarNivelParaImpresion(1, 1, 2, "SubGrupo"));
            // Level 3 is refused because the period defines only Nivel1 and Nivel2.
            Assert.False(vNav.CambiarNivelParaImpresion(1, 1, 3, "Cuenta"));
            // Reads back the changes from both earlier calls: asiento level 2 → 1, and print level
            // set to 2.
            Assert.Equal(new[] { "1", "2" }, new[] { "NumeroNivelParaAsientos", "NumeroNivelParaImpresion" }.Select(Filas("Periodo")[0].GetPropertyString));
        }

        [Fact]
        public void CambiarCodigoYUnificarAuxiliarPasanSusAsientos() {
            IAuxiliarPdn vNav = new clsAuxiliarNav();
            // Renaming A1 to B2 fails because B2 already exists for type "2". The rename to A9
            // then succeeds and also rewrites the 0001 entry's auxiliary code.
            Assert.False(vNav.SustituirElCodigo(1, "A1", "B2", "2"));
            Assert.True(vNav.SustituirElCodigo(1, "A1", "A9", "2"));
            Assert.Equal(new[] { "A9", "B2" }, Columna("Auxiliar", "Codigo"));
            Assert.Equal(new[] { "A9", "B2" }, Columna("Asiento", "CodigoAuxiliar"));
            // Unifying A9 into B2 deletes A9 and moves its entry, so both entries end up with B2.
            Assert.True(vNav.UnificarAuxiliar(1, "A9", "B2", "2"));
            Assert.Equal(new[] { "B2" }, Columna("Auxiliar", "Codigo"));
            Assert.Equal(new[] { "B2", "B2" }, Columna("Asiento", "CodigoAuxiliar"));
            // Unifying an auxiliary into itself is refused.
            Assert.False(vNav.UnificarAuxiliar(1, "B2", "B2", "2"));
        }

        [Fact]
        public void UnAuxiliarConAsientosNoSeElimina() {
            clsAuxiliarNav vNav = new clsAuxiliarNav();
            // Both auxiliaries have an entry, so whichever row the SCH returns first must make the
            // delete throw CyretraAlertException.
            Auxiliar vAuxiliar = vNav.GetData(eProcessMessageType.SpName, "AuxiliarSCH", null).First();
            Assert.Throws<CyretraAlertException>(() => vNav.DoAction(new List<Auxiliar> { vAuxiliar }, eAccionSR.Eliminar));
        }

        [Fact]
        public void GenerarAuxiliaresDesdeLosClientesDeLaCompania() {
            IAuxiliarPdn vNav = new clsAuxiliarNav();
            // Fails while Adm.Cliente does not exist. The table and its INS/SCH procedures are
            // created only after this call.
            Assert.False(vNav.GenerarAuxiliares(1, 1, "0"));
            new LibDbo().Create("Adm.Cliente", "CREATE TABLE Adm.Cliente (\nConsecutivoCompania NUMERIC(10,0),\nCodigo VARCHAR(10),\nNombre VARCHAR(60),\nNumeroRIF VARCHAR(20))");
            using (LibStoredProc vSp = new LibStoredProc()) {
                vSp.CreateStoredProcedure("Adm.Gp_ClienteINS", "", "");
                vSp.CreateStoredProcedure("Adm.Gp_ClienteSCH", "", "");
            }
            Insertar("Adm", "Cliente", "ConsecutivoCompania", 1, "Codigo", "CL1", "Nombre", "Cliente Uno", "NumeroRIF", "J-1");
            // A client of company 2, which must not become an auxiliary of company 1.
            Insertar("Adm", "Cliente", "ConsecutivoCompania", 2, "Codigo", "CL2", "Nombre", "De otra compañía", "NumeroRIF", "J-2");
            Assert.True(vNav.GenerarAuxiliares(1, 1, "0"));
            // A second run also succeeds. Single below then shows it neither duplicated CL1 nor
            // added CL2, since the seeded auxiliaries are type "2", not "0".
            Assert.True(vNav.GenerarAuxiliares(1, 1, "0"));
            XElement vGenerado = Filas("Auxiliar").Single(vF => vF.GetPropertyString("TipodeAuxiliar") == "0");
            // The generated auxiliary copies the client's Codigo, Nombre and NumeroRIF, the last
            // into NoRif.
            Assert.Equal(new[] { "CL1", "Cliente Uno", "J-1" }, new[] { "Codigo", "Nombre", "NoRif" }.Select(vGenerado.GetPropertyString));
        }

        [Fact]
        public void CambiarCodigoDeCentroDeCostosPasaSusAsientosYNoRepiteCodigo() {
            clsCentroDeCostosNav vNav = new clsCentroDeCostosNav();
            CentroDeCostos vCentro = vNav.GetData(eProcessMessageType.SpName, "CentroDeCostosSCH", null).Single();
            Assert.True(((ICentroDeCostosPdn)vNav).BuscarPorCodigo(1, "C1"));
            vCentro.Codigo = "C7";
            // The new code C7 is set on the record read back, and SustituirElCodigo compares it
            // with the stored C1.
            Assert.True(((ICentroDeCostosPdn)vNav).SustituirElCodigo(new List<CentroDeCostos> { vCentro }));
            Assert.Equal(new[] { "C7" }, Columna("CentroDeCostos", "Codigo"));
            // The 0001 entry moves from C1 to C7. The 0002 entry had no cost centre and stays
            // empty.
            Assert.Equal(new[] { "C7", "" }, Columna("Asiento", "CodigoCentroDeCostos"));
        }

        [Fact]
        public void AsignarEstructuraDeCostoGuardaElCriterioEnLaCuenta() {
            ICuentaPdn vNav = new clsCuentaNav();
            Assert.True(vNav.AsignarEstructuraDeCosto(1, 4, 9, eTipoCosto.INDIRECTO, "1101"));
            XElement vCuenta = Filas("Cuenta").Single(vF => vF.GetPropertyString("Codigo") == "1101");
            // For INDIRECTO the account keeps TipoCosto "1" and criterion 4, but the element is
            // stored as 0, not the 9 that was passed.
            Assert.Equal(new[] { "1", "4", "0" }, new[] { "TipoCosto", "ConsecutivoCriterioDeDistribucion", "ConsecutivoElementoDelCosto" }.Select(vCuenta.GetPropertyString));
            // Company 2 has no account 1101, so the assignment returns false.
            Assert.False(vNav.AsignarEstructuraDeCosto(2, 4, 9, eTipoCosto.INDIRECTO, "1101"));
        }

        [Fact]
        public void CadaExportacionEscribeSuArchivoYUnaCarpetaQueNoExisteSeRechaza() {
            string vArchivo = Path.Combine(_Carpeta, "x.txt");
            // SoloAprobados over the whole year exports only voucher 0001. Its C line is followed
            // by one A line per entry.
            Assert.True(new clsComprobanteProcesos().ExportarComprobantes(1, vArchivo, eExportDelimiterType.SemiColon, true, eTipoDeExportacionComprobante.RangoDeFechas,
                eCualesComprobantesExportar.SoloAprobados, "", "", new DateTime(2023, 1, 1), new DateTime(2023, 12, 31), new LibProgressManager()));
            // C line fields: number, date as dd/MM/yyyy, description, status. A line fields:
            // account, an empty field, debit and credit with two decimals, auxiliary, cost centre.
            Assert.Equal(new[] { "C;0001;05/03/2023;Venta;Aprobado", "A;1101;;40.00;0.00;A1;C1" }, File.ReadAllLines(vArchivo));
            Assert.True(new clsCuentaNav().ExportarCatalogoDeCuentas(1, vArchivo, eExportDelimiterType.TAB));
            // Only the first two tab fields are compared. The catalog lists 11 before 1101 and
            // includes the parent account.
            Assert.Equal(new[] { "11\tDisponible", "1101\tCaja" }, File.ReadAllLines(vArchivo).Select(vL => string.Join("\t", vL.Split('\t').Take(2))));
            Assert.True(new clsAXIProcesos().Exportar(1, 1, vArchivo, ePartidaExportacionAxi.Todos, eDPC10MetodoAjuste.ImporteAjustadoASaldosYMovimientos, eExportDelimiterType.CommaDelimited, false, false, false, new LibProgressManager()));
            // Only the leaf 1101 appears: opening balance 100.00, debits 40.00, credits 15.00,
            // then the final "M" field.
            Assert.Equal(new[] { "1101,Caja,100.00,40.00,15.00,M" }, File.ReadAllLines(vArchivo));
            Assert.True(new clsISLRProcesos().Exportar(1, 1, vArchivo, new DateTime(2023, 4, 1), new DateTime(2023, 12, 31), new LibProgressManager()));
            // From 1 April the March debit of 40 falls outside the range, so debits are 0.00. The
            // 15.00 credit of 5 April is included.
            Assert.Equal(new[] { "1101\tCaja\t100.00\t0.00\t15.00" }, File.ReadAllLines(vArchivo));
            // Company 2 has no period 1 data, so the export returns false.
            Assert.False(new clsISLRProcesos().Exportar(2, 1, vArchivo, new DateTime(2023, 4, 1), new DateTime(2023, 12, 31), new LibProgressManager()));
            // A path inside a folder that was never created makes the export return false instead
            // of throwing.
            Assert.False(new clsCuentaNav().ExportarCatalogoDeCuentas(1, Path.Combine(_Carpeta, "no", "x.txt"), eExportDelimiterType.TAB));
        }

        /// <summary>Cierra el período 1, como lo deja el cierre del ejercicio.</summary>
        private static void CerrarPeriodo() {
            // Sends only the key and PeriodoCerrado = "S" to PeriodoUPD. The month flags keep
            // their values, which is why Mes3Cerrado still reads "S" afterwards.
            LibGpParams vParams = new LibGpParams();
            vParams.AddInInteger("ConsecutivoCompania", 1);
            vParams.AddInInteger("ConsecutivoPeriodo", 1);
            vParams.AddInString("PeriodoCerrado", "S", 1);
            using (LibDatabase vDb = new LibDatabase()) {
                vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName("Contab", "PeriodoUPD"), vParams.Get());
            }
        }
    }
}
