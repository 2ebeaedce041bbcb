using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>
    /// Reglas de una tabla sin clase de datos: valida el registro como lo hacen las clases de datos y llama directo a
    /// los procedimientos de su tabla (clsTablaED), con un parámetro por columna tomado de la propiedad del mismo
    /// nombre (vacío si el registro no la tiene). No elimina un registro que otra tabla usa. La usan las tablas de ley,
    /// de vehículos, de costos y de Contabilidad.
    /// </summary>
    public abstract class clsTablaNav<T> : LibData, ILibBusinessComponentWithSearch<IList<T>, IList<T>> where T : new() {
        #region Variables
        private readonly clsTablaED _ED;
        #endregion //Variables

        #region Constructores
        protected clsTablaNav(clsTablaED initED) {
            _ED = initED;
            DbSchema = initED.DbSchema;
        }
        #endregion //Constructores

        #region Propiedades
        protected T CurrentRecord { get; private set; }

        public string Tabla {
            get { return _ED.Tabla; }
        }
        #endregion //Propiedades

        /// <summary>Da la clave a un registro nuevo que no la trae.</summary>
        protected virtual void AsignarClave(T refRecord) {
        }

        /// <summary>Las reglas de la tabla de otro módulo que la pantalla consulta (una conexión); null si el módulo es el propio.</summary>
        protected virtual ILibBusinessSearch NavDeConexion(string valModule) {
            return null;
        }

        /// <summary>Los nombres de las tablas que usan el registro, uno por línea.</summary>
        protected virtual StringBuilder ValidateFK(T valRecord) {
            return new StringBuilder();
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            outErrorMessage = "";
            return true;
        }

        protected bool IsValidRequerido(string valCampo, string valValor) {
            if (LibString.IsNullOrEmpty(valValor, true)) {
                BuildValidationInfo(MsgRequiredField(valCampo));
                return false;
            }
            return true;
        }

        /// <summary>Requerido, y sin repetir en la tabla al insertar.</summary>
        protected bool IsValidUnico(eAccionSR valAction, string valCampo, string valColumna, string valValor) {
            if (!IsValidRequerido(valCampo, valValor)) {
                return false;
            }
            if (valAction == eAccionSR.Insertar && ExisteValor(Tabla, valColumna, valValor)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist(valCampo, valValor));
                return false;
            }
            return true;
        }

        /// <summary>Requerido, y registrado en la tabla que nombra.</summary>
        protected bool IsValidConexion(string valCampo, string valTabla, string valColumna, string valValor) {
            if (!IsValidRequerido(valCampo, valValor)) {
                return false;
            }
            if (!ExisteValor(valTabla, valColumna, valValor)) {
                BuildValidationInfo("No existe " + valCampo + " = " + valValor + ".");
                return false;
            }
            return true;
        }

        /// <summary>Un parámetro por columna de la tabla (sólo las de la clave para eliminar), con el valor de la propiedad del mismo nombre.</summary>
        protected virtual StringBuilder ParametrosActualizacion(T valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            string[] vClave = _ED.ColumnasDeLaClave();
            foreach (string[] vColumna in _ED.Columnas().Where(vC => valAction != eAccionSR.Eliminar || vClave.Contains(vC[0]))) {
                PropertyInfo vPropiedad = typeof(T).GetProperty(vColumna[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                object vValor = vPropiedad == null ? null : vPropiedad.GetValue(valRecord, null);
                if (vColumna[0] == "NombreOperador") {
                    vValor = ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login;
                } else if (vColumna[0] == "FechaUltimaModificacion") {
                    vValor = LibDate.Today();
                }
                AgregarParametro(vParams, vColumna, vValor);
            }
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInTimestamp("TimeStampAsInt", (long)typeof(T).GetProperty("fldTimeStamp").GetValue(valRecord, null));
            }
            return vParams.Get();
        }

        /// <summary>La clave y el timestamp del registro, para eliminarlo.</summary>
        protected virtual StringBuilder ParametrosClave(T valRecord) {
            return ParametrosActualizacion(valRecord, eAccionSR.Eliminar);
        }

        protected static void AgregarParametro(LibGpParams refParams, string[] valColumna, object valValor) {
            if (valValor is int) {
                refParams.AddInInteger(valColumna[0], (int)valValor);
            } else if (valValor is decimal) {
                refParams.AddInDecimal(valColumna[0], (decimal)valValor, 4);
            } else if (valValor is DateTime) {
                refParams.AddInDateTime(valColumna[0], (DateTime)valValor);
            } else {
                Match vLongitud = Regex.Match(valColumna[1], @"\((\d+)\)");
                refParams.AddInString(valColumna[0], Convert.ToString(valValor), vLongitud.Success ? int.Parse(vLongitud.Groups[1].Value) : 8000);
            }
        }

        #region Filas
        /// <summary>Las filas de una tabla del esquema cuyas columnas tienen los valores de los parámetros.</summary>
        protected List<XElement> Filas(string valTabla, StringBuilder valParametros) {
            using (LibDatabase vDb = new LibDatabase()) {
                XElement vDatos = vDb.LoadFromSp(vDb.ToSpName(DbSchema, valTabla + "SCH"), valParametros, CmdTimeOut).ToXElement();
                return vDatos == null ? new List<XElement>() : vDatos.Elements("GpResult").ToList();
            }
        }

        /// <summary>Cambia en la fila (hallada por su clave, que traen los parámetros) las columnas de los parámetros.</summary>
        protected bool ActualizarFila(string valTabla, StringBuilder valParametros) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, valTabla + "UPD"), valParametros);
            }
        }

        /// <summary>Si la columna de la tabla tiene ese valor.</summary>
        protected bool ExisteValor(string valTabla, string valColumna, string valValor) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.ExistsValue(DbSchema + "." + valTabla, valColumna, vDb.InsSql.ToSqlValue(LibString.Trim(valValor)));
            }
        }

        protected bool KeyExists(string valColumna, StringBuilder valParametros) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.ExistsRecord(DbSchema + "." + Tabla, valColumna, valParametros);
            }
        }
        #endregion //Filas

        #region ILibBusinessComponentWithSearch
        public virtual IList<T> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            if (valType != eProcessMessageType.SpName) {
                throw new ProgrammerMissingCodeException();
            }
            using (LibDatabase vDb = new LibDatabase()) {
                IList<T> vResult = vDb.LoadFromSp<T>(vDb.ToSpName(DbSchema, valProcessMessage), valParameters, CmdTimeOut);
                // Una columna de la clave con su propiedad ...Original guarda allí el valor leído, la clave con que se modifica.
                foreach (string vClave in _ED.ColumnasDeLaClave().Where(vC => typeof(T).GetProperty(vC + "Original") != null)) {
                    foreach (T vRecord in vResult) {
                        typeof(T).GetProperty(vClave + "Original").SetValue(vRecord, typeof(T).GetProperty(vClave).GetValue(vRecord, null), null);
                    }
                }
                return vResult;
            }
        }

        /// <summary>Inserta o modifica el registro si es válido; lo elimina si ninguna tabla lo usa.</summary>
        public virtual LibResponse DoAction(IList<T> refRecord, eAccionSR valAction, XmlReader valExtended = null) {
            string vSp;
            switch (valAction) {
                case eAccionSR.Insertar: vSp = "INS"; break;
                case eAccionSR.Modificar: vSp = "UPD"; break;
                case eAccionSR.Eliminar: vSp = "DEL"; break;
                default: throw new ProgrammerMissingCodeException();
            }
            CurrentRecord = refRecord[0];
            string vErrores;
            ClearValidationInfo();
            if (valAction == eAccionSR.Eliminar) {
                CanBeChoosen(refRecord, valAction);
            } else if (!Validate(valAction, out vErrores)) {
                throw new CyretraValidationException(vErrores);
            }
            if (valAction == eAccionSR.Insertar) {
                AsignarClave(CurrentRecord);
            }
            using (LibDatabase vDb = new LibDatabase()) {
                StringBuilder vParametros = valAction == eAccionSR.Eliminar ? ParametrosClave(CurrentRecord) : ParametrosActualizacion(CurrentRecord, valAction);
                return new LibResponse { Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, Tabla + vSp), vParametros) };
            }
        }

        /// <summary>Un registro que otra tabla usa no se puede eliminar: el aviso nombra esas tablas.</summary>
        public bool CanBeChoosen(IList<T> refRecord, eAccionSR valAction) {
            if (valAction == eAccionSR.Eliminar) {
                StringBuilder vTablas = ValidateFK(refRecord[0]);
                if (vTablas.Length > 0) {
                    throw new CyretraAlertException(LibResMsg.InfoForeignKeyCanNotBeDeleted(vTablas.ToString()));
                }
            }
            return true;
        }

        public virtual XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.LoadFromSp(vDb.ToSpName(DbSchema, valProcessMessage), valParameters, CmdTimeOut).ToXElement();
            }
        }

        public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            ILibBusinessSearch vConexion = NavDeConexion(valModule);
            if (vConexion != null) {
                return vConexion.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            }
            using (LibDatabase vDb = new LibDatabase()) {
                refXmlDocument = vDb.LoadForConnect(vDb.ToSpName(DbSchema, Tabla + "SCH"), valXmlParamsExpression, CmdTimeOut);
            }
            return refXmlDocument.DocumentElement != null && refXmlDocument.DocumentElement.HasChildNodes;
        }
        #endregion //ILibBusinessComponentWithSearch
    }
}
