/*
 * Reads and writes rows of the ConveniosSunat table in the Comun schema: single-record insert,
 * update and delete through stored procedures, list or XML reads through a procedure or query
 * text, a key-existence check, and a bulk import from XML. Insert, Update, Delete and ValidateAll
 * put the record they are working on in CurrentRecord, and Validate reads it from there.
 * Validate's messages build up through the inherited BuildValidationInfo and are read back from
 * Information. Parameter lists come from ParametrosActualizacion for inserts, updates and imports,
 * and from ParametrosClave for deletes and key lookups. Each database call goes through a
 * LibDatabase created inside the calling method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;
namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The class builds on LibData, which supplies the DbSchema, CmdTimeOut, Information and
    /// validation-message members used here.
    /// </summary>
    public class clsConveniosSunatDat : LibData, ILibDataComponentWithSearch<IList<ConveniosSunat>, IList<ConveniosSunat>>, ILibDataFKSearch, ILibDataImport {
        #region Variables
        /// <summary>
        /// This is shared state between the entry points and Validate, which reads it instead of
        /// taking a parameter, so two calls running at once on one instance would overwrite each
        /// other's record.
        /// </summary>
        ConveniosSunat _CurrentRecord;
        #endregion //Variables
        #region Propiedades
        private ConveniosSunat CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        #endregion //Propiedades
        #region Constructores
        public clsConveniosSunatDat() : base() {
            // The schema both prefixes procedure names through ToSpName and forms the table name
            // "Comun.ConveniosSunat" that KeyExists searches.
            DbSchema = "Comun"; /* esquema para GP*/ 
        }
        #endregion //Constructores
        #region Funciones Privadas
        /// <summary>
        /// Codigo is capped at 2 characters and Pais at 120. The operator name is the login of the
        /// current thread's principal, so that identity must be a CustomIdentity or the cast throws
        /// InvalidCastException. The modification date is always today's date and is never taken
        /// from the record.
        /// </summary>
        StringBuilder ParametrosActualizacion(ConveniosSunat valRecord, eAccionSR valAction){
            StringBuilder ParamList=new StringBuilder();
            LibGpParams vParams = new LibGpParams();
             vParams.AddReturn();
 vParams.AddInString("Codigo", valRecord.Codigo, 2);
 vParams.AddInString("Pais", valRecord.Pais, 120);
 vParams.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
                vParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 10);
                vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
                // Only updates send the record's timestamp, so insert and import calls carry no
                // timestamp parameter.
                if (valAction == eAccionSR.Modificar){
 vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
 }
                ParamList=vParams.Get();
            return ParamList;
        }
        /* Fin de la Funcioias Parametros*/
        StringBuilder ParametrosClave(ConveniosSunat valRecord, bool valIncludeTimestamp, bool valAddReturnParameter=false){
            // Delete asks for both the return parameter and the timestamp, while KeyExists asks
            // for neither, so a lookup sends Codigo alone.
            StringBuilder ParamList=new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if (valAddReturnParameter){
 vParams.AddReturn();
 }
 vParams.AddInString("Codigo", valRecord.Codigo, 2);
            if (valIncludeTimestamp){
 vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
 }
            ParamList=vParams.Get();
            return ParamList;
        }
        /* Fin de la Funcioias Parametros Clave*/
        #endregion //Funciones Privadas
        #region Funciones Generales
        LibResponse ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.CanBeChoosen(IList<ConveniosSunat> refRecord, eAccionSR valAction) {
            // Only the first record is read. For Eliminar, Success is set only while
            // CodigoAEliminar is empty, and every other action succeeds directly.
            LibResponse LibResponseInfo=new LibResponse();
            ConveniosSunat Record=refRecord[0];
            StringBuilder CodigoAEliminar=new StringBuilder();
            string strMessageForUser="";
            LibDatabase vDb = new LibDatabase();
            if (valAction == eAccionSR.Eliminar){
                if (CodigoAEliminar.Length == 0){
                    LibResponseInfo.Success = true;
                }
            }else {
                LibResponseInfo.Success = true;
            }
 vDb.Dispose();
            // A false Success is never returned to the caller; it is turned into a
            // CyretraAlertException that carries the foreign-key message built from
            // CodigoAEliminar.
            if (! LibResponseInfo.Success){
                strMessageForUser=LibResMsg.InfoForeignKeyCanNotBeDeleted(CodigoAEliminar.ToString());
                throw new CyretraAlertException(strMessageForUser);
            }
            return LibResponseInfo;
        }
        /* Fin de la Funcion CanBeChoosen */
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.Delete(IList<ConveniosSunat> refRecord) {
            // Only refRecord[0] is deleted and the rest of the list is ignored; an empty List
            // fails at the indexer. Validate with Eliminar skips both field checks, so it passes
            // for any record and the delete always reaches the database.
            LibResponse LibResponseInfo=new LibResponse();
            string strValidationMessage="";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Eliminar, out strValidationMessage)){
                LibDatabase vDb = new LibDatabase();
                // The DEL procedure receives the return parameter, Codigo and the timestamp the
                // record was read with.
                LibResponseInfo.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "ConveniosSunatDEL"), ParametrosClave(CurrentRecord, true, true));
 vDb.Dispose();
            }else {
                throw new CyretraValidationException(strValidationMessage);
            }
            return LibResponseInfo;
        }
        /* Fin de la Funcion Delete */
        IList<ConveniosSunat> ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            // For SpName, the name is qualified with the schema through ToSpName before loading.
            // For QueryOrFunct, the text runs exactly as given. Any other message type throws
            // ProgrammerMissingCodeException.
            List<ConveniosSunat> CyretraResults=new List<ConveniosSunat>();
            LibDatabase vDb = new LibDatabase();
            switch(valType) {
            case eProcessMessageType.SpName:
                valProcessMessage = vDb.ToSpName(DbSchema, valProcessMessage);
                CyretraResults = vDb.LoadFromSp<ConveniosSunat>(valProcessMessage, valParameters, CmdTimeOut);
                break;
            case eProcessMessageType.QueryOrFunct:
                CyretraResults = vDb.LoadData<ConveniosSunat>(valProcessMessage, CmdTimeOut, valParameters);
                break;
            default:
                throw new ProgrammerMissingCodeException();
            }
 vDb.Dispose();
            return CyretraResults;
        }
        /* Fin de la Funcion GetData */
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.Insert(IList<ConveniosSunat> refRecord) {
            // If ExecuteProcessBeforeInsert returns false, nothing is validated or written and the
            // response comes back with Success left as constructed. A failed validation throws
            // CyretraValidationException carrying the collected messages instead of returning
            // false.
            LibResponse LibResponseInfo=new LibResponse();
            string strValidationMessage="";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()){
                if (Validate(eAccionSR.Insertar, out strValidationMessage)){
                    LibDatabase vDb = new LibDatabase();
                    // Building the list with eAccionSR.Insertar means no timestamp is sent to the
                    // INS procedure.
                    LibResponseInfo.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "ConveniosSunatINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
 vDb.Dispose();
                }else {
                    throw new CyretraValidationException(strValidationMessage);
                }
            }
            return LibResponseInfo;
        }
        /* Fin de la Funcion Insert. */
        XElement ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            // Unlike GetData, the SpName branch passes valProcessMessage to LoadFromSp without
            // ToSpName. Both branches convert what they load into an XElement.
            XElement QueryInfoResult=null;
            LibDatabase vDb = new LibDatabase();
            switch(valType) {
            case eProcessMessageType.SpName:
                QueryInfoResult = vDb.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut).ToXElement();
                break;
            case eProcessMessageType.QueryOrFunct:
                QueryInfoResult = ((XmlDocument)vDb.LoadData(valProcessMessage, CmdTimeOut, valParameters)).ToXElement();
                break;
            default:
                throw new ProgrammerMissingCodeException();
            }
 vDb.Dispose();
            return QueryInfoResult;
        }
        /* Fin de la Funcion QueryInfo */
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.Update(IList<ConveniosSunat> refRecord) {
            // This follows the Insert flow but runs ExecuteProcessBeforeUpdate first. Validation
            // with Modificar requires Codigo and Pais but does not check whether Codigo exists.
            LibResponse LibResponseInfo=new LibResponse();
            string strValidationMessage="";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()){
                if (Validate(eAccionSR.Modificar, out strValidationMessage)){
                    LibDatabase vDb = new LibDatabase();
                    // With Modificar, the UPD procedure also receives the record's timestamp.
                    LibResponseInfo.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "ConveniosSunatUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
 vDb.Dispose();
                }else {
                    throw new CyretraValidationException(strValidationMessage);
                }
            }
            return LibResponseInfo;
        }
        /* Fin de la Funcion Update */
        bool ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.ValidateAll(IList<ConveniosSunat> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            // Because Validate comes before the &&, it runs for every record even after an earlier
            // one has failed, and each non-empty message is appended on its own line. For example,
            // three records where only the second lacks Pais return false, and refErrorMessage
            // gets that record's message. CurrentRecord is left on the last record.
            bool IsRecordValid=true;
            string strValidationMessage="";
            for (int rw = 0;rw < refRecords.Count;rw++) {
                CurrentRecord = refRecords[rw];
                IsRecordValid = Validate(valAction, out strValidationMessage) && IsRecordValid;
                if (! LibString.IsNullOrEmpty(strValidationMessage, true)){
                    refErrorMessage.AppendLine(strValidationMessage);
                }
            }
            return IsRecordValid;
        }
        /* Fin de la Funcion ValidateAll */
        LibResponse ILibDataComponent<IList<ConveniosSunat>, IList<ConveniosSunat>>.SpecializedUpdate(IList<ConveniosSunat> refRecord, string valSpecializedAction) {
            // Every specialized action value throws, so no specialized update is supported.
            throw new ProgrammerMissingCodeException();
        }
        /* Fin de la Funcion override SpecializedUpdate */
        #endregion //Funciones Generales
        #region Funciones de Validacion
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            // ClearValidationInfo is called before any check adds to Information. Because
            // IsValidPais comes before the &&, it still runs when IsValidCodigo has failed, so
            // both required-field messages can be reported together. The message text is read only
            // after both checks.
            bool IsValid=true;
            ClearValidationInfo();
            IsValid = IsValidCodigo(valAction, CurrentRecord.Codigo);
            IsValid = IsValidPais(valAction, CurrentRecord.Pais) && IsValid;
            outErrorMessage = Information.ToString();
            return IsValid;
        }
        /* Fin de la Funcion Validate */
        bool IsValidCodigo(eAccionSR valAction, string valCodigo){
            // Consultar and Eliminar skip all checks. The other actions test the trimmed value, so
            // the emptiness test and the insert-time lookup both use the trimmed code.
            bool IsValid=true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar){
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)){
                BuildValidationInfo(MsgRequiredField("Codigo"));
                IsValid=false;
            }else if (valAction == eAccionSR.Insertar){
                // Uniqueness is tested only on insert, so an update never reports an existing key.
                if (KeyExists(valCodigo)){
                    BuildValidationInfo(MsgFieldValueAlreadyExist("Codigo", valCodigo));
                    IsValid=false;
                }
            }
            return IsValid;
        }
        /* Fin de la Funcion IsValidCodigo */
        bool IsValidPais(eAccionSR valAction, string valPais){
            // This follows IsValidCodigo without a key lookup; its required-field message uses the
            // label "País" rather than the parameter name.
            bool IsValid=true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar){
                return true;
            }
            valPais = LibString.Trim(valPais);
            if (LibString.IsNullOrEmpty(valPais, true)){
                BuildValidationInfo(MsgRequiredField("País"));
                IsValid=false;
            }
            return IsValid;
        }
        /* Fin de la Funcion IsValidPais */
        bool KeyExists(string valCodigo){
            // The code is wrapped in a new ConveniosSunat so that ParametrosClave can build the
            // key-only list, without a return or timestamp parameter, for a search on the Codigo
            // column of the schema-qualified table.
            bool KeyExistsResult=false;
            ConveniosSunat RecordBusqueda=new ConveniosSunat();
            RecordBusqueda.Codigo=valCodigo;
            LibDatabase vDb = new LibDatabase();
            KeyExistsResult=vDb.ExistsRecord(DbSchema + ".ConveniosSunat", "Codigo", ParametrosClave(RecordBusqueda, false));
            vDb.Dispose();
            return KeyExistsResult;
        }
        /* Fin de la funcion KeyExists */
        bool KeyExists(ConveniosSunat valRecordBusqueda){
            // This overload takes a record that is already filled in and runs the same lookup with
            // that record's Codigo.
            bool KeyExistsResult=false;
            LibDatabase vDb = new LibDatabase();
            KeyExistsResult = vDb.ExistsRecord(DbSchema + ".ConveniosSunat", "Codigo", ParametrosClave(valRecordBusqueda, false));
            vDb.Dispose();
            return KeyExistsResult;
        }
        #endregion //Funciones de Validacion
        #region Funciones ILibMzSearchFK
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            // The loaded document is handed back through refResulset even when the result is
            // false.
            bool ConnectFkResult=false;
            LibDatabase vDb = new LibDatabase();
            refResulset = vDb.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            vDb.Dispose();
            // The result is true only when a root element exists and has at least one child node,
            // so a result set with no rows reports false.
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes){
                ConnectFkResult = true;
            }
            return ConnectFkResult;
        }
        /* Funcion ConnectFk */
        #endregion //Funciones de ILibMzSearchFK
        #region Importar Xml
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Importar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage=false) {
            // The whole XML is parsed into records first. Each record is then inserted through
            // ConveniosSunatINST with insert parameters, so no timestamp is sent. A primary-key
            // violation on a row becomes a "Ya existe" warning keyed by that row's Codigo, and the
            // loop goes on to the next row. Any other SqlException is rethrown and ends the
            // import.
            try {
                string strMensaje="";
                int intContador=0;
                LibXmlResult LibImportResult=new LibXmlResult();
                List<ConveniosSunat> olstExternaEntityList=new List<ConveniosSunat>();
                LibImportResult.AddTitle("Importación Convenios Sunat");
                olstExternaEntityList = ParseToListEntity(refRecord);
                LibDatabase vDb=new LibDatabase();
                int lngTopeProgressBar=0;
                lngTopeProgressBar = olstExternaEntityList.Count();
                foreach (ConveniosSunat lcfExterna in olstExternaEntityList) {
                    try {
                        // The counter is incremented only after the insert, so the message counts
                        // rows already done. With five rows, the first reads "Insertando 0 de 5"
                        // and the last "Insertando 4 de 5".
                        strMensaje = string.Format("Insertando {0:n0} de {1:n0}", intContador, lngTopeProgressBar);
                        vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "ConveniosSunatINST"), ParametrosActualizacion(lcfExterna, eAccionSR.Insertar));
                    }catch(System.Data.SqlClient.SqlException Ex) {
                        if (LibExceptionMng.IsPrimaryKeyViolation(Ex)){
                            LibImportResult.AddDetailWithAttribute(lcfExterna.Codigo, "Ya existe", eXmlResultType.Warning);
                        }else {
                            throw ;
                        }
                    }
                    // Cancellation is checked after the current row's insert, so that row is
                    // written before the loop stops, and no progress is reported for it.
                    if (valManager.CancellationPending){
                        break;
                    }
                    intContador++;
                    // The last argument is valShowMessage only once the counter reaches the total;
                    // otherwise it is false. With five rows, only the fifth report can show the
                    // message, and a cancelled run never passes true.
                    valManager.ReportProgress(intContador, "Ejecutando por favor espere...", strMensaje, intContador >= lngTopeProgressBar ? valShowMessage : false);
                }
                vDb.Dispose();
                return LibImportResult;
            }catch(System.Exception) {
                throw ;
            }
        }
        /* Fin Funcion Import */
        List<ConveniosSunat> ParseToListEntity(XmlReader valXmlEntity) {
            // Every GpResult element at any depth becomes one record, and the Select returns each
            // element unchanged. A child element missing from a row leaves that field at whatever
            // Clear() set.
            List<ConveniosSunat> Result=new List<ConveniosSunat>();
            // XDocument.Load reads the entire reader into memory before any row is turned into a
            // record.
            XDocument XDoc=XDocument.Load(valXmlEntity);
            var rows = XDoc.Descendants("GpResult").Select((XElement vRecord) => {
                    return vRecord;
                });
            ConveniosSunat ConveniosSunatItem;
            foreach (XElement elem in rows) {
                ConveniosSunatItem = new ConveniosSunat();
                ConveniosSunatItem.Clear();
                if (elem.Element("Codigo") != null){
                    ConveniosSunatItem.Codigo = elem.Element("Codigo").Value;
                }
                if (elem.Element("Pais") != null){
                    ConveniosSunatItem.Pais = elem.Element("Pais").Value;
                }
                if (elem.Element("fldOrigen") != null){
                    ConveniosSunatItem.fldOrigen = elem.Element("fldOrigen").Value;
                }
                Result.Add(ConveniosSunatItem);
            }
            return Result;
        }
        /* Fin ParseToListEntity*/
        #endregion //Importar
    } /* Fin de la Clase clsConveniosSunatDat */
}
