/*
 * Tests two kinds of record selector: every public static three-parameter bool method on each menu
 * class, and the Choose commands of entry ViewModels that look up a related table by a typed
 * prefix. The constructor loads ten tables from their install files and adds a USD exchange rate,
 * so every selector below searches that data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.Uil;
using Xunit;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>Los selectores de registros de otras tablas: el de cada menú (ChooseFromInterop) y los de las pantallas de entrada.</summary>
    public class SelectoresTests : PantallasEnMemoria {
        public SelectoresTests() {
            // InstallFromFile must return true for each list, so a failed load stops the test here
            // rather than showing up later as missing rows.
            foreach (ILibMefInstallValues vLista in new ILibMefInstallValues[] { new BancoMngViewModel(), new MonedaMngViewModel(), new EstadoProvinciaMngViewModel(),
                new MunicipioMngViewModel(), new CiudadMngViewModel(), new CIIUMngViewModel(), new PaisMngViewModel(), new MonedaLocalMngViewModel(), new CalendarioPerpetuoMngViewModel(), new AlicuotaIVAMngViewModel() }) {
                Assert.True(vLista.InstallFromFile());
            }
            new Cyretra.Comun.Brl.TablasGen.clsCambioNav().InsertarTasaDeCambioParaElDia("USD", new DateTime(2024, 5, 3), 36.5m, 36.7m);
        }

        [Fact]
        public void CadaMenuEscogeElPrimerRegistroQueEmpiezaConLoEscrito() {
            foreach (Type vMenu in typeof(clsBancoMenu).Assembly.GetTypes().Where(vT => vT.Namespace == typeof(clsBancoMenu).Namespace && vT.Name.EndsWith("Menu"))) {
                foreach (MethodInfo vChoose in vMenu.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(vM => vM.ReturnType == typeof(bool) && vM.GetParameters().Length == 3)) {
                    // The first slot receives the chosen row as an XmlDocument, the second is an
                    // empty list of default values, and the third stays null.
                    object[] vArgs = { null, new List<LibSearchDefaultValues>(), null };
                    // Strips the "cls" prefix and the "Menu" suffix: "clsParroquiaMenu" has 16
                    // characters, so Substring(3, 9) gives "Parroquia". The constructor loads none
                    // of the named tables, so their selectors find nothing and return false.
                    bool vSinFilas = new[] { "ConveniosSunat", "Departamento", "MunicipioCiudad", "PaisSunat", "Parroquia", "Provincia", "Ubigeo" }.Contains(vMenu.Name.Substring(3, vMenu.Name.Length - 7));
                    Assert.True(!vSinFilas == (bool)vChoose.Invoke(null, vArgs), vMenu.Name);
                    // A table with rows must yield exactly one GpResult node; a selector that
                    // finds nothing leaves the document null, which counts as 0.
                    Assert.Equal(vSinFilas ? 0 : 1, vArgs[0] == null ? 0 : ((XmlDocument)vArgs[0]).SelectNodes("/GpData/GpResult").Count);
                }
            }
            XmlDocument vBanco = null;
            // "Banco M" is a prefix, and the bank returned is the first one starting with it.
            Assert.True(clsBancoMenu.ChooseFromInterop(ref vBanco, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("Nombre", "Banco M") }, null));
            Assert.Equal("Banco Mercantil", vBanco.SelectSingleNode("//Nombre").InnerText);
        }
    
        [Fact]
        public void CadaPantallaDeEntradaEscogeSuConexionPorLoEscrito() {
            // Two municipalities share Codigo "03" but belong to states 01 and 13, so only the
            // state filter can tell them apart.
            foreach (MunicipioCanton vMunicipio in new[] { new MunicipioCanton { CodigoEstadoProvincia = "01", Codigo = "03", Nombre = "Caracas" }, new MunicipioCanton { CodigoEstadoProvincia = "13", Codigo = "03", Nombre = "Iribarren" } }) {
                ((ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>)new Cyretra.Comun.Dal.TablasGen.clsMunicipioCantonDat()).Insert(new List<MunicipioCanton> { vMunicipio });
            }
            ParroquiaViewModel vParroquia = new ParroquiaViewModel(new Parroquia(), eAccionSR.Insertar);
            vParroquia.InitializeViewModel(eAccionSR.Insertar);
            vParroquia.ChooseCodigoEstadoProvinciaCommand.Execute("13");
            // El municipio se busca entre los del estado escogido.
            vParroquia.ChooseCodigoMunicipioCantonCommand.Execute("0");
            // Choosing state 13 filled in its name, and the prefix "0" matched Iribarren rather
            // than Caracas, even though both codes start with 0.
            Assert.Equal("Lara Iribarren", vParroquia.NombreEstadoProvincia + " " + vParroquia.NombreMunicipioCanton);
            MunicipioCantonViewModel vCanton = new MunicipioCantonViewModel(new MunicipioCanton(), eAccionSR.Insertar);
            vCanton.InitializeViewModel(eAccionSR.Insertar);
            vCanton.ChooseCodigoEstadoProvinciaCommand.Execute("2");
            // The prefix "2" is completed to the first state code that starts with it.
            Assert.Equal("23", vCanton.CodigoEstadoProvincia);
            MunicipioCiudadViewModel vMunicipioCiudad = new MunicipioCiudadViewModel(new MunicipioCiudad(), eAccionSR.Insertar);
            vMunicipioCiudad.InitializeViewModel(eAccionSR.Insertar);
            vMunicipioCiudad.ChooseNombreCiudadCommand.Execute("Val");
            vMunicipioCiudad.ChooseCodigoMunicipioCommand.Execute("00");
            // Each choice fills both the code and the name: "Val" picked Valencia, and "00" picked
            // municipality 001.
            Assert.Equal("Valencia 001", vMunicipioCiudad.NombreCiudad + " " + vMunicipioCiudad.CodigoMunicipio);
            CambioViewModel vCambio = new CambioViewModel(new Cambio(), eAccionSR.Insertar, false);
            vCambio.InitializeViewModel(eAccionSR.Insertar);
            vCambio.ChooseCodigoMonedaCommand.Execute("EUR");
            // The currency code EUR fills NombreMoneda from the installed currencies.
            Assert.Equal("Euro", vCambio.NombreMoneda);
        }
    }
}
