/*
 * Drives the brand, model and vehicle screens the way the program opens them, with the console
 * messages service standing in for the user. Abrir initializes a MEF screen and returns its list
 * ViewModel from the view's DataContext. Editar runs a list command and, in the editor it opens,
 * applies an edit and accepts it. The first test creates, renames, links and deletes records,
 * including a refused brand delete while a model still uses that brand. The second test checks the
 * static ChooseFromInterop selectors against the stored data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Cyretra.Saw.Brl.Vehiculo;
using Cyretra.Saw.Uil.Vehiculo;
using Cyretra.Saw.Uil.Vehiculo.ViewModel;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Uil;
using Xunit;

namespace Cyretra.Tests.UilVehiculo {
    /// <summary>Las pantallas de marcas, modelos y vehículos, como las abre el programa, sobre la base de datos en memoria.</summary>
    public class VehiculoPantallasTests : BaseDeDatosEnMemoria {
        private readonly LibConsoleMessagesService _Usuario = new LibConsoleMessagesService();
        private readonly StringWriter _Salida = new StringWriter();

        public VehiculoPantallasTests() {
            // Each test starts by creating the three tables in the in-memory database.
            foreach (ILibMefDalComponent vTabla in new ILibMefDalComponent[] { new clsMarcaED(), new clsModeloED(), new clsVehiculoED() }) {
                vTabla.InstallTable();
            }
            // Every message and editor goes to _Usuario, and console text goes to _Salida, where
            // the tests look for error messages.
            LibMessages.Service = _Usuario;
            Console.SetOut(_Salida);
        }

        /// <summary>La lista de la pantalla MEF, abierta como la abre el programa (la vista se lee sin referir a WPF).</summary>
        private static T Abrir<T>(ILibMefUilComponent valPantalla) {
            // Reload runs after initialization so the list holds the current rows before the test
            // reads it.
            valPantalla.InitializeIfNecessary();
            valPantalla.Reload();
            // View is looked up on ILibMefUilComponent, and DataContext on the view's runtime
            // type, so no view class is named here.
            object vVista = typeof(ILibMefUilComponent).GetProperty("View").GetValue(valPantalla, null);
            return (T)vVista.GetType().GetProperty("DataContext").GetValue(vVista, null);
        }

        /// <summary>Ejecuta el comando de la lista; en el editor que abre, el usuario hace valEdicion y acepta.</summary>
        private void Editar<TVM>(System.Windows.Input.ICommand valComando, Action<TVM> valEdicion) {
            // The editor ViewModel must be a TVM or the cast throws; after the edit, ActionCommand
            // accepts it.
            _Usuario.AlEditar = vEntrada => {
                valEdicion((TVM)vEntrada);
                ((ILibActionViewModel)vEntrada).ActionCommand.Execute(null);
            };
            valComando.Execute(null);
            // Cleared so that a later command opening an editor does not reuse this edit.
            _Usuario.AlEditar = null;
        }

        [Fact]
        public void MarcaModeloYVehiculoSeCreanModificanYEliminanDesdeSusPantallas() {
            MarcaMngViewModel vMarcas = Abrir<MarcaMngViewModel>(new UIMefVehiculoMarca());
            ModeloMngViewModel vModelos = Abrir<ModeloMngViewModel>(new UIMefVehiculoModelo());
            VehiculoMngViewModel vVehiculos = Abrir<VehiculoMngViewModel>(new UIMefVehiculoVehiculo());
            Editar<MarcaViewModel>(vMarcas.CreateCommand, vE => vE.Nombre = "Toyota");
            Editar<MarcaViewModel>(vMarcas.CreateCommand, vE => vE.Nombre = "Ford");
            // UpdateCommand edits CurrentItem, so Ford is selected first.
            vMarcas.CurrentItem = vMarcas.Items.Single(vM => vM.Nombre == "Ford");
            Editar<MarcaViewModel>(vMarcas.UpdateCommand, vE => vE.Nombre = "Ford Motor");
            Assert.DoesNotContain("Error", _Salida.ToString());
            // The list shows the brands by name, with "Ford Motor" before "Toyota".
            Assert.Equal(new[] { "Ford Motor", "Toyota" }, vMarcas.Items.Select(vM => vM.Nombre));
            // The prefix "Fo" links the model to Ford Motor; the update then switches it to Toyota
            // with "To".
            Editar<ModeloViewModel>(vModelos.CreateCommand, vE => { vE.Nombre = "Corolla"; vE.ChooseNombreMarcaCommand.Execute("Fo"); });
            Editar<ModeloViewModel>(vModelos.UpdateCommand, vE => { vE.Nombre = "Corolla Cross"; vE.ChooseNombreMarcaCommand.Execute("To"); });
            Assert.Equal("Corolla Cross Toyota", vModelos.Items.Single().Nombre + " " + vModelos.Items.Single().NombreMarca);
            Editar<VehiculoViewModel>(vVehiculos.CreateCommand, vE => vE.Placa = "AB123CD");
            // A vehicle with no model is rejected: no row is stored, and the required-field
            // message goes to the console.
            Assert.Empty(vVehiculos.Items);
            Assert.Contains("El campo Modelo es requerido.", _Salida.ToString());
            Editar<VehiculoViewModel>(vVehiculos.CreateCommand, vE => { vE.Placa = "AB123CD"; vE.ChooseNombreModeloCommand.Execute("Cor"); });
            Editar<VehiculoViewModel>(vVehiculos.UpdateCommand, vE => vE.Ano = 2016);
            // The rejected attempt left no row, so the first stored vehicle has Consecutivo 1.
            Assert.Equal(1, vVehiculos.CurrentItem.Consecutivo);
            Assert.Equal("Corolla Cross", vVehiculos.CurrentItem.NombreModelo);
            Assert.Equal(2016, vVehiculos.CurrentItem.Ano);
            vMarcas.CurrentItem = vMarcas.Items.Single(vM => vM.Nombre == "Toyota");
            // Toyota still has a model, so the delete is refused and both brands remain.
            vMarcas.DeleteCommand.Execute(null);
            Assert.Equal(2, vMarcas.Items.Count);
            Assert.Contains("Error en Marca: No se puede eliminar", _Salida.ToString());
            // Deleting in dependency order, vehicle then model then brand, lets Toyota be deleted.
            vVehiculos.DeleteCommand.Execute(null);
            vModelos.DeleteCommand.Execute(null);
            vMarcas.CurrentItem = vMarcas.Items.Single(vM => vM.Nombre == "Toyota");
            vMarcas.DeleteCommand.Execute(null);
            Assert.Empty(vVehiculos.Items);
            Assert.Empty(vModelos.Items);
            Assert.Equal("Ford Motor", vMarcas.Items.Single().Nombre);
        }

        [Fact]
        public void LosSelectoresDeInteropDevuelvenElRegistroEscogido() {
            Editar<MarcaViewModel>(new MarcaMngViewModel().CreateCommand, vE => vE.Nombre = "Toyota");
            Editar<MarcaViewModel>(new MarcaMngViewModel().CreateCommand, vE => vE.Nombre = "Ford");
            // Here the related name is set directly on the editor instead of through its Choose
            // command.
            Editar<ModeloViewModel>(new ModeloMngViewModel().CreateCommand, vE => { vE.Nombre = "Fiesta"; vE.NombreMarca = "Ford"; });
            Editar<ModeloViewModel>(new ModeloMngViewModel().CreateCommand, vE => { vE.Nombre = "Corolla"; vE.NombreMarca = "Toyota"; });
            Editar<VehiculoViewModel>(new VehiculoMngViewModel().CreateCommand, vE => { vE.Placa = "AB123CD"; vE.NombreModelo = "Corolla"; });
            Editar<VehiculoViewModel>(new VehiculoMngViewModel().CreateCommand, vE => { vE.Placa = "XY987ZW"; vE.NombreModelo = "Fiesta"; });
            XmlDocument vEscogido = null;
            Assert.True(clsMarcaMenu.ChooseFromInterop(ref vEscogido, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("Nombre", "To") }, null));
            Assert.Equal("Toyota", vEscogido.SelectSingleNode("//Nombre").InnerText);
            // The NombreMarca filter goes in the third argument, and the null second argument
            // gives no defaults.
            Assert.True(clsModeloMenu.ChooseFromInterop(ref vEscogido, null, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("NombreMarca", "Ford") }));
            Assert.Equal("Fiesta", vEscogido.SelectSingleNode("//Nombre").InnerText);
            Assert.True(clsVehiculoMenu.ChooseFromInterop(ref vEscogido, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("Placa", "XY") }, null));
            Assert.Equal("Fiesta", vEscogido.SelectSingleNode("//NombreModelo").InnerText);
            // No plate starts with ZZ, so the selector returns false.
            Assert.False(clsVehiculoMenu.ChooseFromInterop(ref vEscogido, new List<LibSearchDefaultValues> { new LibSearchDefaultValues("Placa", "ZZ") }, null));
        }
    }
}
