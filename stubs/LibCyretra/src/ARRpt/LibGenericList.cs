// Sustituto del marco de trabajo: la lista genérica de un módulo para imprimir (LibGenericList) y el
// formato de sus columnas. El motor de informes no está aquí: el informe entrega sus datos, que
// lee de la clase de datos del módulo con los parámetros recibidos.
using System.Collections.Generic;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;

namespace LibCyretra.Aos.Base.Report {
    /// <summary>Las columnas de la lista (encabezado y campo) en el orden en que se imprimen.</summary>
    public class LibCollFieldFormatForGrid : List<KeyValuePair<string, string>> {
    }
}

namespace LibCyretra.Aos.ARRpt.Reports {
    public class LibGenericList : ILibRpt {
        #region Variables
        private readonly ILibReportInfo _ReportInfo;
        private readonly LibGpParams _Params;
        #endregion

        #region Propiedades
        public string Title { get; private set; }

        public LibCollFieldFormatForGrid FieldsFormat { get; private set; }
        #endregion

        public LibGenericList(string initModuleName, ILibReportInfo initReportInfo, LibCollFieldFormatForGrid initFieldsFormat, LibGpParams initParams) {
            Title = initModuleName;
            _ReportInfo = initReportInfo;
            FieldsFormat = initFieldsFormat;
            _Params = initParams;
        }

        public XmlDocument GetData() {
            return _ReportInfo.GetDataForList(_Params == null ? null : _Params.Get());
        }
    }
}
