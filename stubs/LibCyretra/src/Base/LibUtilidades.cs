// Sustituto del marco de trabajo: utilidades de texto, conversión, XML, fecha, cálculo y archivos de
// LibCyretra.Aos.Base, y el documento XML de un archivo (clsLibXmlDom).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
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

        /// <summary>S1 va después de S2 en el orden de los textos (carácter a carácter, sin distinguir mayúsculas): "2" va después de "10".</summary>
        public static bool S1IsGreaterThanS2(this string valS1, string valS2) {
            return string.Compare(Trim(valS1), Trim(valS2), StringComparison.OrdinalIgnoreCase) > 0;
        }

        /// <summary>valLength caracteres desde valStart (base 0), sin pasar del final.</summary>
        public static string SubString(string valValue, int valStart, int valLength) {
            string vValue = valValue ?? "";
            if (valStart < 0 || valStart >= vValue.Length) {
                return "";
            }
            return vValue.Substring(valStart, Math.Min(valLength, vValue.Length - valStart));
        }

        public static string Right(string valValue, int valLength) {
            string vValue = valValue ?? "";
            return valLength >= vValue.Length ? vValue : vValue.Substring(vValue.Length - valLength);
        }

        public static string[] Split(string valValue, char valSeparator) {
            return (valValue ?? "").Split(valSeparator);
        }

        public static int Len(string valValue) {
            return valValue == null ? 0 : valValue.Length;
        }

        /// <summary>Como SubString: desde valStart (desde 0) a lo más valLength caracteres.</summary>
        public static string Mid(string valValue, int valStart, int valLength) {
            return SubString(valValue, valStart, valLength);
        }

        public static string UCase(string valValue) {
            return (valValue ?? "").ToUpperInvariant();
        }

        public static string Replace(string valValue, string valOld, string valNew) {
            return (valValue ?? "").Replace(valOld, valNew);
        }

        /// <summary>valText repetido valCount veces.</summary>
        public static string NCar(string valText, byte valCount) {
            return string.Concat(Enumerable.Repeat(valText ?? "", valCount));
        }

        public static string CRLF() {
            return "\r\n";
        }

        public static string TAB() {
            return "\t";
        }
    }

    public static class LibConvert {
        public static string BoolToSN(this bool valValue) {
            return valValue ? "S" : "N";
        }

        public static bool SNToBool(string valValue) {
            return LibString.S1IsEqualToS2(valValue, "S");
        }

        /// <summary>El valor de una enumeración en su columna CHAR(1): un carácter, "0" más el valor (0 da "0", 10 da ":").</summary>
        public static string EnumToDbValue(int valValue) {
            return ((char)('0' + valValue)).ToString();
        }

        public static string EnumToDbValue(Enum valValue) {
            return EnumToDbValue(Convert.ToInt32(valValue));
        }

        /// <summary>El valor de un carácter de EnumToDbValue; un número de varias cifras es ese número.</summary>
        public static int DbValueToEnum(this string valValue) {
            return valValue != null && valValue.Length == 1 ? valValue[0] - '0' : ToInt(valValue);
        }

        /// <summary>El entero con dos cifras al menos (5 da "05").</summary>
        public static string IntToStr2(int valValue) {
            return valValue.ToString("00", CultureInfo.InvariantCulture);
        }

        public static string ToStr(this object valValue) {
            return Convert.ToString(valValue, CultureInfo.InvariantCulture) ?? "";
        }

        public static int ToInt(this object valValue) {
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

        public static int ToInt(this XElement valElement) {
            return ToInt(valElement == null ? null : valElement.Value);
        }

        public static decimal ToDec(this XElement valElement) {
            return ToDec(valElement == null ? null : valElement.Value);
        }

        public static decimal ToDec(this string valValue) {
            return ToDec((object)valValue);
        }

        public static string ToStr(DateTime valValue, string valFormat) {
            return valValue.ToString(valFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>El número con esos decimales, tal como ToDec lo vuelve a leer.</summary>
        public static string ToStr(this decimal valValue, int valDecimals) {
            return valValue.ToString("F" + valDecimals, CultureInfo.InvariantCulture);
        }

        /// <summary>El número con esos decimales y separador de miles, para mostrarlo en un mensaje.</summary>
        public static string NumToString(decimal valValue, int valDecimals) {
            return valValue.ToString("N" + valDecimals, CultureInfo.CurrentCulture);
        }

        /// <summary>Con valThousands en falso, sin separador de miles.</summary>
        public static string NumToString(decimal valValue, int valDecimals, bool valThousands) {
            return valValue.ToString((valThousands ? "N" : "F") + valDecimals, CultureInfo.CurrentCulture);
        }

        /// <summary>Con dos decimales; el signo de los negativos se conserva.</summary>
        public static string NumToString(decimal valValue, eSignoConvNum valSigno) {
            return NumToString(valValue, 2);
        }

        public static bool IsNull(this object valValue) {
            return valValue == null || valValue == DBNull.Value;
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

        public static XmlDocument CreateXmlDocument(XElement valElement) {
            XmlDocument vResult = new XmlDocument();
            if (valElement != null) {
                vResult.LoadXml(valElement.ToString());
            }
            return vResult;
        }

        public static XmlDocument ToXmlDocument(XElement valElement) {
            return CreateXmlDocument(valElement);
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

        /// <summary>El documento que da el lector; null si no hay lector.</summary>
        public static XDocument LoadXDoc(XmlReader valReader) {
            return valReader == null ? null : XDocument.Load(valReader);
        }
    }

    public static class LibEnum {
        /// <summary>El texto de la primera opción de un combo de búsqueda, la que no filtra.</summary>
        public const string SearchAllComboBox = "(Todos)";
    }

    public enum eSignoConvNum {
        NumberNegDecimalStayNegative
    }

    public static class LibDate {
        public static DateTime Today() {
            return DateTime.Today;
        }

        public static bool F1IsLessThanF2(DateTime valF1, DateTime valF2) {
            return valF1.Date < valF2.Date;
        }

        public static bool F1IsLessOrEqualThanF2(DateTime valF1, DateTime valF2) {
            return valF1.Date <= valF2.Date;
        }

        public static bool F1IsGreaterThanF2(DateTime valF1, DateTime valF2) {
            return valF1.Date > valF2.Date;
        }

        public static bool F1IsGreaterOrEqualThanF2(DateTime valF1, DateTime valF2) {
            return valF1.Date >= valF2.Date;
        }

        /// <summary>El nombre del mes (1 a 12) en español, con mayúscula inicial.</summary>
        public static string MonthToName(int valMonth) {
            string vName = new CultureInfo("es-ES").DateTimeFormat.GetMonthName(valMonth);
            return vName.Length == 0 ? vName : char.ToUpper(vName[0]) + vName.Substring(1);
        }

        public static bool DateIsBetweenF1AndF2(DateTime valDate, DateTime valF1, DateTime valF2) {
            return valDate.Date >= valF1.Date && valDate.Date <= valF2.Date;
        }

        /// <summary>Si la fecha es posterior a hoy. Este sustituto no muestra mensajes: el aviso lo da quien llama.</summary>
        public static bool DateIsGreaterThanToday(DateTime valDate, bool valShowMessage, string valFieldCaption) {
            return valDate.Date > Today();
        }

        /// <summary>El día de la semana: 0 domingo, 1 lunes ... 5 viernes, 6 sábado.</summary>
        public static int DayOfWeek(DateTime valDate) {
            return (int)valDate.DayOfWeek;
        }
    }

    public static class LibMath {
        public static decimal TruncToNDecimals(decimal valValue, int valDecimals) {
            decimal vFactor = (decimal)Math.Pow(10, valDecimals);
            return Math.Truncate(valValue * vFactor) / vFactor;
        }

        public static decimal RoundToNDecimals(decimal valValue, int valDecimals) {
            return Math.Round(valValue, valDecimals, MidpointRounding.AwayFromZero);
        }

        public static decimal Abs(decimal valValue) {
            return Math.Abs(valValue);
        }
    }

    public static class LibIO {
        public static bool FileExists(string valPath) {
            return File.Exists(valPath);
        }

        /// <summary>Si existe la unidad (la raíz) de la ruta.</summary>
        public static bool DriveExists(string valPath) {
            string vRoot = string.IsNullOrEmpty(valPath) ? null : Path.GetPathRoot(valPath);
            return !string.IsNullOrEmpty(vRoot) && Directory.Exists(vRoot);
        }

        public static bool DirExists(string valPath) {
            return Directory.Exists(valPath);
        }
    }

    public static class LibText {
        /// <summary>El texto ajustado a la izquierda en valLength caracteres: se corta o se completa con espacios.</summary>
        public static string LeftJustStr(string valValue, int valLength) {
            string vValue = valValue ?? "";
            return vValue.Length >= valLength ? vValue.Substring(0, valLength) : vValue.PadRight(valLength);
        }

        /// <summary>El separador de los pares campo=valor de una lista de criterios (ver LibSearch.CreateListOfParameter).</summary>
        public static string ColumnSeparator() {
            return "\t";
        }

        /// <summary>valList con valItem agregado tras valSeparator (sin separador si la lista está vacía); sin valAllowRepeated, un elemento que ya está no se repite.</summary>
        public static string AddElementToList(string valList, string valItem, string valSeparator, bool valAllowRepeated) {
            if (string.IsNullOrEmpty(valList)) {
                return valItem ?? "";
            }
            if (!valAllowRepeated && valList.Split(new[] { valSeparator }, StringSplitOptions.None).Contains(valItem)) {
                return valList;
            }
            return valList + valSeparator + valItem;
        }
    }

    /// <summary>Los nombres de los elementos del XML de datos: GpData con un GpResult por registro.</summary>
    public static class LibDalProp {
        public const string GpData = "GpData";
        public const string GpResult = "GpResult";
    }

    /// <summary>Lee los campos de las filas (GpResult) de un documento de datos.</summary>
    public class LibXmlDataParse {
        private readonly XmlDocument _Document;

        public LibXmlDataParse(XmlDocument initDocument) {
            _Document = initDocument;
        }

        public bool GetBool(int valRow, string valField, bool valDefault) {
            string vValue = GetString(valRow, valField, null);
            return vValue == null ? valDefault : LibConvert.SNToBool(vValue) || LibString.S1IsEqualToS2(vValue, bool.TrueString);
        }

        public int GetInt(int valRow, string valField, int valDefault) {
            string vValue = GetString(valRow, valField, null);
            return vValue == null ? valDefault : LibConvert.ToInt(vValue);
        }

        /// <summary>El valor entero de la enumeración; valDefault si el campo no está.</summary>
        public int GetEnum(int valRow, string valField, Enum valDefault) {
            return GetInt(valRow, valField, Convert.ToInt32(valDefault));
        }

        /// <summary>El valor del campo como T (una enumeración o un entero); valDefault si el campo no está.</summary>
        public T GetEnum<T>(int valRow, string valField, T valDefault) {
            string vValue = GetString(valRow, valField, null);
            if (vValue == null) {
                return valDefault;
            }
            return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), LibConvert.ToInt(vValue)) : (T)Convert.ChangeType(LibConvert.ToInt(vValue), typeof(T));
        }

        public string GetString(int valRow, string valField, string valDefault) {
            XmlNode vRow = _Document == null ? null : _Document.GetElementsByTagName(LibDalProp.GpResult).Item(valRow);
            XmlNode vField = vRow == null ? null : vRow[valField];
            return vField == null ? valDefault : vField.InnerText;
        }
    }

    /// <summary>Un documento XML leído de un archivo, y sus atributos.</summary>
    public class clsLibXmlDom {
        #region Variables
        private XmlDocument _Documento = new XmlDocument();
        #endregion

        /// <summary>Carga el documento del archivo indicado (o del texto XML, si empieza con "&lt;").</summary>
        public void LoadXml(string valXmlOrPath) {
            _Documento = new XmlDocument();
            _Documento.XmlResolver = null;
            if (LibString.Trim(valXmlOrPath).StartsWith("<")) {
                _Documento.LoadXml(valXmlOrPath);
            } else {
                _Documento.Load(valXmlOrPath);
            }
        }

        /// <summary>
        /// El atributo valAttribute del primer elemento valElement dentro del primer valParent; sin
        /// nombres, el del elemento raíz. Falso, y el valor vacío, si no está.
        /// </summary>
        public bool TryGetFromXMLAttributeValue(string valParent, string valElement, string valAttribute, out string outValue) {
            XmlElement vElement = _Documento.DocumentElement;
            if (vElement != null && !LibString.IsNullOrEmpty(valParent)) {
                vElement = _Documento.GetElementsByTagName(valParent).Item(0) as XmlElement;
            }
            if (vElement != null && !LibString.IsNullOrEmpty(valElement)) {
                vElement = vElement.GetElementsByTagName(valElement).Item(0) as XmlElement;
            }
            bool vResult = vElement != null && vElement.HasAttribute(valAttribute);
            outValue = vResult ? vElement.GetAttribute(valAttribute) : string.Empty;
            return vResult;
        }

        /// <summary>El texto de la declaración XML con esa codificación.</summary>
        public string ProcessingInstruction(string valEncoding) {
            return "version=\"1.0\" encoding=\"" + valEncoding + "\"";
        }
    }
}
