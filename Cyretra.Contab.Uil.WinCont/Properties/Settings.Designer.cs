// Clase de configuración de la aplicación, en la forma que el diseñador de Visual Studio genera
// (Properties/Settings.settings sin valores): da el espacio de nombres Cyretra.Contab.Uil.WinCont.Properties
// que importan ParametrosContabilidadViewModel y ParametrosContabilidadMngViewModel.
namespace Cyretra.Contab.Uil.WinCont.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
