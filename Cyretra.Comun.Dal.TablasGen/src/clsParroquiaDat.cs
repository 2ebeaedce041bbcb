/*
 * Stores and reads parroquia records in the "Comun" schema, each keyed by three codes: state or
 * province, municipality or canton, and its own code. Insert, Update and Delete each load the
 * first list item into CurrentRecord, run Validate on it, and then call a stored procedure named
 * from the schema plus a suffix. Parameters come from ParametrosActualizacion for writes and from
 * ParametrosClave for key-only calls. Validation gathers messages through the base class's
 * BuildValidationInfo and Information, and insert also checks that the composite key is not
 * already in the table. Reads go through GetData, QueryInfo and ConnectFk, while Import parses XML
 * rows and inserts them one at a time with progress reporting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.DefGen;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using Modelo = Cyretra.Comun.Ccl.TablasGen;
using System.Security.Permissions;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// Every interface member is implemented explicitly, so callers reach them only through a
    /// reference of the interface type, not through clsParroquiaDat itself.
    /// </summary>
    public class clsParroquiaDat : LibData, ILibDataComponentWithSearch<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>, ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// Validate and its helpers read this record. Insert, Update, Delete and ValidateAll
        /// overwrite it before each validation, so the instance keeps state between calls.
        /// </summary>
        Modelo.Parroquia _CurrentRecord;
        Modelo.Parroquia CurrentRecord {
            get {
                return _CurrentRecord;
            }
            set {
                _CurrentRecord = value;
            }
        }
        public clsParroquiaDat() {
            // This schema is used both when ToSpName qualifies procedure names and when KeyExists
            // builds the table name "Comun.Parroquia".
            DbSchema = "Comun";
        }

        /// <summary>
        /// Builds the write parameters in this order: a return parameter, then the three key codes
        /// (2 characters each), the name (50), the origin in its database enum form, the current
        /// login (10) and today's date.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Modelo.Parroquia valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("CodigoEstadoProvincia", valRecord.CodigoEstadoProvincia, 2);
            vParams.AddInString("CodigoMunicipioCanton", valRecord.CodigoMunicipioCanton, 2);
            vParams.AddInString("Codigo", valRecord.Codigo, 2);
            vParams.AddInString("Nombre", valRecord.Nombre, 50);
            vParams.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            // The cast requires the thread principal's identity to be a CustomIdentity; any other
            // identity type throws InvalidCastException here.
            vParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 10);
            vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only Modificar adds the record's timestamp, so the parameter list for insert and
            // import is one entry shorter than the one for update.
            if(valAction == eAccionSR.Modificar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }

        /// <summary>
        /// Delete passes (true, true) to send the return parameter and the timestamp with the key.
        /// KeyExists passes (false, false), so only the three codes act as the lookup filter.
        /// </summary>
        private StringBuilder ParametrosClave(Modelo.Parroquia valRecord, Boolean valIncludeTimestamp, Boolean valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if(valAddReturnParameter) {
                vParams.AddReturn();
            }
            vParams.AddInString("CodigoEstadoProvincia", valRecord.CodigoEstadoProvincia, 2);
            vParams.AddInString("CodigoMunicipioCanton", valRecord.CodigoMunicipioCanton, 2);
            vParams.AddInString("Codigo", valRecord.Codigo, 2);
            if(valIncludeTimestamp) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }

        /// <summary>
        /// For Eliminar, success depends on vOut being empty, and every other action is accepted. A
        /// false result is never returned; instead the text in vOut is turned into a foreign-key
        /// alert exception.
        /// </summary>
        LibResponse ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.CanBeChoosen(IList<Modelo.Parroquia> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            Modelo.Parroquia vRecord = refRecord[0];
            StringBuilder vOut = new StringBuilder();
            String vInfo = "";
            LibDatabase vDB = new LibDatabase();
            if(valAction == eAccionSR.Eliminar) {
                if(vOut.Length == 0) {
                    vResult.Success = true;
                }
            } else {
                vResult.Success = true;
            }
            vDB.Dispose();
            if(!vResult.Success) {
                vInfo = LibResMsg.InfoForeignKeyCanNotBeDeleted(vOut.ToString());
                throw new CyretraAlertException(vInfo);
            }
            return vResult;
        }

        /// <summary>
        /// The PrincipalPermission demand rejects, with a SecurityException, any caller whose
        /// principal is not in role "Tablas.Eliminar".
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.Delete(IList<Modelo.Parroquia> refRecord) {
            LibResponse vResult = new LibResponse();
            String vErrors = "";
            // Only the first list element is deleted, and an empty list makes the indexer throw.
            CurrentRecord = refRecord[0];
            // For Eliminar each field check returns true at once, so Validate passes and the DEL
            // procedure runs with the key, timestamp and return parameter.
            if(Validate(eAccionSR.Eliminar, out vErrors)) {
                LibDatabase vDB;
                vDB = new LibDatabase();
                vResult.Success = vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "ParroquiaDEL"), ParametrosClave(CurrentRecord, true, true));
                vDB.Dispose();
            } else {
                throw new CyretraValidationException(vErrors);
            }
            return vResult;
        }

        /// <summary>
        /// Only SpName is supported. The bare procedure name is qualified with DbSchema, and the
        /// rows are mapped into Parroquia objects. Any other message type throws
        /// ProgrammerMissingCodeException.
        /// </summary>
        IList<Modelo.Parroquia> ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Modelo.Parroquia> vResult = new List<Modelo.Parroquia>();
            LibDatabase vDB = new LibDatabase();
            switch(valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = vDB.ToSpName(DbSchema, valProcessMessage);
                    vResult = vDB.LoadFromSp<Modelo.Parroquia>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDB.Dispose();
            return vResult;
        }


        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.Insert(IList<Modelo.Parroquia> refRecord) {
            LibResponse vResult = new LibResponse();
            String vErrors = "";
            CurrentRecord = refRecord[0];
            // When ExecuteProcessBeforeInsert returns false, nothing is validated or written, and
            // the response is returned as it was constructed.
            if(ExecuteProcessBeforeInsert()) {
                // A validation failure throws CyretraValidationException with the gathered
                // messages instead of returning an unsuccessful response.
                if(Validate(eAccionSR.Insertar, out vErrors)) {
                    LibDatabase vDB;
                    vDB = new LibDatabase();
                    vResult.Success = vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "ParroquiaINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    vDB.Dispose();
                } else {
                    throw new CyretraValidationException(vErrors);
                }
            }
            return vResult;
        }

        /// <summary>
        /// Unlike GetData, the SpName branch passes valProcessMessage as given, without ToSpName.
        /// QueryLibCyretra runs the text through LoadData, and both branches convert the result to
        /// an XElement.
        /// </summary>
        XElement ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase vDB = new LibDatabase();
            switch(valType) {
                case eProcessMessageType.SpName:
                    vResult = vDB.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut).ToXElement();
                    break;
                case eProcessMessageType.QueryLibCyretra:
                    vResult = vDB.LoadData(valProcessMessage, CmdTimeOut, valParameters).ToXElement();
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDB.Dispose();
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.Update(IList<Modelo.Parroquia> refRecord) {
            LibResponse vResult = new LibResponse();
            String vErrors = "";
            CurrentRecord = refRecord[0];
            // Follows the same pattern as Insert, gated by ExecuteProcessBeforeUpdate. Here
            // ParametrosActualizacion adds the timestamp because the action is Modificar.
            if(ExecuteProcessBeforeUpdate()) {
                if(Validate(eAccionSR.Modificar, out vErrors)) {
                    LibDatabase vDB;
                    vDB = new LibDatabase();
                    vResult.Success = vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "ParroquiaUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
                    vDB.Dispose();
                } else {
                    throw new CyretraValidationException(vErrors);
                }
            }
            return vResult;
        }

        bool ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.ValidateAll(IList<Modelo.Parroquia> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool Result = true;
            String vValidateMessage = "";
            foreach(Modelo.Parroquia vItem in refRecords) {
                CurrentRecord = vItem;
                // Validate is placed before "&& Result" so it still runs for every record after a
                // failure. For three records where only the second fails, Result goes true, false,
                // false, and only the second record's messages are appended.
                Result = Validate(valAction, out vValidateMessage) && Result;
                if(!vValidateMessage.IsNullOrEmpty()) {
                    refErrorMessage.AppendLine(vValidateMessage);
                }
            }
            return Result;
        }

        /// <summary>
        /// No specialized action is handled; every call throws ProgrammerMissingCodeException.
        /// </summary>
        LibResponse ILibDataComponent<IList<Modelo.Parroquia>, IList<Modelo.Parroquia>>.SpecializedUpdate(IList<Modelo.Parroquia> refRecord, String valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool Result = true;
            // Clearing first keeps messages from a previously validated record out of this one,
            // which matters because ValidateAll reuses the same instance.
            ClearValidationInfo();

            // Each check runs whatever the earlier ones returned, so all messages are gathered,
            // and Result can only change from true to false.
            Result = IsValidCodigoEstadoProvincia(valAction, CurrentRecord.CodigoEstadoProvincia, CurrentRecord.CodigoMunicipioCanton, CurrentRecord.Codigo);
            Result = !IsValidCodigoMunicipioCanton(valAction, CurrentRecord.CodigoEstadoProvincia, CurrentRecord.CodigoMunicipioCanton, CurrentRecord.Codigo) ? false : Result;
            Result = !IsValidCodigo(valAction, CurrentRecord.CodigoEstadoProvincia, CurrentRecord.CodigoMunicipioCanton, CurrentRecord.Codigo) ? false : Result;
            Result = !IsValidNombre(valAction, CurrentRecord.Nombre) ? false : Result;

            // The returned text is whatever BuildValidationInfo added during the checks above, and
            // it is empty when all of them passed.
            outErrorMessage = Information.ToString();
            return Result;
        }//fin de validar

        /// <summary>
        /// The code is required after trimming, and on insert the whole three-part key must not
        /// already exist.
        /// </summary>
        private bool IsValidCodigoEstadoProvincia(eAccionSR valAction, String valCodigoEstadoProvincia, String valCodigoMunicipioCanton, String valCodigo) {
            bool Result = true;
            // Consultar and Eliminar skip every check in this helper and in the three that follow.
            if(valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigoEstadoProvincia = LibString.Trim(valCodigoEstadoProvincia);
            if(valCodigoEstadoProvincia.IsNullOrEmpty()) {
                BuildValidationInfo(MsgRequiredField("Código EstadoProvincia"));
                Result = false;
            } else if(valAction == eAccionSR.Insertar && KeyExists(valCodigoEstadoProvincia,valCodigoMunicipioCanton,valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código EstadoProvincia", valCodigoEstadoProvincia));
                Result = false;
            }
            return Result;
        }//fin de IsValidCodigoEstadoProvincia

        /// <summary>
        /// Applies the same rule as IsValidCodigoEstadoProvincia, reporting against the
        /// municipality or canton field.
        /// </summary>
        private bool IsValidCodigoMunicipioCanton(eAccionSR valAction, String valCodigoEstadoProvincia, String valCodigoMunicipioCanton, String valCodigo) {
            bool Result = true;
            if(valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigoMunicipioCanton = LibString.Trim(valCodigoMunicipioCanton);
            if(valCodigoMunicipioCanton.IsNullOrEmpty()) {
                BuildValidationInfo(MsgRequiredField("Código MunicipioCantón"));
                Result = false;
            } else if(valAction == eAccionSR.Insertar && KeyExists(valCodigoEstadoProvincia,valCodigoMunicipioCanton,valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código MunicipioCantón", valCodigoMunicipioCanton));
                Result = false;
            }
            return Result;
        }//fin de IsValidCodigoMunicipioCanton

        /// <summary>
        /// Applies the same rule again, reporting against the record's own code.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, String valCodigoEstadoProvincia, String valCodigoMunicipioCanton, String valCodigo) {
            bool Result = true;
            if(valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if(valCodigo.IsNullOrEmpty()) {
                BuildValidationInfo(MsgRequiredField("Código"));
                Result = false;
            } else if(valAction == eAccionSR.Insertar && KeyExists(valCodigoEstadoProvincia,valCodigoMunicipioCanton,valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                Result = false;
            }
            return Result;
        }//fin de IsValidCodigo

        /// <summary>
        /// The name is only required to be non-blank after trimming; its uniqueness is not checked.
        /// </summary>
        private bool IsValidNombre(eAccionSR valAction, String valNombre) {
            bool Result = true;
            if(valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if(valNombre.IsNullOrEmpty()) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                Result = false;
            }
            return Result;
        }//fin de IsValidNombre

        /// <summary>
        /// Wraps the three codes in a search record and asks ExistsRecord about "Comun.Parroquia",
        /// naming "CodigoEstadoProvincia" as the field and sending the key parameters without a
        /// return parameter or timestamp.
        /// </summary>
        private bool KeyExists(String valCodigoEstadoProvincia, String valCodigoMunicipioCanton, String valCodigo) {
            bool Result = false;
            Modelo.Parroquia vRecordBusqueda = new Modelo.Parroquia();
            vRecordBusqueda.CodigoEstadoProvincia = valCodigoEstadoProvincia;
            vRecordBusqueda.CodigoMunicipioCanton = valCodigoMunicipioCanton;
            vRecordBusqueda.Codigo = valCodigo;
            LibDatabase vDB = new LibDatabase();
            Result = vDB.ExistsRecord(DbSchema + ".Parroquia", "CodigoEstadoProvincia", ParametrosClave(vRecordBusqueda, false, false));
            vDB.Dispose();
            return Result;
        }//fin de KeyExists

        /// <summary>
        /// Performs the same lookup as the overload above, but for a record the caller has already
        /// filled.
        /// </summary>
        private bool KeyExists(Modelo.Parroquia valRecordBusqueda) {
            bool Result = false;
            LibDatabase vDB = new LibDatabase();
            Result = vDB.ExistsRecord(DbSchema + ".Parroquia", "CodigoEstadoProvincia", ParametrosClave(valRecordBusqueda, false, false));
            vDB.Dispose();
            return Result;
        }//fin de KeyExists

        /// <summary>
        /// The ref document is replaced by the load result even when this returns false. True is
        /// returned only when the document has a root element with at least one child node.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool Result = false;
            LibDatabase vDB = new LibDatabase();
            refResulset = vDB.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            vDB.Dispose();
            if(refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                Result = true;
            }
            return Result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                String vMsg = "";
                int vContador = 0;
                LibXmlResult vResult = new LibXmlResult();
                vResult.AddTitle("Importación Parroquia");
                // The whole XML is parsed into a list before any insert runs, so a malformed
                // document fails before anything is written.
                List<Modelo.Parroquia> vListaRecord = ParseToListEntity(refRecord);
                LibDatabase vDB = new LibDatabase();
                int vRecordCount = vListaRecord.Count();
                foreach(var vitem in vListaRecord) {
                    try {
                        // The message uses the counter before it is incremented, so the first
                        // record reads "Insertando 0 de N".
                        vMsg = String.Format("Insertando {0:n0} de {1:n0}", vContador, vRecordCount);
                        // Rows go straight to the ParroquiaINST procedure with insert parameters;
                        // Validate is not called for imported records.
                        vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "ParroquiaINST"), ParametrosActualizacion(vitem, eAccionSR.Insertar));
                    } catch(CyretraException vEx) {
                        // A CyretraException is recorded as an error detail under the record's
                        // name, and the loop continues. Any other exception type leaves the
                        // method.
                        vResult.AddDetailWithAttribute(vitem.Nombre, "ERROR: " + vEx.Message, eXmlResultType.Error);
                    }
                    // Cancellation is checked after the current record has been attempted, so that
                    // record is processed, but no progress is reported for it before the loop
                    // stops.
                    if(valManager.CancellationPending) {
                        break;
                    }
                    vContador++;
                    // The final flag is valShowMessage only when the counter reaches the total.
                    // For three records the flags are false, false, valShowMessage.
                    valManager.ReportProgress(vContador, "Ejecutando por favor espere...", vMsg, vContador < vRecordCount ? false : valShowMessage);
                }
                vDB.Dispose();
                // The result XML is written to ErrorImportacion.txt in the current directory,
                // replacing any existing file, even when no errors were recorded.
                using(StreamWriter vFileError = new StreamWriter(Path.Combine(Environment.CurrentDirectory, "ErrorImportacion.txt"))) {
                    vFileError.WriteLine(vResult.XmlDoc.InnerXml);
                }
                return vResult;
            } catch(Exception) {
                throw;
            }
        }

        /// <summary>
        /// Each GpResult descendant becomes one record. Clear sets its defaults first, so a missing
        /// child element leaves that field at its cleared value.
        /// </summary>
        private List<Modelo.Parroquia> ParseToListEntity(XmlReader valXmlEntity) {
            List<Modelo.Parroquia> vResult = new List<Modelo.Parroquia>();
            XDocument doc = XDocument.Load(valXmlEntity);
            var vRecords = from vRecord in doc.Descendants("GpResult")
                           select vRecord;
            foreach(XElement vElemento in vRecords) {
                Modelo.Parroquia vItemRecord = new Modelo.Parroquia();
                vItemRecord.Clear();
                if(vElemento.Element("CodigoEstadoProvincia") != null) {
                    vItemRecord.CodigoEstadoProvincia = vElemento.Element("CodigoEstadoProvincia").Value;
                }
                if(vElemento.Element("CodigoMunicipioCanton") != null) {
                    vItemRecord.CodigoMunicipioCanton = vElemento.Element("CodigoMunicipioCanton").Value;
                }
                if(vElemento.Element("Codigo") != null) {
                    vItemRecord.Codigo = vElemento.Element("Codigo").Value;
                }
                if(vElemento.Element("Nombre") != null) {
                    vItemRecord.Nombre = vElemento.Element("Nombre").Value;
                }
                if(vElemento.Element("fldOrigen") != null) {
                    // The origin is assigned from the element's raw text, not from an enum.
                    vItemRecord.fldOrigen = vElemento.Element("fldOrigen").Value;
                }
                vResult.Add(vItemRecord);
            }
            return vResult;
        }
    }//End of class clsParroquiaDat

}//End of namespace Cyretra.Comun.Dal.TablasGen
