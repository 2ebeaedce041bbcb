// Sustituto del marco de trabajo: espacios de nombres que las partes importan con "using" sin usar
// ningún tipo de ellos. Cada uno necesita un tipo para existir en el ensamblado.
namespace LibCyretra.Aos.Base.Dal { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Base.Dlg { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.BaseDeDatos { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Cnf { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Cross { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Dal.Exceptions { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Dal.Report { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Dal.Rpt.Fmt { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.DefGen.Ccl { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Dal.Brl { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Base.Exportacion { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Base.Security { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Base.Aplication.Recovery { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Brl.Reports { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Brl.Classes { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Report { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.ARRpt.SemanticZoom { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.ARRpt.Model { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Catalog { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Brl.Common { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Brl.BusinessComponent { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.BusinessComponent.Wcf { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Client.Wcf { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Aos.Dic { internal static class clsEspacioDeNombres { } }
