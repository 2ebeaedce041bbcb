/*
 * Connects municipio-ciudad records to the generic search framework: it answers search queries,
 * opens the input form for a chosen row, and supplies report info. Each data-access member first
 * calls RegistraCliente so that _Reglas points to a business component, either obtained through
 * RegisterType when WorkWithRemoting is set or created locally as clsMunicipioCiudadNav. Queries
 * are forwarded to that component as an ILibBusinessSearch. When a row is chosen, its Consecutivo
 * key is used to reload the record before the form opens. Three static helpers start foreign-key
 * selection with a different search control and module name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Wpf;

namespace Cyretra.Comun.Uil.TablasGen {
    public sealed class clsMunicipioCiudadList : LibUic, ILibDbSearchModule,ILibDbSearch {
        #region Variables
        private MunicipioCiudad _Record;
        /// <summary>
        /// Rebuilt by RegistraCliente at the start of every member that uses it, so a change to
        /// WorkWithRemoting applies on the next call.
        /// </summary>
        ILibBusinessComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>> _Reglas;
        #endregion //Variables
        public MunicipioCiudad Record {
            get { return _Record; }
            set { _Record = value; }
        } // Record

        #region Constructores
        public clsMunicipioCiudadList() {
            _Record = new MunicipioCiudad();
        }
        #endregion Constructores
        void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = RegisterType<ILibBusinessComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>>>();
            } else {
                _Reglas = new clsMunicipioCiudadNav();
            }
        }

        #region Implementacion del acceso a la BD

        public bool CanBeChoosen(IList<MunicipioCiudad> valRecord, eAccionSR valAction) {
            bool result = false;
            RegistraCliente();
            result = _Reglas.CanBeChoosen(valRecord, valAction);
            return result;
        }

        /// <summary>
        /// Takes the integer Consecutivo from the first row of the selected XML (GetInt with row
        /// index 0 and 0 as its last argument) and adds it as the only key parameter for the
        /// reload.
        /// </summary>
        private StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
            LibXmlDataParse myData = new LibXmlDataParse(valXmlRowDocument);
            LibGpParams myParamsObject = new LibGpParams();
            int varConsecutivo = myData.GetInt(0, "Consecutivo", 0);
            myParamsObject.AddInInteger("Consecutivo", varConsecutivo);    
            myData = null;
            return myParamsObject.Get();
        }

       /// <summary>
       /// Reloads the selected row through the stored procedure before acting on it, so the form
       /// works on current database values rather than on the grid's copy.
       /// </summary>
       void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow) {
            RegistraCliente();
            StringBuilder myParams = GetPkParams(valXmlRow);
            IList<MunicipioCiudad> myIList = _Reglas.GetData(eProcessMessageType.SpName, "MunicipioCiudadGET", myParams);
            // A null or empty result means the row was changed or deleted since the search ran, so
            // the user is told to leave and rerun the query.
            if (myIList == null || myIList.Count <= 0) {
                throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos.\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
            }
            // The business component can still refuse the action on the fetched record even though
            // it exists.
            if (!_Reglas.CanBeChoosen(myIList, valAction)) {
                throw new CyretraAlertException("No se puede escoger el registro.");
            }

            clsMunicipioCiudadIpl LoadedInstance = new clsMunicipioCiudadIpl();
            LoadedInstance.ListMunicipioCiudad = myIList;
            frmMunicipioCiudadInput formInput = new frmMunicipioCiudadInput("Municipio Ciudad", valAction, valExtendedAction);
            // The form is shown without blocking, with its owner set, only when initialization
            // succeeds; otherwise it is closed and never displayed.
            if (formInput.InitLookAndFeelAndSetValues(LoadedInstance.ListMunicipioCiudad, LoadedInstance)) {
                LibApiAwp.SetOwnerToWindow(formInput, refCallingForm);
                formInput.Show();
            } else {
                formInput.Close();
            }
        } // DoAction
        /// <summary>
        /// valQuery is not used: the search always goes to the fixed module "Municipio Ciudad".
        /// _Reglas must also implement ILibBusinessSearch, or the cast throws InvalidCastException.
        /// </summary>
        bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
            bool result = false;
            RegistraCliente();
            result = ((ILibBusinessSearch)_Reglas).GetDataFromModule("Municipio Ciudad",ref refResulset, valXmlParamsExpression);
            return result;
        } // GetData
       ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsMunicipioCiudadRpt();
        } // GetDataRetrievesInstance
       /// <summary>
       /// Same as GetData, but the caller picks the module name.
       /// </summary>
       bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            bool result = false;
            RegistraCliente();
            result = ((ILibBusinessSearch)_Reglas).GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            return result;
        } // GetDataFromModule
        #region Funcion para llamar al Choose del Search

        /// <summary>
        /// The three Choose methods differ only in the search control and module name they pass,
        /// such as "Ciudad" here. Each gives a new list instance as the data source. The chosen row
        /// comes back through refXmlDocument, and the bool from ChooseRecord is returned.
        /// </summary>
        public static bool ChooseCiudad(Window refOwner, ref XmlDocument refXmlDocument
            , List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            bool result = false;
            result = LibFkRetrieval.ChooseRecord(refOwner, new Cyretra.Comun.Uil.TablasGen.Sch.GSCiudadSch(), ref refXmlDocument, valSearchCriteria
                         , valFixedCriteria, "Ciudad", new clsMunicipioCiudadList());
            return result;
        } //ChooseCiudad

        public static bool ChooseMunicipio(Window refOwner, ref XmlDocument refXmlDocument
            , List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            bool result = false;
            result = LibFkRetrieval.ChooseRecord(refOwner, new Cyretra.Comun.Uil.TablasGen.Sch.GSMunicipioSch(), ref refXmlDocument, valSearchCriteria
                         , valFixedCriteria, "Municipio", new clsMunicipioCiudadList());
            return result;
        } //ChooseMunicipio

        public static bool ChooseMunicipioCiudad(Window refOwner, ref XmlDocument refXmlDocument
            , List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            bool result = false;
            result = LibFkRetrieval.ChooseRecord(refOwner, new Cyretra.Comun.Uil.TablasGen.Sch.GSMunicipioCiudadSch(), ref refXmlDocument, valSearchCriteria
                         , valFixedCriteria, "Municipio Ciudad", new clsMunicipioCiudadList());
            return result;
        } //ChooseMunicipioCiudad
        #endregion // Funcion para llamar al Choose del Search
        #endregion Implementacion del acceso a la BD
    }
}//clsMunicipioCiudadList
