/*
 * Tests insert, update and delete from list view models, with edit screens answered through
 * Usuario.AlEditar. InsertarModificarYEliminar runs the whole cycle for one list; the other tests
 * check a required field, a parent in use, a range check, and a holiday with detail lines for
 * states and municipalities, including reading it back and updating it without losing its lines.
 * Many asserts add Salida to their message so the screen output shows on failure.
 */
using System;
using System.Collections.Generic;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using System.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using Xunit;

namespace Cyretra.Tests.UilTablasGen {
    /// <summary>Insertar, modificar y eliminar desde la lista de cada pantalla, por su ViewModel de entrada.</summary>
    public class MantenimientoTests : PantallasEnMemoria {
        /// <summary>Inserta con los campos dados, cambia el último y elimina; la lista se vuelve a buscar tras cada acción.</summary>
        private void InsertarModificarYEliminar(Type valLista, params object[] valCampos) {
            // valCampos holds name and value pairs read two at a time, so an odd count throws when
            // the loop reads the missing value.
            object vLista = Activator.CreateInstance(valLista);
            string vNombre = valLista.Name;
            Usuario.AlEditar = vEntrada => {
                for (int vI = 0; vI < valCampos.Length; vI += 2) {
                    Escribir(vEntrada, (string)valCampos[vI], valCampos[vI + 1]);
                }
                Ejecutar(vEntrada, "ActionCommand");
            };
            Ejecutar(vLista, "CreateCommand");
            Assert.True(1 == Filas(vLista), vNombre + ": " + Salida);
            // The name of the last pair is the field changed to "Otro", so it has to be a string
            // property.
            string vCampo = (string)valCampos[valCampos.Length - 2];
            Usuario.AlEditar = vEntrada => {
                Escribir(vEntrada, vCampo, "Otro");
                Ejecutar(vEntrada, "ActionCommand");
            };
            Ejecutar(vLista, "UpdateCommand");
            Assert.True("Otro" == (string)Leer(Leer(vLista, "CurrentItem"), vCampo), vNombre + ": " + Salida);
            // Clearing the callback keeps the insert and update lambdas from answering anything
            // the delete shows.
            Usuario.AlEditar = null;
            Ejecutar(vLista, "DeleteCommand");
            Assert.True(0 == Filas(vLista), vNombre + ": " + Salida);
        }

        [Fact]
        public void CadaPantallaInsertaModificaYEliminaPorSuViewModel() {
            InsertarModificarYEliminar(typeof(BancoMngViewModel), "Nombre", "Banco Uno");
            InsertarModificarYEliminar(typeof(MonedaMngViewModel), "Codigo", "ARS", "TipoDeMoneda", eTipoDeMoneda.CanjeIGTF, "Nombre", "Peso");
            InsertarModificarYEliminar(typeof(CiudadMngViewModel), "NombreCiudad", "Barquisimeto");
            InsertarModificarYEliminar(typeof(DepartamentoMngViewModel), "Codigo", "01", "Nombre", "Compras");
            InsertarModificarYEliminar(typeof(EstadoProvinciaMngViewModel), "Codigo", "01", "Nombre", "Lara");
            InsertarModificarYEliminar(typeof(ProvinciaMngViewModel), "Codigo", "01", "Nombre", "Lara");
            InsertarModificarYEliminar(typeof(SectorDeNegocioMngViewModel), "Descripcion", "Comercio");
            InsertarModificarYEliminar(typeof(UbigeoMngViewModel), "Codigo", "150101", "Nombre", "Lima");
            InsertarModificarYEliminar(typeof(ConveniosSunatMngViewModel), "Codigo", "01", "Pais", "Chile");
            InsertarModificarYEliminar(typeof(MunicipioMngViewModel), "Codigo", "01", "NombreMunicipio", "Iribarren");
            InsertarModificarYEliminar(typeof(MunicipioCiudadMngViewModel), "CodigoMunicipio", "01", "NombreCiudad", "Barquisimeto");
            InsertarModificarYEliminar(typeof(CIIUMngViewModel), "TipoTabla", eTablaCiiu.ActividadEconomica, "Codigo", "0111", "Descripcion", "Cultivo");
            InsertarModificarYEliminar(typeof(MonedaLocalMngViewModel), "CodigoPais", "AR", "CodigoMoneda", "ARS", "FactorDeConversion", 1m,
                "FechaDeVigenciaDesde", new DateTime(2020, 1, 1), "FechaDeVigenciaHasta", new DateTime(2026, 1, 1), "CodigoDeMonedaAnterior", "ARA");
            InsertarModificarYEliminar(typeof(CalendarioPerpetuoMngViewModel), "Codigo", "01", "Descripcion", "Carnaval");
        }
    
        [Fact]
        public void LaPantallaRechazaElCampoRequeridoYNoEliminaElEstadoQueUsaUnMunicipio() {
            BancoMngViewModel vBancos = new BancoMngViewModel();
            // The screen is accepted with no field set, so the required Nombre is reported and
            // nothing is inserted.
            Usuario.AlEditar = vEntrada => Ejecutar(vEntrada, "ActionCommand");
            Ejecutar(vBancos, "CreateCommand");
            Assert.Contains("El campo Nombre es requerido.", Salida.ToString());
            Assert.Equal(0, Filas(vBancos));
            EstadoProvinciaMngViewModel vEstados = new EstadoProvinciaMngViewModel();
            Usuario.AlEditar = vEntrada => { Escribir(vEntrada, "Codigo", "01"); Escribir(vEntrada, "Nombre", "Lara"); Ejecutar(vEntrada, "ActionCommand"); };
            Ejecutar(vEstados, "CreateCommand");
            ((ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>)new clsMunicipioCantonDat()).Insert(new List<MunicipioCanton> { new MunicipioCanton { CodigoEstadoProvincia = "01", Codigo = "01", Nombre = "Iribarren" } });
            Usuario.AlEditar = null;
            Ejecutar(vEstados, "DeleteCommand");
            // The delete is refused with an error and the state row remains.
            Assert.Equal(1, Filas(vEstados));
            Assert.Contains("Error", Salida.ToString());
            // Built directly with an amount of 500, outside the allowed range, and initialized for
            // insert before its action runs.
            AlicuotaIVAViewModel vAlicuota = new AlicuotaIVAViewModel(new AlicuotaIVA { FechaDeInicioDeVigencia = new DateTime(2024, 1, 1), MontoAlicuotaGeneral = 500 }, eAccionSR.Insertar);
            vAlicuota.InitializeViewModel(eAccionSR.Insertar);
            Ejecutar(vAlicuota, "ActionCommand");
            Assert.Contains("El monto de la alícuota general debe ser mayor a 1 y menor a 100.", Salida.ToString());
        }

        [Fact]
        public void UnFeriadoEstadalGuardaSusLineasYRechazaUnMunicipioRepetido() {
            ((ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>)new clsMunicipioCantonDat()).Insert(new List<MunicipioCanton> { new MunicipioCanton { CodigoEstadoProvincia = "13", Codigo = "01", Nombre = "Andrés Eloy Blanco" } });
            ((ILibMenu)new Cyretra.Comun.Uil.TablasGen.clsEstadoProvinciaMenu()).Ejecuta(eAccionSR.Instalar, 1);
            CalendarioPerpetuoMngViewModel vLista = new CalendarioPerpetuoMngViewModel();
            Usuario.AlEditar = vEntrada => {
                CalendarioPerpetuoViewModel vFeriado = (CalendarioPerpetuoViewModel)vEntrada;
                vFeriado.Codigo = "09";
                vFeriado.Descripcion = "Divina Pastora";
                vFeriado.TipoDeFeriado = eTipoDeFeriado.Estadal;
                // Both lines first pick Lar then Pal; the second line then picks Dis and Lib. The
                // repeated pair draws the duplicate message and the line keeps its later choice,
                // so two lines are saved.
                foreach (string[] vRegiones in new[] { new[] { "Lar", "Pal" }, new[] { "Lar", "Pal", "Dis", "Lib" } }) {
                    CalendarioPerpetuoDetalleViewModel vLinea = new CalendarioPerpetuoDetalleViewModel(vFeriado, new CalendarioPerpetuoDetalle(), eAccionSR.Insertar);
                    vLinea.InitializeViewModel(eAccionSR.Insertar);
                    vFeriado.DetailCalendarioPerpetuoDetalle.Add(vLinea);
                    for (int vI = 0; vI < vRegiones.Length; vI += 2) {
                        vLinea.ChooseNombreEstadoProvinciaMunicipioCantonCommand.Execute(vRegiones[vI]);
                        vLinea.ChooseNombreMunicipioCantonCommand.Execute(vRegiones[vI + 1]);
                    }
                }
                Ejecutar(vEntrada, "ActionCommand");
            };
            Ejecutar(vLista, "CreateCommand");
            Assert.True(Salida.ToString().Contains("El Municipio Palavecino de Lara ya está en este día feriado."), Salida.ToString());
            LibGpParams vCodigo = new LibGpParams();
            // The stored record is read by its code through CalendarioPerpetuoGET, detail lines
            // included.
            vCodigo.AddInString("Codigo", (string)Leer(Leer(vLista, "CurrentItem"), "Codigo"), 10);
            CalendarioPerpetuo vGuardado = new Cyretra.Comun.Brl.TablasGen.clsCalendarioPerpetuoNav().GetData(eProcessMessageType.SpName, "CalendarioPerpetuoGET", vCodigo.Get(), true).Single();
            // Lines are stored as state and municipality codes, in the order they were entered.
            Assert.Equal(new[] { "13/06", "01/01" }, vGuardado.DetailCalendarioPerpetuoDetalle.Select(vD => vD.CodigoEstadoProvinciaMunicipioCanton + "/" + vD.CodigoMunicipioCanton));
            string[] vLineas = null;
            Usuario.AlEditar = vEntrada => vLineas = ((CalendarioPerpetuoViewModel)vEntrada).DetailCalendarioPerpetuoDetalle.Items.Select(vD => vD.NombreEstadoProvinciaMunicipioCanton + "/" + vD.NombreMunicipioCanton).ToArray();
            // Reading the holiday shows the names resolved from those codes.
            Ejecutar(vLista, "ReadCommand");
            Assert.Equal(new[] { "Lara/Palavecino", "Distrito Capital/Libertador" }, vLineas);
            Usuario.AlEditar = vEntrada => { Escribir(vEntrada, "Descripcion", "La Divina Pastora"); Ejecutar(vEntrada, "ActionCommand"); };
            // Changing only the description must keep both detail lines as they were.
            Ejecutar(vLista, "UpdateCommand");
            vGuardado = new Cyretra.Comun.Brl.TablasGen.clsCalendarioPerpetuoNav().GetData(eProcessMessageType.SpName, "CalendarioPerpetuoGET", vCodigo.Get(), true).Single();
            Assert.True("La Divina Pastora" == vGuardado.Descripcion, Salida.ToString());
            Assert.Equal(new[] { "13/06", "01/01" }, vGuardado.DetailCalendarioPerpetuoDetalle.Select(vD => vD.CodigoEstadoProvinciaMunicipioCanton + "/" + vD.CodigoMunicipioCanton));
        }
    }
}
