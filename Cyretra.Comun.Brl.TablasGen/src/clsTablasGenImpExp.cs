/*
 * Imports the installation rows of the general tables and removes them again. The generic base
 * loads the file's records as XML and marks each GpResult as created by installation. It lets a
 * subclass fill extra fields through Completar, then hands the tree to the entity's data class.
 * Removal reads every row through the entity's business class and deletes those that carry that
 * mark. Most subclasses only give their field list and their business and data classes; CIIU and
 * Municipio also fill extra fields. The perpetual calendar classes do the same through the master
 * business class, with the detail flag off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>
    /// Instalación de una tabla general desde su archivo: los campos de cada línea, en orden. Los registros
    /// quedan marcados como creados por la instalación y los inserta la clase de datos de la entidad.
    /// </summary>
    public abstract class clsTablasGenImpExp<T> : ILibImpExp {
        #region Variables
        /// <summary>
        /// Field names in file order, returned as they are through ILibImpExp.Fields.
        /// </summary>
        private readonly string[] _Campos;
        #endregion //Variables

        /// <summary>
        /// params lets each subclass list its field names inline in its base call.
        /// </summary>
        protected clsTablasGenImpExp(params string[] initCampos) {
            _Campos = initCampos;
        }

        /// <summary>
        /// Business class used by DeleteInstalledRecords to read and delete rows; a new instance is
        /// made on each call.
        /// </summary>
        protected abstract clsTablasGenNav<T> CrearNav();

        /// <summary>
        /// Data class that receives the marked records on import.
        /// </summary>
        protected abstract ILibDataImport CrearDat();

        /// <summary>Completa un registro leído con los campos que el archivo no trae.</summary>
        protected virtual void Completar(XElement refRegistro, int valIndice) {
        }

        #region ILibImpExp
        string[] ILibImpExp.Fields {
            get { return _Campos; }
        }

        LibXmlResult ILibImpExp.Import(XmlReader valRecords, LibProgressManager valManager, bool valShowMessage) {
            // The whole input is loaded into memory before any record is handed on.
            XElement vDatos = XElement.Load(valRecords);
            int vIndice = 0;
            // Descendants finds GpResult elements at any depth in document order, so vIndice
            // numbers them 0, 1, 2 and so on, in file order.
            foreach (XElement vRegistro in vDatos.Descendants("GpResult")) {
                // SetElementValue replaces any fldOrigen the file carries, or adds one, so every
                // imported record has the installation mark.
                vRegistro.SetElementValue("fldOrigen", LibConvert.EnumToDbValue((int)eInsertSource.rgCreadoPorInstalacion));
                Completar(vRegistro, vIndice++);
            }
            // The changed tree is read back through a new reader, which is disposed once the data
            // class returns.
            using (XmlReader vReader = vDatos.CreateReader()) {
                return CrearDat().Import(vReader, valManager, valShowMessage);
            }
        }

        /// <summary>Elimina los registros creados por la instalación; los de una tabla sin origen se eliminan todos.</summary>
        bool ILibImpExp.DeleteInstalledRecords() {
            clsTablasGenNav<T> vNav = CrearNav();
            // Looked up once by name. When it exists, its value must be an eInsertSource for the
            // cast below.
            PropertyInfo vOrigen = typeof(T).GetProperty("fldOrigenAsEnum");
            // Null parameters read the whole table through the procedure named after the table
            // plus SCH.
            foreach (T vRecord in vNav.GetData(eProcessMessageType.SpName, vNav.Tabla + "SCH", null)) {
                if (vOrigen == null || (eInsertSource)vOrigen.GetValue(vRecord, null) == eInsertSource.rgCreadoPorInstalacion) {
                    // One delete call per row, passing the row as it was read, timestamp included.
                    vNav.DoAction(new List<T> { vRecord }, eAccionSR.Eliminar);
                }
            }
            // The delete responses are not checked; the method returns true once the loop ends.
            return true;
        }
        #endregion //ILibImpExp
    }

    /// <summary>
    /// Each class below lists its file's fields in order and names its business and data classes; a
    /// Banco line, for example, gives Codigo and then Nombre.
    /// </summary>
    public class clsBancoImpExp : clsTablasGenImpExp<Banco> {
        public clsBancoImpExp() : base("Codigo", "Nombre") {
        }

        protected override clsTablasGenNav<Banco> CrearNav() {
            return new clsBancoNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsBancoDat();
        }
    }

    public class clsCiudadImpExp : clsTablasGenImpExp<Ciudad> {
        public clsCiudadImpExp() : base("NombreCiudad") {
        }

        protected override clsTablasGenNav<Ciudad> CrearNav() {
            return new clsCiudadNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsCiudadDat();
        }
    }

    public class clsConveniosSunatImpExp : clsTablasGenImpExp<ConveniosSunat> {
        public clsConveniosSunatImpExp() : base("Codigo", "Pais") {
        }

        protected override clsTablasGenNav<ConveniosSunat> CrearNav() {
            return new clsConveniosSunatNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsConveniosSunatDat();
        }
    }

    public class clsEstadoProvinciaImpExp : clsTablasGenImpExp<EstadoProvincia> {
        public clsEstadoProvinciaImpExp() : base("Codigo", "Nombre") {
        }

        protected override clsTablasGenNav<EstadoProvincia> CrearNav() {
            return new clsEstadoProvinciaNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsEstadoProvinciaDat();
        }
    }

    public class clsMunicipioCantonImpExp : clsTablasGenImpExp<MunicipioCanton> {
        /// <summary>
        /// Municipality lines start with their state's code, then their own code and name.
        /// </summary>
        public clsMunicipioCantonImpExp() : base("CodigoEstadoProvincia", "Codigo", "Nombre") {
        }

        protected override clsTablasGenNav<MunicipioCanton> CrearNav() {
            return new clsMunicipioCantonNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsMunicipioCantonDat();
        }
    }

    public class clsParroquiaImpExp : clsTablasGenImpExp<Parroquia> {
        /// <summary>
        /// Parish lines carry the state and municipality codes before their own code and name.
        /// </summary>
        public clsParroquiaImpExp() : base("CodigoEstadoProvincia", "CodigoMunicipioCanton", "Codigo", "Nombre") {
        }

        protected override clsTablasGenNav<Parroquia> CrearNav() {
            return new clsParroquiaNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsParroquiaDat();
        }
    }

    public class clsMonedaLocalImpExp : clsTablasGenImpExp<MonedaLocal> {
        public clsMonedaLocalImpExp() : base("CodigoPais", "CodigoMoneda", "FactorDeConversion", "NumeroDeDecimales", "CodigoDeMonedaAnterior", "FechaDeVigenciaDesde", "FechaDeVigenciaHasta", "MostrarEtiquetaMoneda") {
        }

        protected override clsTablasGenNav<MonedaLocal> CrearNav() {
            return new clsMonedaLocalNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsMonedaLocalDat();
        }
    }

    public class clsMonedaImpExp : clsTablasGenImpExp<Moneda> {
        public clsMonedaImpExp() : base("Codigo", "Nombre", "Simbolo", "Activa", "TipoDeMoneda") {
        }

        protected override clsTablasGenNav<Moneda> CrearNav() {
            return new clsMonedaNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsMonedaDat();
        }
    }

    public class clsPaisImpExp : clsTablasGenImpExp<Pais> {
        public clsPaisImpExp() : base("Codigo", "Nombre") {
        }

        protected override clsTablasGenNav<Pais> CrearNav() {
            return new clsPaisNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsPaisDat();
        }
    }

    public class clsPaisSunatImpExp : clsTablasGenImpExp<PaisSunat> {
        public clsPaisSunatImpExp() : base("Codigo", "Nombre") {
        }

        protected override clsTablasGenNav<PaisSunat> CrearNav() {
            return new clsPaisSunatNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsPaisSunatDat();
        }
    }

    public class clsUbigeoImpExp : clsTablasGenImpExp<Ubigeo> {
        public clsUbigeoImpExp() : base("Codigo", "Nombre", "Status") {
        }

        protected override clsTablasGenNav<Ubigeo> CrearNav() {
            return new clsUbigeoNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsUbigeoDat();
        }
    }

    /// <summary>Actividades económicas: cada archivo es de una tabla del C.I.I.U.</summary>
    public class clsCIIUImpExp : clsTablasGenImpExp<CIIU> {
        /// <summary>
        /// The C.I.I.U. table that this importer's file belongs to, written into every record.
        /// </summary>
        private readonly eTablaCiiu _TipoTabla;

        public clsCIIUImpExp(eTablaCiiu initTipoTabla) : base("Codigo", "Descripcion", "EsTitulo") {
            _TipoTabla = initTipoTabla;
        }

        protected override clsTablasGenNav<CIIU> CrearNav() {
            return new clsCIIUNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsCIIUDat();
        }

        protected override void Completar(XElement refRegistro, int valIndice) {
            // Replaces any TipoTabla the file carries with the value given to the constructor.
            refRegistro.SetElementValue("TipoTabla", LibConvert.EnumToDbValue((int)_TipoTabla));
        }
    }

    /// <summary>Municipios: una línea por nombre; el código es su número de línea.</summary>
    public class clsMunicipioImpExp : clsTablasGenImpExp<Municipio> {
        public clsMunicipioImpExp() : base("NombreMunicipio") {
        }

        protected override clsTablasGenNav<Municipio> CrearNav() {
            return new clsMunicipioNav();
        }

        protected override ILibDataImport CrearDat() {
            return new clsMunicipioDat();
        }

        protected override void Completar(XElement refRegistro, int valIndice) {
            // Casting a missing element gives null rather than throwing.
            string vNombre = (string)refRegistro.Element("NombreMunicipio");
            // Code from the 0-based index: the first line gets "001", the tenth "010"; from the
            // thousandth line on, the text grows to four digits.
            refRegistro.SetElementValue("Codigo", (valIndice + 1).ToString("000"));
            // Both name forms copy the file's name unchanged.
            refRegistro.SetElementValue("NombreRpx", vNombre);
            refRegistro.SetElementValue("NombreTxt", vNombre);
        }
    }

    /// <summary>Días feriados de fecha fija del calendario perpetuo.</summary>
    public class clsCalendarioPerpetuoImpExp : ILibImpExp {
        string[] ILibImpExp.Fields {
            // A new array is built on each read.
            get { return new[] { "Fecha", "Descripcion", "TipoDeFeriado" }; }
        }

        /// <summary>
        /// Same marking as the generic import, with no Completar step; the records go to
        /// clsCalendarioPerpetuoDat.
        /// </summary>
        LibXmlResult ILibImpExp.Import(XmlReader valRecords, LibProgressManager valManager, bool valShowMessage) {
            XElement vDatos = XElement.Load(valRecords);
            foreach (XElement vRegistro in vDatos.Descendants("GpResult")) {
                vRegistro.SetElementValue("fldOrigen", LibConvert.EnumToDbValue((int)eInsertSource.rgCreadoPorInstalacion));
            }
            using (XmlReader vReader = vDatos.CreateReader()) {
                return ((ILibDataImport)new clsCalendarioPerpetuoDat()).Import(vReader, valManager, valShowMessage);
            }
        }

        bool ILibImpExp.DeleteInstalledRecords() {
            clsCalendarioPerpetuoNav vNav = new clsCalendarioPerpetuoNav();
            // Master rows are read without detail and filtered in memory by their installation
            // mark.
            foreach (CalendarioPerpetuo vRecord in vNav.GetData(eProcessMessageType.SpName, "CalendarioPerpetuoSCH", null, false).Where(vR => vR.fldOrigenAsEnum == eInsertSource.rgCreadoPorInstalacion)) {
                // With the detail flag off; for deletes, clsCalendarioPerpetuoNav passes only the
                // records to its data class.
                vNav.DoAction(new List<CalendarioPerpetuo> { vRecord }, eAccionSR.Eliminar, null, false);
            }
            // The delete responses are not checked; true is returned once the loop ends.
            return true;
        }
    }

    /// <summary>Días feriados movibles: los mismos campos, con la fecha de cada año.</summary>
    public class clsCalendarioPerpetuoMovibleImpExp : clsCalendarioPerpetuoImpExp {
    }
}
