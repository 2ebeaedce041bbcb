/*
 * Report classes for three law tables; each one hands clsTablasGenRpt a new Nav for its table
 * together with the table's readable name.
 */
using Cyretra.Comun.Brl.TablasGen.Reportes;

namespace Cyretra.Comun.Brl.TablasLey.Reportes {
    public class clsValorUTRpt : clsTablasGenRpt {
        public clsValorUTRpt() : base(new clsValorUTNav(), "Unidad Tributaria") {
        }
    }

    public class clsTarifaN2Rpt : clsTablasGenRpt {
        public clsTarifaN2Rpt() : base(new clsTarifaN2Nav(), "TarifaN2") {
        }
    }

    public class clsTablaRetencionRpt : clsTablasGenRpt {
        public clsTablaRetencionRpt() : base(new clsTablaRetencionNav(), "Tabla Retención") {
        }
    }
}
