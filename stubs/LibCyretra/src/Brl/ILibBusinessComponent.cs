// Sustituto del marco de trabajo: contratos de la capa de negocio (LibCyretra.Aos.Base) que
// implementan las clases Nav de las partes y por los que las llaman sus pantallas.
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace LibCyretra.Aos.Base {
    /// <summary>Datos de las listas de búsqueda de un módulo.</summary>
    public interface ILibBusinessSearch {
        bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
    }

    public interface ILibBusinessComponentWithSearch<TList, TList2> : ILibBusinessSearch {
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
        LibResponse DoAction(TList refRecord, eAccionSR valAction, XmlReader valExtended = null);
        bool CanBeChoosen(TList refRecord, eAccionSR valAction);
        XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
    }

    public interface ILibBusinessMasterComponentWithSearch<TList, TList2> : ILibBusinessSearch {
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters, bool valUseDetail);
        LibResponse DoAction(TList refRecord, eAccionSR valAction, XmlReader valExtended, bool valUseDetail);
        bool CanBeChoosen(TList refRecord, eAccionSR valAction);
        XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
    }

    public interface ILibBusinessDetailComponent<TList, TList2> {
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
    }
}
