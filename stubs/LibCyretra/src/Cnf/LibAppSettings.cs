// Sustituto del marco de trabajo: lectura de las claves del archivo de configuración del programa (LibAppSettings).
using System.Configuration;

namespace LibCyretra.Aos.Cnf {
    public static class LibAppSettings {
        /// <summary>El valor de la clave en appSettings, o vacío si no está.</summary>
        public static string ReadAppSettingsKey(string valKey) {
            return ConfigurationManager.AppSettings[valKey] ?? string.Empty;
        }
    }
}
