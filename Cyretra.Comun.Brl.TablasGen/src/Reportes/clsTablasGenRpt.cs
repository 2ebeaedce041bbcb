/*
 * Ties the printed list of each general table to that table's navigator. Each subclass only passes
 * a new navigator and a module name to the base constructor. GetDataForList then asks that
 * navigator for the module's XML, using the same parameters the caller gives.
 */
using System.Text;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;

namespace Cyretra.Comun.Brl.TablasGen.Reportes {
    /// <summary>Los datos de la lista impresa de una tabla general, de ley o de Contabilidad: las filas de su búsqueda con los mismos parámetros.</summary>
    public abstract class clsTablasGenRpt : ILibReportInfo {
        #region Variables
        /// <summary>
        /// Both fields are set once in the constructor. The same navigator answers every list
        /// request made on the instance.
        /// </summary>
        private readonly ILibBusinessSearch _Nav;
        private readonly string _Modulo;
        #endregion //Variables

        protected clsTablasGenRpt(ILibBusinessSearch initNav, string initModulo) {
            _Nav = initNav;
            _Modulo = initModulo;
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// ILibReportInfo reference. A new XmlDocument goes to the navigator by ref, and the method
        /// returns whatever document the variable holds after the call.
        /// </summary>
        XmlDocument ILibReportInfo.GetDataForList(StringBuilder valParameters) {
            XmlDocument vResult = new XmlDocument();
            _Nav.GetDataFromModule(_Modulo, ref vResult, valParameters);
            return vResult;
        }
    }

    public class clsAlicuotaIVARpt : clsTablasGenRpt {
        public clsAlicuotaIVARpt() : base(new clsAlicuotaIVANav(), "Alícuota IVA") {
        }
    }

    public class clsBancoRpt : clsTablasGenRpt {
        public clsBancoRpt() : base(new clsBancoNav(), "Banco") {
        }
    }

    /// <summary>
    /// The module text is passed to GetDataFromModule exactly as written, including accents and
    /// dots.
    /// </summary>
    public class clsCIIURpt : clsTablasGenRpt {
        public clsCIIURpt() : base(new clsCIIUNav(), "C.I.I.U.") {
        }
    }

    public class clsCalendarioPerpetuoRpt : clsTablasGenRpt {
        public clsCalendarioPerpetuoRpt() : base(new clsCalendarioPerpetuoNav(), "Calendario Perpetuo") {
        }
    }

    public class clsCambioRpt : clsTablasGenRpt {
        public clsCambioRpt() : base(new clsCambioNav(), "Cambio") {
        }
    }

    public class clsCiudadRpt : clsTablasGenRpt {
        public clsCiudadRpt() : base(new clsCiudadNav(), "Ciudad") {
        }
    }

    public class clsConveniosSunatRpt : clsTablasGenRpt {
        public clsConveniosSunatRpt() : base(new clsConveniosSunatNav(), "Convenios Sunat") {
        }
    }

    public class clsEstadoProvinciaRpt : clsTablasGenRpt {
        public clsEstadoProvinciaRpt() : base(new clsEstadoProvinciaNav(), "Estado") {
        }
    }

    public class clsMonedaLocalRpt : clsTablasGenRpt {
        public clsMonedaLocalRpt() : base(new clsMonedaLocalNav(), "Moneda Local") {
        }
    }

    public class clsMonedaRpt : clsTablasGenRpt {
        public clsMonedaRpt() : base(new clsMonedaNav(), "Moneda") {
        }
    }

    /// <summary>
    /// This class and clsMunicipioRpt both pass "Municipio". The only difference between them is
    /// the navigator.
    /// </summary>
    public class clsMunicipioCantonRpt : clsTablasGenRpt {
        public clsMunicipioCantonRpt() : base(new clsMunicipioCantonNav(), "Municipio") {
        }
    }

    public class clsMunicipioRpt : clsTablasGenRpt {
        public clsMunicipioRpt() : base(new clsMunicipioNav(), "Municipio") {
        }
    }

    public class clsMunicipioCiudadRpt : clsTablasGenRpt {
        public clsMunicipioCiudadRpt() : base(new clsMunicipioCiudadNav(), "Municipio Ciudad") {
        }
    }

    public class clsPaisRpt : clsTablasGenRpt {
        public clsPaisRpt() : base(new clsPaisNav(), "País") {
        }
    }

    public class clsPaisSunatRpt : clsTablasGenRpt {
        public clsPaisSunatRpt() : base(new clsPaisSunatNav(), "País Sunat") {
        }
    }

    public class clsSectorDeNegocioRpt : clsTablasGenRpt {
        public clsSectorDeNegocioRpt() : base(new clsSectorDeNegocioNav(), "Sector de Negocio") {
        }
    }

    public class clsUbigeoRpt : clsTablasGenRpt {
        public clsUbigeoRpt() : base(new clsUbigeoNav(), "Ubigeo") {
        }
    }
}
