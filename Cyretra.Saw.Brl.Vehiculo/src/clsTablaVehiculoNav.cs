using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;

namespace Cyretra.Saw.Brl.Vehiculo {
    /// <summary>
    /// Reglas de una tabla de vehículos: no tiene clase de datos, así que valida el registro como lo hacen las
    /// clases de datos y llama directo a los procedimientos de su tabla. No elimina un registro que otra tabla usa.
    /// </summary>
    public abstract class clsTablaVehiculoNav<T> : LibData, ILibBusinessComponentWithSearch<IList<T>, IList<T>> where T : new() {
        #region Variables
        private readonly string _Tabla;
        #endregion //Variables

        #region Constructores
        protected clsTablaVehiculoNav(string initTabla) {
            DbSchema = "Saw";
            _Tabla = initTabla;
        }
        #endregion //Constructores

        protected T CurrentRecord { get; private set; }

        protected abstract StringBuilder ParametrosActualizacion(T valRecord, eAccionSR valAction);

        /// <summary>La clave y el timestamp del registro, para eliminarlo.</summary>
        protected abstract StringBuilder ParametrosClave(T valRecord);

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

        /// <summary>Si la columna de la tabla tiene ese valor.</summary>
        protected bool ExisteValor(string valTabla, string valColumna, string valValor) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.ExistsValue(DbSchema + "." + valTabla, valColumna, vDb.InsSql.ToSqlValue(LibString.Trim(valValor)));
            }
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
            if (valAction == eAccionSR.Insertar && ExisteValor(_Tabla, valColumna, valValor)) {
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

        #region ILibBusinessComponentWithSearch
        public IList<T> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            if (valType != eProcessMessageType.SpName) {
                throw new ProgrammerMissingCodeException();
            }
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.LoadFromSp<T>(vDb.ToSpName(DbSchema, valProcessMessage), valParameters, CmdTimeOut);
            }
        }

        /// <summary>Inserta o modifica el registro si es válido; lo elimina si ninguna tabla lo usa.</summary>
        public LibResponse DoAction(IList<T> refRecord, eAccionSR valAction, XmlReader valExtended = null) {
            string vSp;
            switch (valAction) {
                case eAccionSR.Insertar: vSp = "INS"; break;
                case eAccionSR.Modificar: vSp = "UPD"; break;
                case eAccionSR.Eliminar: vSp = "DEL"; break;
                default: throw new ProgrammerMissingCodeException();
            }
            CurrentRecord = refRecord[0];
            string vErrores;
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
                return new LibResponse { Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, _Tabla + vSp), vParametros) };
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

        public XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            if (valType != eProcessMessageType.SpName) {
                throw new ProgrammerMissingCodeException();
            }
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
                refXmlDocument = vDb.LoadForConnect(vDb.ToSpName(DbSchema, _Tabla + "SCH"), valXmlParamsExpression, CmdTimeOut);
            }
            return refXmlDocument.DocumentElement != null && refXmlDocument.DocumentElement.HasChildNodes;
        }
        #endregion //ILibBusinessComponentWithSearch
    }
}
