// Sustituto del marco de trabajo: acceso a la base de datos (LibDatabase, LibTrn, LibDataScope)
// sobre el catálogo en memoria. Las llamadas a procedimientos Gp_ actúan sobre sus tablas; las
// consultas de existencia y de consecutivos responden desde las filas. El SQL libre no se
// interpreta (salvo el DROP TABLE y el INSERT ... SELECT de una migración): no trae filas ni cambia nada.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;

namespace LibCyretra.Aos.Dal {
    /// <summary>El acceso a la base de datos.</summary>
    public class LibDatabase : IDisposable {
        public LibInsSql InsSql { get; } = new LibInsSql();

        public string ToSpName(string valSchema, string valName) {
            return valSchema + ".Gp_" + valName;
        }

        #region Procedimientos
        /// <summary>Verdadero si el procedimiento hizo su trabajo; falso si su sufijo no es de los que el sustituto conoce.</summary>
        public bool ExecSpNonQueryNonTransaction(string valSpName, StringBuilder valParameters) {
            return LibCatalogo.EjecutarSp(valSpName, LibGpParams.Leer(valParameters)) != null;
        }

        public List<T> LoadFromSp<T>(string valSpName, StringBuilder valParameters, int valCmdTimeOut) where T : new() {
            return (LibCatalogo.EjecutarSp(valSpName, LibGpParams.Leer(valParameters)) ?? new List<Dictionary<string, object>>()).Select(ToEntity<T>).ToList();
        }

        public XmlDocument LoadFromSp(string valSpName, StringBuilder valParameters, int valCmdTimeOut) {
            return ToXmlDocument(LibCatalogo.EjecutarSp(valSpName, LibGpParams.Leer(valParameters)));
        }

        public XmlDocument LoadForConnect(string valSpName, StringBuilder valParameters, int valCmdTimeOut) {
            return LoadFromSp(valSpName, valParameters, valCmdTimeOut);
        }
        #endregion

        #region SQL libre
        public List<T> LoadData<T>(string valSql, int valCmdTimeOut, StringBuilder valParameters) where T : new() {
            return new List<T>();
        }

        public XmlDocument LoadData(string valSql, int valCmdTimeOut, StringBuilder valParameters) {
            return ToXmlDocument(null);
        }

        /// <summary>
        /// Sólo hace "DROP TABLE tabla" e "INSERT INTO tabla (columnas) SELECT columnas FROM tabla" sin condición,
        /// como los de una migración; cualquier otro SQL no cambia nada y da cero filas.
        /// </summary>
        public int Execute(string valSql) {
            Match vM = Regex.Match(valSql ?? "", @"^\s*DROP\s+TABLE\s+([\w.]+)\s*$", RegexOptions.IgnoreCase);
            if (vM.Success) {
                LibCatalogo.Borrar(eDboType.Table, vM.Groups[1].Value);
                return 0;
            }
            vM = Regex.Match(valSql ?? "", @"^\s*INSERT\s+INTO\s+([\w.]+)\s*\(([^)]*)\)\s*SELECT\s+(.+?)\s+FROM\s+([\w.]+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!vM.Success) {
                return 0;
            }
            clsTablaEnMemoria vDestino = LibCatalogo.Tabla(vM.Groups[1].Value);
            clsTablaEnMemoria vOrigen = LibCatalogo.Tabla(vM.Groups[4].Value);
            if (vDestino == null || vOrigen == null) {
                throw LibCatalogo.CrearSqlException(208, "Invalid object name '" + (vDestino == null ? vM.Groups[1].Value : vM.Groups[4].Value) + "'.");
            }
            string[] vColumnas = vM.Groups[2].Value.Split(',').Select(vC => vC.Trim()).ToArray();
            string[] vValores = vM.Groups[3].Value.Split(',').Select(vC => vC.Trim().Split('.').Last()).ToArray();
            foreach (Dictionary<string, object> vFila in vOrigen.Filas.ToList()) {
                vDestino.Insertar(Enumerable.Range(0, vColumnas.Length).ToDictionary(vI => vColumnas[vI], vI => clsTablaEnMemoria.Valor(vFila, vValores[vI]), StringComparer.OrdinalIgnoreCase));
            }
            return vOrigen.Filas.Count;
        }

        public int Execute(string valSql, StringBuilder valParameters, int valCmdTimeOut, bool valUseTransaction) {
            return 0;
        }

        /// <summary>Sólo cuenta "SELECT * FROM tabla" sin condición; cualquier otro SQL da cero.</summary>
        public int RecordCountOfSql(string valSql) {
            Match vM = Regex.Match(valSql ?? "", @"^\s*SELECT\s+\*\s+FROM\s+([\w.]+)\s*$", RegexOptions.IgnoreCase);
            clsTablaEnMemoria vTabla = vM.Success ? LibCatalogo.Tabla(vM.Groups[1].Value) : null;
            return vTabla == null ? 0 : vTabla.Filas.Count;
        }
        #endregion

        #region Consultas sobre las filas
        public bool ExistsRecord(string valTable, string valColumn, StringBuilder valParameters) {
            clsTablaEnMemoria vTabla = LibCatalogo.Tabla(valTable);
            Dictionary<string, object> vFiltro = LibGpParams.Leer(valParameters);
            return vTabla != null && vTabla.Filas.Any(vFila => vTabla.Coincide(vFila, vFiltro));
        }

        public bool ExistsValue(string valTable, string valColumn, string valSqlValue) {
            return ExistsValue(valTable, valColumn, valSqlValue, true);
        }

        /// <summary>
        /// Busca el valor (un literal SQL, como lo da InsSql.ToSqlValue) en la columna. Con valConsultar en
        /// falso la tabla no es del producto y no se consulta. Una tabla que no se creó no tiene filas.
        /// </summary>
        public bool ExistsValue(string valTable, string valColumn, string valSqlValue, bool valConsultar) {
            clsTablaEnMemoria vTabla = valConsultar ? LibCatalogo.Tabla(valTable) : null;
            string vValor = Regex.Replace(valSqlValue ?? "", "^'(.*)'$", "$1", RegexOptions.Singleline).Replace("''", "'");
            return vTabla != null && vTabla.Filas.Any(vFila => clsTablaEnMemoria.Igual(clsTablaEnMemoria.Valor(vFila, valColumn), vValor));
        }

        public int NextLngConsecutive(string valTable, string valColumn, string valFilter) {
            return NextLngConsecutive(valTable, valColumn, new StringBuilder());
        }

        /// <summary>El mayor valor de la columna entre las filas que cumplen los parámetros, más uno.</summary>
        public int NextLngConsecutive(string valTable, string valColumn, StringBuilder valParameters) {
            return ValoresNumericos(valTable, valColumn, valParameters).DefaultIfEmpty(0).Max() + 1;
        }

        public string NextStrConsecutive(string valTable, string valColumn, StringBuilder valParameters) {
            return NextStrConsecutive(valTable, valColumn, valParameters, true);
        }

        public string NextStrConsecutive(string valTable, string valColumn, StringBuilder valParameters, bool valZeroFill) {
            clsTablaEnMemoria vTabla = LibCatalogo.Tabla(valTable);
            int vLongitud;
            return NextStrConsecutive(valTable, valColumn, valParameters, valZeroFill, vTabla != null && vTabla.Columnas.TryGetValue(valColumn, out vLongitud) ? vLongitud : 10);
        }

        public string NextStrConsecutive(string valTable, string valColumn, string valFilter, bool valZeroFill, int valLength) {
            return NextStrConsecutive(valTable, valColumn, new StringBuilder(), valZeroFill, valLength);
        }

        /// <summary>El mayor código numérico más uno, con ceros a la izquierda hasta la longitud si se piden.</summary>
        public string NextStrConsecutive(string valTable, string valColumn, StringBuilder valParameters, bool valZeroFill, int valLength) {
            string vResult = NextLngConsecutive(valTable, valColumn, valParameters).ToString(CultureInfo.InvariantCulture);
            return valZeroFill ? vResult.PadLeft(valLength, '0') : vResult;
        }

        private IEnumerable<int> ValoresNumericos(string valTable, string valColumn, StringBuilder valParameters) {
            clsTablaEnMemoria vTabla = LibCatalogo.Tabla(valTable);
            if (vTabla == null) {
                throw LibCatalogo.CrearSqlException(208, "Invalid object name '" + valTable + "'.");
            }
            Dictionary<string, object> vFiltro = LibGpParams.Leer(valParameters);
            int vNumero = 0;
            return vTabla.Filas.Where(vFila => vTabla.Coincide(vFila, vFiltro))
                .Where(vFila => int.TryParse(clsTablaEnMemoria.Texto(clsTablaEnMemoria.Valor(vFila, valColumn)), NumberStyles.Integer, CultureInfo.InvariantCulture, out vNumero))
                .Select(vFila => vNumero).ToList();
        }
        #endregion

        #region Carga masiva
        /// <summary>Una columna por cada columna de la tabla que la entidad tiene como propiedad legible.</summary>
        public DataTable ParseListToDt<T>(IList<T> valList, string valTable, LibProgressManager valManager) {
            clsTablaEnMemoria vTabla = LibCatalogo.Tabla(valTable);
            if (vTabla == null) {
                throw LibCatalogo.CrearSqlException(208, "Invalid object name '" + valTable + "'.");
            }
            DataTable vResult = new DataTable(valTable);
            List<PropertyInfo> vPropiedades = vTabla.Columnas.Keys.Select(vC => typeof(T).GetProperty(vC)).Where(vP => vP != null && vP.CanRead).ToList();
            foreach (PropertyInfo vP in vPropiedades) {
                vResult.Columns.Add(vP.Name, typeof(object));
            }
            foreach (T vItem in valList) {
                vResult.Rows.Add(vPropiedades.Select(vP => vP.GetValue(vItem, null)).ToArray());
            }
            return vResult;
        }

        public void BulkInsert(DataTable valData, string valTable) {
            foreach (DataRow vRow in valData.Rows) {
                Dictionary<string, object> vFila = valData.Columns.Cast<DataColumn>().ToDictionary(vC => vC.ColumnName, vC => vRow[vC], StringComparer.OrdinalIgnoreCase);
                LibCatalogo.Tabla(valTable).Insertar(vFila);
            }
        }
        #endregion

        #region Conversion
        internal static XmlDocument ToXmlDocument(List<Dictionary<string, object>> valFilas) {
            XElement vGpData = new XElement("GpData", (valFilas ?? new List<Dictionary<string, object>>()).Select(vFila =>
                new XElement("GpResult", vFila.Select(vPar => new XElement(vPar.Key, clsTablaEnMemoria.Texto(vPar.Value))))));
            XmlDocument vResult = new XmlDocument();
            vResult.LoadXml(vGpData.ToString());
            return vResult;
        }

        /// <summary>Cada columna de la fila va a la propiedad escribible del mismo nombre, convertida a su tipo.</summary>
        internal static T ToEntity<T>(Dictionary<string, object> valFila) where T : new() {
            T vResult = new T();
            foreach (KeyValuePair<string, object> vPar in valFila) {
                PropertyInfo vP = typeof(T).GetProperty(vPar.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (vP == null || !vP.CanWrite || vPar.Value == null) {
                    continue;
                }
                vP.SetValue(vResult, Convertir(vPar.Value, vP.PropertyType), null);
            }
            return vResult;
        }

        private static object Convertir(object valValor, Type valTipo) {
            if (valTipo.IsInstanceOfType(valValor)) {
                return valValor;
            }
            if (valTipo == typeof(string)) {
                return valValor is bool ? ((bool)valValor).BoolToSN() : clsTablaEnMemoria.Texto(valValor);
            }
            if (valTipo == typeof(bool)) {
                string vTexto = clsTablaEnMemoria.Texto(valValor);
                return vTexto == "1" || LibString.S1IsEqualToS2(vTexto, "S") || LibString.S1IsEqualToS2(vTexto, "true");
            }
            if (valTipo.IsEnum) {
                return Enum.ToObject(valTipo, LibConvert.ToInt(valValor));
            }
            return Convert.ChangeType(valValor, valTipo, CultureInfo.InvariantCulture);
        }
        #endregion

        public void Dispose() {
        }
    }

    /// <summary>Transacción: al iniciarla se copia el catálogo y al deshacerla se vuelve a esa copia.</summary>
    public class LibTrn : IDisposable {
        private readonly LibDatabase _Db = new LibDatabase();

        public LibInsSql InsSql {
            get { return _Db.InsSql; }
        }

        public string ToSpName(string valSchema, string valName) {
            return _Db.ToSpName(valSchema, valName);
        }

        public void StartTransaction() {
            LibCatalogo.IniciarTransaccion();
        }

        public void CommitTransaction() {
            LibCatalogo.TerminarTransaccion(true);
        }

        public void RollBackTransaction() {
            LibCatalogo.TerminarTransaccion(false);
        }

        public bool ExecSpNonQuery(string valSpName, StringBuilder valParameters) {
            return _Db.ExecSpNonQueryNonTransaction(valSpName, valParameters);
        }

        /// <summary>SQL libre: no trae filas, así que devuelve el valor por defecto que se le pasa.</summary>
        public object ExecuteScalar(string valSql, object valDefault) {
            return valDefault;
        }

        public void Dispose() {
        }
    }

    /// <summary>Ámbito de datos con el servicio que nombra la clave de configuración; aquí es el mismo catálogo.</summary>
    public class LibDataScope : IDisposable {
        private readonly LibDatabase _Db = new LibDatabase();

        public LibDataScope(string valConfigKey) {
        }

        public string ToSpName(string valSchema, string valName) {
            return _Db.ToSpName(valSchema, valName);
        }

        public bool ExecSpNonQueryWithScope(string valSpName, StringBuilder valParameters) {
            return _Db.ExecSpNonQueryNonTransaction(valSpName, valParameters);
        }

        public void Dispose() {
        }
    }
}
