// Sustituto del marco de trabajo: escoger un registro de una tabla para un programa que llama desde
// fuera (LibFKRetrievalHelper): los criterios llegan como LibSearchDefaultValues y el registro
// escogido vuelve como XML (GpData con un GpResult). Lo escoge el servicio de LibMessages.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace LibCyretra.Aos.Uil {
    /// <summary>Un criterio de búsqueda: el campo y su valor.</summary>
    public class LibSearchDefaultValues {
        public LibSearchDefaultValues(string initFieldName, string initValue) {
            FieldName = initFieldName;
            Value = initValue;
        }

        /// <summary>valIsForSearchOnly y el tipo del campo no cambian cómo se compara el valor en este sustituto.</summary>
        public LibSearchDefaultValues(string initFieldName, string initValue, bool initIsForSearchOnly) : this(initFieldName, initValue) {
        }

        public LibSearchDefaultValues(string initFieldName, string initValue, bool initIsForSearchOnly, System.Type initType) : this(initFieldName, initValue) {
        }

        public string FieldName { get; private set; }
        public string Value { get; private set; }
    }

    public static class LibFKRetrievalHelper {
        /// <summary>
        /// Busca en el componente de negocio los registros del módulo valTitle que empiezan con los criterios de
        /// búsqueda y tienen los valores de los criterios fijos; refXmlDocument recibe el escogido. Falso si no se escogió.
        /// TFk son las columnas que se muestran.
        /// </summary>
        /// <summary>Igual que sin valSortField: el orden de la lista no cambia qué registro se escoge.</summary>
        public static bool ChooseRecord<TFk>(string valTitle, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, object valBusinessComponent, string valSortField) {
            return ChooseRecord<TFk>(valTitle, ref refXmlDocument, valSearchCriteria, valFixedCriteria, valBusinessComponent);
        }

        /// <summary>El registro que se escoge entre los que cumplen los criterios, como TFk; null si no se escoge.</summary>
        public static TFk ChooseRecord<TFk>(string valTitle, LibSearchCriteria valSearchCriteria, LibSearchCriteria valFixedCriteria, object valBusinessComponent, string valSortField) where TFk : class {
            List<TFk> vRecords = LibConexiones.Buscar<TFk>((ILibBusinessSearch)valBusinessComponent, valTitle, valSearchCriteria, valFixedCriteria);
            return (TFk)LibMessages.Service.ChooseRecord(valTitle, vRecords);
        }

        public static bool ChooseRecord<TFk>(string valTitle, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, object valBusinessComponent) {
            List<XmlElement> vRows = null;
            foreach (LibSearchDefaultValues vCriteria in valFixedCriteria ?? new List<LibSearchDefaultValues>()) {
                List<XmlElement> vFixed = LibConexiones.Filas((ILibBusinessSearch)valBusinessComponent, valTitle, null, LibSearchCriteria.CreateCriteria(vCriteria.FieldName, vCriteria.Value));
                vRows = vRows == null ? vFixed : vRows.Where(vR => vFixed.Any(vF => vF.OuterXml == vR.OuterXml)).ToList();
            }
            if (vRows == null) {
                vRows = LibConexiones.Filas((ILibBusinessSearch)valBusinessComponent, valTitle, null, null);
            }
            foreach (LibSearchDefaultValues vCriteria in valSearchCriteria ?? new List<LibSearchDefaultValues>()) {
                LibSearchDefaultValues vC = vCriteria;
                vRows = vRows.Where(vR => vR[vC.FieldName] == null || vR[vC.FieldName].InnerText.StartsWith(vC.Value ?? "", System.StringComparison.CurrentCultureIgnoreCase)).ToList();
            }
            XmlElement vChosen = (XmlElement)LibMessages.Service.ChooseRecord(valTitle, vRows);
            if (vChosen == null) {
                return false;
            }
            XmlDocument vResult = new XmlDocument();
            vResult.LoadXml("<GpData>" + vChosen.OuterXml + "</GpData>");
            refXmlDocument = vResult;
            return true;
        }
    }

    /// <summary>Un registro del XML de datos como objeto: cada campo va a la propiedad del mismo nombre.</summary>
    public static class LibParserHelper {
        public static TFk ParseToItem<TFk>(System.Xml.Linq.XElement valRecord) where TFk : class {
            XmlDocument vDocument = new XmlDocument();
            vDocument.LoadXml(valRecord.ToString());
            return LibConexiones.ToObject<TFk>(vDocument.DocumentElement);
        }
    }
}
