/*
 * Reads and writes department records, each a Codigo and a Nombre, in the "Comun" schema through
 * stored procedures and existence queries. Delete, Insert and Update take the first element of the
 * incoming list as CurrentRecord, run Validate against it, and then call a procedure whose
 * parameters come from ParametrosActualizacion or ParametrosClave. Validation reads CurrentRecord,
 * so it must be assigned before Validate runs. GetData and QueryInfo run either a procedure or a
 * message text and return typed records or XML. Import parses GpResult XML into records and
 * inserts them one at a time, logging duplicate keys and reporting progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.Xml.Linq;
using System.Threading;
using System.Security.Permissions;
using System.Data.SqlClient;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Catching;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    public partial class clsDepartamentoDat : LibData, ILibDataComponentWithSearch<IList<Departamento>, IList<Departamento>>, ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// Shared state for the validation helpers. Each interface method overwrites it, and
        /// ValidateAll leaves it set to the last record checked.
        /// </summary>
        Departamento _CurrentRecord;

        Departamento CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }

        /// <summary>
        /// The schema prefixes procedure names through ToSpName and table names in the existence
        /// checks, giving for example "Comun.Departamento".
        /// </summary>
        public clsDepartamentoDat() {
            DbSchema = "Comun";
        }

        /// <summary>
        /// Builds the insert or update parameter block: a return slot, Codigo (up to 10), Nombre
        /// (up to 40), the operator login and today's date. The record's timestamp is added only
        /// for Update, so Insert sends none.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Departamento valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams refParams = new LibGpParams();
            refParams.AddReturn();
            refParams.AddInString("Codigo", valRecord.Codigo, 10);
            refParams.AddInString("Nombre", valRecord.Nombre, 40);
            // The cast throws InvalidCastException if the current thread identity is not a
            // CustomIdentity.
            refParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 10);
            refParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            if (valAction == eAccionSR.Update) {
				refParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = refParams.Get();
            return vResult;
        }

        /// <summary>
        /// Key-only parameter block. Delete passes (true, true) to send the return slot and
        /// timestamp, while the existence checks pass (false, false) and send only Codigo.
        /// </summary>
        private StringBuilder ParametrosClave(Departamento valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams refParams = new LibGpParams();
            if (valAddReturnParameter) {
                refParams.AddReturn();
            }
            refParams.AddInString("Codigo", valRecord.Codigo, 10);
            if (valIncludeTimestamp) {
				refParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = refParams.Get();
            return vResult;
        }      

        /// <summary>
        /// Only the first list element is read, so an empty list fails at the indexer. For Delete,
        /// success requires the connected-tables text to be empty. Other actions succeed directly,
        /// and a failed result is raised as an alert listing those tables.
        /// </summary>
        LibResponse ILibDataComponent<IList<Departamento>, IList<Departamento>>.CanBeChoosen(IList<Departamento> refRecord, eAccionSR valAction) {
            LibResponse result = new LibResponse();
            Departamento valRecord = ((IList<Departamento>)refRecord)[0];
            StringBuilder vConnectedTablesForFk = new StringBuilder();
            string vErrorMessage = "";
            LibDatabase refMaster = new LibDatabase();
            if (valAction == eAccionSR.Delete) {
				if (vConnectedTablesForFk.Length == 0) {
					result.Success = true;
				}
            } else {
				result.Success = true;
			}
			refMaster.Dispose();
			if (!result.Success) {				
				vErrorMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(vConnectedTablesForFk.ToString());
				throw new CyretraAlertException(vErrorMessage);
            }

            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Departamento>, IList<Departamento>>.Delete(IList<Departamento> refRecord) {
            LibResponse vResult = new LibResponse();
            string vErrorMessage = "";
            // Only the first record in the list is deleted.
            CurrentRecord = ((IList<Departamento>)refRecord)[0];            
            // Both field checks return true for Delete, so this call passes and yields an empty
            // message.
            if (Validate(eAccionSR.Delete, out vErrorMessage)) {
                LibDatabase refMaster = new LibDatabase();
                // DepartamentoDEL receives the return slot, Codigo and the stored timestamp.
                vResult.Success = refMaster.ExecSpNonQueryNonTransaction(refMaster.ToSpName(DbSchema, "DepartamentoDEL"), ParametrosClave(CurrentRecord, true, true));
                refMaster.Dispose();
            } else {
                throw new CyretraValidationException(vErrorMessage);
            }
            return vResult;
        }

        /// <summary>
        /// For SpQuery the name is schema-qualified through ToSpName before loading. For Message
        /// the text goes straight to LoadData. Any other type throws.
        /// </summary>
        IList<Departamento> ILibDataComponent<IList<Departamento>, IList<Departamento>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Departamento> vResult = new List<Departamento>();
            LibDatabase refMaster = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpQuery:
                     valProcessMessage = refMaster.ToSpName(DbSchema, valProcessMessage);
                     vResult = refMaster.LoadFromSp<Departamento>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
				case eProcessMessageType.Message:
                     vResult = refMaster.LoadData<Departamento>(valProcessMessage, CmdTimeOut, valParameters);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            refMaster.Dispose();
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Departamento>, IList<Departamento>>.Insert(IList<Departamento> refRecord) {
            LibResponse vResult = new LibResponse();
            string vErrorMessage = "";
            CurrentRecord = ((IList<Departamento>)refRecord)[0];
            if (ExecuteProcessBeforeInsert()) {
                // For Insert, Validate requires both fields and also queries the table for an
                // existing Codigo and an existing Nombre.
                if (Validate(eAccionSR.Insert, out vErrorMessage)) {
                    LibDatabase refMaster = new LibDatabase();
                    vResult.Success = refMaster.ExecSpNonQueryNonTransaction(refMaster.ToSpName(DbSchema, "DepartamentoINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insert));
                    refMaster.Dispose();
                } else {
                    throw new CyretraValidationException(vErrorMessage);
                }
            }
            return vResult;
        }

        /// <summary>
        /// Same dispatch as GetData, but the procedure name for SpQuery is passed as given, without
        /// ToSpName, and the rows are returned as an XElement.
        /// </summary>
        XElement ILibDataComponent<IList<Departamento>, IList<Departamento>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase refMaster = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpQuery:                     
                     vResult = LibXml.ToXElement(refMaster.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                    break;
				case eProcessMessageType.Message:
                     vResult = LibXml.ToXElement(refMaster.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            refMaster.Dispose();
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Departamento>, IList<Departamento>>.Update(IList<Departamento> refRecord) {
            LibResponse vResult = new LibResponse();
            string vErrorMessage = "";
            CurrentRecord = ((IList<Departamento>)refRecord)[0];
            try {
                if (ExecuteProcessBeforeUpdate()) {
                    if (Validate(eAccionSR.Update, out vErrorMessage)) {
                        LibDatabase refMaster = new LibDatabase();
                        vResult.Success = refMaster.ExecSpNonQueryNonTransaction(refMaster.ToSpName(DbSchema, "DepartamentoUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Update));
                        refMaster.Dispose();
                        
                    } else {
                        throw new CyretraValidationException(vErrorMessage);
                    }
                }
            } catch (CyretraAlertException exc) {
                vErrorMessage = exc.Message;
                if (LibString.S1IsInS2("Ya existe la clave", exc.Message)) {
                    vErrorMessage = "Ya existe el nombre: " + CurrentRecord.Nombre;
                }
                throw new CyretraAlertException(vErrorMessage);
            }
            return vResult;
        }

        /// <summary>
        /// Validate is called before the &amp;&amp; with the running result, so every record is
        /// checked even after a failure. Example: with A valid and B and C invalid, the result is
        /// false and the messages from B and C are both appended.
        /// </summary>
        bool ILibDataComponent<IList<Departamento>, IList<Departamento>>.ValidateAll(IList<Departamento> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vResult = true;
            string vMessageText = "";            
            foreach (Departamento item in refRecords) {
                CurrentRecord = item;
                vResult = Validate(valAction, out vMessageText) && vResult;
                if (!LibString.IsNullOrEmpty(vMessageText, true)) {
                    refErrorMessage.AppendLine(vMessageText);
                }
            }
            return vResult;
        }

        LibResponse ILibDataComponent<IList<Departamento>, IList<Departamento>>.SpecializedUpdate(IList<Departamento> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }

        
        /// <summary>
        /// Validation info is cleared first so earlier messages do not carry over. Both checks
        /// always run, so missing Codigo and missing Nombre are reported together, and the ternary
        /// keeps an earlier false.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool returnValue = true;
            ClearValidationInfo();
            returnValue = IsValidCodigo(valAction, CurrentRecord.Codigo);
            returnValue = IsValidNombre(valAction, CurrentRecord.Nombre) ? returnValue : false;

            outErrorMessage = Information.ToString();
            return returnValue;
        }

        /// <summary>
        /// Select and Delete skip the check. Otherwise the value is trimmed, so "   " counts as
        /// empty and produces the required-field message.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool vResult = true;
			if (valAction == eAccionSR.Select || valAction == eAccionSR.Delete) {
				return true;
			}
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)) {
                BuildValidationInfo(MsgRequiredField("Código"));
                vResult = false;
            } else if (valAction == eAccionSR.Insert && KeyExists(valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                vResult = false;
            }
            return vResult;
        }

        private bool IsValidNombre(eAccionSR valAction, string valNombre) {
            bool vResult = true;
			if (valAction == eAccionSR.Select || valAction == eAccionSR.Delete) {
				return true;
			}
            valNombre = LibString.Trim(valNombre);
            if (LibString.IsNullOrEmpty(valNombre, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                vResult = false;
            } else if (valAction == eAccionSR.Insert && KeyExistsNombre(valNombre)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Nombre", valNombre));
                vResult = false;
            }
            return vResult;
        }

        /// <summary>
        /// Builds a probe record holding only Codigo so that ParametrosClave can produce the key
        /// parameter for ExistsRecord.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool vResult = false;
            Departamento vRecordBusqueda = new Departamento();
            vRecordBusqueda.Codigo = valCodigo;
            LibDatabase refMaster = new LibDatabase();
			vResult = refMaster.ExistsRecord(DbSchema + "." + "Departamento", "Codigo", ParametrosClave(vRecordBusqueda, false, false));
            refMaster.Dispose();
            return vResult;
        }

        /// <summary>
        /// Nombre is not a key, so it is checked with ExistsValue using the literal that
        /// InsSql.ToSqlValue formats.
        /// </summary>
        private bool KeyExistsNombre(string valNombre) {
            bool vResult = false;
            LibDatabase refMaster = new LibDatabase();
            vResult = refMaster.ExistsValue(DbSchema + "." + "Departamento", "Nombre", refMaster.InsSql.ToSqlValue(valNombre));
            refMaster.Dispose();
            return vResult;
        }

        /// <summary>
        /// Same check as the string overload, but the caller supplies the record whose Codigo is
        /// used.
        /// </summary>
        private bool KeyExists(Departamento valRecordBusqueda) {
            bool vResult = false;
            LibDatabase refMaster = new LibDatabase();
			vResult = refMaster.ExistsRecord(DbSchema + "." + "Departamento", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
            refMaster.Dispose();
            return vResult;
        }
              
        /// <summary>
        /// Returns true only when the loaded document and its root are both non-null and the root
        /// has at least one child node.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref System.Xml.XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool bResult = false;
            LibDatabase refMaster = new LibDatabase();
            refResulset = refMaster.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            refMaster.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                bResult = true;
            }
            return bResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Importar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(System.Xml.XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            string vProgressMessage = "";
            int vActual = 0;
            LibXmlResult vResult = new LibXmlResult();
            vResult.AddTitle("Importación Departamento");
            try {                
                List<Departamento> vListOfEntity = ParseToListEntity(refRecord);
                LibDatabase refMaster = new LibDatabase();
                int vTotalRegistro = vListOfEntity.Count();
                foreach (Departamento vItem in vListOfEntity) {
                    try {
                        // The message is built before vActual is incremented. For three records
                        // the first reads "Insertando 0 de 3".
                        vProgressMessage = string.Format("Insertando {0:n0} de {1:n0}", vActual, vTotalRegistro);
                        // Import uses the DepartamentoINST procedure rather than DepartamentoINS
                        // and skips Validate.
                        refMaster.ExecSpNonQueryNonTransaction(refMaster.ToSpName(DbSchema, "DepartamentoINST"), ParametrosActualizacion(vItem, eAccionSR.Insert));
                    } catch (SqlException e) {
                        // A primary-key violation is logged against the record's Codigo and the
                        // loop continues. Any other SqlException propagates.
                        if (LibExceptionMng.IsPrimaryKeyViolation(e)) {
                            vResult.AddDetailWithAttribute(vItem.Codigo, "Ya existe", eXmlResultType.Error);
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after the current record has been sent, and the
                    // break skips that record's progress report.
                    if (valManager.CancellationPending) {
                        break;
                    }
                    vActual++;
                    // Only the last report passes valShowMessage. For three records, reports 1 and
                    // 2 send false and report 3 sends valShowMessage.
                    valManager.ReportProgress(vActual, "Ejecutando por favor espere...", vProgressMessage, (vActual < vTotalRegistro) ? false : valShowMessage);                    
                }
                refMaster.Dispose();
            } catch (Exception) {
                throw;
            }
            return vResult;
        }

        /// <summary>
        /// The whole document is loaded, and every GpResult element at any depth becomes a record.
        /// A missing Codigo or Nombre element leaves the value that Clear() set.
        /// </summary>
        private List<Departamento> ParseToListEntity(XmlReader valXmlEntity) {
            List<Departamento> vResult = new List<Departamento>();
            XDocument xmlDocument = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> vListOfXml = xmlDocument.Descendants("GpResult").Select(vRecord => vRecord);
            Departamento vItem;
            foreach (XElement vXmlItem in vListOfXml) {
                vItem = new Departamento();
                vItem.Clear();
                if (vXmlItem.Element("Codigo") != null) { vItem.Codigo = vXmlItem.Element("Codigo").Value; }
                if (vXmlItem.Element("Nombre") != null) { vItem.Nombre = vXmlItem.Element("Nombre").Value; }
                vResult.Add(vItem);
            }
            return vResult;
        }
    }
}
