// Sustituto del marco de trabajo: contratos por los que el menú del programa anfitrión llama a una
// opción de una parte (ILibMenu, ILibMenuMultiFile) y tipos que el anfitrión le entrega, entre ellos
// sus valores globales (LibGlobalValues).
using System;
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

        public string GlobalValuesGetString(string valGroup, string valField) {
            return Valor(valGroup, valField);
        }

        /// <summary>El valor entero de la enumeración.</summary>
        public int GlobalValuesGetEnum(string valGroup, string valField) {
            return LibConvert.ToInt(Valor(valGroup, valField));
        }

        public DateTime GlobalValuesGetDateTime(string valGroup, string valField) {
            return LibConvert.ToDate(Valor(valGroup, valField));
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
        private readonly LibXmlMFC _MfcInfo = new LibXmlMFC();
        #endregion

        public static LibGlobalValues Instance {
            get { return _Instance; }
        }

        public LibXmlMemInfo GetAppMemInfo() {
            return _AppMemInfo;
        }

        /// <summary>Los datos de la compañía en uso, que el programa anfitrión carga al iniciar.</summary>
        public LibXmlMFC GetMfcInfo() {
            return _MfcInfo;
        }
    }

    /// <summary>
    /// Datos de la compañía en uso que entrega el programa anfitrión: un elemento por dato, cuyo primer hijo
    /// lleva el tipo en su primer atributo y el valor en su texto (&lt;Compania&gt;&lt;Valor Tipo="System.Int32"&gt;1&lt;/Valor&gt;&lt;/Compania&gt;).
    /// </summary>
    public class LibXmlMFC : XmlDocument {
        public int GetInt(string valName) {
            return LibConvert.ToInt(GetStr(valName));
        }

        public string GetStr(string valName) {
            XmlNode vNodo = DocumentElement == null ? null : DocumentElement[valName];
            return vNodo == null ? string.Empty : vNodo.InnerText;
        }
    }

    /// <summary>Un informe listo para mostrar o imprimir: su título y sus datos.</summary>
    public interface ILibRpt {
        string Title { get; }
        XmlDocument GetData();
    }
}
