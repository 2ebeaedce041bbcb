using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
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
        private readonly eProcessMessageType _TipoSp;
        private readonly eProcessMessageType _TipoMensaje;
        #endregion //Variables

        #region Constructores
        protected clsTablasGenNav(string initTabla, eProcessMessageType initTipoSp = eProcessMessageType.SpName, eProcessMessageType initTipoMensaje = eProcessMessageType.Message) {
            _Tabla = initTabla;
            _TipoSp = initTipoSp;
            _TipoMensaje = initTipoMensaje;
        }
        #endregion //Constructores

        internal string Tabla {
            get { return _Tabla; }
        }

        protected abstract ILibDataComponentWithSearch<IList<T>, IList<T>> CrearDat();

        #region ILibBusinessComponentWithSearch
        public IList<T> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            return CrearDat().GetData(valType == eProcessMessageType.SpName ? _TipoSp : valType, valProcessMessage, valParameters);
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

        /// <summary>La lista de búsqueda de la tabla (su procedimiento SCH), sea cual sea el nombre del módulo que la pide.</summary>
        public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            ILibDataFKSearch vDat = CrearDat();
            return vDat.ConnectFk(ref refXmlDocument, eProcessMessageType.SpName, "Comun.Gp_" + _Tabla + "SCH", valXmlParamsExpression);
        }
        #endregion //ILibBusinessComponentWithSearch
    }
}
