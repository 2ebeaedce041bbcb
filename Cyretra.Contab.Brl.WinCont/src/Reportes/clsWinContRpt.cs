/*
 * Declares reports for four general tables. Each class only passes a new navigator and its title
 * to clsTablasGenRpt.
 */
using Cyretra.Comun.Brl.TablasGen.Reportes;

namespace Cyretra.Contab.Brl.WinCont.Reportes {
    public class clsAuxiliarRpt : clsTablasGenRpt {
        public clsAuxiliarRpt() : base(new clsAuxiliarNav(), "Auxiliar") {
        }
    }

    public class clsCentroDeCostosRpt : clsTablasGenRpt {
        public clsCentroDeCostosRpt() : base(new clsCentroDeCostosNav(), "Centro De Costos") {
        }
    }

    public class clsPeriodoRpt : clsTablasGenRpt {
        public clsPeriodoRpt() : base(new clsPeriodoNav(), "Período") {
        }
    }

    public class clsGrupoDeActivosRpt : clsTablasGenRpt {
        public clsGrupoDeActivosRpt() : base(new clsGrupoDeActivosNav(), "Grupo De Activos") {
        }
    }
}
