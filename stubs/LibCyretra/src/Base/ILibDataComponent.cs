// Sustituto del marco de trabajo: contratos de la capa de datos (LibCyretra.Aos.Base) que
// implementan las clases Dat de las partes y por los que las llama la capa de negocio.
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace LibCyretra.Aos.Base {
    public interface ILibDataComponent<TList, TList2> {
        LibResponse CanBeChoosen(TList refRecord, eAccionSR valAction);
        LibResponse Delete(TList refRecord);
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
        LibResponse Insert(TList refRecord);
        XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
        LibResponse Update(TList refRecord);
        bool ValidateAll(TList refRecords, eAccionSR valAction, StringBuilder refErrorMessage);
        LibResponse SpecializedUpdate(TList refRecord, string valSpecializedAction);
    }

    public interface ILibDataFKSearch {
        bool ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression);
    }

    public interface ILibDataComponentWithSearch<TList, TList2> : ILibDataComponent<TList, TList2>, ILibDataFKSearch {
    }

    public interface ILibDataMasterComponent<TList, TList2> {
        LibResponse CanBeChoosen(TList refRecord, eAccionSR valAction);
        LibResponse Delete(TList refRecord);
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters, bool valUseDetail);
        LibResponse Insert(TList refRecord, bool valUseDetail);
        XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
        LibResponse Update(TList refRecord, bool valUseDetail, eAccionSR valAction);
        bool ValidateAll(TList refRecords, bool valUseDetail, eAccionSR valAction, StringBuilder refErrorMessage);
        LibResponse SpecializedUpdate(TList refRecord, bool valUseDetail, string valSpecializedAction);
    }

    public interface ILibDataMasterComponentWithSearch<TList, TList2> : ILibDataMasterComponent<TList, TList2>, ILibDataFKSearch {
    }

    public interface ILibDataDetailComponent<TList, TList2> {
        TList2 GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters);
        LibResponse Insert(TList refRecord, XmlReader valExtended);
    }

    public interface ILibDataImport {
        LibXmlResult Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage);
    }

    public interface ILibDataImportBulkInsert {
        eActionImpExp Action { get; set; }
    }

    /// <summary>Inserta los registros por defecto de una tabla.</summary>
    public interface ILibHCIL {
        bool InsertDefaultRecords();
    }
}
