/*
 * Persists and validates exchange-rate records (Cambio), keyed by currency code and effective
 * date, through stored procedures in the Comun schema. The interface entry points each copy the
 * record into CurrentRecord before calling Validate, which reads that field and collects messages
 * through the base class. The ParametrosActualizacion, ParametrosEliminacion and ParametrosClave
 * helpers build the parameter sets that the CambioINS, CambioUPD, CambioDEL and CambioINST
 * procedures and the key lookup receive. Bulk paths (Import, InsertarListaDeCambio,
 * UpdateListaDeCuentas) loop over many records, and the list methods run their calls through a
 * single LibDataScope.
 */
using System;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Catching;
using System.Xml;
using System.Text;
using System.Security.Permissions;
using Cyretra.Comun.Ccl.TablasGen;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Cyretra.Comun.Dal.TablasGen{
    public class clsCambioDat : LibData, ILibDataComponentWithSearch<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>, ILibDataFKSearch, ICambioDatPdn, ILibDataImport {
        #region Variables

        /// <summary>
        /// Holds the record being processed. Validate and its field checks read it instead of
        /// taking a parameter, so each caller must assign it first. ValidateAll leaves it on the
        /// last record of the list.
        /// </summary>
        Cambio _CurrentRecord;
        Cambio CurrentRecord{ get { return _CurrentRecord; } set { _CurrentRecord = value;}}
        #endregion //Variables
        #region Constructores
        /// <summary>
        /// The schema set here qualifies every stored procedure name built with ToSpName and the
        /// table name checked in KeyExists, giving "Comun.Cambio".
        /// </summary>
        public clsCambioDat():base(){
            DbSchema = "Comun"; 
        }
        #endregion //Constructores
        #region Funciones Genericas

        /// <summary>
        /// Builds the full parameter set for insert and update procedures: a return value, the date
        /// format, the two key fields, both rates with 4 decimals, the logged-in operator and
        /// today's date. Only the Actualizar action adds the row timestamp. Callers that pass
        /// Insertar or Imprimir therefore get the same set without TimeStampAsInt.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Cambio valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInDateFormat("DateFormat");
                vParams.AddInString("CodigoMoneda", valRecord.CodigoMoneda, 4);
                vParams.AddInDateTime("FechaDeVigencia", valRecord.FechaDeVigencia);
                vParams.AddInDecimal("CambioAMonedaLocal", valRecord.CambioAMonedaLocal, 4);
                vParams.AddInDecimal("CambioAMonedaLocalVenta", valRecord.CambioAMonedaLocalVenta, 4);
                // The operator login comes from the current thread principal. The cast throws
                // InvalidCastException if that identity is not a CustomIdentity.
                vParams.AddInString("NombreOperador", ((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login, 10);
                vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            if (valAction == eAccionSR.Actualizar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }

            vResult = vParams.Get();
            return vResult;
        }

        /// <summary>
        /// Deletion needs only the two key fields plus the timestamp that identifies the row
        /// version being removed.
        /// </summary>
        private StringBuilder ParametrosEliminacion(Cambio valRecord) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInDateFormat("DateFormat");
                vParams.AddInString("CodigoMoneda", valRecord.CodigoMoneda, 4);
                vParams.AddInDateTime("FechaDeVigencia", valRecord.FechaDeVigencia);
            vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);

            vResult = vParams.Get();
            return vResult;
        }

        /// <summary>
        /// Builds the key-only parameter set. The flags let callers drop the return parameter and
        /// the timestamp; KeyExists passes false for both.
        /// </summary>
        private StringBuilder ParametrosClave(Cambio valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if (valAddReturnParameter) {
                vParams.AddReturn();
            }
                vParams.AddInString("CodigoMoneda", valRecord.CodigoMoneda, 4);
                vParams.AddInDateTime("FechaDeVigencia", valRecord.FechaDeVigencia);

            if (valIncludeTimestamp) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }

        #endregion //Funciones Genericas
        #region ICambioDat Members

        /// <summary>
        /// Only the first element of the list is read. With the shown code, a delete is allowed
        /// when vSql is empty, and every other action is allowed outright.
        /// </summary>
        LibResponse ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.CanBeChoosen(System.Collections.Generic.IList<Cambio> refRecord, eAccionSR valAction) {
            LibResponse vCanBeChoosenResponse = new LibResponse();
            Cambio insCambio = refRecord[0];
            StringBuilder vSql = new StringBuilder("");
            string strMessage = "";
            LibDatabase insDatabase = new LibDatabase();

            if (valAction == eAccionSR.Eliminar) {
                if ( vSql.Length == 0) {
                    vCanBeChoosenResponse.Success = true;
                }
            }else{
                vCanBeChoosenResponse.Success=true;
            }
            insDatabase.Dispose();
            // A refusal is turned into an alert exception whose message quotes the text gathered
            // in vSql, so a caller never receives a response with Success set to false.
            if ( !vCanBeChoosenResponse.Success) {
                strMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(vSql.ToString());
                Exception insLibException = new CyretraAlertException(strMessage);
                throw insLibException;
            }

            return vCanBeChoosenResponse;
        }

        /// <summary>
        /// The PrincipalPermission demand requires the caller's principal to hold the
        /// Tablas.Modificar role before the body runs.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand,Role="Tablas.Modificar")]
        LibResponse ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.Update(System.Collections.Generic.IList<Cambio> refRecord) {
            LibResponse insResult = new LibResponse();
            String validateMessage = "";
            // Only refRecord[0] is updated. Any further elements are ignored.
            this.CurrentRecord = refRecord[0];
            // If the before-update hook returns false, nothing is validated or written and the
            // response is returned as created.
            if (ExecuteProcessBeforeUpdate()){
            if(Validate(eAccionSR.Actualizar,out validateMessage)) {
                LibDatabase insDataBase = new LibDatabase();
                // The update passes the timestamp through ParametrosActualizacion with the
                // Actualizar action.
                insResult.Success = insDataBase.ExecSpNonQueryNonTransaction(insDataBase.ToSpName(DbSchema,"CambioUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                insDataBase.Dispose();
            }else{
                throw new CyretraValidationException(validateMessage);
            }
            }
            return insResult;
        }

        [PrincipalPermission(SecurityAction.Demand,Role="Tablas.Insertar")]
        LibResponse ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.Insert(System.Collections.Generic.IList<Cambio> refRecord) {
            LibResponse insResult = new LibResponse();
            String validateMessage = "";
            // Only the first record is inserted. Validation on insert also rejects a currency and
            // date pair that already exists, through KeyExists.
            this.CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()){
            if(Validate(eAccionSR.Insertar, out validateMessage)) {
                LibDatabase insDataBase = new LibDatabase();
                insResult.Success = insDataBase.ExecSpNonQueryNonTransaction(insDataBase.ToSpName(DbSchema,"CambioINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                insDataBase.Dispose();
            }else{
                throw new CyretraValidationException(validateMessage);
            }
            }
            return insResult;
        }

        [PrincipalPermission(SecurityAction.Demand,Role="Tablas.Eliminar")]
        LibResponse ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.Delete(System.Collections.Generic.IList<Cambio> refRecord) {
            LibResponse insResult = new LibResponse();
            String validateMessage = "";
            this.CurrentRecord = refRecord[0];
            // Delete skips the before-process hook. Validate also returns true for every field
            // check on Eliminar, so the stored procedure decides the outcome.
            if(Validate(eAccionSR.Eliminar, out validateMessage)) {
                LibDatabase insDataBase = new LibDatabase();
                insResult.Success = insDataBase.ExecSpNonQueryNonTransaction(insDataBase.ToSpName(DbSchema,"CambioDEL"), ParametrosEliminacion(CurrentRecord));
                insDataBase.Dispose();
            }else{
                throw new CyretraValidationException(validateMessage);
            }
            return insResult;
        }

        LibResponse ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.SpecializedUpdate(System.Collections.Generic.IList<Cambio> refRecord, String valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }

       /// <summary>
       /// SpName mode qualifies the procedure name with the schema before loading typed records,
       /// while Message mode passes the text and parameters to LoadData as they are. Any other mode
       /// throws.
       /// </summary>
       System.Collections.Generic.IList<Cambio> ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
           System.Collections.Generic.List<Cambio> insResult = new System.Collections.Generic.List<Cambio>(); 
           LibDatabase insDatabase = new LibDatabase();                                                     
           switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = insDatabase.ToSpName(DbSchema, valProcessMessage);
                    insResult = insDatabase.LoadFromSp<Cambio>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
                case eProcessMessageType.Message:
                    insResult = insDatabase.LoadData<Cambio>(valProcessMessage, CmdTimeOut, valParameters);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            insDatabase.Dispose();
            return insResult;   
        }

        /// <summary>
        /// Same two modes as GetData, but the rows are converted to an XElement. In SpName mode the
        /// name is passed without ToSpName.
        /// </summary>
        System.Xml.Linq.XElement ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            System.Xml.Linq.XElement insResult = null;
            LibDatabase insDatabase = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    insResult = LibXml.ToXElement(insDatabase.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                    break;
                case eProcessMessageType.Message:
                    insResult = LibXml.ToXElement(insDatabase.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            insDatabase.Dispose();
            return insResult;
        }

        /// <summary>
        /// Validates every record, even after one fails, and appends each non-blank message on its
        /// own line to refErrorMessage.
        /// </summary>
        bool ILibDataComponent<System.Collections.Generic.IList<Cambio>, System.Collections.Generic.IList<Cambio>>.ValidateAll(System.Collections.Generic.IList<Cambio> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool isValid = true;
            string validateMessage = "";
            foreach (Cambio insRecord in refRecords) {
                this.CurrentRecord = insRecord;
                // Validate is called before the && so it still runs when an earlier record already
                // failed. isValid keeps any earlier false.
                isValid = Validate(valAction, out validateMessage) && isValid;
                if (!LibString.IsNullOrEmpty(validateMessage, true)) {
                    refErrorMessage.AppendLine(validateMessage);    
                }
            }
            return isValid; 
        }

        /// <summary>
        /// Runs all four field checks in turn. Each check can only turn isValid to false, never
        /// back to true, so every message is collected. Example: an empty currency code and a zero
        /// buying rate give two messages and a false result.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out String outErrorMessage) {
            bool isValid = true;
            // Clears the messages left by the previous record so the Information text only
            // describes CurrentRecord.
            ClearValidationInfo();

                isValid = IsValidCodigoMoneda(valAction, CurrentRecord.CodigoMoneda, CurrentRecord.FechaDeVigencia);
                isValid = !IsValidFechaDeVigencia(valAction, CurrentRecord.CodigoMoneda, CurrentRecord.FechaDeVigencia)?false:isValid;
                isValid = !IsValidCambioAMonedaLocal(valAction, CurrentRecord.CambioAMonedaLocal)?false:isValid;
                isValid = !IsValidCambioAMonedaLocalVenta(valAction, CurrentRecord.CambioAMonedaLocalVenta)?false:isValid;
            outErrorMessage = Information.ToString();
            return isValid;
        }

        /// <summary>
        /// Trims the code before the blank check, so a value of only spaces counts as missing. The
        /// duplicate-key lookup runs only on Insertar, and only when a code is present.
        /// </summary>
        private bool IsValidCodigoMoneda(eAccionSR valAction, string valCodigoMoneda, DateTime valFechaDeVigencia) {
            bool isValid=true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Imprimir) {
                return true;
            }
            valCodigoMoneda = LibString.Trim(valCodigoMoneda);
            if (LibString.IsNullOrEmpty(valCodigoMoneda, true)) {
                BuildValidationInfo(MsgRequiredField("Codigo Moneda"));
                isValid = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigoMoneda, valFechaDeVigencia)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Codigo Moneda", valCodigoMoneda));
                isValid = false;
            }
            return isValid;
        }

        private bool IsValidFechaDeVigencia(eAccionSR valAction, string valCodigoMoneda, DateTime valFechaDeVigencia) {
            bool isValid=true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Imprimir) {
                return true;
            }
            // Rejects effective dates past the limit that LibDefGen sets for data entry, using the
            // demo-program restriction message.
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFechaDeVigencia, false, valAction)){
                BuildValidationInfo(LibDefGen.MessageDateRestrictionDemoProgram());
                isValid = false;
            }
            return isValid;
        }

        private bool IsValidCambioAMonedaLocal(eAccionSR valAction, decimal valCambioAMonedaLocal) {
            bool isValid=true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Imprimir) {
                return true;
            }
            // A rate of exactly 0 counts as missing. Negative values pass this check.
            if (valCambioAMonedaLocal == 0) {
                BuildValidationInfo(MsgRequiredField("Cambio a Moneda Local"));
                isValid = false;
            }
            return isValid;
        }

        private bool IsValidCambioAMonedaLocalVenta(eAccionSR valAction, decimal valCambioAMonedaLocalVenta) {
            bool isValid=true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Imprimir) {
                return true;
            }
            // The selling rate follows the same rule: 0 is reported as a missing required field.
            if (valCambioAMonedaLocalVenta == 0) {
                BuildValidationInfo(MsgRequiredField("Cambio a Moneda Local Venta"));
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Builds a temporary record so ParametrosClave can supply both key fields. It asks the
        /// database whether a row with that code and effective date exists in Comun.Cambio.
        /// </summary>
        private bool KeyExists(string valCodigoMoneda, DateTime valFechaDeVigencia) {
            bool result = false;
            Cambio insRecord = new Cambio();
            insRecord.CodigoMoneda = valCodigoMoneda;
            insRecord.FechaDeVigencia = valFechaDeVigencia;
            LibDatabase insDatabase = new LibDatabase();
            result = insDatabase.ExistsRecord(DbSchema + "." + "Cambio", "CodigoMoneda", ParametrosClave(insRecord, false, false));
            insDatabase.Dispose();
            return result;
        }
        #endregion //ICambioDat Members
        #region ILibDataFKSearch Members
        /// <summary>
        /// Loads the lookup result into refResulset and returns true only when the document exists,
        /// has a root element and that root has child nodes. An empty result set therefore reports
        /// false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref System.Xml.XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool result=false;
            LibDatabase insDatabase = new LibDatabase();
            refResulset = insDatabase.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            insDatabase.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                result = true;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Both role demands apply, so the caller needs the insert role and the database-creation
        /// role.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Base de Datos.Creación")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            string progressMessage;
            int index;
            LibXmlResult vImportResult;
            try{
                progressMessage = string.Empty;
                index = 0;
                vImportResult = new LibXmlResult();
                vImportResult.AddTitle("Importación Cambio");
                // The whole XML is parsed into entities before any insert. A malformed document
                // fails here, before anything is written.
                var Records = this.ParseToListEntity(refRecord);
                LibCyretra.Aos.Dal.LibDatabase insDatabase = new LibCyretra.Aos.Dal.LibDatabase();
                var count = Records.Count();

                // Each record is sent to CambioINST without Validate. The parameters carry no
                // timestamp because the action is Insertar.
                foreach (Cambio elemento in Records) {
                    // The message is built before index is incremented. For 3 records, the reports
                    // read "Insertando 0 de 3", "1 de 3" and "2 de 3", with progress values 1, 2
                    // and 3.
                    progressMessage = string.Format("Insertando {0:n0} de {1:n0}", index, count);
                    insDatabase.ExecSpNonQueryNonTransaction(insDatabase.ToSpName(DbSchema, "CambioINST"), ParametrosActualizacion(elemento, eAccionSR.Insertar));
                    // Cancellation is checked after the insert, so the current record is already
                    // written. The loop then stops without reporting progress for it.
                    if (valManager.CancellationPending) {
                        break;
                    }
                    index++;
                    // The last argument is true only on the final record, where index equals
                    // count, and only if valShowMessage is set. Earlier reports pass false.
                    valManager.ReportProgress(index, "Ejecutando por favor espere...", progressMessage, index < count ? false : valShowMessage);
                }
               
                insDatabase.Dispose();
                return vImportResult;
            }catch (Exception){
                throw;
            }
        }

        /// <summary>
        /// Every GpResult element anywhere in the document becomes one Cambio. Child elements that
        /// are missing leave the values set by Clear(), and rates are converted through
        /// LibConvert.ToDec.
        /// </summary>
        private List<Cambio> ParseToListEntity(XmlReader valXmlEntity) {
            List<Cambio> vResult = new List<Cambio>();

            var xml = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> records = xml.Descendants("GpResult").Select(
                vRecord => vRecord
                );
            Cambio vEntity;
            foreach (var vRecord in records) {
                vEntity = new Cambio();
                vEntity.Clear();
                if (vRecord.Element("CodigoMoneda") != null) {
                    vEntity.CodigoMoneda = vRecord.Element("CodigoMoneda").Value;
                }
                if (vRecord.Element("FechaDeVigencia") != null) {
                    vEntity.FechaDeVigencia = vRecord.Element("FechaDeVigencia").ToDate();
                }
                if (vRecord.Element("CambioAMonedaLocal") != null) {
                    vEntity.CambioAMonedaLocal = LibConvert.ToDec(vRecord.Element("CambioAMonedaLocal").Value);
                }
                if (vRecord.Element("CambioAMonedaLocalVenta") != null) {
                    vEntity.CambioAMonedaLocalVenta = LibConvert.ToDec(vRecord.Element("CambioAMonedaLocalVenta").Value);
                }
                vResult.Add(vEntity);
            }
            return vResult;
        }

        /// <summary>
        /// Inserts the list without running Validate, because the third argument is false.
        /// </summary>
        LibResponse ICambioDatPdn.InsertarListaDeCambio(IList<Cambio> valListOfRecords, bool valAsignarConsecutivo) {
            return this.InsertRecord(valListOfRecords, valAsignarConsecutivo, false);
        }
        /// <summary>
        /// Writes all records through one LibDataScope built from the Comun database configuration
        /// key. Records whose before-process hook returns false are skipped, a validation failure
        /// throws, and the loop stops at the first call that returns false. The response reflects
        /// the last executed call, and it is returned as created when the list is empty or every
        /// record is skipped.
        /// </summary>
        private LibResponse UpdateRecord(IList<Cambio> refRecord, bool valEjecutarValidaciones) {
            LibResponse vResult = new LibResponse();
            LibDataScope insLibDataScope = new LibDataScope(ComunCkn.ConfigKeyForDbService);
            string validateMessage = "";
            bool vToValidate;
            foreach (Cambio insRecord in refRecord) {
                CurrentRecord = insRecord;
                // This path calls the same before-process hook that InsertRecord uses.
                if (ExecuteProcessBeforeInsert()) {
                    vToValidate = true;
                    if (valEjecutarValidaciones) {
                        vToValidate = Validate(eAccionSR.Actualizar, out validateMessage);
                    }
                    if (vToValidate) {
                        vResult.Success = insLibDataScope.ExecSpNonQueryWithScope(insLibDataScope.ToSpName(DbSchema, "CambioUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                    } else {
                        throw new CyretraValidationException(validateMessage);
                    }
                    if (!vResult.Success) {
                        break;
                    }
                }
            }
            insLibDataScope.Dispose();
            return vResult;
        }

        /// <summary>
        /// Same loop as UpdateRecord, but it calls CambioINST. A failed call stops the loop,
        /// leaving earlier rows already written.
        /// </summary>
        private LibResponse InsertRecord(IList<Cambio> refRecord, bool valAsignarConsecutivo, bool valEjecutarValidaciones) {
            LibResponse vResult = new LibResponse();
            LibDataScope insLibDataScope = new LibDataScope(ComunCkn.ConfigKeyForDbService);
            string validateMessage = "";
            bool vToValidate;
            
            foreach (Cambio insRecord in refRecord) {
                CurrentRecord = insRecord;
                if (ExecuteProcessBeforeInsert()) {
                    vToValidate = true;
                    if (valEjecutarValidaciones) {
                        vToValidate = Validate(eAccionSR.Insertar, out validateMessage);
                    }
                    if (vToValidate) {
                        // Passing Imprimir makes ParametrosActualizacion leave out the timestamp,
                        // as an insert does.
                        vResult.Success = insLibDataScope.ExecSpNonQueryWithScope(insLibDataScope.ToSpName(DbSchema, "CambioINST"), ParametrosActualizacion(CurrentRecord, eAccionSR.Imprimir));
                    } else {
                        throw new CyretraValidationException(validateMessage);
                    }
                    if (!vResult.Success) {
                        break;
                    }
                }
            }
            insLibDataScope.Dispose();
            return vResult;
        }

        /// <summary>
        /// Updates the list with validation on, so a single invalid record throws and stops the
        /// loop. Records before it have already been sent.
        /// </summary>
        LibResponse ICambioDatPdn.UpdateListaDeCuentas(IList<Cambio> valListOfRecords) {
            return UpdateRecord(valListOfRecords, true);
        }

        /// <summary>
        /// Runs the given SQL text with its XML parameters and returns the integer result of
        /// LibDatabase.Execute, using the component's command timeout.
        /// </summary>
        int ICambioDatPdn.Execute(string valSql, StringBuilder valXmlParamsExpression) {
            LibDatabase insDataBase = new LibDatabase();
            return insDataBase.Execute(valSql, valXmlParamsExpression, CmdTimeOut, true);
        }

    }
}
