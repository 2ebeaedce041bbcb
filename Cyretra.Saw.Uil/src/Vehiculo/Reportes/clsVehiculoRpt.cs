/*
 * Supplies the rows for the printed lists of brands, models and vehicles. The abstract base keeps
 * a navigator and a module name. GetDataForList asks that navigator for the module's data with the
 * caller's parameters and returns it in a new XmlDocument. Each subclass only binds its own
 * navigator and module name.
 */
using System.Text;
using System.Xml;
using Cyretra.Saw.Brl.Vehiculo;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;

namespace Cyretra.Saw.Uil.Vehiculo.Reportes {
    /// <summary>Los datos de la lista impresa de una tabla de vehículos: las filas de su búsqueda con los mismos parámetros.</summary>
    public abstract class clsTablaVehiculoRpt : ILibReportInfo {
        #region Variables
        private readonly ILibBusinessSearch _Nav;
        private readonly string _Modulo;
        #endregion //Variables

        protected clsTablaVehiculoRpt(ILibBusinessSearch initNav, string initModulo) {
            _Nav = initNav;
            _Modulo = initModulo;
        }

        /// <summary>
        /// This is an explicit implementation, so it is reachable only through an ILibReportInfo
        /// reference.
        /// </summary>
        XmlDocument ILibReportInfo.GetDataForList(StringBuilder valParameters) {
            XmlDocument vResult = new XmlDocument();
            _Nav.GetDataFromModule(_Modulo, ref vResult, valParameters);
            return vResult;
        }
    }

    public class clsMarcaRpt : clsTablaVehiculoRpt {
        public clsMarcaRpt() : base(new clsMarcaNav(), "Marca") {
        }
    }

    public class clsModeloRpt : clsTablaVehiculoRpt {
        public clsModeloRpt() : base(new clsModeloNav(), "Modelo") {
        }
    }

    public class clsVehiculoRpt : clsTablaVehiculoRpt {
        public clsVehiculoRpt() : base(new clsVehiculoNav(), "Vehículo") {
        }
    }
}
