/*
 * Provides data access for currency records (Moneda) in the dbo schema: insert, update, delete,
 * lookups, validation and XML import. The create, update and delete entry points each take the
 * first record of the list as CurrentRecord, run the before-process hook for insert and update,
 * then call Validate, which reads that shared field. Only then do they call a stored procedure
 * whose parameters come from ParametrosActualizacion or ParametrosClave. Import parses a GpResult
 * XML stream into entities. It then either bulk loads them into an empty table or inserts them row
 * by row through a stored procedure, reporting progress and collecting duplicate keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Catching;
using System.Security.Permissions;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsMonedaDat : LibCyretra.Aos.Base.LibData, ILibDataComponentWithSearch<IList<Moneda>, IList<Moneda>>, ILibDataFKSearch, ILibDataImport, ILibDataImportBulkInsert {
        public clsMonedaDat() {
            // The schema is prefixed to every stored procedure name through ToSpName, so
            // "MonedaINS" is called as a dbo procedure; KeyExists and Import name the table
            // "dbo.Moneda" directly instead.
            DbSchema = "dbo";
        }
        #region Variables
        /// <summary>
        /// Shared between the entry points and Validate, IsValidCodigo and IsValidNombre; it must
        /// be assigned before Validate runs, and ValidateAll reassigns it for each record in turn.
        /// </summary>
        Moneda _CurrentRecord;
        #endregion //Variables
        #region Propiedades
        private Moneda CurrentRecord {
            get {
                return _CurrentRecord;
            }
            set {
                _CurrentRecord = value;
            }
        }
        /// <summary>
        /// Set by the caller before Import; only the value BulkInsert selects the bulk path, and
        /// any other value uses row-by-row inserts.
        /// </summary>
        eActionImpExp ILibDataImportBulkInsert.Action {
            get;
            set;
        }
        #endregion
        #region Metodos Generados

        #region ParametrosActualizacion
        /// <summary>
        /// Builds the parameter list for the insert, update and import procedures: a return
        /// parameter first, then the fields with their maximum lengths (Codigo 4, Nombre 80,
        /// Simbolo 20). Activa and TipoDeMoneda are sent through their bool and database forms.
        /// </summary>
        StringBuilder ParametrosActualizacion(Moneda valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("Codigo", valRecord.Codigo, 4);
            vParams.AddInString("Nombre", valRecord.Nombre, 80);
            vParams.AddInString("Simbolo", valRecord.Simbolo, 20);
            vParams.AddInBoolean("Activa", valRecord.ActivaAsBool);
            vParams.AddInEnum("TipoDeMoneda", valRecord.TipoDeMonedaAsDB);
            // Only updates send the row timestamp; inserts and imports (InsertarAlImportar) send
            // the fields alone.
            if (valAction == eAccionSR.Modificar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        } //ParametrosActualizacion
        
        #endregion //ParametrosActualizacion
        #region ParametrosClave

        /// <summary>
        /// Sends only the key field. Delete asks for both the timestamp and the return parameter,
        /// while KeyExists asks for neither, since it only checks whether a row exists.
        /// </summary>
        StringBuilder ParametrosClave(Moneda valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if (valAddReturnParameter) {
                vParams.AddReturn();
            }
            vParams.AddInString("Codigo", valRecord.Codigo, 4);
            if (valIncludeTimestamp) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        } //ParametrosClave
        #endregion //Sección de Parámetros

        #region CanBeChosen
        /// <summary>
        /// Checks only the first record. For any action other than Eliminar the answer is success;
        /// for Eliminar, success depends on the query builder being empty.
        /// </summary>
        LibCyretra.Aos.Base.LibResponse ILibDataComponent<IList<Moneda>, IList<Moneda>>.CanBeChoosen(IList<Moneda> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            Moneda vMoneda = refRecord[0];
            StringBuilder vSbSqlStringQuery = new StringBuilder();
            string vMessage = "";                    
            LibDatabase vClassDB = new LibDatabase();

            if (valAction == eAccionSR.Eliminar) {
                if (vSbSqlStringQuery.Length == 0) {
                    vResult.Success = true;
                }
            } else {
                vResult.Success = true;
            }
            vClassDB.Dispose();
            // When deletion is refused, the caller gets an alert exception instead of a false
            // response, and the builder's text goes into the foreign-key message.
            if (vResult.Success == false) {
                vMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(vSbSqlStringQuery.ToString());
                throw new CyretraAlertException(vMessage);
            } //if (vResult.Success == false) 
            return vResult;
        } //CanBeChoosen
        #endregion //CanBeChoosen
      
        #region Delete
        /// <summary>
        /// The role demand is checked by the runtime before the body runs, so a caller without
        /// "Tablas.Eliminar" gets a security exception.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibCyretra.Aos.Base.LibResponse ILibDataComponent<IList<Moneda>, IList<Moneda>>.Delete(IList<Moneda> refRecord) {
            LibResponse vResult = new LibResponse();            
            String vMessage = "";
            CurrentRecord = refRecord[0];
            // For Eliminar, both field validators return true at once, so this validation does not
            // block a delete.
            if (Validate(eAccionSR.Eliminar, out vMessage)) {
                LibDatabase vDb = new LibDatabase();
                // The procedure receives the key and the timestamp, plus a return parameter.
                vResult.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MonedaDEL"), ParametrosClave(CurrentRecord, true, true));
                vDb.Dispose();             
            } else {
                throw new CyretraValidationException(vMessage);
            }
            return vResult;
        } //Delete
        #endregion //Delete

        #region GetData
        /// <summary>
        /// Only stored procedure requests are handled. The name is schema-qualified here, and rows
        /// are mapped into Moneda objects; any other request type throws.
        /// </summary>
        IList<Moneda> ILibDataComponent<IList<Moneda>, IList<Moneda>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Moneda> vResult = new List<Moneda>();
            LibDatabase vDb = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = vDb.ToSpName(DbSchema, valProcessMessage);
                    vResult = vDb.LoadFromSp<Moneda>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDb.Dispose();
            return vResult;
        } //GetData
        #endregion //GetData

        #region Insert        
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibCyretra.Aos.Base.LibResponse ILibDataComponent<IList<Moneda>, IList<Moneda>>.Insert(IList<Moneda> refRecord) {
            LibResponse vResult = new LibResponse();
            String vMessage = "";
            CurrentRecord = refRecord[0];
            // If the before-insert hook returns false, the response is returned unchanged and
            // nothing reaches the database or the validator.
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out vMessage)) {
                    LibDatabase vDb = new LibDatabase();
                    vResult.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MonedaINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    vDb.Dispose();
                    
                } else {
                    throw new CyretraValidationException(vMessage);
                }
            }
            return vResult;
        } //Insert
        #endregion //Insert

        #region QueryInfo
        /// <summary>
        /// Returns raw results as XML instead of entities. A procedure name is used exactly as
        /// passed in, without schema qualification, while a Query type runs the text with the given
        /// parameters.
        /// </summary>
        XElement ILibDataComponent<IList<Moneda>, IList<Moneda>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase vDb = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    vResult = LibXml.ToXElement(vDb.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                    break;
                case eProcessMessageType.Query:
                    vResult = LibXml.ToXElement(vDb.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDb.Dispose();
            return vResult;
        } //QueryInfo
        #endregion //QueryInfo
        
        #region Update        
        /// <summary>
        /// Mirrors Insert, but runs the before-update hook and sends the timestamp through
        /// ParametrosActualizacion.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibCyretra.Aos.Base.LibResponse ILibDataComponent<IList<Moneda>, IList<Moneda>>.Update(IList<Moneda> refRecord) {
            LibResponse vResult = new LibResponse();
            String vMessage = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()) {
                if (Validate(eAccionSR.Modificar, out vMessage)) {
                    LibDatabase vDb = new LibDatabase();
                    vResult.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MonedaUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
                    vDb.Dispose();                    
                } else {
                    throw new CyretraValidationException(vMessage);
                }
            }
            return vResult;
        } //Update
        #endregion //Update

        #region Validate
        /// <summary>
        /// Validates every record, even after one fails, and gathers each record's messages on its
        /// own line in refErrorMessage.
        /// </summary>
        bool ILibDataComponent<IList<Moneda>, IList<Moneda>>.ValidateAll(IList<Moneda> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vResult = true;
            string vMessage = "";
            foreach (Moneda item in refRecords) {
                CurrentRecord = item;
                // Validate is placed before the && so it is not short-circuited. With records A
                // invalid and B valid, both are checked and the result stays false.
                vResult = Validate(valAction, out vMessage) && vResult;
                if (!LibString.IsNullOrEmpty(vMessage, true))
                    refErrorMessage.AppendLine(vMessage);
            }
            return vResult;
        } //ValidateAll


        #endregion //Validate

        #region SpecializedUpdate
        LibResponse ILibDataComponent<IList<Moneda>, IList<Moneda>>.SpecializedUpdate(IList<Moneda> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        } //SpecializedUpdate
        #endregion //SpecializedUpdate
        #endregion //Metodos Generados
        #region Validaciones
        /// <summary>
        /// Clears earlier messages, then runs both field checks so both can add messages. The
        /// Nombre check can only turn the result false, never back to true. The text collected in
        /// Information is returned as the message.
        /// </summary>
        protected override  bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            ClearValidationInfo();
            vResult = IsValidCodigo(valAction, CurrentRecord.Codigo);
            vResult = !IsValidNombre(valAction, CurrentRecord.Nombre) ? false : vResult;
            outErrorMessage = Information.ToString();
            return vResult;
        } //Validate

        /// <summary>
        /// Trims the code before checking it, so a code of only spaces counts as missing. The
        /// duplicate-key check runs only on Insertar, so updates do not query for an existing key.
        /// </summary>
        bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool vResult = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)) {
                BuildValidationInfo(MsgRequiredField("Codigo"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigo)) {
                vResult = false;
                BuildValidationInfo(MsgFieldValueAlreadyExist("Codigo", valCodigo));
            }
            return vResult;
        } //IsValidCodigo

        /// <summary>
        /// Only requires a non-blank name once trimmed; there is no length check here.
        /// </summary>
        bool IsValidNombre(eAccionSR valAction, string valNombre) {
            bool vResult = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if (LibString.IsNullOrEmpty(valNombre, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                vResult = false;
            }
            
            return vResult;
        } //IsValidNombre

        /// <summary>
        /// Builds a throwaway Moneda holding only the code, so that ParametrosClave produces just
        /// the Codigo parameter for ExistsRecord.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool vResult = false;
            Cyretra.Comun.Ccl.TablasGen.Moneda vMoneda = new Cyretra.Comun.Ccl.TablasGen.Moneda();
            vMoneda.Codigo = valCodigo;
            LibDatabase vLibDatabase = new LibDatabase();
            vResult = vLibDatabase.ExistsRecord("dbo.Moneda", "Codigo", ParametrosClave(vMoneda, false,false));
            vLibDatabase.Dispose();
            return vResult;
        }
        #endregion

        #region para Select de los FK

        /// <summary>
        /// Loads the lookup result into refResulset. It returns true only when the document has a
        /// root element with at least one child node, so an empty result or a null document gives
        /// false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            LibDatabase vLibDatabase = new LibDatabase();
            refResulset = vLibDatabase.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            vLibDatabase.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                vResult = true;
            }
            return vResult;
        }
        #endregion //para Select de los FK

        #region Import
        [PrincipalPermission(SecurityAction.Demand, Role = "Base de Datos.Creación")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                String vProgressMessage = "";
                int vCounter = 0;
                LibXmlResult vXmlResult = new LibXmlResult();
                vXmlResult.AddTitle("Importación Moneda");

                IList<Moneda> vListOfEntity = ParseToListEntity(refRecord, eAccionSR.Insertar);
                if (vListOfEntity.Count > 0) {
                    LibDatabase vLibDB = new LibDatabase();
                    // Counts rows with a full SELECT to decide whether bulk loading is allowed; it
                    // is used only when the table has no rows yet.
                    bool vTableIsEmpty = vLibDB.RecordCountOfSql("Select * FROM dbo.Moneda") == 0;
                    #region InsertParseEntity

                    if (((ILibDataImportBulkInsert)this).Action == eActionImpExp.BulkInsert) { //Nuevo metodo BulkInsert
                        if (vTableIsEmpty) {
                            try {
                                string tableName = "dbo.Moneda";
                                // Converts the entity list into a DataTable for the named table.
                                // Progress is reported once, with the total count, before the
                                // single bulk insert.
                                DataTable vDataTable = vLibDB.ParseListToDt(vListOfEntity, tableName, valManager);
                                valManager.ReportProgress(vListOfEntity.Count(), "Realizando inserción en lote, por favor espere...", string.Empty, false);
                                vLibDB.BulkInsert(vDataTable, tableName);
                                vLibDB.Dispose();
                                // The bulk path returns here after disposing the database object.
                                // If the table already has rows, the code falls through to the
                                // row-by-row loop, even when bulk insert was requested.
                                return vXmlResult;
                            } catch (SqlException ex) {
                                throw new CyretraException("Error procesando los datos, debe verificar los datos a importar.", eExceptionManagementType.Controlled, ex);
                            } 
                            
                        }
                    }

                        int count = vListOfEntity.Count();                        
                        foreach (Moneda item in vListOfEntity) {
                            try {                                
                                // The message is built before the counter is raised, so with 3
                                // rows the first insert reads "Insertando 0 de 3".
                                vProgressMessage = string.Format("Insertando {0:n0} de {1:n0}", vCounter, count);
                                vLibDB.ExecSpNonQueryNonTransaction(vLibDB.ToSpName(DbSchema, "MonedaINST"), ParametrosActualizacion(item, eAccionSR.InsertarAlImportar));
                            } catch (SqlException ex) {
                                // A primary key violation does not stop the import: the code is
                                // recorded as an information detail "Ya existe". Any other SQL
                                // error is rethrown and ends the import.
                                if (LibExceptionMng.IsPrimaryKeyViolation(ex)) {
                                    vXmlResult.AddDetailWithAttribute(item.Codigo, "Ya existe", eXmlResultType.Information);
                                } else {
                                    throw;
                                }
                            }

                            // Cancellation is checked after each row is tried, so the current row
                            // is already inserted or recorded when the loop stops.
                            if (valManager.CancellationPending) {
                                break;
                            }
                            vCounter = vCounter + 1;
                            // Only the last report passes valShowMessage. With count 3, vCounter
                            // reaches 3 after the third row, 3 < 3 is false, and the caller's flag
                            // is used.
                            valManager.ReportProgress(vCounter, "Ejecutando por favor espere...", vProgressMessage, vCounter < count ? false : valShowMessage);
                        }

                    #endregion
                    vLibDB.Dispose();
                } 


                return vXmlResult;
            } catch (Exception) {
                throw;
            }
        } //Import

        /// <summary>
        /// Loads the whole reader into memory and turns each GpResult element, at any depth, into a
        /// Moneda. Clear sets the defaults first, so a missing child element keeps its default
        /// value and does not throw.
        /// </summary>
        private IList<Moneda> ParseToListEntity(XmlReader valXmlEntityReader, eAccionSR valAction) {
            IList<Moneda> vListResult = new List<Moneda>();
            XDocument vXmlDocument = XDocument.Load(valXmlEntityReader);
            IEnumerable<XElement> vXmlElements = from vRecord in vXmlDocument.Descendants("GpResult") select vRecord;
            foreach (XElement rowRecord in vXmlElements) {
                Moneda vRecordBE = new Moneda();
                vRecordBE.Clear();
                if (!object.ReferenceEquals(rowRecord.Element("Codigo"), null))
                {
                    vRecordBE.Codigo = rowRecord.Element("Codigo").Value;
                }
                if (!object.ReferenceEquals(rowRecord.Element("Nombre"), null))
                {
                    vRecordBE.Nombre = rowRecord.Element("Nombre").Value;
                }
                
                if (!object.ReferenceEquals(rowRecord.Element("Simbolo"), null))
                {
                    vRecordBE.Simbolo = rowRecord.Element("Simbolo").Value;
                }
                
                if (!object.ReferenceEquals(rowRecord.Element("Activa"), null))
                {
                    // Activa and TipoDeMoneda take the raw element text here;
                    // ParametrosActualizacion later reads them through ActivaAsBool and
                    // TipoDeMonedaAsDB.
                    vRecordBE.Activa = rowRecord.Element("Activa").Value;
                }
                
                if (!object.ReferenceEquals(rowRecord.Element("TipoDeMoneda"), null))
                {
                    vRecordBE.TipoDeMoneda = rowRecord.Element("TipoDeMoneda").Value;
                }
                vListResult.Add(vRecordBE);
            }
            return vListResult;
        } // ParseToListEntity


        #endregion //Import	
		
		
    } //End of class clsMonedaDat

} //End of namespace Cyretra.Comun.Dal.TablasGen
