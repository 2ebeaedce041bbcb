/*
 * Serves as the search module for GrupoDeActivos records. Every data call first runs
 * RegistraCliente, which picks the business component: a registered remote type when
 * WorkWithRemoting is on, otherwise a local clsGrupoDeActivosNav. GetData, GetDataFromModule and
 * CanBeChoosen forward to that component, and GetDataRetrievesInstance returns a report object for
 * the same records. Record starts as an empty GrupoDeActivos.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Wpf.Forms;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Ccl.LeyCosto;
using System.Xml;

namespace Cyretra.Contab.Uil.WinCont {
    public sealed class clsGrupoDeActivosList : LibUicMF, ILibDbSearchModule {
        GrupoDeActivos _Record;
        ILibBusinessComponentWithSearch<IList<GrupoDeActivos>, IList<GrupoDeActivos>> _Reglas;
        public GrupoDeActivos Record {
            get { return _Record; }
            set { _Record = value; }
        }

        public clsGrupoDeActivosList(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMFC)
            : base(initAppMemoryInfo, initMFC) {
            _Record = new GrupoDeActivos();
        }

        /// <summary>
        /// Runs again on every call, so a change in WorkWithRemoting takes effect on the next call;
        /// the explicit cast throws InvalidCastException if the registered object does not
        /// implement the search interface.
        /// </summary>
        void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<GrupoDeActivos>, IList<GrupoDeActivos>>)(RegisterType());
            } else {
                _Reglas = new Cyretra.Contab.Brl.WinCont.clsGrupoDeActivosNav();
            }
        }

        /// <summary>
        /// Asks the selected business component whether these records may be chosen for the given
        /// action.
        /// </summary>
        public bool CanBeChoosen(IList<GrupoDeActivos> valRecord, eAccionSR valAction) {
            RegistraCliente();
            return _Reglas.CanBeChoosen(valRecord, valAction);
        }

        /// <summary>
        /// Reads ConsecutivoPeriodo and Codigo as integers from the row document and adds each
        /// under the same name as an integer input parameter; a row with ConsecutivoPeriodo 3 and
        /// Codigo 12 yields those two parameters with those values.
        /// </summary>
        StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
            LibXmlDataParse oGpXmlParserAux = new LibXmlDataParse(valXmlRowDocument);
            LibGpParams myGpParamsReturn = new LibGpParams();
            int ConsecutivoPeriodo = oGpXmlParserAux.GetInt(0, "ConsecutivoPeriodo", 0);
            myGpParamsReturn.AddInInteger("ConsecutivoPeriodo", ConsecutivoPeriodo);
            int Codigo = oGpXmlParserAux.GetInt(0, "Codigo", 0);
            myGpParamsReturn.AddInInteger("Codigo", Codigo);
            return myGpParamsReturn.Get();
        }


        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow) {
        }

        /// <summary>
        /// The module name is fixed to "Grupo De Activos", so this follows the same path as
        /// GetDataFromModule; results come back through refResulset.
        /// </summary>
        bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
            RegistraCliente();
            return _Reglas.GetDataFromModule("Grupo De Activos", ref refResulset, valXmlParamsExpression);
        }
        LibCyretra.Aos.Base.Report.ILibReportInfo LibCyretra.Aos.Base.ILibDbSearch.GetDataRetrievesInstance() {
			return new Cyretra.Contab.Brl.WinCont.Reportes.clsGrupoDeActivosRpt();
        }

        /// <summary>
        /// Like GetData, except the caller chooses the module name.
        /// </summary>
        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            RegistraCliente();
            return _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
        }

        public static bool ChooseGrupoDeActivos(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            bool returnSet = false;
            return returnSet;
        }
        public static bool ChooseCuenta(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            bool returnSet = false;
            return returnSet;
        }
    } // End of class clsGrupoDeActivosList

} // End of namespace Cyretra.Contab.Uil.WinCont

//End of File
