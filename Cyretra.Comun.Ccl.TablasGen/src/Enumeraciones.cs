/*
 * Enums used by the record classes. Each starts at 0, so default(T) in their Clear methods gives
 * the first member, such as Activo or NoAsignado.
 */
using System;

namespace Cyretra.Comun.Ccl.TablasGen {
    public enum eStatusBanco {
        Activo = 0, Inactivo
    }

    public enum eTablaCiiu {
        NoAsignado = 0, ActividadEconomica, EstablecimientoPrincipal
    }

    public enum eTipoDeFeriado {
        Nacional = 0, Estadal
    }

    public enum eTipoDeMoneda {
        Corriente = 0, CanjeIGTF
    }

    public enum eStatus {
        Activo = 0, Inactivo
    }
}
