/*
 * Ties each general table to its data class. Every Nav subclass passes the base its table name,
 * plus any message type or schema that differs from the defaults. Its CrearDat returns a new data
 * object, and the base calls it again for each GetData, DoAction, CanBeChoosen, QueryInfo and
 * search. The table name and schema make up the search procedure name, so Banco searches
 * Comun.Gp_BancoSCH and Moneda searches dbo.Gp_MonedaSCH. Some subclasses also override
 * NavDeConexion, so that a search asked for under another module's name is answered by that
 * table's Nav and not by their own.
 */
using System.Collections.Generic;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Brl.TablasGen {
    public class clsBancoNav : clsTablasGenNav<Banco> {
        /// <summary>
        /// Searches keep the default SpName, but screen messages (Message, QueryNext) reach the
        /// data class as QueryAd instead of Message.
        /// </summary>
        public clsBancoNav() : base("Banco", eProcessMessageType.SpName, eProcessMessageType.QueryAd) {
        }

        protected override ILibDataComponentWithSearch<IList<Banco>, IList<Banco>> CrearDat() {
            return new clsBancoDat();
        }
    }

    public class clsCIIUNav : clsTablasGenNav<CIIU> {
        /// <summary>
        /// Uses every default: search types reach the data class as SpName, messages as Message,
        /// and the search procedure is Comun.Gp_CIIUSCH.
        /// </summary>
        public clsCIIUNav() : base("CIIU") {
        }

        protected override ILibDataComponentWithSearch<IList<CIIU>, IList<CIIU>> CrearDat() {
            return new clsCIIUDat();
        }
    }

    public class clsCiudadNav : clsTablasGenNav<Ciudad> {
        public clsCiudadNav() : base("Ciudad") {
        }

        protected override ILibDataComponentWithSearch<IList<Ciudad>, IList<Ciudad>> CrearDat() {
            return new clsCiudadDat();
        }
    }

    public class clsConveniosSunatNav : clsTablasGenNav<ConveniosSunat> {
        public clsConveniosSunatNav() : base("ConveniosSunat") {
        }

        protected override ILibDataComponentWithSearch<IList<ConveniosSunat>, IList<ConveniosSunat>> CrearDat() {
            return new clsConveniosSunatDat();
        }
    }

    public class clsEstadoProvinciaNav : clsTablasGenNav<EstadoProvincia> {
        public clsEstadoProvinciaNav() : base("EstadoProvincia") {
        }

        protected override ILibDataComponentWithSearch<IList<EstadoProvincia>, IList<EstadoProvincia>> CrearDat() {
            return new clsEstadoProvinciaDat();
        }
    }

    public class clsMonedaLocalNav : clsTablasGenNav<MonedaLocal> {
        public clsMonedaLocalNav() : base("MonedaLocal") {
        }

        protected override ILibDataComponentWithSearch<IList<MonedaLocal>, IList<MonedaLocal>> CrearDat() {
            return new clsMonedaLocalDat();
        }
    }

    public class clsMonedaNav : clsTablasGenNav<Moneda> {
        /// <summary>
        /// The named argument skips both message types, which keep their defaults, and changes only
        /// the schema, so the search procedure becomes dbo.Gp_MonedaSCH and not Comun.Gp_MonedaSCH.
        /// </summary>
        public clsMonedaNav() : base("Moneda", initEsquema: "dbo") {
        }

        protected override ILibDataComponentWithSearch<IList<Moneda>, IList<Moneda>> CrearDat() {
            return new clsMonedaDat();
        }
    }

    public class clsMunicipioCantonNav : clsTablasGenNav<MunicipioCanton> {
        public clsMunicipioCantonNav() : base("MunicipioCanton") {
        }

        protected override ILibDataComponentWithSearch<IList<MunicipioCanton>, IList<MunicipioCanton>> CrearDat() {
            return new clsMunicipioCantonDat();
        }

        /// <summary>
        /// Only the state-or-province prompt is sent to clsEstadoProvinciaNav. Any other module
        /// name, including the municipality-or-canton prompt, gives null, so the search falls back
        /// to this table's own Comun.Gp_MunicipioCantonSCH.
        /// </summary>
        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            return LibString.S1IsEqualToS2(valModule, clsLocalizacion.PromptEstadoProvincia) ? new clsEstadoProvinciaNav() : null;
        }
    }

    public class clsMunicipioCiudadNav : clsTablasGenNav<MunicipioCiudad> {
        public clsMunicipioCiudadNav() : base("MunicipioCiudad") {
        }

        protected override ILibDataComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>> CrearDat() {
            return new clsMunicipioCiudadDat();
        }

        /// <summary>
        /// Compares against the fixed names "Ciudad" and "Municipio", not the localization prompts.
        /// A match is answered by that table's Nav, and anything else by this table's own
        /// procedure.
        /// </summary>
        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            if (LibString.S1IsEqualToS2(valModule, "Ciudad")) {
                return new clsCiudadNav();
            } else if (LibString.S1IsEqualToS2(valModule, "Municipio")) {
                return new clsMunicipioNav();
            }
            return null;
        }
    }

    public class clsMunicipioNav : clsTablasGenNav<Municipio> {
        public clsMunicipioNav() : base("Municipio") {
        }

        protected override ILibDataComponentWithSearch<IList<Municipio>, IList<Municipio>> CrearDat() {
            return new clsMunicipioDat();
        }
    }

    public class clsPaisNav : clsTablasGenNav<Pais> {
        public clsPaisNav() : base("Pais") {
        }

        protected override ILibDataComponentWithSearch<IList<Pais>, IList<Pais>> CrearDat() {
            return new clsPaisDat();
        }
    }

    public class clsPaisSunatNav : clsTablasGenNav<PaisSunat> {
        /// <summary>
        /// Search types (SpName, Message, QuestionForReport, SilentMsg) reach the data class as
        /// SPInfo, while messages keep Message.
        /// </summary>
        public clsPaisSunatNav() : base("PaisSunat", eProcessMessageType.SPInfo) {
        }

        protected override ILibDataComponentWithSearch<IList<PaisSunat>, IList<PaisSunat>> CrearDat() {
            return new clsPaisSunatDat();
        }
    }

    public class clsParroquiaNav : clsTablasGenNav<Parroquia> {
        public clsParroquiaNav() : base("Parroquia") {
        }

        protected override ILibDataComponentWithSearch<IList<Parroquia>, IList<Parroquia>> CrearDat() {
            return new clsParroquiaDat();
        }

        /// <summary>
        /// Uses the shared localization lookup, so both the state-or-province prompt and the
        /// municipality-or-canton prompt are answered by their own tables' Nav.
        /// </summary>
        protected override ILibBusinessSearch NavDeConexion(string valModule) {
            return clsConexionesDeLocalizacion.NavDeConexion(valModule);
        }
    }

    public class clsUbigeoNav : clsTablasGenNav<Ubigeo> {
        public clsUbigeoNav() : base("Ubigeo") {
        }

        protected override ILibDataComponentWithSearch<IList<Ubigeo>, IList<Ubigeo>> CrearDat() {
            return new clsUbigeoDat();
        }
    }

    public class clsSectorDeNegocioNav : clsTablasGenNav<SectorDeNegocio> {
        public clsSectorDeNegocioNav() : base("SectorDeNegocio") {
        }

        protected override ILibDataComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>> CrearDat() {
            return new clsSectorDeNegocioDat();
        }
    }

    public class clsDepartamentoNav : clsTablasGenNav<Departamento> {
        /// <summary>
        /// Search types reach the data class as SpQuery instead of SpName.
        /// </summary>
        public clsDepartamentoNav() : base("Departamento", eProcessMessageType.SpQuery) {
        }

        protected override ILibDataComponentWithSearch<IList<Departamento>, IList<Departamento>> CrearDat() {
            return new clsDepartamentoDat();
        }
    }

    public class clsProvinciaNav : clsTablasGenNav<Provincia> {
        public clsProvinciaNav() : base("Provincia") {
        }

        protected override ILibDataComponentWithSearch<IList<Provincia>, IList<Provincia>> CrearDat() {
            return new clsProvinciaDat();
        }
    }
}
