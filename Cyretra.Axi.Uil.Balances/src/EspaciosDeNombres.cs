// Espacios de nombres que frmCuentaBalanceInformesContables y gsesquemasdebalance importan con "using"
// sin usar ningún tipo de ellos (son de otras partes del producto, que no están aquí).
namespace Cyretra.Adm.Ccl.SistemaContable { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Adm.Brl.SistemaContable { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Adm.Brl.SistemaContable.Reports { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Adm.Brl.SistemaContable.ControlFiscal { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Adm.Uil.SistemaContable.Reports { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Comun.Uil.AccesoADatos { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Comun.Ccl.AccesoADatos { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Axi.UIL { internal static class clsEspacioDeNombres { } }
