/*
 * Picks the dashboard platform's base address from application settings: a non-empty override key
 * wins, otherwise the DASHBOARD setting selects the QA or production constant. The other dashboard
 * classes build every request address by appending paths to this base.
 */
using LibCyretra.Aos.Cnf;
using System;

namespace Cyretra.Comun.Uil.Dashboard
{
    public class DashboardConsts
    {
        public const string UrlApiDashboardPlataformaQA = "https://qa.dashplatform.example/";
        public const string UrlApiDashboardPlataformaProduccion = "https://api.dashplatform.example/";
        public const string UrlWSAuditoriaPlataformaQA = "https://audit.dashplatform.example:344/";
        public const string UrlWSAuditoriaPlataformaProduccion = "https://audit.dashplatform.example:344/";
        public const string TokenAuth = "YOUR_ACCESS_TOKEN";

        /// <summary>
        /// True only when the DASHBOARD setting is exactly "QADashboard"; any other value selects
        /// production.
        /// </summary>
        public static Boolean EscenarioQA()
        {
            return (LibAppSettings.ReadAppSettingsKey("DASHBOARD") == "QADashboard");
        }

        /// <summary>
        /// Callers append paths such as "api/dashs" straight onto this result, so an override value
        /// needs its own trailing slash, as the built-in constants have.
        /// </summary>
        public static string UrlPlataforma()
        {
            // La clave "UrlPlataformaDashboard" del archivo de configuración apunta a otra plataforma (el sustituto de stubs/PlataformaDashboard).
            if (!string.IsNullOrEmpty(LibAppSettings.ReadAppSettingsKey("UrlPlataformaDashboard")))
                return LibAppSettings.ReadAppSettingsKey("UrlPlataformaDashboard");
            if (EscenarioQA())
                return UrlApiDashboardPlataformaQA;
            else
                return UrlApiDashboardPlataformaProduccion;
        }
    }
}
