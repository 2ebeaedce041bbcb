using System;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Ccl.TablasGen {
    /// <summary>
    /// Nombres que cambian con el país del programa: en Ecuador hay provincias y cantones, en los
    /// demás países estados y municipios.
    /// </summary>
    public static class clsLocalizacion {
        public static string PromptEstadoProvincia {
            get { return LibDefGen.ProgramInfo.IsCountryEcuador() ? "Provincia" : "Estado"; }
        }

        public static string PromptMunicipioCanton {
            get { return LibDefGen.ProgramInfo.IsCountryEcuador() ? "Cantón" : "Municipio"; }
        }
    }
}
