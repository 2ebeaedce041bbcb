/*
 * Reads one attribute from the first descendant with a given name; a null or childless element
 * yields an empty string, while no matching descendant yields null.
 */
using System;
using System.Security.Principal;
using System.Linq;
using System.Xml.Linq;

namespace Cyretra.Comun.Dal.TablasGen {
    public static class clsLibTabGenDal {
        public static string ObtenerValorAtributo(XElement valXml, string valNombreNodo, string valPropiedad) {
            string result;

            result = string.Empty;

            if (valXml != null && valXml.HasElements) {
                // A matching node without the attribute gives null.
                result = valXml.Descendants(valNombreNodo).Select(vRecord => (string)vRecord.Attribute(valPropiedad)).FirstOrDefault();
            }
            return result;
        }

    }
}
