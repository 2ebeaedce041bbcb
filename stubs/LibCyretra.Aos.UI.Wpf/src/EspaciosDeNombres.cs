// Sustituto del marco de trabajo: espacios de nombres de la parte visual que las partes importan con
// "using" sin usar ningún tipo de ellos. Cada uno necesita un tipo para existir en el ensamblado.
namespace LibCyretra.Aos.UI.Mvvm.ViewModel { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Resources { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Help { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Search { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Report { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Loading { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.ActionsSecurity { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.View { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Services { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.ReportDesigner { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Printing { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.MessageBoxService { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.ErrorHandling { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Uil.Report { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Uil.DgReport.Picker { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Uil.DgDataExport { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Interop { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Navigation { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Uil.SettingsBase { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.Dialog { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Abs { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Rpt { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Wpf.Forms { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.AppServices { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.UI.Mvvm.DynamicEntities { internal static class clsEspacioDeNombres { } }
