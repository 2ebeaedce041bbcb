// Sustituto del marco de trabajo: arma los parámetros de un procedimiento almacenado como XML.
// La base de datos en memoria (LibCyretra.Aos.Dal) los vuelve a leer con LibGpParams.Leer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace LibCyretra.Aos.Base {
    public class LibGpParams {
        #region Variables
        private readonly XElement _Params = new XElement("GpParams");
        #endregion

        #region Metodos Generados
        public void AddReturn() {
            Agregar("ReturnValue", "Return", null);
        }

        /// <summary>Devuelve los mismos parámetros, para encadenar: new LibGpParams().AddInInteger(..).Get().</summary>
        public LibGpParams AddInInteger(string valName, int valValue) {
            Agregar(valName, "Integer", valValue.ToString(CultureInfo.InvariantCulture));
            return this;
        }

        public void AddInString(string valName, string valValue, int valLength) {
            string vValor = valValue ?? "";
            if (vValor.Length > valLength) {
                vValor = vValor.Substring(0, valLength);
            }
            Agregar(valName, "String", vValor);
        }

        public void AddInEnum(string valName, string valDbValue) {
            Agregar(valName, "String", valDbValue ?? "");
        }

        public void AddInDateTime(string valName, DateTime valValue) {
            Agregar(valName, "DateTime", valValue.ToString("o", CultureInfo.InvariantCulture));
        }

        public void AddInDateTime(string valName, DateTime valValue, bool valIncluirHora) {
            AddInDateTime(valName, valIncluirHora ? valValue : valValue.Date);
        }

        public void AddInTimestamp(string valName, long valValue) {
            Agregar(valName, "Timestamp", valValue.ToString(CultureInfo.InvariantCulture));
        }

        public void AddInBoolean(string valName, bool valValue) {
            Agregar(valName, "Boolean", valValue ? "true" : "false");
        }

        public void AddInDecimal(string valName, decimal valValue, int valDecimals) {
            Agregar(valName, "Decimal", Math.Round(valValue, valDecimals).ToString(CultureInfo.InvariantCulture));
        }

        public void AddInDateFormat(string valName) {
            Agregar(valName, "DateFormat", "dmy");
        }

        public void AddInXml(string valName, XElement valValue) {
            XElement vParam = Agregar(valName, "Xml", null);
            vParam.Add(new XElement(valValue));
        }

        public StringBuilder Get() {
            return new StringBuilder(_Params.ToString(SaveOptions.DisableFormatting));
        }

        private XElement Agregar(string valName, string valTipo, string valValor) {
            XElement vParam = new XElement("GpParam", new XAttribute("Nombre", valName), new XAttribute("Tipo", valTipo));
            if (valValor != null) {
                vParam.Add(new XAttribute("Valor", valValor));
            }
            _Params.Add(vParam);
            return vParam;
        }
        #endregion

        /// <summary>
        /// Devuelve los parámetros de entrada con su valor ya convertido al tipo de la columna;
        /// un texto vacío o nulo no trae parámetros.
        /// </summary>
        public static Dictionary<string, object> Leer(StringBuilder valParametros) {
            Dictionary<string, object> vResult = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (valParametros == null || valParametros.ToString().Trim().Length == 0) {
                return vResult;
            }
            foreach (XElement vParam in XElement.Parse(valParametros.ToString()).Elements("GpParam")) {
                string vValor = (string)vParam.Attribute("Valor");
                object vObjeto;
                switch ((string)vParam.Attribute("Tipo")) {
                    case "Return": continue;
                    case "Integer": vObjeto = int.Parse(vValor, CultureInfo.InvariantCulture); break;
                    case "Timestamp": vObjeto = long.Parse(vValor, CultureInfo.InvariantCulture); break;
                    case "Decimal": vObjeto = decimal.Parse(vValor, CultureInfo.InvariantCulture); break;
                    case "Boolean": vObjeto = vValor == "true"; break;
                    case "DateTime": vObjeto = DateTime.Parse(vValor, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind); break;
                    case "Xml": vObjeto = vParam.Elements().FirstOrDefault(); break;
                    default: vObjeto = vValor; break;
                }
                vResult[(string)vParam.Attribute("Nombre")] = vObjeto;
            }
            return vResult;
        }
    }
}
