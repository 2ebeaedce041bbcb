// Sustituto del marco de trabajo: datos del programa en ejecución (país y producto, leídos del
// archivo de configuración del programa; la base de datos) y la restricción de fechas del programa
// de demostración; en LibCyretra.Aos.DefProg, cómo llama el programa anfitrión a una opción (eInterOp).
// Este sustituto no tiene licencias: el programa es siempre de demostración.
using System;
using System.Configuration;
using LibCyretra.Aos.Base;

namespace LibCyretra.Aos.DefGen {
    public class LibProgramInfo {
        /// <summary>País del programa: clave "Pais" del archivo de configuración.</summary>
        public string Country {
            get { return ConfigurationManager.AppSettings["Pais"] ?? "Venezuela"; }
        }

        /// <summary>Iniciales del producto: clave "Programa" del archivo de configuración.</summary>
        public string ProgramInitials {
            get { return ConfigurationManager.AppSettings["Programa"] ?? LibProduct.GetInitialsSaw(); }
        }

        /// <summary>Versión del programa: la del ensamblado que arrancó el proceso.</summary>
        public string ProgramVersion {
            get {
                System.Reflection.Assembly vPrograma = System.Reflection.Assembly.GetEntryAssembly() ?? typeof(LibProgramInfo).Assembly;
                return vPrograma.GetName().Version.ToString();
            }
        }

        public string ProgramInitialsStr3 {
            get { return ProgramInitials.Length > 3 ? ProgramInitials.Substring(0, 3) : ProgramInitials; }
        }

        public bool IsCountryEcuador() {
            return LibString.S1IsEqualToS2(Country, "Ecuador");
        }

        public bool IsCountryVenezuela() {
            return LibString.S1IsEqualToS2(Country, "Venezuela");
        }

        public bool IsCountryPeru() {
            return LibString.S1IsEqualToS2(Country, "Peru") || LibString.S1IsEqualToS2(Country, "Perú");
        }
    }

    public class LibDataBaseInfo {
        /// <summary>Si la base de datos es una réplica de sólo lectura: la base de datos en memoria siempre admite escribir.</summary>
        public bool IsReadOnlyRMDB {
            get { return false; }
        }
    }

    public static class LibDefGen {
        private static readonly LibProgramInfo _ProgramInfo = new LibProgramInfo();

        private static readonly LibDataBaseInfo _DataBaseInfo = new LibDataBaseInfo();

        public static LibProgramInfo ProgramInfo {
            get { return _ProgramInfo; }
        }

        public static LibDataBaseInfo DataBaseInfo {
            get { return _DataBaseInfo; }
        }

        /// <summary>Sin licencia, el programa es siempre el de demostración.</summary>
        public static bool IsDemoProgram {
            get { return true; }
        }

        /// <summary>Si el plan de actualización del programa está vigente: sin licencia, nunca lo está.</summary>
        public static bool PasIsActive() {
            return false;
        }

        /// <summary>Si la licencia da acceso a la opción de ese código: sin licencia, a ninguna.</summary>
        public static bool HasAccessTo(int valCode) {
            return false;
        }

        /// <summary>El programa corre en el escritorio de esta máquina, no en la nube.</summary>
        /// <summary>La carpeta de datos del usuario para el programa: Datos/&lt;iniciales&gt; al lado del programa.</summary>
        public static string DataPathUser(string valProgramInitials) {
            return System.IO.Path.Combine(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Datos"), valProgramInitials ?? "");
        }

        public static bool IsRunningCloudMode() {
            return false;
        }

        /// <summary>La fecha con que empiezan los campos de fecha de un registro nuevo: hoy.</summary>
        public static DateTime DateForInitializeInputValue() {
            return LibDate.Today();
        }

        public static bool IsProduct(string valInitials) {
            return LibString.S1IsEqualToS2(ProgramInfo.ProgramInitials, valInitials);
        }

        /// <summary>Productos de nómina, derecho y ajuste por inflación, que llevan prefijo en sus tablas.</summary>
        public static bool IsProductDNA() {
            return IsProduct(LibProduct.GetInitialsDer()) || IsProduct(LibProduct.GetInitialsWinAxi()) || IsProduct(LibProduct.GetInitialsWinNomina());
        }

        /// <summary>
        /// El programa de demostración sólo acepta fechas hasta el último día del mes en curso.
        /// </summary>
        public static bool DateIsGreaterThanDateLimitForEnterData(DateTime valDate, bool valIsForReport, eAccionSR valAction) {
            return valDate.Date > FechaLimiteDemo();
        }

        public static string MessageDateRestrictionDemoProgram() {
            return "Esta versión de demostración sólo admite fechas hasta el " + FechaLimiteDemo().ToString("dd/MM/yyyy") + ".";
        }

        /// <summary>El mensaje de la restricción de fechas, para el campo indicado.</summary>
        public static string TooltipMessageDateRestrictionDemoProgram(string valFieldCaption) {
            return valFieldCaption + ": " + MessageDateRestrictionDemoProgram();
        }

        private static DateTime FechaLimiteDemo() {
            DateTime vHoy = LibDate.Today();
            return new DateTime(vHoy.Year, vHoy.Month, 1).AddMonths(1).AddDays(-1);
        }
    }

    public static class LibProduct {
        public static string GetInitialsWinRet() { return "RET"; }
        public static string GetInitialsWinCont() { return "CON"; }
        public static string GetInitialsBugs() { return "BUG"; }
        public static string GetInitialsDer() { return "DER"; }
        public static string GetInitialsWinAxi() { return "AXI"; }
        public static string GetInitialsWinNomina() { return "NOM"; }
        public static string GetInitialsNomina() { return "NMN"; }
        public static string GetInitialsAdmInterno() { return "ADI"; }
        public static string GetInitialsSaw() { return "SAW"; }
        public static string GetInitialsAdmEcuador() { return "ADE"; }
        public static string GetInitialsWinIva() { return "IVA"; }
        public static string GetInitialsWinIvaEcuador() { return "IVE"; }

        /// <summary>Si el programa es la versión para Ecuador: un producto de Ecuador, o uno instalado en Ecuador.</summary>
        public static bool IsEcuadorProduct(string valInitials, string valCountry) {
            return LibString.S1IsEqualToS2(valInitials, GetInitialsAdmEcuador()) || LibString.S1IsEqualToS2(valInitials, GetInitialsWinIvaEcuador())
                || LibString.S1IsEqualToS2(valCountry, "Ecuador");
        }
    }

    public static class LibInstallCountry {
        /// <summary>El país de la instalación: el dado, o el del archivo de configuración si no se da.</summary>
        public static string CountryAccordingSettings(string valCountry) {
            return LibString.IsNullOrEmpty(valCountry, true) ? LibDefGen.ProgramInfo.Country : valCountry.Trim();
        }
    }
}

namespace LibCyretra.Aos.DefProg {
    /// <summary>Cómo llama el programa anfitrión a una opción: desde su ventana principal o por interoperabilidad.</summary>
    public enum eInterOp {
        VENTANA = 0
    }
}
