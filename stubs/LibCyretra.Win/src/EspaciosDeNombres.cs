// Sustituto del marco de trabajo (generación anterior): espacios de nombres que los balances importan
// con "using" sin usar ningún tipo de ellos.
namespace LibCyretra.DB.Base { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.DB.DbHelper { internal static class clsEspacioDeNombres { } }
namespace LibCyretra.Base.Controls { internal static class clsEspacioDeNombres { } }
