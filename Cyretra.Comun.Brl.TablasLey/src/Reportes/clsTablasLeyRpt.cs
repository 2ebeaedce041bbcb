using System.Text;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;

namespace Cyretra.Comun.Brl.TablasLey.Reportes {
    /// <summary>Los datos de la lista impresa de una tabla de ley: las filas de su búsqueda con los mismos parámetros.</summary>
    public abstract class clsTablasLeyRpt : ILibReportInfo {
        #region Variables
        private readonly ILibBusinessSearch _Nav;
        private readonly string _Modulo;
        #endregion //Variables

        protected clsTablasLeyRpt(ILibBusinessSearch initNav, string initModulo) {
            _Nav = initNav;
            _Modulo = initModulo;
        }

        XmlDocument ILibReportInfo.GetDataForList(StringBuilder valParameters) {
            XmlDocument vResult = new XmlDocument();
            _Nav.GetDataFromModule(_Modulo, ref vResult, valParameters);
            return vResult;
        }
    }

    public class clsValorUTRpt : clsTablasLeyRpt {
        public clsValorUTRpt() : base(new clsValorUTNav(), "Unidad Tributaria") {
        }
    }

    public class clsTarifaN2Rpt : clsTablasLeyRpt {
        public clsTarifaN2Rpt() : base(new clsTarifaN2Nav(), "TarifaN2") {
        }
    }

    public class clsTablaRetencionRpt : clsTablasLeyRpt {
        public clsTablaRetencionRpt() : base(new clsTablaRetencionNav(), "Tabla Retención") {
        }
    }
}
