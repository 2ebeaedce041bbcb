/*
 * Routes every business call for the perpetual calendar master to a clsCalendarioPerpetuoDat that
 * CrearDat creates anew for each call, so nothing is kept between calls. The valUseDetail flag is
 * passed through so the data class reads or writes the detail rows along with the master. For
 * search lists, clsConexionesDeLocalizacion is asked first; only when it returns no handler does
 * the calendar's own search procedure run. The detail class at the end only reads detail rows
 * through its own data class.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>Maestro del calendario perpetuo: cada llamada pasa a su clase de datos, con o sin el detalle.</summary>
    public class clsCalendarioPerpetuoNav : ILibBusinessMasterComponentWithSearch<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>> {
        /// <summary>
        /// A new data object on every call: state held by one call's data class is never seen by
        /// the next.
        /// </summary>
        private ILibDataMasterComponentWithSearch<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>> CrearDat() {
            return new clsCalendarioPerpetuoDat();
        }

        #region ILibBusinessMasterComponentWithSearch
        public IList<CalendarioPerpetuo> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters, bool valUseDetail) {
            return CrearDat().GetData(valType, valProcessMessage, valParameters, valUseDetail);
        }

        /// <summary>
        /// Update also gets the action, while Delete gets only the records and never valUseDetail.
        /// </summary>
        public LibResponse DoAction(IList<CalendarioPerpetuo> refRecord, eAccionSR valAction, XmlReader valExtended, bool valUseDetail) {
            switch (valAction) {
                case eAccionSR.Insertar:
                    return CrearDat().Insert(refRecord, valUseDetail);
                case eAccionSR.Modificar:
                    return CrearDat().Update(refRecord, valUseDetail, valAction);
                case eAccionSR.Eliminar:
                    return CrearDat().Delete(refRecord);
                default:
                    throw new ProgrammerMissingCodeException();
            }
        }

        /// <summary>
        /// Reduces the data class's response to its Success flag.
        /// </summary>
        public bool CanBeChoosen(IList<CalendarioPerpetuo> refRecord, eAccionSR valAction) {
            return CrearDat().CanBeChoosen(refRecord, valAction).Success;
        }

        public XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            return CrearDat().QueryInfo(valType, valProcessMessage, valParameters);
        }

        /// <summary>La lista de búsqueda de la tabla de localización que piden los detalles, o la del calendario.</summary>
        public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            // A non-null handler means valModule names a localization table; that handler then
            // fills the document on its own.
            ILibBusinessSearch vConexion = clsConexionesDeLocalizacion.NavDeConexion(valModule);
            if (vConexion != null) {
                return vConexion.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            }
            // Unlike GetData and QueryInfo, whose names come from the caller, this procedure name
            // is fixed and already carries its schema.
            return CrearDat().ConnectFk(ref refXmlDocument, eProcessMessageType.SpName, "Comun.Gp_CalendarioPerpetuoSCH", valXmlParamsExpression);
        }
        #endregion //ILibBusinessMasterComponentWithSearch
    }

    /// <summary>
    /// Only reads detail rows; a new clsCalendarioPerpetuoDetalleDat serves each call.
    /// </summary>
    public class clsCalendarioPerpetuoDetalleNav : ILibBusinessDetailComponent<IList<CalendarioPerpetuoDetalle>, IList<CalendarioPerpetuoDetalle>> {
        public IList<CalendarioPerpetuoDetalle> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            ILibDataDetailComponent<IList<CalendarioPerpetuoDetalle>, IList<CalendarioPerpetuoDetalle>> vDat = new clsCalendarioPerpetuoDetalleDat();
            return vDat.GetData(valType, valProcessMessage, valParameters);
        }
    }
}
