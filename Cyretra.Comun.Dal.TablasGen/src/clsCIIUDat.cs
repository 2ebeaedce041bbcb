/*
 * Data access for CIIU records in the "Comun" schema. It validates records, decides whether a
 * record may be deleted or modified, and runs the CIIUINS, CIIUUPD and CIIUDEL stored procedures
 * with parameter blocks built by two private helpers. Delete, Insert and Update copy the first
 * list element into CurrentRecord, and ValidateAll sets it for each item in turn; Validate, the
 * IsValid checks and KeyExists all read that shared field, so it must be set before Validate runs.
 * Reads go through GetData, QueryInfo and ConnectFk, each opening and disposing its own
 * LibDatabase. Import parses an XML reader into records and inserts them one by one through
 * CIIUINST, reporting progress and recording duplicate keys instead of stopping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Dal.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using System.Threading;
using System.Xml;
using LibCyretra.Aos.Catching;
using System.Security.Permissions;

namespace Cyretra.Comun.Dal.TablasGen {    

    /// <summary>
    /// Exposes the CRUD, foreign-key lookup and import contracts only through explicit interface
    /// implementations, so callers must hold the object as one of those interfaces to reach these
    /// members.
    /// </summary>
    public class clsCIIUDat : LibData, ILibDataComponentWithSearch<IList<CIIU>, IList<CIIU>>, ILibDataFKSearch, ILibDataImport {

        #region Implementacion de ILibDataComponentWithSearch

        #region Variables
        /// <summary>
        /// The record being validated or written; it is overwritten on every Delete, Insert, Update
        /// and ValidateAll call and stays at the last item processed.
        /// </summary>
        private Cyretra.Comun.Ccl.TablasGen.CIIU _CurrentRecord;
        #endregion //Variables
        #region Propiedades
        private Cyretra.Comun.Ccl.TablasGen.CIIU CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        #endregion //Propiedades
        #region Construtores
        /// <summary>
        /// Every stored procedure name is passed through ToSpName with this schema, e.g. "CIIUINS"
        /// resolved under "Comun".
        /// </summary>
        public clsCIIUDat() : base(){
            DbSchema = "Comun";
        }
        #endregion //Constructores
        #region Metodos Generados

        #region ParametrosActualizacion

        /// <summary>
        /// Builds the parameter block for insert, update and import: a return parameter, the five
        /// record fields, the operator login and today's date. Order matches the Add calls, and
        /// strings carry declared lengths of 6, 255 and 10.
        /// </summary>
        private StringBuilder ParametrosActualizacion(CIIU valRecord, eAccionSR valAction) {
            StringBuilder result = new StringBuilder();
            LibGpParams param = new LibGpParams();
            param.AddReturn();
            param.AddInEnum("TipoTabla",  valRecord.TipoTablaAsDB);
            param.AddInString("Codigo",  valRecord.Codigo, 6);
            param.AddInString("Descripcion",  valRecord.Descripcion, 255);
            param.AddInBoolean("EsTitulo",  valRecord.EsTituloAsBool);
            param.AddInEnum("fldOrigen",  valRecord.fldOrigenAsDB);
            // The current thread principal's identity is cast to CustomIdentity, so an identity of
            // any other type throws InvalidCastException here before anything is sent.
            param.AddInString("NombreOperador",  ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 10);
            param.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only modifications send TimeStampAsInt; inserts and imports go without it.
            if (valAction == eAccionSR.Modificar) {
                param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = param.Get();
            return result;
        }
        #endregion
        #region ParametrosClave

        /// <summary>
        /// Builds only the key parameters (TipoTabla, Codigo). Delete asks for both the return
        /// parameter and the timestamp, while KeyExists asks for neither.
        /// </summary>
        private StringBuilder ParametrosClave(CIIU valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder result = new StringBuilder();
            LibGpParams param = new LibGpParams();
            if (valAddReturnParameter) {
                param.AddReturn();
            }
            param.AddInEnum("TipoTabla",  valRecord.TipoTablaAsDB);
            param.AddInString("Codigo",  valRecord.Codigo, 6);
            if (valIncludeTimestamp) {
                param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = param.Get();
            return result;
        }
        #endregion  
        #region CanBeChoosen
        /// <summary>
        /// Checks only refRecord[0]. Installation-origin records cannot be deleted or modified, and
        /// a delete is also refused when dbo.Compania references the code through CodigoCIIU. The
        /// last ExistsValue argument is true only when the current product is none of the three
        /// listed. A refusal is raised as CyretraAlertException, so a returned response is always
        /// successful.
        /// </summary>
        LibResponse ILibDataComponent<IList<CIIU>, IList<CIIU>>.CanBeChoosen(IList<CIIU> refRecord, eAccionSR valAction) {
            LibResponse response = new LibResponse();
            CIIU record = refRecord[0];
            StringBuilder errorMessage = new StringBuilder();
            string resultDescription = "";            
            LibDatabase dbConsult = new LibDatabase();
            bool foreignKey=false;
            if(valAction == eAccionSR.Eliminar) {  
              if(record.fldOrigenAsEnum == eInsertSource.Instalacion ) {
                      errorMessage.AppendLine("No se permite eliminar un registro de instalación");
                      response.Success = false;
              }else if (dbConsult.ExistsValue("dbo.Compania", "CodigoCIIU", dbConsult.InsSql.ToSqlValue(record.Codigo),(!LibDefGen.IsProduct(LibProduct.GetInitialsWinRet()) && !LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()) && !LibDefGen.IsProduct(LibProduct.GetInitialsBugs())))) {
                            // Only the referencing table name is collected here; foreignKey makes
                            // the final message use the foreign-key wording around it.
                            errorMessage.AppendLine("Compañía");
                            foreignKey = true;
              }
              if(errorMessage.Length == 0) {
                  response.Success = true;
              }
            } else if(valAction == eAccionSR.Modificar) {
              if(record.fldOrigenAsEnum == eInsertSource.Instalacion ) {
                      errorMessage.AppendLine("No se permite modificar un registro de instalación");
                      response.Success = false;
              } else {
                  response.Success = true;
              }
            } else {
                response.Success = true;
            }
            // Disposed before the possible throw, so the connection is released on the refusal
            // path as well.
            dbConsult.Dispose();
            if(!response.Success){
                if (foreignKey==true){                    
                    resultDescription = LibResMsg.InfoForeignKeyCanNotBeDeleted(errorMessage.ToString());
                } else {                    
                    resultDescription = errorMessage.ToString();
                }    
                throw new CyretraAlertException(resultDescription);
            }
            return response;
        }
        #endregion //CanBeChoosen
        #region Delete
		/// <summary>
		/// Every IsValid check returns true for Eliminar, so validation always passes here and the
		/// procedure receives the key plus timestamp.
		/// </summary>
		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<CIIU>, IList<CIIU>>.Delete(IList<CIIU> refRecord) {
            LibResponse response = new LibResponse();
            string validationResult = "";
            CurrentRecord = refRecord[0] ;
            if (Validate(eAccionSR.Eliminar, out validationResult)) {
                LibDatabase db = new LibDatabase();
                response.Success = db.ExecSpNonQueryNonTransaction(db.ToSpName(DbSchema, "CIIUDEL"), ParametrosClave(CurrentRecord, true, true));
                db.Dispose();
            } else {
                throw new CyretraValidationException(validationResult);
            }
            return response;
        }
        #endregion //Delete
        #region GetData
        /// <summary>
        /// Only stored-procedure requests are supported; the name gets the schema prefix before
        /// loading the rows as CIIU objects. Any other message type throws
        /// ProgrammerMissingCodeException.
        /// </summary>
        IList<CIIU> ILibDataComponent<IList<CIIU>, IList<CIIU>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
           List<CIIU> result = new List<CIIU>();
            LibDatabase db = new LibDatabase();
            switch(valType) {
                case eProcessMessageType.SpName:
				    valProcessMessage = db.ToSpName(DbSchema, valProcessMessage);
                    result = db.LoadFromSp<CIIU>(valProcessMessage, valParameters ,CmdTimeOut);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            db.Dispose();
            return result;
        }
        #endregion //GetData
        #region Insert
		/// <summary>
		/// If ExecuteProcessBeforeInsert returns false, nothing is validated or executed and the
		/// response comes back with Success untouched. A failed validation throws with all
		/// collected messages.
		/// </summary>
		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<CIIU>, IList<CIIU>>.Insert(IList<CIIU> refRecord) {
            LibResponse response = new LibResponse();
            string validationResult = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out validationResult)) {
                    LibDatabase db = new LibDatabase();
                    response.Success = db.ExecSpNonQueryNonTransaction(db.ToSpName(DbSchema, "CIIUINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    db.Dispose();
                } else {
                    throw new CyretraValidationException(validationResult);
                }
            }
            return response;
         }
        #endregion //Insert
        #region QueryInfo
        /// <summary>
        /// Unlike GetData, the SpName path does not add the schema prefix, so the caller must pass
        /// the full procedure name. The Query path runs the text with the given parameters. Both
        /// results are converted to an XElement.
        /// </summary>
        XElement ILibDataComponent<IList<CIIU>, IList<CIIU>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement result = null;
            LibDatabase db = new LibDatabase();
            switch(valType) {
                case eProcessMessageType.SpName:
                    result = LibXml.ToXElement(db.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                    break;
                case eProcessMessageType.Query:
                    result = LibXml.ToXElement(db.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            db.Dispose();
            return result;
        }
        #endregion //QueryInfo
        #region Update
		/// <summary>
		/// Same flow as Insert, gated by ExecuteProcessBeforeUpdate. The update parameters include
		/// the record's timestamp.
		/// </summary>
		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<CIIU>, IList<CIIU>>.Update(IList<CIIU> refRecord) {
            LibResponse response = new LibResponse();
            string validationResult = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()) {
                if (Validate(eAccionSR.Modificar, out validationResult)) {
                    LibDatabase db = new LibDatabase();
                    response.Success = db.ExecSpNonQueryNonTransaction(db.ToSpName(DbSchema, "CIIUUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
                    db.Dispose();
                } else {
                    throw new CyretraValidationException(validationResult);
                }
            }
            return response;
        }
        #endregion //Update
        #region ValidateAll

        /// <summary>
        /// Validate is called before the &amp;&amp; so every record is checked even after a
        /// failure. For example, with two invalid records both message sets are appended and false
        /// is returned. Blank message strings are not appended.
        /// </summary>
        bool ILibDataComponent<IList<CIIU>, IList<CIIU>>.ValidateAll(IList<CIIU> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool result = true;
            string errors = "";
            foreach (CIIU item in refRecords) {
                CurrentRecord = item;
                result = Validate(valAction, out errors) && result;
                if (!LibString.IsNullOrEmpty(errors, true)) {
                    refErrorMessage.AppendLine(errors);
                }
            }
            return result;
        }
        #endregion //ValidateAll
        #region SpecializedUpdate
		
        /// <summary>
        /// Not supported by this component; every call throws.
        /// </summary>
        LibResponse ILibDataComponent<IList<CIIU>, IList<CIIU>>.SpecializedUpdate(IList<CIIU> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }
        #endregion Metodos Generados
        #endregion //Metodos Generados

        #region Validaciones

        /// <summary>
        /// ClearValidationInfo runs first so messages from a previous record do not carry over.
        /// Each check runs even if an earlier one failed, so Information holds every message for
        /// the record.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            ClearValidationInfo();
            result = IsValidTipoTabla(valAction, CurrentRecord.TipoTablaAsEnum, CurrentRecord.Codigo);
            result = (!IsValidCodigo(valAction, CurrentRecord.TipoTablaAsEnum, CurrentRecord.Codigo)) ? false : result;
            result = (!IsValidDescripcion(valAction, CurrentRecord.Descripcion)) ? false : result;
            outErrorMessage = Information.ToString();
            return result;
        }

        /// <summary>
        /// Returns true for every action and input.
        /// </summary>
        private bool IsValidTipoTabla(eAccionSR valAction, eTablaCiiu valTipoTablaAsEnum, string valCodigo) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ValidarTodo) {
                return true;
            }
            return result;
        }        

        /// <summary>
        /// Delete and ValidarTodo skip the checks. Otherwise the trimmed code must not be blank,
        /// and on insert it must not already exist for the same TipoTabla. Trimming affects only
        /// this local copy: " 0111 " is checked as "0111", while CurrentRecord.Codigo keeps its
        /// spaces.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, eTablaCiiu valTipoTablaAsEnum, string valCodigo) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ValidarTodo) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)) {
                BuildValidationInfo(MsgRequiredField("Código"));
                result = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valTipoTablaAsEnum, valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                result = false;
            } 
            return result;
        }        

        /// <summary>
        /// Delete and ValidarTodo skip the check. For other actions the trimmed description must be
        /// non-blank.
        /// </summary>
        private bool IsValidDescripcion(eAccionSR valAction, string valDescripcion) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.ValidarTodo) {
                return true;
            }
            valDescripcion = LibString.Trim(valDescripcion);
            if (LibString.IsNullOrEmpty(valDescripcion, true)) {
                BuildValidationInfo(MsgRequiredField("Descripción"));
                result = false;
            }
            return result;
        }        
        #endregion //Validaciones

        #region KeyExist
        /// <summary>
        /// Builds a throwaway record holding only the key, then asks ExistsRecord about Comun.CIIU
        /// using key parameters without the return value or timestamp.
        /// </summary>
        private bool KeyExists(eTablaCiiu valTipoTabla, string valCodigo) {
            bool result = false;
            CIIU myRecord = new CIIU();
            myRecord.TipoTablaAsEnum = valTipoTabla;
            myRecord.Codigo = valCodigo;
            LibDatabase db = new LibDatabase();            
            result = db.ExistsRecord("Comun.CIIU", "TipoTabla", ParametrosClave(myRecord, false, false));
            db.Dispose();
            return result;
        }
        #endregion //KeyExist

        #region FK

        /// <summary>
        /// refResulset is replaced by whatever LoadForConnect returns. The result is true only when
        /// that document has a root element with at least one child, so a null or empty result
        /// yields false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool result = false;
            LibDatabase db = new LibDatabase();
            refResulset = db.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            db.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                result = true;
            }
            return result;
        }
        #endregion //FK

        #region ILibDataImport Members

		/// <summary>
		/// The whole XML is parsed before any insert, and all rows share one connection. A
		/// primary-key violation is recorded as "Ya existe" against the row's description and the
		/// loop continues; any other SqlException is rethrown and ends the import.
		/// </summary>
		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                const string SP_IMPORT = "CIIUINST";
                string message = "";
                int counter = 0;
                LibXmlResult xmlResult = new LibXmlResult();
                xmlResult.AddTitle("Importación C.I.I.U.") ; 
                List<CIIU> DataParser = ParseToListEntity(refRecord);
                LibDatabase BD = new LibDatabase();
                int totalRows = DataParser.Count();
                foreach (CIIU row in DataParser) {
                    try {
                        // The message is built before counter is incremented. With 3 rows it reads
                        // 0, 1 and 2 of 3, while ReportProgress receives 1, 2 and 3.
                        message = string.Format("Insertando {0:n0} de {1:n0}", counter, totalRows);
                        BD.ExecSpNonQueryNonTransaction(BD.ToSpName(DbSchema, SP_IMPORT), ParametrosActualizacion(row, eAccionSR.Insertar));
                    } catch (System.Data.SqlClient.SqlException SysSQLInsEx) {
                        if (LibExceptionMng.IsPrimaryKeyViolation(SysSQLInsEx)) {
                            xmlResult.AddDetailWithAttribute(row.Descripcion, "Ya existe");
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after the row's insert, so the row in progress is
                    // already written and gets no progress report.
                    if (valManager.CancellationPending) {
                        break;
                    } else {
                        counter++;
                        // valShowMessage is passed only on the final report, when counter reaches
                        // totalRows; all earlier reports pass false.
                        valManager.ReportProgress(counter, "Ejecutando por favor espere...", message, counter < totalRows ? false : valShowMessage);
                    }
                }
                BD.Dispose();
                return xmlResult;

            } catch (Exception) {
                throw;
            }
        }

            
            
        #endregion ILibDataImport Members
               
        #region Manejo de Archivos de Importación XML
        /// <summary>
        /// Loads the entire document and turns every GpResult element, at any depth, into one CIIU.
        /// Returns an empty list when none exist.
        /// </summary>
        private List<CIIU> ParseToListEntity(XmlReader valXmlEntity) {
            List<CIIU> EntitiesToReturn = new List<CIIU>();      

                XDocument xdocResult = XDocument.Load(valXmlEntity);
                IEnumerable<XElement> result = from vRecord in xdocResult.Descendants("GpResult")
                                               select vRecord;
                CIIU entity;
                foreach (XElement xResultRecord in result) {
                    entity = new CIIU();
					// Clear sets defaults first, so any field whose child element is absent keeps
					// whatever Clear set.
					entity.Clear();
					if (xResultRecord.Element("TipoTabla") != null)  
						entity.TipoTabla = xResultRecord.Element("TipoTabla").Value;
					if (xResultRecord.Element("Codigo") != null)  
						entity.Codigo = xResultRecord.Element("Codigo").Value;
					if (xResultRecord.Element("Descripcion") != null)  
						entity.Descripcion = xResultRecord.Element("Descripcion").Value;
					if (xResultRecord.Element("EsTitulo") != null)  
						entity.EsTitulo = xResultRecord.Element("EsTitulo").Value;
					if (xResultRecord.Element("fldOrigen") != null)  
						entity.fldOrigen = xResultRecord.Element("fldOrigen").Value;
                    EntitiesToReturn.Add(entity);
                }
                return EntitiesToReturn;

        }
		#endregion Manejo de Archivos de Importación XML

        #endregion //Implementacion de ILibDataComponentWithSearch


    }
}
