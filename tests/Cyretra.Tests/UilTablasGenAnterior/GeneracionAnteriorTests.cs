/*
 * Exercises the older list and Ipl classes the way a host calls them. Static ChooseXxx selectors,
 * invoked by reflection, return the first row matching a prefix. clsBancoIpl inserts, updates and
 * deletes banks and reports validation messages. The constructor loads the bank, city and CIIU
 * tables from their install files, routes messages to the console service and captures console
 * output in _Salida.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Uil;
using Xunit;

namespace Cyretra.Tests.UilTablasGenAnterior {
    /// <summary>La generación anterior de 008 como la llama un anfitrión: los selectores ChooseXxx de las clases clsXxxList y las clases clsXxxIpl.</summary>
    [Collection("BaseDeDatos")]
    public class GeneracionAnteriorTests : BaseDeDatosEnMemoria {
        private readonly StringWriter _Salida = new StringWriter();

        public GeneracionAnteriorTests() {
            foreach (ILibMefInstallValues vLista in new ILibMefInstallValues[] { new BancoMngViewModel(), new CiudadMngViewModel(), new CIIUMngViewModel() }) {
                Assert.True(vLista.InstallFromFile());
            }
            LibMessages.Service = new LibConsoleMessagesService();
            Console.SetOut(_Salida);
        }

        /// <summary>
        /// Llama al selector estático ChooseXxx de la clase sin ventana dueña, como un anfitrión; la prueba no
        /// compila contra WPF, así que lo llama por reflexión. Devuelve la fila escogida o null.
        /// </summary>
        private static XmlDocument Escoger(Type valLista, string valSelector, string valCampo, string valValor) {
            // Slot 1 is the output row; slot 2 holds the search filter, or null when no field is
            // given, so the selector searches without defaults.
            object[] vArgs = { null, null, valCampo == null ? null : new List<LibSearchDefaultValues> { new LibSearchDefaultValues(valCampo, valValor) }, null };
            bool vEscogio = (bool)valLista.GetMethod(valSelector).Invoke(null, vArgs);
            // The returned bool must agree with whether a row came back, so a true result with no
            // document fails here.
            Assert.Equal(vEscogio, vArgs[1] != null);
            return (XmlDocument)vArgs[1];
        }

        private static string Escogido(XmlDocument valFila, string valCampo) {
            // Takes the first element with that name anywhere in the row; a missing field throws
            // NullReferenceException.
            return valFila.SelectSingleNode("//" + valCampo).InnerText;
        }

        [Fact]
        public void CadaSelectorEscogeElPrimerRegistroQueEmpiezaConLoEscrito() {
            Assert.StartsWith("01", Escogido(Escoger(typeof(clsCIIUList), "ChooseCIIU", "Codigo", "01"), "Codigo"));
            Assert.Equal("Banco Mercantil", Escogido(Escoger(typeof(clsBancoList), "ChooseBanco", "Nombre", "Banco M"), "Nombre"));
            Assert.Equal("Valencia", Escogido(Escoger(typeof(clsCiudadList), "ChooseCiudad", "NombreCiudad", "Val"), "NombreCiudad"));
            // This class never loads MunicipioCiudad, so an unfiltered search finds nothing and
            // the helper returns null.
            Assert.Null(Escoger(typeof(clsMunicipioCiudadList), "ChooseMunicipioCiudad", null, null));
        }

        private static List<Banco> Bancos() {
            // Reads every bank through the BancoSCH stored procedure with no parameters, querying
            // again on each call.
            return new Cyretra.Comun.Brl.TablasGen.clsBancoNav().GetData(eProcessMessageType.SpName, "BancoSCH", null).ToList();
        }

        /// <summary>Lo que hace el formulario de entrada con el Ipl: pide el próximo código, inserta, modifica y elimina.</summary>
        [Fact]
        public void ElIplInsertaConElProximoCodigoModificaYEliminaYRechazaLoQueNoValida() {
            ILibView vIpl = new clsBancoIpl();
            int vAntes = Bancos().Count;
            string vError;
            // NextSequential supplies the code, while a name of only a space fails validation.
            Banco vNuevo = new Banco { Codigo = (string)vIpl.NextSequential(null), Nombre = " " };
            Assert.False(vIpl.InsertRecord(vNuevo, out vError));
            Assert.Contains("Nombre es requerido", vError);
            // Only the name is reported, which shows the generated code passed validation.
            Assert.DoesNotContain("Código", vError);
            vNuevo.Nombre = "Banco de Prueba";
            Assert.True(vIpl.InsertRecord(vNuevo, out vError));
            Banco vInsertado = Bancos().Single(vB => vB.Nombre == "Banco de Prueba");
            Assert.Equal(vAntes + 1, Bancos().Count);
            // After an insert, the next sequential code moves past the one just used.
            Assert.NotEqual(vInsertado.Codigo, (string)vIpl.NextSequential(null));
            vInsertado.Nombre = "";
            vInsertado.Codigo = "";
            // Both blank fields are reported together in a single error string.
            Assert.False(vIpl.UpdateRecord(vInsertado, eAccionSR.Modificar, out vError));
            Assert.Contains("Código es requerido", vError);
            Assert.Contains("Nombre es requerido", vError);
            // This constructor loads the bank with that Consecutivo into ListBanco, and its first
            // entry is edited and saved.
            clsBancoIpl vLeido = new clsBancoIpl(vInsertado.Consecutivo);
            vLeido.ListBanco[0].Nombre = "Banco Cambiado";
            Assert.True(((ILibView)vLeido).UpdateRecord(vLeido.ListBanco[0], eAccionSR.Modificar, out vError));
            Assert.Equal("Banco Cambiado", Bancos().Single(vB => vB.Consecutivo == vInsertado.Consecutivo).Nombre);
            Assert.True(vIpl.DeleteRecord(new clsBancoIpl(vInsertado.Consecutivo).ListBanco[0]));
            Assert.Equal(vAntes, Bancos().Count);
        }
    }
}
