/*
 * Data access for the municipality/canton table in the Comun schema, covering insert, update,
 * delete, search loading, foreign-key lookup and XML import. Each public entry point takes the
 * first record of the list it receives and stores it in CurrentRecord. Validate and its field
 * checks then read that record. Writes go through the stored procedures named from DbSchema, with
 * parameters built by ParametrosActualizacion for full rows or by ParametrosClave for the
 * two-column key. The import path parses the XML into entities and inserts them one by one,
 * reporting progress. Duplicate rows are recorded rather than aborting the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Catching;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
namespace Cyretra.Comun.Dal.TablasGen {
    public class clsMunicipioCantonDat : LibData, ILibDataComponentWithSearch<IList<MunicipioCanton>, IList<MunicipioCanton>>, ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// Shared state between the entry points and Validate: one instance holds a single current
        /// record at a time, so Validate must only run after a caller has assigned it.
        /// </summary>
        MunicipioCanton _CurrentRecord;
       
        MunicipioCanton CurrentRecord {
            get {
                return _CurrentRecord;
            }
            set {
                _CurrentRecord = value;
            }
        }

        /// <summary>
        /// DbSchema feeds both ToSpName for the procedure names and the table names built in
        /// KeyExists and the import path.
        /// </summary>
        public clsMunicipioCantonDat() {
            this.DbSchema = "Comun";
        }
       
        /// <summary>
        /// Builds the full-row parameter list for the insert, update and import procedures, with
        /// the column widths 2, 2, 50 and 10 given as the string lengths. The operator is the login
        /// of the current thread's principal, cast to CustomIdentity, so a principal of any other
        /// identity type makes the cast throw.
        /// </summary>
        StringBuilder ParametrosActualizacion(MunicipioCanton valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams p = new LibGpParams();
            p.AddReturn();
            p.AddInString("CodigoEstadoProvincia", valRecord.CodigoEstadoProvincia, 2);
            p.AddInString("Codigo", valRecord.Codigo, 2);
            p.AddInString("Nombre", valRecord.Nombre, 50);
            p.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            p.AddInString("NombreOperador", ((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login, 10);
            p.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only the update call adds the record's timestamp; inserts and imports send none.
            if (valAction == eAccionSR.Actualizar) {
                p.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = p.Get();
            return vResult;
        }

        /// <summary>
        /// Key-only parameters for the state code plus code pair. Delete asks for both the
        /// timestamp and the return parameter, while KeyExists asks for neither and sends only the
        /// two key columns.
        /// </summary>
        StringBuilder ParametrosClave(MunicipioCanton valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams p = new LibGpParams();
            if (valAddReturnParameter) {
                p.AddReturn();
            }
            p.AddInString("CodigoEstadoProvincia", valRecord.CodigoEstadoProvincia, 2);
            p.AddInString("Codigo", valRecord.Codigo, 2);
            if (valIncludeTimestamp) {
                p.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = p.Get();
            return vResult;
        }
        
        #region ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>> Members

        /// <summary>
        /// Decides whether a record may be deleted, and only the first record of the list is
        /// examined; for every other action it succeeds at once. A failure is never returned: it is
        /// raised as a CyretraAlertException carrying the reason.
        /// </summary>
        LibResponse ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.CanBeChoosen(IList<MunicipioCanton> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            MunicipioCanton vCurrentRecord = refRecord[0];
            StringBuilder vTablas = new StringBuilder();
            string vDescripcion = "";
            LibDatabase vDb = new LibDatabase();            
            if (valAction == eAccionSR.Eliminar) {
                // The installation-origin message takes precedence, since a non-empty vDescripcion
                // skips the foreign-key message built from the table list below, even when
                // references also exist.
                if (vCurrentRecord.fldOrigenAsEnum == eInsertSource.fldInstalacion) {
                    vResult.Success = false;
                    vDescripcion = "Este registro no puede ser modificado ni eliminado, debido a que su origen proviene de instalación.";
                }
                // A row refers to this municipality only when it holds both its state and its
                // code, so each reference check tests the two columns together.
                LibGpParams vParroquia = new LibGpParams();
                vParroquia.AddInString("CodigoEstadoProvincia", vCurrentRecord.CodigoEstadoProvincia, 2);
                vParroquia.AddInString("CodigoMunicipioCanton", vCurrentRecord.Codigo, 2);
                if (vDb.ExistsRecord("Comun.Parroquia", "CodigoMunicipioCanton", vParroquia.Get())) {
                    vTablas.AppendLine("Parroquia");
                }
                LibGpParams vDetalle = new LibGpParams();
                vDetalle.AddInString("CodigoEstadoProvinciaMunicipioCanton", vCurrentRecord.CodigoEstadoProvincia, 2);
                vDetalle.AddInString("CodigoMunicipioCanton", vCurrentRecord.Codigo, 2);
                if (vDb.ExistsRecord("Comun.CalendarioPerpetuoDetalle", "CodigoMunicipioCanton", vDetalle.Get())) {
                    vTablas.AppendLine("Calendario Perpetuo Detalle");
                }
                // Success is only set when no referencing table was found and the origin is not
                // the installation; the default LibResponse value decides the outcome otherwise.
                if (vTablas.Length == 0 && vDescripcion == "") {
                    vResult.Success = true;
                }
            } else {
                vResult.Success = true;
            }
            // The connection is released before any exception is thrown, so the alert path does
            // not keep it open.
            vDb.Dispose();
            if (!vResult.Success) {
                if (vDescripcion == "") {
                    vDescripcion = LibResMsg.InfoForeignKeyCanNotBeDeleted(vTablas.ToString());
                }
                throw new CyretraAlertException(vDescripcion);
            }
            return vResult;
        }
        
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.Delete(IList<MunicipioCanton> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMessage = "";
            CurrentRecord = refRecord[0];
            if (this.Validate(eAccionSR.Eliminar, out vMessage)) {
                LibDatabase cnn = new LibDatabase();
                vResult.Success = cnn.ExecSpNonQueryNonTransaction(cnn.ToSpName(this.DbSchema, "MunicipioCantonDEL"), ParametrosClave(CurrentRecord, true, true));
                cnn.Dispose();
            } else {
				throw new CyretraValidationException(vMessage);
			}
            return vResult;
        }

        /// <summary>
        /// Loads entities for searches; only the SpName message type is handled, and its name is
        /// qualified with DbSchema before the call.
        /// </summary>
        IList<MunicipioCanton> ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<MunicipioCanton> vResult = new List<MunicipioCanton>();
            LibDatabase cnnLoadForSearch = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                valProcessMessage = cnnLoadForSearch.ToSpName(this.DbSchema, valProcessMessage);
                vResult = cnnLoadForSearch.LoadFromSp<MunicipioCanton>(valProcessMessage, valParameters, CmdTimeOut);
                break;
                default: throw new ProgrammerMissingCodeException();
            }
            cnnLoadForSearch.Dispose();
            return vResult;
        }
        
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.Insert(IList<MunicipioCanton> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMessage = "";
            CurrentRecord = refRecord[0];

            if (this.ExecuteProcessBeforeInsert()) {
                if (this.Validate(eAccionSR.Insertar, out vMessage)) {
                    LibDatabase cnn = new LibDatabase();
                    vResult.Success = cnn.ExecSpNonQueryNonTransaction(cnn.ToSpName(this.DbSchema, "MunicipioCantonINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    cnn.Dispose();
                } else {
					throw new CyretraValidationException(vMessage);
				}
            }
            return vResult;
        }

        /// <summary>
        /// Returns raw query results as XML. For SpName the procedure name is used as given, not
        /// qualified with DbSchema as in GetData.
        /// </summary>
        XElement ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase cnn = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    vResult = LibXml.ToXElement(cnn.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                    break;
                case eProcessMessageType.QueryInfo:
                    vResult = LibXml.ToXElement(cnn.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default: throw new LibCyretra.Aos.Catching.ProgrammerMissingCodeException();
            }
            cnn.Dispose();
            return vResult;
        }
        
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.Update(IList<MunicipioCanton> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMessage = "";
            CurrentRecord = refRecord[0];

            if (this.ExecuteProcessBeforeUpdate()) {
                if (this.Validate(eAccionSR.Actualizar, out vMessage)) {
                    LibDatabase cnn = new LibDatabase();
                    vResult.Success = cnn.ExecSpNonQueryNonTransaction(cnn.ToSpName(this.DbSchema, "MunicipioCantonUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                    cnn.Dispose();
                } else {
					throw new CyretraValidationException(vMessage);
				}
            }
            return vResult;
        }

        /// <summary>
        /// Validates every record, not only the first, and keeps going after a failure so all
        /// messages are gathered. The and-expression evaluates Validate before vResult, so a failed
        /// earlier record never skips the later checks.
        /// </summary>
        bool ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.ValidateAll(IList<MunicipioCanton> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vResult = true;
            string vMessage = "";
            foreach (MunicipioCanton item in refRecords) {
                this.CurrentRecord = item;
                vResult = Validate(valAction, out vMessage) && vResult;
                if (!vMessage.IsNullOrEmpty(true)) {
                    refErrorMessage.AppendLine(vMessage);
                }
            }
            return vResult;
        }

        LibResponse ILibDataComponent<IList<MunicipioCanton>, IList<MunicipioCanton>>.SpecializedUpdate(IList<MunicipioCanton> refRecord, string valSpecializedAction) {
            throw new LibCyretra.Aos.Catching.ProgrammerMissingCodeException();
        }
        #endregion

        //Campos String  validacion
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            this.ClearValidationInfo();
            vResult = IsValidCodigoEstadoProvincia(valAction, CurrentRecord.CodigoEstadoProvincia, CurrentRecord.Codigo);
            vResult = !IsValidCodigo(valAction, CurrentRecord.CodigoEstadoProvincia, CurrentRecord.Codigo)? false :  vResult;            
            vResult = !IsValidNombre(valAction, CurrentRecord.Nombre)? false :  vResult;
            outErrorMessage = this.Information.ToString();
            return vResult;
        }
        
        bool IsValidCodigoEstadoProvincia(eAccionSR valAction, string valCodigoEstadoProvincia, string valCodigo) {
            bool vResult = true;
            // Print and delete skip the check entirely; the same early return appears in each
            // field validator.
            if (valAction == eAccionSR.Imprimir || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigoEstadoProvincia = LibString.Trim(valCodigoEstadoProvincia);
            if (valCodigoEstadoProvincia.IsNullOrEmpty(true)) {
                BuildValidationInfo(MsgRequiredField("Código EstadoProvincia"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigoEstadoProvincia, valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código EstadoProvincia", valCodigoEstadoProvincia));
                vResult = false;
            }
            return vResult;
        }
        /// <summary>
        /// Required-field check for the code, plus the same pair-duplicate test on insert. The pair
        /// is what must be unique, so a code may repeat under different states.
        /// </summary>
        bool IsValidCodigo(eAccionSR valAction, string valCodigoEstadoProvincia, string valCodigo) {
            bool vResult = true;
            if (valAction == eAccionSR.Imprimir || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (valCodigo.IsNullOrEmpty(true)) {
                BuildValidationInfo(MsgRequiredField("Código"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigoEstadoProvincia, valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                vResult = false;
            }
            return vResult;
        }
        
        /// <summary>
        /// The name only has to be non-blank after trimming; no length check is made here against
        /// the 50 characters sent as its parameter.
        /// </summary>
        bool IsValidNombre(eAccionSR valAction, string valNombre) {
            bool vResult = true;
            if (valAction == eAccionSR.Imprimir || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if (valNombre.IsNullOrEmpty(true)) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                vResult = false;
            }
            return vResult;
        }
        

        
        /// <summary>
        /// Checks the MunicipioCanton table in DbSchema for a row matching both key columns, using
        /// a search record that carries only those two values.
        /// </summary>
        bool KeyExists(string valCodigoEstadoProvincia, string valCodigo) {
            bool vResult = false;
            MunicipioCanton vRecordBusqueda = new MunicipioCanton();
            vRecordBusqueda.CodigoEstadoProvincia = valCodigoEstadoProvincia;
            vRecordBusqueda.Codigo = valCodigo;
            LibDatabase vDb = new LibDatabase();
            vResult = vDb.ExistsRecord(DbSchema + ".MunicipioCanton", "CodigoEstadoProvincia", ParametrosClave(vRecordBusqueda, false, false));
            vDb.Dispose();
            return vResult;
        }

 
        /// <summary>
        /// This overload builds the table name as DbSchema plus ".Canton", not the MunicipioCanton
        /// table used by the two-string overload.
        /// </summary>
        bool KeyExists(MunicipioCanton valRecordBusqueda) {
            bool vResult = false;
            LibDatabase vDb = new LibDatabase();
            vResult = vDb.ExistsRecord(DbSchema + ".Canton", "CodigoEstadoProvincia", ParametrosClave(valRecordBusqueda, false, false));
            vDb.Dispose();
            return vResult;
        }
      

        #region ILibDataFKSearch Members

        /// <summary>
        /// Fills refResulset with the lookup result and reports true only when a document came back
        /// whose root element has at least one child node; an empty root yields false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            LibDatabase cnnLoadFk = new LibDatabase();
            refResulset = cnnLoadFk.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            cnnLoadFk.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                vResult = true;
            }
            return vResult;
        }
      
        #endregion

        #region ILibDataImport Members
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(System.Xml.XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                string vMsg = "";
                int vCount = 0;
                LibXmlResult vResult = new LibXmlResult();
                vResult.AddTitle("Importación MunicipioCantón");
                List<MunicipioCanton> vBinding = ParseToListEntity(refRecord);
                LibDatabase cnnInsert = new LibDatabase();
                int vTotal = vBinding.Count();
                foreach (MunicipioCanton vEntity in vBinding) {
                    try {
                        // The text shows the count before this insert, so with three rows the
                        // messages read 0, 1 and 2 of 3.
                        vMsg = string.Format("Insertando {0:n0} de {1:n0}", vCount, vTotal);
                        cnnInsert.ExecSpNonQueryNonTransaction(cnnInsert.ToSpName(this.DbSchema, "MunicipioCantonINST"), ParametrosActualizacion(vEntity, eAccionSR.Insertar));
                    } catch (System.Data.SqlClient.SqlException e) {
                        if (LibExceptionMng.IsPrimaryKeyViolation(e)) {
                            vResult.AddDetailWithAttribute(vEntity.CodigoEstadoProvincia, "Ya existe", eXmlResultType.DetailFromSection);
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after each insert attempt, so the row just tried is
                    // kept but not counted in the progress report.
                    if (valManager.CancellationPending) {
                        break;
                    }
                    vCount++;
                    // The final-message flag is set only on the last row and only when the caller
                    // asked for messages. With vTotal 3, it becomes true on the third report.
                    valManager.ReportProgress(vCount, "Ejecutando por favor espere...", vMsg, valShowMessage && vCount >= vTotal);
                }
                cnnInsert.Dispose();
                return vResult;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Every GpResult element anywhere in the document becomes one entity. A missing child
        /// element leaves that field at whatever Clear() set, and fldOrigen is copied as the raw
        /// element text.
        /// </summary>
        List<MunicipioCanton> ParseToListEntity(XmlReader valXmlEntity) {
            List<MunicipioCanton> vResult = new List<MunicipioCanton>();
            XDocument vXmlEntity = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> vValue = from vRecord in vXmlEntity.Descendants("GpResult") select vRecord;
            MunicipioCanton vEntity;
            foreach (XElement vRecord in vValue) {
                vEntity = new MunicipioCanton();
                vEntity.Clear();
                if (!object.ReferenceEquals(vRecord.Element("CodigoEstadoProvincia"), null)) { vEntity.CodigoEstadoProvincia = vRecord.Element("CodigoEstadoProvincia").Value; }
                if (!object.ReferenceEquals(vRecord.Element("Codigo"), null)) { vEntity.Codigo = vRecord.Element("Codigo").Value; }
                if (!object.ReferenceEquals(vRecord.Element("Nombre"), null)) { vEntity.Nombre = vRecord.Element("Nombre").Value; }
                if (!object.ReferenceEquals(vRecord.Element("fldOrigen"), null)) { vEntity.fldOrigen = vRecord.Element("fldOrigen").Value; }
                vResult.Add(vEntity);
            }
            return vResult;
        }
        #endregion
    }
}
