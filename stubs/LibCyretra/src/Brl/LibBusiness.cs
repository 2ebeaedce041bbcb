// Sustituto del marco de trabajo: consultas libres de la capa de negocios (LibBusiness.ExecuteSelect) sobre
// la base de datos en memoria, la auditoría de procesos (LibProcessAudit) y los parámetros de la compañía
// (LibParametersLibNav, IParametersLibPdn).
// La base de datos en memoria no interpreta T-SQL: ExecuteSelect sólo hace
//   SELECT * | col [AS alias], ... FROM tabla [WHERE col = @param|'texto'|número [AND ...]] [ORDER BY col]
// y rechaza cualquier otra forma.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace LibCyretra.Aos.Brl {
    public static class LibBusiness {
        private static readonly Regex _Select = new Regex(@"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+(?<tabla>[\w.\[\]]+)(?:\s+WHERE\s+(?<cond>.+?))?(?:\s+ORDER\s+BY\s+(?<orden>\w+))?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex _Condicion = new Regex(@"^\s*(\w+)\s*=\s*(@\w+|'(?:[^']|'')*'|-?\d+(?:\.\d+)?)\s*$");

        /// <summary>
        /// Las filas de la consulta como elementos valTableName (un elemento hijo por columna) dentro de un
        /// elemento "GpResult"; la consulta sin filas da el elemento vacío.
        /// </summary>
        public static XElement ExecuteSelect(string valSql, StringBuilder valParameters, string valSortBy, int valCmdTimeOut, string valTableName) {
            Match vM = _Select.Match(valSql ?? "");
            if (!vM.Success) {
                throw new NotSupportedException("La base de datos en memoria sólo ejecuta SELECT columnas FROM tabla [WHERE col = valor AND ...] [ORDER BY col]: " + valSql);
            }
            string vNombreTabla = vM.Groups["tabla"].Value.Replace("[", "").Replace("]", "");
            clsTablaEnMemoria vTabla = LibCatalogo.Tabla(vNombreTabla);
            if (vTabla == null) {
                throw LibCatalogo.CrearSqlException(208, "Invalid object name '" + vNombreTabla + "'.");
            }
            Dictionary<string, object> vParametros = LibGpParams.Leer(valParameters);
            Dictionary<string, object> vFiltro = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (vM.Groups["cond"].Success) {
                foreach (string vParte in Regex.Split(vM.Groups["cond"].Value, @"\s+AND\s+", RegexOptions.IgnoreCase)) {
                    Match vC = _Condicion.Match(vParte);
                    if (!vC.Success) {
                        throw new NotSupportedException("Condición que la base de datos en memoria no ejecuta: " + vParte);
                    }
                    string vValor = vC.Groups[2].Value;
                    object vObjeto;
                    if (vValor.StartsWith("@")) {
                        if (!vParametros.TryGetValue(vValor.Substring(1), out vObjeto)) {
                            throw LibCatalogo.CrearSqlException(137, "Must declare the scalar variable \"" + vValor + "\".");
                        }
                    } else {
                        vObjeto = vValor.StartsWith("'") ? vValor.Substring(1, vValor.Length - 2).Replace("''", "'") : vValor;
                    }
                    vFiltro[vC.Groups[1].Value] = vObjeto;
                }
            }
            List<KeyValuePair<string, string>> vColumnas = Columnas(vM.Groups["cols"].Value, vTabla);
            IEnumerable<Dictionary<string, object>> vFilas = vTabla.Filas.Where(vFila => vFiltro.All(vP => clsTablaEnMemoria.Igual(clsTablaEnMemoria.Valor(vFila, vP.Key), vP.Value)));
            if (vM.Groups["orden"].Success) {
                vFilas = vFilas.OrderBy(vFila => clsTablaEnMemoria.Texto(clsTablaEnMemoria.Valor(vFila, vM.Groups["orden"].Value)), StringComparer.OrdinalIgnoreCase);
            }
            return new XElement("GpResult", vFilas.Select(vFila => new XElement(valTableName,
                vColumnas.Select(vCol => new XElement(vCol.Value, clsTablaEnMemoria.Texto(clsTablaEnMemoria.Valor(vFila, vCol.Key)).TrimEnd())))).ToList());
        }

        /// <summary>Columna de la tabla y nombre con que sale; "*" son todas las columnas de la tabla.</summary>
        private static List<KeyValuePair<string, string>> Columnas(string valColumnas, clsTablaEnMemoria valTabla) {
            if (valColumnas.Trim() == "*") {
                return valTabla.Columnas.Keys.Select(vC => new KeyValuePair<string, string>(vC, vC)).ToList();
            }
            List<KeyValuePair<string, string>> vResult = new List<KeyValuePair<string, string>>();
            foreach (string vParte in valColumnas.Split(',')) {
                Match vC = Regex.Match(vParte, @"^\s*(\w+)(?:\s+(?:AS\s+)?(\w+))?\s*$", RegexOptions.IgnoreCase);
                if (!vC.Success || !valTabla.Columnas.ContainsKey(vC.Groups[1].Value)) {
                    throw LibCatalogo.CrearSqlException(207, "Invalid column name '" + vParte.Trim() + "'.");
                }
                vResult.Add(new KeyValuePair<string, string>(vC.Groups[1].Value, vC.Groups[2].Success ? vC.Groups[2].Value : vC.Groups[1].Value));
            }
            return vResult;
        }
    }

    /// <summary>
    /// Auditoría de los procesos que corre el usuario. El servicio de auditoría de la plataforma no está aquí:
    /// el registro se escribe en la salida estándar.
    /// </summary>
    public class LibProcessAudit {
        public void CreateProcessAudit(string valModule, string valIdFiscal, string valProcessName, string valProgramInitials, string valProgramVersion) {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Auditoría: {0:yyyy-MM-dd HH:mm:ss}|{1}|{2}|{3}|{4}|{5}", DateTime.Now, valModule, valIdFiscal, valProcessName, valProgramInitials, valProgramVersion));
        }
    }
}

namespace LibCyretra.Aos.Ccl.Settings {
    /// <summary>Parámetros generales de la compañía en uso.</summary>
    public interface IParametersLibPdn {
        string GetIdFiscal();
    }
}

namespace LibCyretra.Aos.Brl.Settings {
    /// <summary>Los parámetros de la compañía, tomados del archivo de configuración del programa (clave "IdFiscal").</summary>
    public class LibParametersLibNav : LibCyretra.Aos.Ccl.Settings.IParametersLibPdn {
        public string GetIdFiscal() {
            return ConfigurationManager.AppSettings["IdFiscal"] ?? string.Empty;
        }
    }
}
