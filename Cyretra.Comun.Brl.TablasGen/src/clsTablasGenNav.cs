using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>
    /// Reglas de una tabla general: cada llamada pasa a la clase de datos de su entidad, con el tipo de
    /// mensaje que esa clase atiende.
    /// </summary>
    public abstract class clsTablasGenNav<T> : ILibBusinessComponentWithSearch<IList<T>, IList<T>> {
        #region Variables
        private readonly string _Tabla;
        private readonly string _Esquema;
        private readonly eProcessMessageType _TipoSp;
        private readonly eProcessMessageType _TipoMensaje;
        #endregion //Variables

        #region Constructores
        protected clsTablasGenNav(string initTabla, eProcessMessageType initTipoSp = eProcessMessageType.SpName, eProcessMessageType initTipoMensaje = eProcessMessageType.Message, string initEsquema = "Comun") {
            _Tabla = initTabla;
            _Esquema = initEsquema;
            _TipoSp = initTipoSp;
            _TipoMensaje = initTipoMensaje;
        }
        #endregion //Constructores

        internal string Tabla {
            get { return _Tabla; }
        }

        protected abstract ILibDataComponentWithSearch<IList<T>, IList<T>> CrearDat();

        /// <summary>Las reglas de la tabla de otro módulo que la pantalla consulta (una conexión); null si el módulo es el propio.</summary>
        protected virtual ILibBusinessSearch NavDeConexion(string valModule) {
            return null;
        }

        #region ILibBusinessComponentWithSearch
        /// <summary>
        /// Las búsquedas del registro de la pantalla (SpName, Message, que la de la moneda local usa para releer su registro,
        /// y QuestionForReport y SilentMsg, que no preguntan ni avisan) van con el tipo que atiende la clase de datos.
        /// </summary>
        public IList<T> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            bool vEsBusqueda = valType == eProcessMessageType.SpName || valType == eProcessMessageType.Message || valType == eProcessMessageType.QuestionForReport || valType == eProcessMessageType.SilentMsg;
            return CrearDat().GetData(vEsBusqueda ? _TipoSp : valType, valProcessMessage, valParameters);
        }

        public LibResponse DoAction(IList<T> refRecord, eAccionSR valAction, XmlReader valExtended = null) {
            ILibDataComponent<IList<T>, IList<T>> vDat = CrearDat();
            switch (valAction) {
                case eAccionSR.Insertar:
                    return vDat.Insert(refRecord);
                case eAccionSR.Modificar:
                    return vDat.Update(refRecord);
                case eAccionSR.Eliminar:
                    return vDat.Delete(refRecord);
                default:
                    throw new ProgrammerMissingCodeException();
            }
        }

        public bool CanBeChoosen(IList<T> refRecord, eAccionSR valAction) {
            return CrearDat().CanBeChoosen(refRecord, valAction).Success;
        }

        /// <summary>Los mensajes de la pantalla (Message, QueryNext) van con el tipo que atiende la clase de datos.</summary>
        public XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            bool vEsMensaje = valType == eProcessMessageType.Message || valType == eProcessMessageType.QueryNext;
            return CrearDat().QueryInfo(vEsMensaje ? _TipoMensaje : valType, valProcessMessage, valParameters);
        }

        /// <summary>
        /// La lista de búsqueda (procedimiento SCH) de la tabla del módulo que la pide: la de una conexión de
        /// la pantalla, o la propia.
        /// </summary>
        public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            ILibBusinessSearch vConexion = NavDeConexion(valModule);
            if (vConexion != null) {
                return vConexion.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            }
            ILibDataFKSearch vDat = CrearDat();
            return vDat.ConnectFk(ref refXmlDocument, eProcessMessageType.SpName, _Esquema + ".Gp_" + _Tabla + "SCH", valXmlParamsExpression);
        }
        #endregion //ILibBusinessComponentWithSearch
    }

    /// <summary>
    /// Las conexiones a las tablas de localización, que se piden con el nombre que les da el país
    /// (Estado o Provincia, Municipio o Cantón).
    /// </summary>
    internal static class clsConexionesDeLocalizacion {
        internal static ILibBusinessSearch NavDeConexion(string valModule) {
            if (LibString.S1IsEqualToS2(valModule, clsLocalizacion.PromptEstadoProvincia)) {
                return new clsEstadoProvinciaNav();
            } else if (LibString.S1IsEqualToS2(valModule, clsLocalizacion.PromptMunicipioCanton)) {
                return new clsMunicipioCantonNav();
            }
            return null;
        }
    }
}
