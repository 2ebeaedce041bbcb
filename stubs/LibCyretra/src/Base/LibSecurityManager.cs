// Sustituto del marco de trabajo: permisos del usuario en uso (LibSecurityManager), la sesión especial
// del programador (LibSpecialSession) y valores de las enumeraciones (LibEnumHelper). Un permiso es el
// rol "módulo.acción" del usuario del hilo (Thread.CurrentPrincipal), que el programa anfitrión arma al
// iniciar; el supervisor y el jefe tienen los roles "Supervisor" y "Jefe".
using System;
using System.Linq;
using System.Threading;

namespace LibCyretra.Aos.Base {
    public static class LibSecurityManager {
        public static bool CurrentUserHasAccessTo(string valModule, string valAction) {
            return Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.IsInRole(valModule + "." + valAction);
        }

        /// <summary>Si el usuario tiene el rol del módulo o el de alguna de sus acciones de mantenimiento.</summary>
        public static bool CurrentUserHasAccessToModule(string valModule) {
            return Thread.CurrentPrincipal != null && (Thread.CurrentPrincipal.IsInRole(valModule)
                || new[] { "Insertar", "Modificar", "Eliminar", "Consultar" }.Any(vAccion => CurrentUserHasAccessTo(valModule, vAccion)));
        }

        public static bool CurrentUserIsSuperviser() {
            return Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.IsInRole("Supervisor");
        }

        public static bool CurrentUserIsJefe() {
            return Thread.CurrentPrincipal != null && Thread.CurrentPrincipal.IsInRole("Jefe");
        }
    }

    /// <summary>
    /// La sesión especial que el programa anfitrión abre a un programador con su parámetro; este sustituto
    /// del anfitrión no la abre nunca.
    /// </summary>
    public static class LibSpecialSession {
        public static bool IsActiveProgrammerParameter() {
            return false;
        }
    }

    public static class LibEnumHelper {
        /// <summary>El texto de [Description] del valor, o su nombre.</summary>
        public static string GetDescription(Enum valValue) {
            return (string)new LibEnumTypeConverter().ConvertTo(valValue, typeof(string));
        }

        /// <summary>Los valores de la enumeración, sin repetir los de sus alias.</summary>
        public static System.Collections.IEnumerable GetValuesInEnumeration(Type valEnumType) {
            return Enum.GetValues(valEnumType).Cast<object>().Distinct().ToArray();
        }
    }

    public static class LibEnumHelper<T> where T : struct {
        public static T[] GetValuesInArray() {
            return Enum.GetValues(typeof(T)).Cast<T>().Distinct().ToArray();
        }
    }
}
