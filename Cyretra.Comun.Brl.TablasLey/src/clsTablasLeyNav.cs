using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Brl.TablasLey {
    /// <summary>
    /// Reglas de una tabla de ley: no tiene clase de datos, así que valida el registro como lo hacen las
    /// clases de datos y llama directo a los procedimientos de su tabla.
    /// </summary>
    public abstract class clsTablasLeyNav<T> : LibData, ILibBusinessComponentWithSearch<IList<T>, IList<T>> where T : new() {
        #region Variables
        private readonly string _Tabla;
        #endregion //Variables

        #region Constructores
        protected clsTablasLeyNav(string initTabla) {
            DbSchema = "Comun";
            _Tabla = initTabla;
        }
        #endregion //Constructores

        #region Propiedades
        internal string Tabla {
            get { return _Tabla; }
        }

        protected T CurrentRecord { get; private set; }
        #endregion //Propiedades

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

        protected bool KeyExists(string valColumna, StringBuilder valParametros) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.ExistsRecord(DbSchema + "." + _Tabla, valColumna, valParametros);
            }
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

        /// <summary>Inserta o modifica el registro si es válido, o lo elimina.</summary>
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
            if (valAction != eAccionSR.Eliminar && !Validate(valAction, out vErrores)) {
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

        public bool CanBeChoosen(IList<T> refRecord, eAccionSR valAction) {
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
