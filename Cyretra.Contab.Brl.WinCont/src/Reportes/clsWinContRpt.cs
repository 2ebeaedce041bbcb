using System.Text;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;

namespace Cyretra.Contab.Brl.WinCont.Reportes {
    /// <summary>Los datos de la lista impresa de una tabla de Contabilidad: las filas de su búsqueda con los mismos parámetros.</summary>
    public abstract class clsWinContRpt : ILibReportInfo {
        #region Variables
        private readonly ILibBusinessSearch _Nav;
        private readonly string _Modulo;
        #endregion //Variables

        protected clsWinContRpt(ILibBusinessSearch initNav, string initModulo) {
            _Nav = initNav;
            _Modulo = initModulo;
        }

        XmlDocument ILibReportInfo.GetDataForList(StringBuilder valParameters) {
            XmlDocument vResult = new XmlDocument();
            _Nav.GetDataFromModule(_Modulo, ref vResult, valParameters);
            return vResult;
        }
    }

    public class clsAuxiliarRpt : clsWinContRpt {
        public clsAuxiliarRpt() : base(new clsAuxiliarNav(), "Auxiliar") {
        }
    }

    public class clsCentroDeCostosRpt : clsWinContRpt {
        public clsCentroDeCostosRpt() : base(new clsCentroDeCostosNav(), "Centro De Costos") {
        }
    }

    public class clsPeriodoRpt : clsWinContRpt {
        public clsPeriodoRpt() : base(new clsPeriodoNav(), "Período") {
        }
    }

    public class clsGrupoDeActivosRpt : clsWinContRpt {
        public clsGrupoDeActivosRpt() : base(new clsGrupoDeActivosNav(), "Grupo De Activos") {
        }
    }
}
