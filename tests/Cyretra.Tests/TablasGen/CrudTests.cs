/*
 * Runs one insert, read, update, stale-update and delete cycle for each generated table's data
 * component, through the shared generic Crud. Crud reads rows by key with the GET procedure, using
 * parameters that Parametros builds from the record's key properties. It relies on fldTimeStamp
 * changing on each update, so that a copy taken before the update is refused. The tests group the
 * tables by how they are keyed: a single code, a composite key, or a key that the update itself
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using Xunit;

namespace Cyretra.Tests.TablasGen {
    /// <summary>Insertar, leer con el GET, modificar (un fldTimeStamp viejo se rechaza) y eliminar, por cada entidad.</summary>
    public class CrudTests : BaseDeDatosEnMemoria {
        /// <summary>
        /// valClave names the key properties passed to valGet. valCampo is set to valNuevo for the
        /// update. valTipo chooses how valGet is run: a procedure name by default, SPInfo or
        /// SpQuery for some tables.
        /// </summary>
        private static void Crud<T>(ILibDataComponent<IList<T>, IList<T>> valDat, T valRecord, string valGet, string[] valClave, string valCampo, object valNuevo, eProcessMessageType valTipo = eProcessMessageType.SpName) where T : new() {
            Assert.True(valDat.Insert(new List<T> { valRecord }).Success);
            // Single requires the GET to return exactly one row for the key just inserted.
            T vLeido = valDat.GetData(valTipo, valGet, Parametros(valRecord, valClave)).Single();
            foreach (string vClave in valClave) {
                Assert.True(Equals(typeof(T).GetProperty(vClave).GetValue(valRecord, null), typeof(T).GetProperty(vClave).GetValue(vLeido, null)), typeof(T).Name + "." + vClave);
            }
            // Keeps a copy of the row as read, including its fldTimeStamp, before the update
            // changes the stored row.
            T vViejo = Copia(vLeido);
            typeof(T).GetProperty(valCampo).SetValue(vLeido, valNuevo, null);
            Assert.True(valDat.Update(new List<T> { vLeido }).Success);
            T vModificado = valDat.GetData(valTipo, valGet, Parametros(vLeido, valClave)).Single();
            Assert.True(Equals(valNuevo, typeof(T).GetProperty(valCampo).GetValue(vModificado, null)), typeof(T).Name + "." + valCampo);
            // A successful update must give the stored row a new fldTimeStamp.
            Assert.NotEqual(vLeido.GetType().GetProperty("fldTimeStamp").GetValue(vLeido, null), vModificado.GetType().GetProperty("fldTimeStamp").GetValue(vModificado, null));
            // Alters the stale copy so it differs from the stored row: strings get "X" appended,
            // other values keep valNuevo. For Cambio that gives 40 again.
            typeof(T).GetProperty(valCampo).SetValue(vViejo, valNuevo is string ? valNuevo + "X" : valNuevo, null);
            Exception vEx = Record.Exception(() => valDat.Update(new List<T> { vViejo }));
            // Updating with the old fldTimeStamp must raise a SqlException. Any other exception,
            // or none, fails the test with its text.
            Assert.True(vEx is System.Data.SqlClient.SqlException, typeof(T).Name + ": " + vEx);
            Assert.True(valDat.Delete(new List<T> { vModificado }).Success);
            // Reads with vLeido's keys, which hold the updated values, so this also covers tables
            // whose key was the field changed.
            Assert.Empty(valDat.GetData(valTipo, valGet, Parametros(vLeido, valClave)));
        }

        [Fact]
        public void Banco() {
            Crud<Banco>(new clsBancoDat(), new Banco { Codigo = "0001", Nombre = "Banco Uno" }, "BancoGET", new[] { "Consecutivo" }, "Nombre", "Banco Dos");
        }

        [Fact]
        public void TablasDeCodigoYNombre() {
            Crud<Pais>(new clsPaisDat(), new Pais { Codigo = "VE", Nombre = "Venezuela" }, "PaisGET", new[] { "Codigo" }, "Nombre", "Vzla");
            // The same GET name is run as SPInfo here and as SpQuery for Departamento, to cover
            // those message types.
            Crud<PaisSunat>(new clsPaisSunatDat(), new PaisSunat { Codigo = "VE", Nombre = "Venezuela" }, "PaisSunatGET", new[] { "Codigo" }, "Nombre", "Vzla", eProcessMessageType.SPInfo);
            Crud<EstadoProvincia>(new clsEstadoProvinciaDat(), new EstadoProvincia { Codigo = "01", Nombre = "Lara" }, "EstadoProvinciaGET", new[] { "Codigo" }, "Nombre", "Zulia");
            Crud<Departamento>(new clsDepartamentoDat(), new Departamento { Codigo = "01", Nombre = "Lima" }, "DepartamentoGET", new[] { "Codigo" }, "Nombre", "Cusco", eProcessMessageType.SpQuery);
            Crud<Provincia>(new clsProvinciaDat(), new Provincia { Codigo = "0101", Nombre = "Azuay" }, "ProvinciaGET", new[] { "Codigo" }, "Nombre", "Loja");
            Crud<Ubigeo>(new clsUbigeoDat(), new Ubigeo { Codigo = "010101", Nombre = "Chachapoyas" }, "UbigeoGET", new[] { "Codigo" }, "Nombre", "Asuncion");
            Crud<ConveniosSunat>(new clsConveniosSunatDat(), new ConveniosSunat { Codigo = "01", Pais = "Chile" }, "ConveniosSunatGET", new[] { "Codigo" }, "Pais", "Brasil");
            Crud<Municipio>(new clsMunicipioDat(), new Municipio { Codigo = "001", NombreMunicipio = "Iribarren", NombreRpx = "Iribarren", NombreTxt = "Iribarren" }, "MunicipioGET", new[] { "Codigo" }, "NombreMunicipio", "Palavecino");
            Crud<Moneda>(new clsMonedaDat(), new Moneda { Codigo = "USD", Nombre = "Dolar", Simbolo = "$" }, "MonedaGET", new[] { "Codigo" }, "Nombre", "Dolar USA");
        }

        [Fact]
        public void TablasDeClaveCompuesta() {
            Crud<CIIU>(new clsCIIUDat(), new CIIU { TipoTablaAsEnum = eTablaCiiu.ActividadEconomica, Codigo = "0111", Descripcion = "Cultivo" }, "CIIUGET", new[] { "TipoTabla", "Codigo" }, "Descripcion", "Cultivos");
            Crud<MunicipioCanton>(new clsMunicipioCantonDat(), new MunicipioCanton { CodigoEstadoProvincia = "01", Codigo = "01", Nombre = "Iribarren" }, "MunicipioCantonGET", new[] { "CodigoEstadoProvincia", "Codigo" }, "Nombre", "Palavecino");
            Crud<Parroquia>(new clsParroquiaDat(), new Parroquia { CodigoEstadoProvincia = "01", CodigoMunicipioCanton = "01", Codigo = "01", Nombre = "Catedral" }, "ParroquiaGET", new[] { "CodigoEstadoProvincia", "CodigoMunicipioCanton", "Codigo" }, "Nombre", "Concepcion");
            // FechaDeVigencia is part of the key, so Parametros passes it as a DateTime parameter.
            // The changed field is a decimal, 36.5 → 40.
            Crud<Cambio>(new clsCambioDat(), new Cambio { CodigoMoneda = "USD", FechaDeVigencia = DateTime.Today, CambioAMonedaLocal = 36.5m, CambioAMonedaLocalVenta = 36.6m }, "CambioGET", new[] { "CodigoMoneda", "FechaDeVigencia" }, "CambioAMonedaLocal", 40m);
            Crud<MonedaLocal>(new clsMonedaLocalDat(), new MonedaLocal { CodigoPais = "VE", CodigoMoneda = "VES", FactorDeConversion = 1, NumeroDeDecimales = 2, CodigoDeMonedaAnterior = "VEF", FechaDeVigenciaDesde = new DateTime(2021, 10, 1), FechaDeVigenciaHasta = DateTime.Today }, "MonedaLocalGET", new[] { "CodigoPais", "CodigoMoneda" }, "CodigoDeMonedaAnterior", "VEB");
        }

        [Fact]
        public void TablasQueCambianSuClave() {
            // The updated field is the key itself. The re-read at 254 uses the new NombreCiudad,
            // "Cabudare".
            Crud<Ciudad>(new clsCiudadDat(), new Ciudad { NombreCiudad = "Barquisimeto" }, "CiudadGET", new[] { "NombreCiudad" }, "NombreCiudad", "Cabudare");
            Crud<SectorDeNegocio>(new clsSectorDeNegocioDat(), new SectorDeNegocio { Descripcion = "Comercio" }, "SectorDeNegocioGET", new[] { "Descripcion" }, "Descripcion", "Industria");
            ILibDataComponent<IList<Ciudad>, IList<Ciudad>> vCiudad = new clsCiudadDat();
            // The Ciudad cycle above deleted its row, so Barquisimeto is inserted again before a
            // MunicipioCiudad names it.
            vCiudad.Insert(new List<Ciudad> { new Ciudad { NombreCiudad = "Barquisimeto" } });
            Crud<MunicipioCiudad>(new clsMunicipioCiudadDat(), new MunicipioCiudad { NombreCiudad = "Barquisimeto", CodigoMunicipio = "001" }, "MunicipioCiudadGET", new[] { "Consecutivo" }, "CodigoMunicipio", "002");
        }
    }
}
