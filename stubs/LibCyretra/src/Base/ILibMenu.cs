// Sustituto del marco de trabajo: contratos por los que el menú del programa anfitrión llama a una
// opción de una parte (ILibMenu, ILibMenuMultiFile) y tipos que el anfitrión le entrega, entre ellos
// sus valores globales (LibGlobalValues).
using System.Collections.Generic;
using System.Xml;

namespace LibCyretra.Aos.Base {
    /// <summary>Una opción del menú: instala los datos de su tabla o abre su pantalla.</summary>
    public interface ILibMenu {
        void Ejecuta(eAccionSR valAction, int valUseInterop);
    }

    /// <summary>Una opción del menú que recibe los valores globales del programa anfitrión.</summary>
    public interface ILibMenuMultiFile {
        void Ejecuta(eAccionSR valAction, int handler, IDictionary<string, XmlDocument> refGlobalValues);
    }

    /// <summary>
    /// Valores de memoria del programa anfitrión: por grupo ("Parametros", "Periodo"...) un documento
    /// con un elemento por valor. Un valor que el anfitrión no dio vale cero o falso.
    /// </summary>
    public class LibXmlMemInfo {
        #region Variables
        private readonly IDictionary<string, XmlDocument> _GlobalValues = new Dictionary<string, XmlDocument>();
        #endregion

        /// <summary>Los grupos de valores, que el programa anfitrión llena al iniciar.</summary>
        public IDictionary<string, XmlDocument> GlobalValues {
            get { return _GlobalValues; }
        }

        public int GlobalValuesGetInt(string valGroup, string valField) {
            return LibConvert.ToInt(Valor(valGroup, valField));
        }

        public bool GlobalValuesGetBool(string valGroup, string valField) {
            string vValor = Valor(valGroup, valField);
            return LibConvert.SNToBool(vValor) || LibString.S1IsEqualToS2(vValor, bool.TrueString);
        }

        public decimal GlobalValuesGetDecimal(string valGroup, string valField) {
            return LibConvert.ToDec(Valor(valGroup, valField));
        }

        private string Valor(string valGroup, string valField) {
            XmlDocument vGrupo;
            if (!_GlobalValues.TryGetValue(valGroup, out vGrupo) || vGrupo == null) {
                return string.Empty;
            }
            XmlNode vNodo = vGrupo.GetElementsByTagName(valField).Item(0);
            return vNodo == null ? string.Empty : vNodo.InnerText;
        }
    }

    /// <summary>Los valores globales del programa anfitrión.</summary>
    public class LibGlobalValues {
        #region Variables
        private static readonly LibGlobalValues _Instance = new LibGlobalValues();
        private readonly LibXmlMemInfo _AppMemInfo = new LibXmlMemInfo();
        #endregion

        public static LibGlobalValues Instance {
            get { return _Instance; }
        }

        public LibXmlMemInfo GetAppMemInfo() {
            return _AppMemInfo;
        }
    }

    /// <summary>Datos de la compañía en uso que entrega el programa anfitrión; las partes sólo lo pasan de mano en mano.</summary>
    public class LibXmlMFC {
    }

    /// <summary>Un informe listo para mostrar o imprimir: su título y sus datos.</summary>
    public interface ILibRpt {
        string Title { get; }
        XmlDocument GetData();
    }
}
