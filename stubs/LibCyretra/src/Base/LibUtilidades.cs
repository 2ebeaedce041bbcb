// Sustituto del marco de trabajo: utilidades de texto, conversión, XML y fecha de LibCyretra.Aos.Base.
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace LibCyretra.Aos.Base {
    public static class LibString {
        public static bool IsNullOrEmpty(this string valValue, bool valTrim = false) {
            return string.IsNullOrEmpty(valTrim && valValue != null ? valValue.Trim() : valValue);
        }

        public static string Trim(string valValue) {
            return valValue == null ? "" : valValue.Trim();
        }

        /// <summary>Indica si S1 está dentro de S2, sin distinguir mayúsculas.</summary>
        public static bool S1IsInS2(string valS1, string valS2) {
            return valS1 != null && valS2 != null && valS2.IndexOf(valS1, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool S1IsEqualToS2(string valS1, string valS2) {
            return string.Equals(Trim(valS1), Trim(valS2), StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class LibConvert {
        public static string BoolToSN(this bool valValue) {
            return valValue ? "S" : "N";
        }

        public static bool SNToBool(string valValue) {
            return LibString.S1IsEqualToS2(valValue, "S");
        }

        public static string EnumToDbValue(int valValue) {
            return valValue.ToString(CultureInfo.InvariantCulture);
        }

        public static int DbValueToEnum(string valValue) {
            return ToInt(valValue);
        }

        public static int ToInt(object valValue) {
            int vResult;
            return int.TryParse(Convert.ToString(valValue, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out vResult) ? vResult : 0;
        }

        public static decimal ToDec(object valValue) {
            decimal vResult;
            return decimal.TryParse(Convert.ToString(valValue, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out vResult) ? vResult : 0;
        }

        public static DateTime ToDate(object valValue) {
            DateTime vResult;
            string vTexto = Convert.ToString(valValue, CultureInfo.InvariantCulture);
            if (DateTime.TryParseExact(vTexto, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out vResult)
                || DateTime.TryParse(vTexto, CultureInfo.InvariantCulture, DateTimeStyles.None, out vResult)) {
                return vResult;
            }
            return new DateTime(1900, 1, 1);
        }

        public static DateTime ToDate(this XElement valElement) {
            return ToDate(valElement == null ? null : valElement.Value);
        }

        public static string ToStr(DateTime valValue, string valFormat) {
            return valValue.ToString(valFormat, CultureInfo.InvariantCulture);
        }
    }

    public static class LibXml {
        public static XElement ToXElement(this XmlDocument valDocument) {
            if (valDocument == null || valDocument.DocumentElement == null) {
                return null;
            }
            return XElement.Parse(valDocument.OuterXml);
        }

        public static XElement ValueToXElement(this string valValue, string valName) {
            return new XElement("GpData", new XElement("GpResult", new XElement(valName, valValue)));
        }

        public static XElement ValueToXElement(this int valValue, string valName) {
            return ValueToXElement(valValue.ToString(CultureInfo.InvariantCulture), valName);
        }

        /// <summary>Valor del primer elemento con ese nombre; vacío si no está.</summary>
        public static string GetPropertyString(this XElement valElement, string valName) {
            if (valElement == null) {
                return "";
            }
            foreach (XElement vElement in valElement.DescendantsAndSelf(valName)) {
                return vElement.Value;
            }
            return "";
        }
    }

    public static class LibDate {
        public static DateTime Today() {
            return DateTime.Today;
        }
    }
}
