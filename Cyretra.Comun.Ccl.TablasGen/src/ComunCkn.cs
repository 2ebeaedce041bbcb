using System;

namespace Cyretra.Comun.Ccl.TablasGen {
    /// <summary>Claves del archivo de configuración de las tablas comunes.</summary>
    public static class ComunCkn {
        /// <summary>Clave que nombra el servicio de base de datos de las tablas comunes.</summary>
        public const string ConfigKeyForDbService = "ComunDbService";
    }
}
