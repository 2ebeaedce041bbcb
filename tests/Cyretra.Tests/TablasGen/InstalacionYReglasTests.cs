/*
 * Tests on the in-memory database base class that drive the generated-table data components
 * through installation, insert validation, delete checks, default records and next-code queries.
 * Each test creates its own components and checks the outcome either by the `Success` flag of the
 * result or by the type and message of the exception thrown. The first test runs the shell's
 * `install` command. It then drops and rebuilds the views and stored procedures, so inserts can be
 * shown to fail without them and to work again once they are back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using Xunit;

namespace Cyretra.Tests.TablasGen {
    public class InstalacionYReglasTests : BaseDeDatosEnMemoria {
        [Fact]
        public void ElShellInstalaCadaTablaYLasVistasYProcedimientosSeBorranYRehacen() {
            LibCatalogo.Reiniciar();
            StringWriter vSalida = new StringWriter();
            TextWriter vAnterior = Console.Out;
            // Console output is redirected so the shell's printed lines can be searched
            // afterwards. The finally block restores the previous writer even if `Main` throws, so
            // later output does not keep going into this `StringWriter`.
            Console.SetOut(vSalida);
            try {
                Assert.Equal(0, Cyretra.Shell.Program.Main(new[] { "install" }));
            } finally {
                Console.SetOut(vAnterior);
            }
            Assert.Contains("Tabla instalada: Comun.Banco", vSalida.ToString());
            Assert.Contains("Tabla instalada: dbo.Moneda", vSalida.ToString());
            clsBancoED vEd = new clsBancoED();
            // With the views and stored procedures dropped, the insert below fails with the
            // database's "Could not find stored procedure" error, which shows that inserts run
            // through a stored procedure. `Record.Exception` captures the error instead of failing
            // the test.
            Assert.True(vEd.BorrarVistasYSps());
            ILibDataComponent<IList<Banco>, IList<Banco>> vDat = new clsBancoDat();
            Assert.Contains("Could not find stored procedure", Record.Exception(() => vDat.Insert(new List<Banco> { new Banco { Codigo = "9", Nombre = "Nueve" } })).Message);
            Assert.True(vEd.InstalarVistasYSps());
            // The same bank, code 9, now inserts successfully, so the failed attempt above left no
            // row behind that would count as a duplicate.
            Assert.True(vDat.Insert(new List<Banco> { new Banco { Codigo = "9", Nombre = "Nueve" } }).Success);
        }

        [Fact]
        public void LaValidacionRechazaUnCampoVacioYUnaClaveRepetida() {
            ILibDataComponent<IList<Pais>, IList<Pais>> vDat = new clsPaisDat();
            // An empty `Codigo` is rejected with `CyretraValidationException` before anything is
            // written.
            Assert.Contains("El campo", Assert.Throws<CyretraValidationException>(() => vDat.Insert(new List<Pais> { new Pais { Codigo = "", Nombre = "Sin codigo" } })).Message);
            vDat.Insert(new List<Pais> { new Pais { Codigo = "VE", Nombre = "Venezuela" } });
            Assert.Contains("Ya existe", Assert.Throws<CyretraValidationException>(() => vDat.Insert(new List<Pais> { new Pais { Codigo = "VE", Nombre = "Otro" } })).Message);
            // A new code with a name that already exists is also rejected, and the message names
            // the field and its value, so uniqueness is checked on `Nombre` as well as on
            // `Codigo`.
            Assert.Contains("Nombre = Venezuela", Assert.Throws<CyretraValidationException>(() => vDat.Insert(new List<Pais> { new Pais { Codigo = "AR", Nombre = "Venezuela" } })).Message);
            // The name "VE" is accepted even though "VE" exists as a code, because the name is
            // compared with names only.
            Assert.True(vDat.Insert(new List<Pais> { new Pais { Codigo = "CO", Nombre = "VE" } }).Success);
        }

        [Fact]
        public void NoSeEliminaUnEstadoQueUsaUnMunicipio() {
            ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>> vEstado = new clsEstadoProvinciaDat();
            ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>> vMunicipio = new clsMunicipioCantonDat();
            EstadoProvincia vLara = new EstadoProvincia { Codigo = "01", Nombre = "Lara" };
            vEstado.Insert(new List<EstadoProvincia> { vLara });
            // With no municipality referencing state 01 yet, choosing it for deletion succeeds.
            Assert.True(vEstado.CanBeChoosen(new List<EstadoProvincia> { vLara }, eAccionSR.Eliminar).Success);
            vMunicipio.Insert(new List<MunicipioCanton> { new MunicipioCanton { CodigoEstadoProvincia = "01", Codigo = "01", Nombre = "Iribarren" } });
            Assert.Throws<CyretraAlertException>(() => vEstado.CanBeChoosen(new List<EstadoProvincia> { vLara }, eAccionSR.Eliminar));
            // A record whose origin is `Installation` is refused for deletion with a message
            // mentioning installation, even though its state 02 was never inserted.
            MunicipioCanton vInstalado = new MunicipioCanton { CodigoEstadoProvincia = "02", Codigo = "01", Nombre = "Maracaibo", fldOrigenAsEnum = eInsertSource.Installation };
            Assert.Contains("instalación", Assert.Throws<CyretraAlertException>(() => vMunicipio.CanBeChoosen(new List<MunicipioCanton> { vInstalado }, eAccionSR.Eliminar)).Message);
            // Una parroquia de Iribarren (01/01) no impide eliminar otro municipio del estado ni el 01 de otro estado.
            ((ILibDataComponent<IList<Parroquia>, IList<Parroquia>>)new clsParroquiaDat()).Insert(new List<Parroquia> { new Parroquia { CodigoEstadoProvincia = "01", CodigoMunicipioCanton = "01", Codigo = "01", Nombre = "Catedral" } });
            // The parish belongs to 01/01, so it only blocks the municipality whose state and code
            // both match. Here 01/02 and 02/01 pass, while 01/01 fails with a message naming the
            // parish table.
            Assert.True(vMunicipio.CanBeChoosen(new List<MunicipioCanton> { new MunicipioCanton { CodigoEstadoProvincia = "01", Codigo = "02" } }, eAccionSR.Eliminar).Success);
            Assert.True(vMunicipio.CanBeChoosen(new List<MunicipioCanton> { new MunicipioCanton { CodigoEstadoProvincia = "02", Codigo = "01" } }, eAccionSR.Eliminar).Success);
            Assert.Contains("Parroquia", Assert.Throws<CyretraAlertException>(() => vMunicipio.CanBeChoosen(new List<MunicipioCanton> { new MunicipioCanton { CodigoEstadoProvincia = "01", Codigo = "01" } }, eAccionSR.Eliminar)).Message);
        }

        [Fact]
        public void ElSectorDeNegocioInstalaSuRegistroPorDefecto() {
            Assert.True(((ILibHCIL)new clsSectorDeNegocioDat()).InsertDefaultRecords());
            ILibDataComponent<IList<SectorDeNegocio>, IList<SectorDeNegocio>> vDat = new clsSectorDeNegocioDat();
            // Reads back through the GET stored procedure filtered by `Descripcion`; `Single` also
            // proves exactly one default row was created.
            Assert.Equal("No Asignado", vDat.GetData(eProcessMessageType.SpName, "SectorDeNegocioGET", Parametros(new SectorDeNegocio { Descripcion = "No Asignado" }, "Descripcion")).Single().Descripcion);
        }

        [Fact]
        public void ElBancoDaElProximoCodigoYConsecutivo() {
            ILibDataComponent<IList<Banco>, IList<Banco>> vDat = new clsBancoDat();
            vDat.Insert(new List<Banco> { new Banco { Codigo = "0007", Nombre = "Siete" } });
            // After code "0007", the next code keeps the four-character zero padding ("0008"). The
            // variant without zeros gives "8", and the next consecutive is "2" because one bank
            // exists.
            Assert.Equal("0008", vDat.QueryInfo(eProcessMessageType.QueryAd, "ProximoCodigo", null).GetPropertyString("Codigo"));
            Assert.Equal("8", vDat.QueryInfo(eProcessMessageType.QueryAd, "ProximoCodigoSinCeros", null).GetPropertyString("Codigo"));
            Assert.Equal("2", vDat.QueryInfo(eProcessMessageType.QueryAd, "ProximoConsecutivo", null).GetPropertyString("Consecutivo"));
            System.Xml.XmlDocument vFk = null;
            // `ConnectFk` receives a null document by reference and is expected to succeed with
            // the foreign-key stored procedure.
            Assert.True(((ILibDataFKSearch)vDat).ConnectFk(ref vFk, eProcessMessageType.SpName, "Comun.Gp_BancoGetFk", null));
        }
    }
}
