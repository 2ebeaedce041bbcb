/*
 * Three UI-layer classes handle general table records: clsMunicipioCiudadIpl validates
 * MunicipioCiudad records, sends them to a business component to insert, modify or delete, and
 * loads them by Consecutivo. clsMonedaList and clsBancoList act as search-list handlers: they
 * reload a chosen row through the "MonedaGET" or "BancoGET" stored procedure, ask whether it can
 * be chosen, and open the matching input window. Each class picks its business component in
 * RegistraCliente: a type registered for remoting when WorkWithRemoting is set, otherwise a local
 * Nav class. Every method that uses _Reglas calls RegistraCliente just before, so the field is
 * replaced on each call. Validation messages build up in base-class state between
 * ClearValidationInfo and Information.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using System.Security.Permissions;
namespace Cyretra.Comun.Uil.TablasGen {
    /// <summary>
    /// Adapts the untyped ILibView calls to typed MunicipioCiudad operations, with required-field
    /// validation in front of insert and update.
    /// </summary>
    public class clsMunicipioCiudadIpl: LibMRO, ILibView, IDisposable {
        #region constructores
        /// <summary>
        /// Starts with a single empty MunicipioCiudad, so an input form has one blank record to
        /// bind and fill.
        /// </summary>
        public clsMunicipioCiudadIpl() {
            ListMunicipioCiudad = new List<MunicipioCiudad>();
            ListMunicipioCiudad.Add(new MunicipioCiudad());
        }
        /// <summary>
        /// The empty list is created first and then replaced by whatever FindAndSetObject's query
        /// returns for initConsecutivo.
        /// </summary>
        public clsMunicipioCiudadIpl(int initConsecutivo) {
            ListMunicipioCiudad = new List<MunicipioCiudad>();
            FindAndSetObject(initConsecutivo);
        }
        #endregion constructores
        #region Propiedades
        /// <summary>
        /// Stays null until RegistraCliente runs; every method that dereferences it calls
        /// RegistraCliente first.
        /// </summary>
        private ILibBusinessComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>> _Reglas;

        //Propiedades Publicas de Acceso a Datos
        private IList<MunicipioCiudad> _ListMunicipioCiudad;
        public IList<MunicipioCiudad> ListMunicipioCiudad {
            get {
                return _ListMunicipioCiudad;
            }
            set {
                _ListMunicipioCiudad = value;
            }
        }


        /// <summary>
        /// Clearing is left to the record's own Clear method; a null refRecord throws here.
        /// </summary>
        internal void Clear(MunicipioCiudad refRecord) {
            refRecord.Clear();
        }

        #endregion Propiedades

        /// <summary>
        /// Chooses between a remoting proxy, cast to the typed search component, and a local
        /// clsMunicipioCiudadNav instance; the cast throws if the registered type does not
        /// implement that interface.
        /// </summary>
        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<MunicipioCiudad>,IList<MunicipioCiudad>>)RegisterType();                
            } else {
                _Reglas = new clsMunicipioCiudadNav();
            }

        }

        /// <summary>
        /// Each explicit ILibView member casts the object to MunicipioCiudad, so any other type
        /// throws InvalidCastException before the typed method runs.
        /// </summary>
        void ILibView.Clear(object refRecord) {
            Clear((MunicipioCiudad)refRecord);
        }

        #region Miembros de IDisposable

        /// <summary>
        /// Dispose releases nothing, since the class holds no unmanaged resources here.
        /// </summary>
        void IDisposable.Dispose() {
        }

        #endregion

        #region Miembros de ILibView

        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
            return InsertRecord((MunicipioCiudad)refRecord, out outErrorMsg);
        }

        string ILibView.MessageName {
            get { return "Municipio Ciudad"; }
        }

        bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
            return UpdateRecord((MunicipioCiudad)refRecord, valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord) {
            return DeleteRecord((MunicipioCiudad)refRecord);
        }

        /// <summary>
        /// No sequence is produced: null is returned for any valSequentialName.
        /// </summary>
        object ILibView.NextSequential(string valSequentialName) {
            return null;
        }

        /// <summary>
        /// Specialized updates are not handled: any valAction returns false with an empty error
        /// message.
        /// </summary>
        bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
            outErrorMsg = string.Empty;
            return false;
        }

        #endregion
        /// <summary>
        /// The security demand checks the current thread principal for the role before the body
        /// runs, and throws SecurityException when the role is missing.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        internal bool InsertRecord(MunicipioCiudad refRecord, out string outErrorMsg) {            
            bool vResult = false;            
            // Validation comes before RegistraCliente, so a record that fails the checks never
            // reaches the business component, and outErrorMsg carries every collected message.
            if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {                
                RegistraCliente();
                // DoAction works on lists, so the single record is wrapped in a one-element list.
                IList<MunicipioCiudad> vlist = new List<MunicipioCiudad>();
                vlist.Add(refRecord);
                // Only the Success flag of the action result is returned; any other detail in the
                // result is dropped here.
                vResult = _Reglas.DoAction(vlist, eAccionSR.Insertar, null).Success;                
            }            
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        internal bool UpdateRecord(MunicipioCiudad refRecord, eAccionSR valAction, out string outErrorMessage) {            
            bool vResult = false;
           
            // Validation runs with the caller's valAction, so Borrado or Eliminar would skip the
            // required-field checks, while the business component is always sent Modificar.
            if (ValidateAll(refRecord, valAction, out outErrorMessage)) {                
                RegistraCliente();
                IList<MunicipioCiudad> vlist = new List<MunicipioCiudad>();
                vlist.Add(refRecord);
                vResult = _Reglas.DoAction(vlist, eAccionSR.Modificar, null).Success;                
            }
           
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        internal bool DeleteRecord(MunicipioCiudad refRecord) {            
            bool vResult = false;
            
            RegistraCliente();
            IList<MunicipioCiudad> vlist = new List<MunicipioCiudad>();
            vlist.Add(refRecord);
            vResult = _Reglas.DoAction(vlist, eAccionSR.Eliminar, null).Success;                
            return vResult; 
        }

        
        /// <summary>
        /// Replaces ListMunicipioCiudad with whatever "MunicipioCiudadGET" returns for the
        /// Consecutivo filter; earlier contents are dropped.
        /// </summary>
        public void FindAndSetObject(int valConsecutivo) {
            
            RegistraCliente();
            LibGpParams vFilter = new LibGpParams();
            vFilter.AddInInteger("Consecutivo", valConsecutivo); 
            ListMunicipioCiudad=_Reglas.GetData(eProcessMessageType.SpName, "MunicipioCiudadGET", vFilter.Get()); 
        }        

        /// <summary>
        /// Both checks always run, even after the first fails, so the message lists every missing
        /// field. The pattern "? vResult : false" keeps false once set: an empty NombreCiudad and a
        /// valid CodigoMunicipio give false, with one message. Consecutivo is not checked here.
        /// </summary>
        public bool ValidateAll(MunicipioCiudad refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            // Clears earlier messages once, then calls each check with valCleanInfoBeforeStart
            // false so their messages accumulate instead of erasing each other.
            ClearValidationInfo();
            vResult = IsValidNombreCiudad(valAction,refRecord.NombreCiudad, false) ? vResult : false;           
            vResult = IsValidCodigoMunicipio(valAction,refRecord.CodigoMunicipio, false) ? vResult : false;
            // Hands back the accumulated messages as one string, which callers surface as the
            // error text.
            outErrorMessage = this.Information.ToString();
            return vResult;
        }

        /// <summary>
        /// Borrado and Eliminar pass at once, because required fields only matter when data is
        /// written. For any other action, a Consecutivo of 0 fails: 0 gives false plus a
        /// "Consecutivo" required-field message, and 5 gives true.
        /// </summary>
        public bool IsValidConsecutivo(eAccionSR valAction,int valConsecutivo, bool valCleanInfoBeforeStart) {
            bool vResult = true;
            bool vAccionValida = (valAction == eAccionSR.Borrado || valAction == eAccionSR.Eliminar);
            if (vAccionValida) {
                return true ;
            }
            // Callers validating a single field pass true to start from clean messages;
            // ValidateAll passes false.
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }   
            //Required field checker
            if (valConsecutivo == 0){
                BuildValidationInfo(MsgRequiredField("Consecutivo"));
                vResult = false;
            }
            return vResult;
        }    
        
        /// <summary>
        /// Same action short-circuit as the Consecutivo check; a value that LibString.IsNullOrEmpty
        /// reports as empty fails and adds a "Nombre Ciudad" required-field message.
        /// </summary>
        public bool IsValidNombreCiudad(eAccionSR valAction,string valNombreCiudad, bool valCleanInfoBeforeStart) {
            bool vResult = true;
            bool vAccionValida = (valAction == eAccionSR.Borrado || valAction == eAccionSR.Eliminar);
            if (vAccionValida) {
                return true ;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }   
            //Required field checker
            if (LibString.IsNullOrEmpty(valNombreCiudad, true)){
                BuildValidationInfo(MsgRequiredField("Nombre Ciudad"));
                vResult = false;
            }
            return vResult;
        }    
        
        /// <summary>
        /// Mirrors the NombreCiudad check for CodigoMunicipio, adding a "Codigo Municipio" message
        /// when the value is empty.
        /// </summary>
        public bool IsValidCodigoMunicipio(eAccionSR valAction,string valCodigoMunicipio, bool valCleanInfoBeforeStart) {
            bool vResult = true;
            bool vAccionValida = (valAction == eAccionSR.Borrado || valAction == eAccionSR.Eliminar);
            if (vAccionValida) {
                return true ;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }   
            //Required field checker
            if (LibString.IsNullOrEmpty(valCodigoMunicipio, true)){
                BuildValidationInfo(MsgRequiredField("Codigo Municipio"));
                vResult = false;
            }
            return vResult;
        }    
        
    }//End of class clsMunicipioCiudadIpl
    
    /// <summary>
    /// Search-list handler for Moneda: it fetches result sets for the list, reloads a selected row
    /// and opens frmMonedaInput for it.
    /// </summary>
    internal sealed class clsMonedaList : LibUic, ILibDbSearchModule {
        #region Propiedades

        private Moneda _Record;

        public Moneda Record {
            get { return _Record; }
            set { _Record = value; }
        }
        private ILibBusinessComponentWithSearch<IList<Moneda>, IList<Moneda>> _Reglas;

        #endregion Propiedades

        #region Constructores
        public clsMonedaList() {
            _Record = new Moneda();
        }
        #endregion Constructores
         
        #region Implementacion de ILibDbSearch
         
        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<Moneda>, IList<Moneda>>)RegisterType();
            } else {
                _Reglas = new clsMonedaNav();
            }

        }
        /// <summary>
        /// The decision is left entirely to the business component, with no local rule.
        /// </summary>
        public bool CanBeChoosen(IList<Moneda> valRecord, eAccionSR valAction) {
            bool vResult = false;
            
            RegistraCliente();
            vResult = _Reglas.CanBeChoosen(valRecord, valAction);
                        
            return vResult;
        }

        /// <summary>
        /// Builds the key filter from the "Codigo" field of row 0 of the row XML, defaulting to an
        /// empty string, and adds it as a string parameter with length 4.
        /// </summary>
        private StringBuilder GetPkParams(System.Xml.XmlDocument valXmlRowDocument) {
            LibXmlDataParse vRow = new LibXmlDataParse(valXmlRowDocument);
            LibGpParams vReturn = new LibGpParams();
            string vCodigo = vRow.GetString(0, "Codigo", "");
            vReturn.AddInString("Codigo", vCodigo, 4);
            vRow = null;
            return vReturn.Get();
        }

        /// <summary>
        /// ModificarRegistro does nothing. Any other action reloads the row by its key, so the
        /// window shows current data rather than the list snapshot.
        /// </summary>
        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, System.Xml.XmlDocument valXmlRow) {
            IList<Moneda> vRecord;
            clsMonedaIpl vInput;
            System.Windows.Window vInterface;
            
            if (valAction != eAccionSR.ModificarRegistro) {
                
                RegistraCliente();
                vRecord = _Reglas.GetData(eProcessMessageType.SpName, "MonedaGET", GetPkParams(valXmlRow));
                // A null or empty reload means the row no longer matches in the database, so the
                // user is told to leave and re-run the search.
                if (vRecord!=null && vRecord.Count > 0 ) { 
                    // A reloaded row the business component refuses raises an alert instead of
                    // opening the window.
                    if (_Reglas.CanBeChoosen(vRecord, valAction)) {
                        vInput = new clsMonedaIpl();
                        vInput.ListMoneda = vRecord;
                        vInterface = new frmMonedaInput("Moneda",valAction,valExtendedAction);
                        // The window is shown only when it initializes with the loaded values;
                        // otherwise it is closed at once.
                        if (((frmMonedaInput)vInterface).InitLookAndFeelAndSetValues(vInput.ListMoneda,vInput)) {
                            // The owner is set before Show so the input window belongs to the
                            // calling form.
                            LibApiAwp.SetOwnerToWindow(vInterface, refCallingForm);
                            vInterface.Show();
                        } else {
                            vInterface.Close();
                        }
                    } else {
                        throw new CyretraAlertException("No se puede escoger el registro.");
                    }
                } else {
                   throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos." + 
                                                                "\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
                }
            } 
        }
        
        /// <summary>
        /// valQuery is not used; the result set always comes from module "Moneda" with the given
        /// parameter expression.
        /// </summary>
        bool ILibDbSearch.GetData(string valQuery, ref System.Xml.XmlDocument refResulset, System.Text.StringBuilder valXmlParamsExpression) {
            bool vResult=false;            
            
            RegistraCliente();
            vResult = _Reglas.GetDataFromModule("Moneda",ref refResulset, valXmlParamsExpression);
            return vResult;
        }       
        
        /// <summary>
        /// Gives the list a Moneda report object to print its results.
        /// </summary>
        LibCyretra.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsMonedaRpt();
        }
        #endregion 
         #region Miembros de ILibDbSearchModule

        /// <summary>
        /// This module lookup returns false for any module name and leaves refXmlDocument
        /// untouched.
        /// </summary>
        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref System.Xml.XmlDocument refXmlDocument, System.Text.StringBuilder valXmlParamsExpression) {
            return false;
        }

        #endregion
    }//fin de la clase clsMonedaList
    
    /// <summary>
    /// Search-list handler for Banco, keyed by Consecutivo, with an extra local rule against
    /// changing rows created at installation.
    /// </summary>
    public sealed class clsBancoList : LibUic, ILibDbSearchModule {
        #region Propiedades

        private Banco _Record;

        public Banco Record {
            get { return _Record; }
            set { _Record = value; }
        }
        private ILibBusinessComponentWithSearch<IList<Banco>, IList<Banco>> _Reglas;

        #endregion Propiedades
        public clsBancoList() {
            _Record = new Banco();
        }
        #region Constructores
        #endregion Constructores

        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<Banco>, IList<Banco>>)RegisterType();
            } else {
                _Reglas = new clsBancoNav();
            }

        }
        /// <summary>
        /// Eliminar and Modificar are refused, with a notice, when Record (the instance field, not
        /// valRecord) has origin rgCreadoPorInstalacion; the business component is then never
        /// asked. Other actions go straight to the component.
        /// </summary>
        public bool CanBeChoosen(IList<Banco> valRecord, eAccionSR valAction) {
            bool vResult = true;
            switch (valAction) {
                case eAccionSR.Eliminar:
                    if (Record.fldOrigenAsEnum == eInsertSource.rgCreadoPorInstalacion ) {
                        LibNotifier.Information(null,"No se puede eliminar pues fue generado durante la instalación.", "Banco");
                        vResult = false;
                    }
                    break;
                case eAccionSR.Modificar:
                    if (Record.fldOrigenAsEnum == eInsertSource.rgCreadoPorInstalacion) {
                        LibNotifier.Information(null,"No se puede modificar pues fue generado durante la instalación.", "Banco");
                        vResult = false;
                    }
                    break;
            }
            // Only records that pass the installation-origin rule reach the business component's
            // own check.
            if (vResult) {
                RegistraCliente();
                vResult = _Reglas.CanBeChoosen(valRecord, valAction);
            }       
            return vResult;
        }

        /// <summary>
        /// Key filter from the integer "Consecutivo" field of row 0, defaulting to 0 when absent.
        /// </summary>
        private StringBuilder GetPkParams(System.Xml.XmlDocument valXmlRowDocument) {
            LibXmlDataParse vRow = new LibXmlDataParse(valXmlRowDocument);
            LibGpParams vReturn = new LibGpParams();
            int vConsecutivo = vRow.GetInt(0, "Consecutivo", 0);
            vReturn.AddInInteger("Consecutivo", vConsecutivo);
            vRow = null;
            return vReturn.Get();
        }

        /// <summary>
        /// Same flow as the Moneda handler, but with "BancoGET" and frmBancoInput. It calls
        /// _Reglas.CanBeChoosen directly, so the installation-origin rule in this class's
        /// CanBeChoosen is not applied here.
        /// </summary>
        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, System.Xml.XmlDocument valXmlRow) {
            IList<Banco> vRecord;
            clsBancoIpl vInput;
            System.Windows.Window vInterface;
            
            if (valAction != eAccionSR.ModificarRegistro) {
                
                RegistraCliente();
                vRecord = _Reglas.GetData(eProcessMessageType.SpName, "BancoGET", GetPkParams(valXmlRow));
                if (vRecord!=null && vRecord.Count > 0 ) { 
                    if (_Reglas.CanBeChoosen(vRecord, valAction)) {
                        vInput = new clsBancoIpl();
                        vInput.ListBanco = vRecord;
                        vInterface = new frmBancoInput("Banco",valAction,valExtendedAction);
                        if (((frmBancoInput)vInterface).InitLookAndFeelAndSetValues(vInput.ListBanco,vInput)) {
                            LibApiAwp.SetOwnerToWindow(vInterface, refCallingForm);
                            vInterface.Show();
                        } else {
                            vInterface.Close();
                        }
                    } else {
                        throw new CyretraAlertException("No se puede escoger el registro.");
                    }
                } else {
                   throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos." + 
                                                                "\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
                }
            } 
        }
        
        /// <summary>
        /// valQuery is not used; data always comes from module "Banco".
        /// </summary>
        bool ILibDbSearch.GetData(string valQuery, ref System.Xml.XmlDocument refResulset, System.Text.StringBuilder valXmlParamsExpression) {
            bool vResult=false;            
            
            RegistraCliente();
            vResult = _Reglas.GetDataFromModule("Banco",ref refResulset, valXmlParamsExpression);
            return vResult;
        }       
        
        LibCyretra.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
            return new Cyretra.Comun.Brl.TablasGen.Reportes.clsBancoRpt();
        }
        #region Miembros de ILibDbSearchModule

        /// <summary>
        /// Unlike the Moneda handler, this forwards the requested module name to the business
        /// component and returns its result.
        /// </summary>
        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref System.Xml.XmlDocument refXmlDocument, System.Text.StringBuilder valXmlParamsExpression) {
            bool vResult = false;

            RegistraCliente();
            vResult = _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            return vResult;
        }

        #endregion
         #region Funciones Públicas
        /// <summary>
        /// Opens a record lookup using the GSBancoSch search definition, with a fresh clsBancoList
        /// as handler and the given search and fixed criteria. The chosen row is returned through
        /// refXmlDocument, and the lookup's result is returned.
        /// </summary>
        public static bool ChooseBanco(System.Windows.Window refOwner, ref System.Xml.XmlDocument refXmlDocument, System.Collections.Generic.List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valFixedCriteria) {
            bool vResult = false;            
            vResult = LibFkRetrieval.ChooseRecord(refOwner, new Cyretra.Comun.Uil.TablasGen.Sch.GSBancoSch(), ref refXmlDocument, valSearchCriteria, valFixedCriteria, "Banco", new clsBancoList());                                    
            return vResult;
        }            
        #endregion
    }//fin de la clase clsBancoList
    

}//End of namespace Cyretra.Comun.Uil.TablasGen
