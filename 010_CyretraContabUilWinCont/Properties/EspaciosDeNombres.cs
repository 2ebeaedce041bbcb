// Espacios de nombres de los informes de cuentas que ParametrosContabilidadMngViewModel importa sin usar
// ningún tipo de ellos; sus clases (clsInformeMovCuentasDiferenciaCambiaria, clsInformeDeSaldosMensuales)
// llegan con los informes de clsCuentaMenu.
namespace Cyretra.Contab.Rpt.WinCont { internal static class clsEspacioDeNombres { } }
namespace Cyretra.Contab.RptOXml.Wincont { internal static class clsEspacioDeNombres { } }
