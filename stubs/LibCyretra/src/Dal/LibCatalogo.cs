// Sustituto de SQL Server: el catálogo en memoria que comparten LibDatabase, LibTrn, LibDataScope,
// LibDbo, LibViews y LibStoredProc (uno por proceso). Guarda el nombre y el texto SQL de cada tabla,
// vista y procedimiento, y las filas de cada tabla. No interpreta T-SQL: una llamada a
// <Esquema>.Gp_<Tabla><Sufijo> actúa sobre la tabla <Esquema>.<Tabla> según el sufijo.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace LibCyretra.Aos.Dal {
    /// <summary>
    /// Holds one process-wide set of tables, views and procedures behind a single lock, so every
    /// helper that calls in sees the same rows at once. A Gp_ call is routed to its table's row
    /// methods. Unlike SQL Server, writes made inside a transaction are visible to every other
    /// caller before commit, because connections are not isolated.
    /// </summary>
    public static class LibCatalogo {
        #region Variables
        private static readonly object _Candado = new object();
        private static Dictionary<string, clsTablaEnMemoria> _Tablas = Nuevo<clsTablaEnMemoria>();
        private static Dictionary<string, string> _Vistas = Nuevo<string>();
        private static Dictionary<string, string> _Procedimientos = Nuevo<string>();
        private static Dictionary<string, List<Dictionary<string, object>>> _Copia;
        private static long _UltimoTimeStamp;
        private static readonly string[] _Sufijos = { "InsDet", "DelDet", "SelDet", "GetFk", "INST", "INS", "UPD", "DEL", "GET", "SCH" };
        #endregion

        /// <summary>Deja el catálogo vacío, como una base de datos recién creada.</summary>
        public static void Reiniciar() {
            lock (_Candado) {
                _Tablas = Nuevo<clsTablaEnMemoria>();
                _Vistas = Nuevo<string>();
                _Procedimientos = Nuevo<string>();
                _Copia = null;
            }
        }

        #region Objetos
        internal static string Nombre(string valNombre) {
            string vNombre = (valNombre ?? "").Trim();
            return vNombre.Contains(".") ? vNombre : "dbo." + vNombre;
        }

        internal static bool CrearTabla(string valNombre, string valSql, bool valReemplazar) {
            lock (_Candado) {
                if (_Tablas.ContainsKey(Nombre(valNombre)) && !valReemplazar) {
                    return false;
                }
                _Tablas[Nombre(valNombre)] = new clsTablaEnMemoria(Nombre(valNombre), valSql);
                return true;
            }
        }

        internal static bool Crear(eDboType valTipo, string valNombre, string valSql) {
            lock (_Candado) {
                Coleccion(valTipo)[Nombre(valNombre)] = valSql;
                return true;
            }
        }

        internal static bool Existe(eDboType valTipo, string valNombre) {
            lock (_Candado) {
                return valTipo == eDboType.Table ? _Tablas.ContainsKey(Nombre(valNombre)) : Coleccion(valTipo).ContainsKey(Nombre(valNombre));
            }
        }

        internal static bool Borrar(eDboType valTipo, string valNombre) {
            lock (_Candado) {
                return valTipo == eDboType.Table ? _Tablas.Remove(Nombre(valNombre)) : Coleccion(valTipo).Remove(Nombre(valNombre));
            }
        }

        /// <summary>La tabla, o null si nunca se creó.</summary>
        internal static clsTablaEnMemoria Tabla(string valNombre) {
            clsTablaEnMemoria vResult;
            lock (_Candado) {
                return _Tablas.TryGetValue(Nombre(valNombre), out vResult) ? vResult : null;
            }
        }

        private static Dictionary<string, string> Coleccion(eDboType valTipo) {
            return valTipo == eDboType.View ? _Vistas : _Procedimientos;
        }
        #endregion

        #region Transacciones
        internal static void IniciarTransaccion() {
            lock (_Candado) {
                // Only row contents are copied, and a second start overwrites the copy. SQL Server
                // rolls back to the outermost BEGIN TRAN; here a rollback goes back only to the
                // latest start. After an inner commit clears the copy, a later rollback restores
                // nothing.
                _Copia = _Tablas.ToDictionary(vPar => vPar.Key, vPar => vPar.Value.Filas.Select(vFila => new Dictionary<string, object>(vFila, StringComparer.OrdinalIgnoreCase)).ToList(), StringComparer.OrdinalIgnoreCase);
            }
        }

        internal static void TerminarTransaccion(bool valConfirmar) {
            lock (_Candado) {
                // Rollback restores rows only for copied tables that still exist. A table dropped
                // during the transaction stays dropped, and one created during it keeps its rows.
                // SQL Server rolls back CREATE and DROP TABLE too.
                if (!valConfirmar && _Copia != null) {
                    foreach (KeyValuePair<string, List<Dictionary<string, object>>> vPar in _Copia) {
                        if (_Tablas.ContainsKey(vPar.Key)) {
                            _Tablas[vPar.Key].Filas = vPar.Value;
                        }
                    }
                }
                _Copia = null;
            }
        }
        #endregion

        #region Procedimientos
        /// <summary>
        /// Ejecuta un procedimiento Gp_ sobre su tabla. Devuelve las filas leídas (GET, SCH, GetFk, SelDet),
        /// una lista vacía para las escrituras, o null si el procedimiento existe pero su sufijo no es de los conocidos.
        /// </summary>
        internal static List<Dictionary<string, object>> EjecutarSp(string valSpName, Dictionary<string, object> valParametros) {
            lock (_Candado) {
                string vSp = Nombre(valSpName);
                if (!_Procedimientos.ContainsKey(vSp)) {
                    throw CrearSqlException(2812, "Could not find stored procedure '" + valSpName + "'.");
                }
                int vPunto = vSp.IndexOf('.');
                string vNombre = vSp.Substring(vPunto + 1);
                string vSufijo = _Sufijos.FirstOrDefault(vS => vNombre.StartsWith("Gp_", StringComparison.OrdinalIgnoreCase) && vNombre.EndsWith(vS, StringComparison.OrdinalIgnoreCase) && vNombre.Length > 3 + vS.Length);
                if (vSufijo == null) {
                    return null;
                }
                string vTabla = vSp.Substring(0, vPunto) + "." + vNombre.Substring(3, vNombre.Length - 3 - vSufijo.Length);
                clsTablaEnMemoria vTablaEnMemoria = Tabla(vTabla);
                if (vTablaEnMemoria == null) {
                    throw CrearSqlException(208, "Invalid object name '" + vTabla + "'.");
                }
                switch (vSufijo.ToUpperInvariant()) {
                    case "INS":
                    case "INST":
                        vTablaEnMemoria.Insertar(valParametros);
                        break;
                    case "UPD":
                        vTablaEnMemoria.Modificar(valParametros);
                        break;
                    case "DEL":
                        vTablaEnMemoria.Eliminar(valParametros);
                        break;
                    case "DELDET":
                        vTablaEnMemoria.Filas.RemoveAll(vFila => vTablaEnMemoria.Coincide(vFila, valParametros));
                        break;
                    case "INSDET":
                        vTablaEnMemoria.InsertarDetalle(valParametros);
                        break;
                    default:
                        return vTablaEnMemoria.Filas.Where(vFila => vTablaEnMemoria.Coincide(vFila, valParametros)).ToList();
                }
                return new List<Dictionary<string, object>>();
            }
        }

        internal static long SiguienteTimeStamp() {
            return ++_UltimoTimeStamp;
        }
        #endregion

        #region SqlException
        /// <summary>SqlException no tiene constructor público: se arma por reflexión, como la daría el servidor.</summary>
        internal static SqlException CrearSqlException(int valNumero, string valMensaje) {
            BindingFlags vFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            ConstructorInfo vCtorError = typeof(SqlError).GetConstructors(vFlags).OrderByDescending(vC => vC.GetParameters().Length).First();
            int vEnteros = 0;
            int vTextos = 0;
            object[] vArgs = vCtorError.GetParameters().Select(vP => {
                Type vT = vP.ParameterType;
                if (vT == typeof(int)) { return vEnteros++ == 0 ? valNumero : (object)0; }
                if (vT == typeof(byte)) { return (byte)14; }
                if (vT == typeof(string)) { vTextos++; return vTextos == 2 ? valMensaje : "(local)"; }
                return vT.IsValueType ? Activator.CreateInstance(vT) : null;
            }).ToArray();
            SqlError vError = (SqlError)vCtorError.Invoke(vArgs);
            SqlErrorCollection vErrores = (SqlErrorCollection)typeof(SqlErrorCollection).GetConstructors(vFlags).First(vC => vC.GetParameters().Length == 0).Invoke(null);
            typeof(SqlErrorCollection).GetMethod("Add", vFlags, null, new[] { typeof(SqlError) }, null).Invoke(vErrores, new object[] { vError });
            MethodInfo vCrear = typeof(SqlException).GetMethods(BindingFlags.NonPublic | BindingFlags.Static)
                .Where(vM => vM.Name == "CreateException" && vM.GetParameters()[0].ParameterType == typeof(SqlErrorCollection))
                .OrderBy(vM => vM.GetParameters().Length).First();
            object[] vArgsCrear = vCrear.GetParameters().Select((vP, vI) => vI == 0 ? vErrores : vP.ParameterType == typeof(string) ? "" : vP.ParameterType.IsValueType ? Activator.CreateInstance(vP.ParameterType) : null).ToArray();
            return (SqlException)vCrear.Invoke(null, vArgsCrear);
        }
        #endregion

        private static Dictionary<string, T> Nuevo<T>() {
            return new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>Una tabla en memoria: columnas, clave primaria y claves únicas tomadas de su CREATE TABLE, y sus filas.</summary>
    internal class clsTablaEnMemoria {
        /// <summary>
        /// Only columns of the listed types are recognized. A column of any other type, such as
        /// FLOAT or DATE, is left out of Columnas, so its values are dropped on insert, whereas SQL
        /// Server stores them.
        /// </summary>
        private static readonly Regex _Columna = new Regex(@"^\s*,?\s*(\w+)\s+(VARCHAR|NVARCHAR|CHAR|NUMERIC|DECIMAL|DATETIME|SMALLDATETIME|TIMESTAMP|BIGINT|INT|BIT|XML)\b(?:\((\d+))?", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        /// <summary>
        /// Only named CONSTRAINT clauses count. A PRIMARY KEY or UNIQUE written inline on a column
        /// without a constraint name is not enforced here, though SQL Server enforces it.
        /// </summary>
        private static readonly Regex _Clave = new Regex(@"CONSTRAINT\s+(\w+)\s+(PRIMARY\s+KEY|UNIQUE)(?:\s+(?:NON)?CLUSTERED)?\s*\(([^)]*)\)", RegexOptions.IgnoreCase);

        internal clsTablaEnMemoria(string valNombre, string valSql) {
            Nombre = valNombre;
            Sql = valSql;
            Columnas = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (Match vM in _Columna.Matches(valSql ?? "")) {
                Columnas[vM.Groups[1].Value] = vM.Groups[3].Success ? int.Parse(vM.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
            }
            Claves = _Clave.Matches(valSql ?? "").Cast<Match>().Select(vM => Tuple.Create(vM.Groups[1].Value, Regex.Replace(vM.Groups[2].Value, @"\s+", " ").ToUpperInvariant(),
                vM.Groups[3].Value.Split(',').Select(vC => Regex.Replace(vC, @"\s+(ASC|DESC)\s*$", "", RegexOptions.IgnoreCase).Trim()).ToList())).ToList();
            Clave = Claves.Where(vC => vC.Item2 == "PRIMARY KEY").Select(vC => vC.Item3).FirstOrDefault() ?? new List<string>();
            Filas = new List<Dictionary<string, object>>();
        }

        internal string Nombre { get; private set; }
        internal string Sql { get; private set; }
        internal Dictionary<string, int> Columnas { get; private set; }
        internal List<string> Clave { get; private set; }
        /// <summary>Cada restricción PRIMARY KEY o UNIQUE: su nombre, su tipo y sus columnas.</summary>
        internal List<Tuple<string, string, List<string>>> Claves { get; private set; }
        internal List<Dictionary<string, object>> Filas { get; set; }

        /// <summary>Una fila coincide si cada parámetro que es columna de la tabla tiene su mismo valor.</summary>
        internal bool Coincide(Dictionary<string, object> valFila, Dictionary<string, object> valFiltro) {
            return valFiltro.Where(vP => Columnas.ContainsKey(vP.Key) && !vP.Key.Equals("fldTimeStamp", StringComparison.OrdinalIgnoreCase))
                .All(vP => Igual(Valor(valFila, vP.Key), vP.Value));
        }

        internal static bool Igual(object valA, object valB) {
            // Un campo lógico se compara con el valor que lo pide: "S", "true" o "1" es verdadero.
            if (valA is bool && !(valB is bool)) {
                return Igual(valA, LibCyretra.Aos.Base.LibString.S1IsEqualToS2(Texto(valB), "S") || LibCyretra.Aos.Base.LibString.S1IsEqualToS2(Texto(valB), bool.TrueString) || Texto(valB) == "1");
            }
            return string.Equals(Texto(valA).TrimEnd(), Texto(valB).TrimEnd(), StringComparison.OrdinalIgnoreCase);
        }

        internal static string Texto(object valValor) {
            if (valValor is DateTime) {
                return ((DateTime)valValor).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (valValor is bool) {
                return (bool)valValor ? "1" : "0";
            }
            return Convert.ToString(valValor, CultureInfo.InvariantCulture) ?? "";
        }

        internal static object Valor(Dictionary<string, object> valFila, string valColumna) {
            object vResult;
            return valFila.TryGetValue(valColumna, out vResult) ? vResult : null;
        }

        /// <summary>
        /// Unlike SQL Server, the insert applies no DEFAULT values and no NOT NULL, type or length
        /// check. A missing column is simply absent from the row, and an overlong text is stored
        /// whole instead of raising a truncation error.
        /// </summary>
        internal void Insertar(Dictionary<string, object> valParametros) {
            Dictionary<string, object> vFila = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> vP in valParametros.Where(vP => Columnas.ContainsKey(vP.Key))) {
                vFila[vP.Key] = vP.Value;
            }
            RevisarClave(vFila, null);
            vFila["fldTimeStamp"] = LibCatalogo.SiguienteTimeStamp();
            Filas.Add(vFila);
        }

        /// <summary>Busca la fila por la clave (o por los parámetros ...Original), revisa fldTimeStamp y la cambia.</summary>
        internal void Modificar(Dictionary<string, object> valParametros) {
            Dictionary<string, object> vFila = BuscarParaEscribir(valParametros);
            Dictionary<string, object> vNueva = new Dictionary<string, object>(vFila, StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> vP in valParametros.Where(vP => Columnas.ContainsKey(vP.Key) && !vP.Key.Equals("fldTimeStamp", StringComparison.OrdinalIgnoreCase))) {
                vNueva[vP.Key] = vP.Value;
            }
            RevisarClave(vNueva, vFila);
            vNueva["fldTimeStamp"] = LibCatalogo.SiguienteTimeStamp();
            Filas[Filas.IndexOf(vFila)] = vNueva;
        }

        internal void Eliminar(Dictionary<string, object> valParametros) {
            Filas.Remove(BuscarParaEscribir(valParametros));
        }

        /// <summary>
        /// Borra el detalle del maestro y agrega una fila por cada registro del parámetro XML; el maestro con
        /// su lista GpData... de detalle vacía no es un registro.
        /// </summary>
        internal void InsertarDetalle(Dictionary<string, object> valParametros) {
            Filas.RemoveAll(vFila => Coincide(vFila, valParametros));
            XElement vXml = valParametros.Values.OfType<XElement>().FirstOrDefault();
            if (vXml == null) {
                return;
            }
            foreach (XElement vRegistro in vXml.DescendantsAndSelf().Where(vE => vE.HasElements && vE.Elements().All(vHijo => !vHijo.HasElements && !vHijo.Name.LocalName.StartsWith("GpData")))) {
                Dictionary<string, object> vFila = vRegistro.Elements().ToDictionary(vE => vE.Name.LocalName, vE => (object)vE.Value, StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, object> vP in valParametros.Where(vP => !(vP.Value is XElement))) {
                    vFila[vP.Key] = vP.Value;
                }
                Insertar(vFila);
            }
        }

        private Dictionary<string, object> BuscarParaEscribir(Dictionary<string, object> valParametros) {
            Dictionary<string, object> vFiltro = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (string vColumna in Clave) {
                object vValor;
                if (valParametros.TryGetValue(vColumna + "Original", out vValor) || valParametros.TryGetValue(vColumna, out vValor)) {
                    vFiltro[vColumna] = vValor;
                }
            }
            Dictionary<string, object> vFila = Filas.FirstOrDefault(vF => Coincide(vF, vFiltro));
            if (vFila == null) {
                throw LibCatalogo.CrearSqlException(50000, "El registro no existe.");
            }
            object vTimeStamp;
            if (valParametros.TryGetValue("TimeStampAsInt", out vTimeStamp) && !Igual(vTimeStamp, vFila["fldTimeStamp"])) {
                throw LibCatalogo.CrearSqlException(50000, "El registro ha sido modificado o eliminado por otro usuario.");
            }
            return vFila;
        }

        private void RevisarClave(Dictionary<string, object> valFila, Dictionary<string, object> valExcepto) {
            foreach (Tuple<string, string, List<string>> vClave in Claves) {
                if (Filas.Any(vF => vF != valExcepto && vClave.Item3.All(vC => Igual(Valor(vF, vC), Valor(valFila, vC))))) {
                    throw LibCatalogo.CrearSqlException(2627, "Violation of " + (vClave.Item2 == "UNIQUE" ? "UNIQUE KEY" : vClave.Item2) + " constraint '" + vClave.Item1 + "'. Cannot insert duplicate key in object '" + Nombre + "'. The duplicate key value is ("
                        + string.Join(", ", vClave.Item3.Select(vC => Texto(Valor(valFila, vC)))) + ").");
                }
            }
        }
    }
}
