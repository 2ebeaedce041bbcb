// Sustituto del marco de trabajo: excepciones de LibCyretra.Aos.Catching.
using System;
using System.Data.SqlClient;

namespace LibCyretra.Aos.Catching {
    public enum eExceptionManagementType {
        Controlled = 0, Controled = 0,
        /// <summary>Un aviso al usuario, no un error.</summary>
        WarningMessage,
        /// <summary>El mensaje se muestra al usuario como aviso de consistencia.</summary>
        ShowMessage,
        /// <summary>Una regla de validación que no se cumplió.</summary>
        ValidateRule,
        BussinessException
    }

    [Serializable]
    public class CyretraException : Exception {
        public CyretraException(string valMessage, eExceptionManagementType valType) : base(valMessage) {
            ExceptionManagementType = valType;
        }

        public CyretraException(string valMessage, eExceptionManagementType valType, Exception valInner) : base(valMessage, valInner) {
            ExceptionManagementType = valType;
        }

        public eExceptionManagementType ExceptionManagementType { get; private set; }
    }

    /// <summary>Aviso al usuario: la operación no se hizo por una regla del negocio.</summary>
    [Serializable]
    public class CyretraAlertException : CyretraException {
        public CyretraAlertException(string valMessage) : base(valMessage, eExceptionManagementType.Controlled) {
        }
    }

    /// <summary>Uno o más campos no pasaron la validación.</summary>
    [Serializable]
    public class CyretraValidationException : CyretraException {
        public CyretraValidationException(string valMessage) : base(valMessage, eExceptionManagementType.Controlled) {
        }
    }

    /// <summary>Camino que el programador no escribió.</summary>
    [Serializable]
    public class ProgrammerMissingCodeException : CyretraException {
        public ProgrammerMissingCodeException() : base("Falta código del programador para esta operación.", eExceptionManagementType.Controlled) {
        }
    }

    public static class LibExceptionMng {
        /// <summary>2627: violación de la clave primaria en SQL Server.</summary>
        public static bool IsPrimaryKeyViolation(this SqlException valException) {
            return valException != null && valException.Number == 2627;
        }
    }
}
