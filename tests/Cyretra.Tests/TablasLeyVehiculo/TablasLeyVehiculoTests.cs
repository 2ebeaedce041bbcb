/*
 * Checks rules of the law tables and the vehicle tables that no screen drives. The constructor
 * creates the table of every concrete data component in the assemblies of clsValorUTED and
 * clsMarcaED, so each test starts with those tables present. One test walks the brand, model and
 * vehicle chain: each record needs its parent first, a parent in use cannot be removed, and
 * deletion only succeeds child first. The other test loads three data files twice through Instalar
 * and then checks counts and sample values, so a second load must leave the same rows as the
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyretra.Comun.Brl.TablasLey;
using Cyretra.Comun.Ccl.TablasLey;
using Cyretra.Saw.Brl.Vehiculo;
using Cyretra.Saw.Ccl.Vehiculo;
using Cyretra.Tests.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal.Contracts;
using LibCyretra.Aos.UI.Wpf;
using Xunit;

namespace Cyretra.Tests.TablasLeyVehiculo {
    /// <summary>Las reglas de las tablas de ley y de vehículos que las pantallas no recorren: conexiones y archivos de instalación.</summary>
    [Collection("BaseDeDatos")]
    public class TablasLeyVehiculoTests : BaseDeDatosEnMemoria {
        public TablasLeyVehiculoTests() {
            // Scans both assemblies by reflection; abstract types are skipped because
            // Activator.CreateInstance cannot build them, and any concrete match without a public
            // parameterless constructor makes this constructor throw.
            foreach (Type vTipo in typeof(clsValorUTED).Assembly.GetTypes().Concat(typeof(clsMarcaED).Assembly.GetTypes())) {
                if (typeof(ILibMefDalComponent).IsAssignableFrom(vTipo) && !vTipo.IsAbstract) {
                    ((ILibMefDalComponent)Activator.CreateInstance(vTipo)).InstallTable();
                }
            }
        }

        /// <summary>
        /// The file name is used twice: once joined to the Venezuela common tables folder as the
        /// file to read, and once as the second argument of InstallData, whose result is returned
        /// unchanged.
        /// </summary>
        private static bool Instalar(string valArchivo, ILibImpExp valImpExp, eExportDelimiterType valDelimitador) {
            return LibImportExport.InstallData(Path.Combine(LibWorkPaths.PathOfCommonTablesForCountry("Venezuela"), valArchivo), valArchivo, valImpExp, LibEExportDelimiterType.ToDelimiter(valDelimitador));
        }

        [Fact]
        public void ElModeloPideSuMarcaElVehiculoSuModeloYLoQueSeUsaNoSeElimina() {
            ILibBusinessComponentWithSearch<IList<Marca>, IList<Marca>> vMarcas = new clsMarcaNav();
            ILibBusinessComponentWithSearch<IList<Modelo>, IList<Modelo>> vModelos = new clsModeloNav();
            ILibBusinessComponentWithSearch<IList<Vehiculo>, IList<Vehiculo>> vVehiculos = new clsVehiculoNav();
            // Inserting a model before its brand exists must fail with a validation error that
            // names the brand.
            Exception vEx = Assert.Throws<CyretraValidationException>(() => vModelos.DoAction(new List<Modelo> { new Modelo { Nombre = "Corolla", NombreMarca = "Toyota" } }, eAccionSR.Insertar));
            Assert.Contains("Marca", vEx.Message);
            Assert.True(vMarcas.DoAction(new List<Marca> { new Marca { Nombre = "Toyota" } }, eAccionSR.Insertar).Success);
            Assert.True(vModelos.DoAction(new List<Modelo> { new Modelo { Nombre = "Corolla", NombreMarca = "Toyota" } }, eAccionSR.Insertar).Success);
            // Yaris was never inserted as a model, so this vehicle is rejected; the next one uses
            // Corolla and also sets Ano.
            Assert.Throws<CyretraValidationException>(() => vVehiculos.DoAction(new List<Vehiculo> { new Vehiculo { Placa = "AB123CD", NombreModelo = "Yaris" } }, eAccionSR.Insertar));
            Assert.True(vVehiculos.DoAction(new List<Vehiculo> { new Vehiculo { Placa = "AB123CD", NombreModelo = "Corolla", Ano = 2015 } }, eAccionSR.Insertar).Success);
            Marca vMarca = vMarcas.GetData(eProcessMessageType.SpName, "MarcaSCH", null).Single();
            // Single() holds because only one brand was inserted; deleting it while a model points
            // to it raises an alert, not a validation error.
            vEx = Assert.Throws<CyretraAlertException>(() => vMarcas.DoAction(new List<Marca> { vMarca }, eAccionSR.Eliminar));
            Assert.Contains("Modelo", vEx.Message);
            Modelo vModelo = vModelos.GetData(eProcessMessageType.SpName, "ModeloSCH", null).Single();
            // For the model the dependency check is made through CanBeChoosen with the delete
            // action rather than DoAction, and the alert names the vehicle.
            vEx = Assert.Throws<CyretraAlertException>(() => vModelos.CanBeChoosen(new List<Modelo> { vModelo }, eAccionSR.Eliminar));
            Assert.Contains("Vehículo", vEx.Message);
            // Removal goes child first (vehicles, model, brand); any other order would hit the
            // alerts checked above.
            Assert.True(vVehiculos.DoAction(vVehiculos.GetData(eProcessMessageType.SpName, "VehiculoSCH", null), eAccionSR.Eliminar).Success);
            Assert.True(vModelos.DoAction(new List<Modelo> { vModelo }, eAccionSR.Eliminar).Success);
            Assert.True(vMarcas.DoAction(new List<Marca> { vMarca }, eAccionSR.Eliminar).Success);
            Assert.Empty(vMarcas.GetData(eProcessMessageType.SpName, "MarcaSCH", null));
        }

        [Fact]
        public void CadaArchivoDeLasTablasDeLeyLlenaSuTablaUnaSolaVez() {
            // Two rounds of the same three files; the counts below are those of a single load, so
            // a repeated install must not add rows.
            for (int vVez = 0; vVez < 2; vVez++) {
                Assert.True(Instalar("ValorUT.txt", new clsValorUTImpExp(), eExportDelimiterType.Enter));
                Assert.True(Instalar("TarifaN2.txt", new clsTarifaN2ImpExp(), eExportDelimiterType.Enter));
                Assert.True(Instalar("RetencionISLRNuevaAOS.txt", new clsTablaRetencionImpExp(), eExportDelimiterType.Tab));
            }
            IList<ValorUT> vValores = new clsValorUTNav().GetData(eProcessMessageType.SpName, "ValorUTSCH", null);
            Assert.Equal(4, vValores.Count);
            Assert.Equal(177m, vValores.Single(vV => vV.FechaEnGacetaOficial == new DateTime(2016, 2, 11)).MontoUnidadTributaria);
            IList<TarifaN2> vTramos = new clsTarifaN2Nav().GetData(eProcessMessageType.SpName, "TarifaN2SCH", null);
            // Tranches are compared by Consecutivo after sorting, so the order the query returns
            // does not matter.
            Assert.Equal(new[] { 1, 2, 3 }, vTramos.Select(vT => vT.Consecutivo).OrderBy(vC => vC));
            TarifaN2 vUltimo = vTramos.Single(vT => vT.Consecutivo == 3);
            Assert.Equal(new[] { 3000m, 34m, 500m }, new[] { vUltimo.UTDesde, vUltimo.Porcentaje, vUltimo.Sustraendo });
            IList<TablaRetencion> vConceptos = new clsTablaRetencionNav().GetData(eProcessMessageType.SpName, "TablaRetencionSCH", null);
            Assert.Equal(8, vConceptos.Count);
            Assert.True(vConceptos.Single(vC => vC.Codigo == "004").UsaTarifaN2);
            Assert.Equal("Ejecución de obras y prestación de servicios", vConceptos.Single(vC => vC.Codigo == "055").Concepto);
        }
    }
}
