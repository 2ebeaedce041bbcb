/*
 * Data access for the PaisSunat table in the Comun schema: it turns PaisSunat records into
 * parameter lists for stored procedures and runs them through LibDatabase. Insert, Update and
 * Delete each take only the first record of the list, store it in CurrentRecord and call Validate,
 * which reads that field, before running the PaisSunatINS, PaisSunatUPD or PaisSunatDEL procedure.
 * GetData, QueryInfo and ConnectFk run a caller-supplied procedure or query and return its rows as
 * entities, XML or an XmlDocument. Import parses a GpResult XML stream into entities and inserts
 * them one by one through PaisSunatINST, reporting progress and recording duplicate keys as
 * warnings.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dal;
using System;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using LibCyretra.Aos.Dal;
using System.Security.Permissions;
using System.Data.SqlClient;

namespace Cyretra.Comun.Dal.TablasGen {
    #region clsPaisSunatDat
    public class clsPaisSunatDat : LibData, ILibDataComponentWithSearch<IList<PaisSunat>, IList<PaisSunat>>, ILibDataFKSearch, ILibDataImport {

        #region CurrentRecord
        /// <summary>
        /// Shared state between the entry points and Validate: each caller must assign it before
        /// calling Validate, because the validators read their fields from it.
        /// </summary>
        PaisSunat _CurrentRecord;
        PaisSunat CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        #endregion CurrentRecord
        #region Constructores
        public clsPaisSunatDat() : base() { 
            // DbSchema qualifies every procedure name through ToSpName and the table name used by
            // KeyExists.
            DbSchema = "Comun";
        }
        #endregion //Constructores

        #region Metodos Generados

        /// <summary>
        /// Builds the parameters for the insert and update procedures: a return parameter, the
        /// record's fields, the current login and today's date. The login comes from casting the
        /// thread principal's identity to CustomIdentity, so any other identity type throws
        /// InvalidCastException here. The record's timestamp is added only for Update.
        /// </summary>
        private StringBuilder ParametrosActualizacion(PaisSunat valRecord, eAccionSR valAction) {
            StringBuilder result = new StringBuilder();
            LibGpParams param = new LibGpParams();
            param.AddReturn();            
            param.AddInString("Codigo", valRecord.Codigo, 4);
            param.AddInString("Nombre", valRecord.Nombre, 120);
            param.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            param.AddInString("NombreOperador", ((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login, 10);
            param.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            if(valAction == eAccionSR.Update) {
                param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = param.Get();
            return result;
        }

        /// <summary>
        /// Builds key-only parameters from Codigo. Delete asks for both the return parameter and
        /// the timestamp; KeyExists asks for neither, so the existence check receives just the
        /// code.
        /// </summary>
        private StringBuilder ParametrosClave(PaisSunat valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder result = new StringBuilder();
            LibGpParams param = new LibGpParams();
            if(valAddReturnParameter){
                param.AddReturn();
            }
            param.AddInString("Codigo", valRecord.Codigo, 4);
            if(valIncludeTimestamp) {
                param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = param.Get();
            return result;
        }
        #region Miembros de ILibDataComponent<PaisSunat>
        /// <summary>
        /// Succeeds on every action other than Delete. For Delete, success depends on foundIn being
        /// empty, and a failure raises CyretraAlertException with the foreign-key message built
        /// from foundIn.
        /// </summary>
        LibResponse ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.CanBeChoosen(IList<PaisSunat> refRecord, eAccionSR valAction) {
           LibResponse result = new LibResponse();
            PaisSunat currentChoosen = refRecord[0];                        
            StringBuilder foundIn = new StringBuilder();
            string errorMessage = "";
            using(LibDatabase dat2 = new LibDatabase()) {
                if(valAction == eAccionSR.Delete) {
                    if(foundIn.Length == 0) {
                        result.Success = true;
                    }
                } else {
                    result.Success = true;
                }
            }
            if(!result.Success) {
                errorMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(foundIn.ToString());
                throw new CyretraAlertException(errorMessage);
            }
            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.Delete(IList<PaisSunat> refRecord) {
            LibResponse result = new LibResponse();
            string errorMessage = "";
            // Only the first element is used; an empty list fails at this index.
            CurrentRecord = refRecord[0];
            // For Delete both field validators return true at once, so this check passes unless
            // Validate itself changes.
            if(Validate(eAccionSR.Delete, out errorMessage)) {
                using(LibDatabase dat = new LibDatabase()) {
                    result.Success = dat.ExecSpNonQueryNonTransaction(dat.ToSpName(DbSchema, "PaisSunatDEL"), ParametrosClave(CurrentRecord, true,true));
                }
            } else {
                throw new CyretraValidationException(errorMessage);
            }
            return result;
        }

        /// <summary>
        /// SPInfo qualifies the procedure name with DbSchema before loading; QueryInfo passes the
        /// query text as given. Any other message type throws ProgrammerMissingCodeException.
        /// </summary>
        IList<PaisSunat> ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            IList<PaisSunat> result = new List<PaisSunat>();
            using(LibDatabase dat = new LibDatabase()) {
                switch(valType){
                    case eProcessMessageType.SPInfo:
                        valProcessMessage = dat.ToSpName(DbSchema, valProcessMessage);
                        result = dat.LoadFromSp<PaisSunat>(valProcessMessage, valParameters, CmdTimeOut);
                        break;
                    case eProcessMessageType.QueryInfo:
                        result = dat.LoadData<PaisSunat>(valProcessMessage, CmdTimeOut, valParameters);
                        break;
                    default:
                        throw new ProgrammerMissingCodeException();
                }
            }
            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.Insert(IList<PaisSunat> refRecord) {
            LibResponse result = new LibResponse();
            string errorMessage = "";
            CurrentRecord = refRecord[0];
            // When the pre-insert hook returns false, the method returns the new response without
            // validating or running the procedure.
            if(ExecuteProcessBeforeInsert()){
                if(Validate(eAccionSR.Insert, out errorMessage)) {
                    using(LibDatabase dat = new LibDatabase()) {
                        result.Success = dat.ExecSpNonQueryNonTransaction(dat.ToSpName(DbSchema, "PaisSunatINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insert));
                    }
                } else {
                    throw new CyretraValidationException(errorMessage);
                }
            }
            return result;
        }

        XElement ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement result = null;
            using(LibDatabase dat = new LibDatabase()) {
                switch(valType){
                    case eProcessMessageType.SPInfo:
                        // Here the procedure name is passed as given, without qualifying it with
                        // DbSchema as GetData does.
                        result = dat.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut).ToXElement() ;
                        break;
                    case eProcessMessageType.QueryInfo:
                        result = dat.LoadData(valProcessMessage, CmdTimeOut, valParameters).ToXElement() ;
                        break;
                    default:
                        throw new ProgrammerMissingCodeException();
                }
            }
            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.Update(IList<PaisSunat> refRecord) {
            LibResponse result = new LibResponse();
            string errorMessage = "";
            CurrentRecord = refRecord[0];
            // When the pre-update hook returns false, the method returns the new response
            // untouched, so no update runs.
            if(ExecuteProcessBeforeUpdate()){
                if(Validate(eAccionSR.Update, out errorMessage)) {
                    using(LibDatabase dat = new LibDatabase()) {
                        result.Success = dat.ExecSpNonQueryNonTransaction(dat.ToSpName(DbSchema, "PaisSunatUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Update));
                    }
                } else {
                    throw new CyretraValidationException(errorMessage);
                }
            }
            return result;
        }

        /// <summary>
        /// Validate is called before the &amp;&amp; so that every record is checked even after one
        /// fails. Each non-empty message is appended on its own line. For three records where only
        /// the second fails, the result is false and one line is added.
        /// </summary>
        bool ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.ValidateAll(IList<PaisSunat> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool result = true;
            string errorMessage = "";
            foreach (PaisSunat item in refRecords) {
                CurrentRecord = item;
                result = Validate(valAction, out errorMessage) && result;
                if(!errorMessage.IsNullOrEmpty(true)) {
                    refErrorMessage.AppendLine(errorMessage);
                }
            }
            return result;
        }

        LibResponse ILibDataComponent<IList<PaisSunat>, IList<PaisSunat>>.SpecializedUpdate(IList<PaisSunat> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }      
        #endregion

        #region Validaciones
        /// <summary>
        /// Nombre is validated before the &amp;&amp; for the same reason: both validators run and
        /// both messages build up in Information, so a record with no code and no name reports two
        /// errors.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            ClearValidationInfo();
            result = IsValidCodigo(valAction, CurrentRecord.Codigo);
            result = IsValidNombre(valAction, CurrentRecord.Nombre) && result;

            outErrorMessage = Information.ToString();
            return result;
        }
        /// <summary>
        /// Consultar and Delete skip the checks. The code is trimmed before the emptiness test, so
        /// a code made only of spaces counts as missing. Only Insert looks for an existing key, so
        /// Update accepts a code that is already stored.
        /// </summary>
        private bool IsValidCodigo (eAccionSR valAction, string valCodigo){
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Delete) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (valCodigo.IsNullOrEmpty(true)){
                BuildValidationInfo(MsgRequiredField("Codigo"));
                result = false;
            } else if (valAction == eAccionSR.Insert && KeyExists (valCodigo )){
                BuildValidationInfo (MsgFieldValueAlreadyExist ("Codigo", valCodigo));
                result = false;
            }
            return result;
        }        
        /// <summary>
        /// Same rules as IsValidCodigo apart from the duplicate check: a name is required for
        /// Insert and Update.
        /// </summary>
        private bool IsValidNombre (eAccionSR valAction, string valNombre){
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Delete) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if (valNombre.IsNullOrEmpty(true)){
                BuildValidationInfo(MsgRequiredField("Nombre"));
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Wraps the code in a new PaisSunat so that the same key-parameter builder can be used for
        /// the lookup on the Codigo column.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool result = false;
            PaisSunat record = new PaisSunat ();
            record.Codigo = valCodigo;
            using(LibDatabase dat = new LibDatabase()) {
                result = dat.ExistsRecord(DbSchema + ".PaisSunat", "Codigo", ParametrosClave(record, false, false));
            }
            return result;
        }
        /// <summary>
        /// Same lookup as the string overload, but it takes an existing record and reads its
        /// Codigo.
        /// </summary>
        private bool KeyExists(PaisSunat valRecordBusqueda) {
            bool result = false;
            using(LibDatabase dat = new LibDatabase()) {
                result = dat.ExistsRecord(DbSchema + ".PaisSunat", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
            }
            return result;
        }

        #endregion Validaciones

        #region Implementacion de interface ILibDataFKSearch
        /// <summary>
        /// The loaded document is assigned to the caller's reference even when it is empty. The
        /// result is true only when the document has a root element with child nodes.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool result = false;
            using(LibDatabase dat = new LibDatabase()) {
                refResulset = dat.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            }
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                result = true;
            }
            return result;
        }
        #endregion Implementacion de interface ILibDataFKSearch


        #endregion Metodos Generados
        #region Miembros de ILibDataImport

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Importar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            // A single LibDatabase is used for the whole import. Each entity is inserted
            // separately, so the rows inserted before a failure or a cancellation stay in place.
            try {
                string progressMessage = "";
                int currentProgress = 0;
                LibXmlResult result = new LibXmlResult();
                result.AddTitle("Importación País Sunat");
                List<PaisSunat> entities = ParseToListEntity(refRecord);
                using(LibDatabase dat = new LibDatabase()) {
                    int total = entities.Count();
                    foreach(PaisSunat entity in entities) {
                        try {
                            // The message is built before the counter goes up, so the first entity
                            // reads "Insertando 0 de N".
                            progressMessage = string.Format("Insertando {0:n0} de {1:n0}", currentProgress, total);
                            dat.ExecSpNonQueryNonTransaction(dat.ToSpName(DbSchema, "PaisSunatINST"), ParametrosActualizacion(entity, eAccionSR.Insert));
                        } catch(SqlException sqlEx) {
                            // A duplicate key becomes a warning keyed by Codigo and the import
                            // moves on. Any other SQL error is rethrown and ends the import.
                            if(LibExceptionMng.IsPrimaryKeyViolation(sqlEx)) {
                                result.AddDetailWithAttribute(entity.Codigo, "Ya existe", eXmlResultType.Warning);
                            } else {
                                throw;
                            }
                        }
                        // Checked after the insert, so the current entity is already stored when
                        // cancellation stops the loop, and no progress is reported for it.
                        if(valManager.CancellationPending) {
                            break;
                        }
                        currentProgress++;
                        // valShowMessage is passed only on the last report. With total 3, the
                        // three calls pass false, false and then valShowMessage. An empty list
                        // runs no report at all and returns the title alone.
                        valManager.ReportProgress(currentProgress, "Ejecutando por favor espere...",
                            progressMessage, (currentProgress < total) ? false : valShowMessage);
                    }
                }
                return result;
            } catch(Exception) {
                throw;
            }
        }
        /// <summary>
        /// Loads the whole reader into memory and takes every GpResult element at any depth. A
        /// missing child element leaves that field as Clear set it. Values are copied as text
        /// without trimming.
        /// </summary>
        private List<PaisSunat> ParseToListEntity(XmlReader valXmlEntity) {
            List<PaisSunat> result = new List<PaisSunat>();
            XDocument xmldoc = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> vEnum = from vRecord in xmldoc.Descendants("GpResult")
                                          select vRecord;
            foreach (var record in vEnum) {
                PaisSunat vItem = new PaisSunat();
                vItem.Clear();
                if (!object.ReferenceEquals(record.Element("Codigo"), null)) {
                    vItem.Codigo = record.Element("Codigo").Value;
                }
                if (!object.ReferenceEquals(record.Element("Nombre"), null)) {
                    vItem.Nombre = record.Element("Nombre").Value;
                }
                if (!object.ReferenceEquals(record.Element("fldOrigen"), null)) {
                    vItem.fldOrigen = record.Element("fldOrigen").Value;
                }
                result.Add(vItem);
            }
            return result;
        }
        #endregion
    }
    #endregion clsPaisSunatDat
}
