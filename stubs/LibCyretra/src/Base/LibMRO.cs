// Sustituto del marco de trabajo: bases de la generación anterior de pantallas (LibCyretra.Aos.Base).
// LibMRO/LibMROMF son la base de las clases Ipl (validación acumulada en Information) y LibUic/LibUicMF
// la de las clases List (módulos de búsqueda); ILibView, ILibDbSearch e ILibDbSearchModule son los
// contratos por los que las ventanas del marco llaman a esas clases; LibEAccionSR da el nombre de una acción.
// No hay servicio remoto en este sustituto: WorkWithRemoting es siempre falso.
using System;
using System.Text;
using System.Xml;
using LibCyretra.Aos.Base.Report;

namespace LibCyretra.Aos.Base {
    /// <summary>Lo que el formulario de entrada pide al controlador de un registro.</summary>
    public interface ILibView : IDisposable {
        void Clear(object refRecord);
        bool InsertRecord(object refRecord, out string outErrorMsg);
        string MessageName { get; }
        bool UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg);
        bool DeleteRecord(object refRecord);
        object NextSequential(string valSequentialName);
        bool SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg);
    }

    /// <summary>Lo que la ventana de búsqueda pide al módulo de la lista.</summary>
    public interface ILibDbSearch {
        void DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow);
        bool GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression);
        ILibReportInfo GetDataRetrievesInstance();
    }

    public interface ILibDbSearchModule : ILibDbSearch {
        bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
    }

    /// <summary>Base de las clases Ipl: los mensajes de validación se acumulan, uno por línea, en Information.</summary>
    public class LibMRO {
        #region Variables
        private readonly StringBuilder _Information = new StringBuilder();
        #endregion

        public LibMRO() {
        }

        /// <summary>Sin servicio remoto en este sustituto: las clases usan su componente de negocio local.</summary>
        public bool WorkWithRemoting {
            get { return false; }
        }

        public StringBuilder Information {
            get { return _Information; }
        }

        public object RegisterType() {
            throw new NotSupportedException("No hay servicio remoto.");
        }

        public void ClearValidationInfo() {
            _Information.Length = 0;
        }

        public void BuildValidationInfo(string valMessage) {
            _Information.AppendLine(valMessage);
        }

        public string MsgRequiredField(string valFieldName) {
            return "El campo " + valFieldName + " es requerido.";
        }
    }

    /// <summary>LibMRO con los valores de memoria del programa anfitrión.</summary>
    public class LibMROMF : LibMRO {
        public LibMROMF() : this(LibGlobalValues.Instance.GetAppMemInfo(), null) {
        }

        public LibMROMF(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc) {
            AppMemoryInfo = initAppMemoryInfo;
            Mfc = initMfc;
        }

        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }
    }

    /// <summary>Base de las clases List.</summary>
    public class LibUic {
        public LibUic() {
        }

        /// <summary>Sin servicio remoto en este sustituto: las clases usan su componente de negocio local.</summary>
        public bool WorkWithRemoting {
            get { return false; }
        }

        public object RegisterType() {
            throw new NotSupportedException("No hay servicio remoto.");
        }

        public T RegisterType<T>() {
            return (T)RegisterType();
        }
    }

    /// <summary>LibUic con los valores de memoria del programa anfitrión.</summary>
    public class LibUicMF : LibUic {
        public LibUicMF() : this(LibGlobalValues.Instance.GetAppMemInfo(), null) {
        }

        public LibUicMF(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc) {
            AppMemoryInfo = initAppMemoryInfo;
            Mfc = initMfc;
        }

        public LibXmlMemInfo AppMemoryInfo { get; private set; }
        public LibXmlMFC Mfc { get; private set; }
    }

    public class LibEAccionSR {
        /// <summary>
        /// El valor de la acción que el programa anfitrión pasa por nombre ("Consultar"); 0 si no es una acción.
        /// "Configurar", la acción con que el anfitrión abre el editor sin un registro escogido, es Insertar.
        /// </summary>
        public int ToInt(string valAction) {
            eAccionSR vResult;
            if (LibString.S1IsEqualToS2((valAction ?? string.Empty).Trim(), "Configurar")) {
                return (int)eAccionSR.Insertar;
            }
            return Enum.TryParse((valAction ?? string.Empty).Trim(), true, out vResult) ? (int)vResult : 0;
        }

        /// <summary>El nombre de la acción que se muestra al usuario (los alias de un valor dan el mismo).</summary>
        public static string ToString(eAccionSR valAction) {
            switch (valAction) {
                case eAccionSR.Insertar: return "Insertar";
                case eAccionSR.Modificar: return "Modificar";
                case eAccionSR.Consultar: return "Consultar";
                case eAccionSR.Eliminar: return "Eliminar";
                case eAccionSR.Instalar: return "Instalar";
                case eAccionSR.ReInstalar: return "ReInstalar";
                default: return valAction.ToString();
            }
        }
    }
}
