/*
 * Reads and writes municipality records in the "Comun" schema. It turns Municipio objects into
 * stored-procedure parameter strings, runs the insert, update and delete procedures, loads lists
 * or XML from a procedure or a raw query, and bulk-imports records from XML. Insert, Update and
 * Delete store the first record of the list in CurrentRecord and run Validate against it before
 * building parameters and calling the procedure. A failed validation throws
 * CyretraValidationException. Each database call opens its own LibDatabase and disposes it
 * afterwards, so no connection is kept between calls.
 */
namespace Cyretra.Comun.Dal.TablasGen {
    using System;
    using System.Linq;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Security.Permissions;
    using System.Threading;
    using LibCyretra.Aos.Base;
    using LibCyretra.Aos.Base.Dal;
    using LibCyretra.Aos.Catching;
    using LibCyretra.Aos.Dal;
    using LibCyretra.Aos.Dal.Brl;
    using LibCyretra.Aos.Brl;
    using Cyretra.Comun.Ccl.TablasGen;

    public class clsMunicipioDat : LibData, ILibDataComponentWithSearch<IList<Municipio>, IList<Municipio>>, ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// Validate and the IsValid helpers read the record under test from here. Delete, Insert,
        /// Update and ValidateAll assign it first, so it always holds the last record processed.
        /// Because this is instance state, calls on one instance must not overlap.
        /// </summary>
        Municipio _CurrentRecord;
        Municipio CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        
        /// <summary>
        /// The schema set here is used by ToSpName and by the table names in KeyExists and Import.
        /// For example, KeyExists looks in "Comun.Municipio".
        /// </summary>
        public clsMunicipioDat() {
            DbSchema = "Comun";
        }
        
        /// <summary>
        /// Builds the full parameter set used by the insert, update and import procedures. Strings
        /// are sent with their maximum lengths: 10 for Codigo and 100 for the names. The operator
        /// login is read from the thread principal, so the identity must be a CustomIdentity.
        /// Otherwise the `as` cast yields null and reading Login throws.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Municipio valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("Codigo", valRecord.Codigo, 10);
            vParams.AddInString("NombreMunicipio", valRecord.NombreMunicipio, 100);
            vParams.AddInString("NombreRpx", valRecord.NombreRpx, 100);
            vParams.AddInString("NombreTxt", valRecord.NombreTxt, 100);
            vParams.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            vParams.AddInString("NombreOperador", (Thread.CurrentPrincipal.Identity as CustomIdentity).Login, 20);
            vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only updates send the record's timestamp. Inserts, including the import path, omit
            // it.
            if (valAction == eAccionSR.Modificar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }            
            vResult = vParams.Get();
            return vResult;
        }
        
        /// <summary>
        /// Builds key-only parameters. Delete asks for both the timestamp and the return parameter,
        /// while KeyExists asks for neither and sends just Codigo.
        /// </summary>
        private StringBuilder ParametrosClave(Municipio valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {                        
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if (valAddReturnParameter) {
                vParams.AddReturn();
            }
            vParams.AddInString("Codigo", valRecord.Codigo, 10);            
            if (valIncludeTimestamp) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }
        
        /// <summary>
        /// Only an Eliminar action is checked; every other action succeeds at once. The name of
        /// each dependent table that still references the code is appended on its own line. For
        /// example, a code used only in Comun.MunicipioCiudad yields the single line "Municipio
        /// Ciudad". A non-empty list means failure, which is reported by throwing rather than by
        /// returning a false response.
        /// </summary>
        LibResponse ILibDataComponent<IList<Municipio>, IList<Municipio>>.CanBeChoosen(IList<Municipio> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            Municipio vCurrent = refRecord[0];
            StringBuilder vMessage = new StringBuilder();
            string vMsg = "";
            LibDatabase vDb = new LibDatabase();
            if (valAction == eAccionSR.Eliminar) {
                if (vDb.ExistsValue("Comun.MunicipioCiudad", "CodigoMunicipio", vDb.InsSql.ToSqlValue(vCurrent.Codigo), true)) {
                    vMessage.AppendLine("Municipio Ciudad");
                }
                if (vDb.ExistsValue("Comun.ClasificadorActividadEconomica", "CodigoMunicipio", vDb.InsSql.ToSqlValue(vCurrent.Codigo), true)) {
                    vMessage.AppendLine("Clasificador Actividad Economica");
                }
                if (vMessage.Length == 0) {
                    vResult.Success = true;
                }
            } else {
                vResult.Success = true;
            }
            // Disposing before the throw keeps the exception from skipping the release of the
            // connection.
            vDb.Dispose();
            if (!vResult.Success){
                vMsg = LibResMsg.InfoForeignKeyCanNotBeDeleted(vMessage.ToString()); 
                 throw new CyretraAlertException(vMsg);
            }
            return vResult;
        }
        
        /// <summary>
        /// Requires the Tablas.Eliminar role. Validate with Eliminar skips both field checks, so
        /// the delete goes on to the MunicipioDEL procedure with the key and the timestamp. The
        /// dependent-table check in CanBeChoosen is not called from here.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role="Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Municipio>, IList<Municipio>>.Delete(IList<Municipio> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMsg = "";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Eliminar, out vMsg)) {
                LibDatabase vDb = new LibDatabase();
                vResult.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MunicipioDEL"), ParametrosClave(CurrentRecord, true, true));
                vDb.Dispose();
            } else {
                throw new CyretraValidationException(vMsg);
            }            
            return vResult;
        }
        
        /// <summary>
        /// For SpName the name is prefixed with the schema through ToSpName. For SqlQuery the text
        /// is run as given. Any other type throws ProgrammerMissingCodeException.
        /// </summary>
        IList<Municipio> ILibDataComponent<IList<Municipio>, IList<Municipio>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Municipio> vResult = new List<Municipio>();
            LibDatabase vDb = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = vDb.ToSpName(DbSchema, valProcessMessage);
                    vResult = vDb.LoadFromSp<Municipio>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
                case eProcessMessageType.SqlQuery:
                    vResult = vDb.LoadData<Municipio>(valProcessMessage, CmdTimeOut, valParameters);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDb.Dispose();
            return vResult;
        }

        /// <summary>
        /// Requires the Tablas.Insertar role. If ExecuteProcessBeforeInsert returns false, the
        /// response is returned without touching the database. The duplicate-code check happens
        /// inside Validate.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role="Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Municipio>, IList<Municipio>>.Insert(IList<Municipio> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMsg = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out vMsg)) {
                    LibDatabase vDb = new LibDatabase();
                    vResult.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MunicipioINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    vDb.Dispose();
                } else {
                    throw new CyretraValidationException(vMsg);
                }  
            }
            return vResult;
        }

        /// <summary>
        /// Unlike GetData, the SpName branch passes the name straight to LoadFromSp without
        /// ToSpName, so the caller must supply the full procedure name.
        /// </summary>
        XElement ILibDataComponent<IList<Municipio>, IList<Municipio>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase vDb = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    vResult = LibXml.ToXElement((vDb.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut)));
                    break;
                case eProcessMessageType.SqlQuery:
                    vResult = LibXml.ToXElement(vDb.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDb.Dispose();
            return vResult;
        }
        
        /// <summary>
        /// Requires the Tablas.Modificar role. The update parameters include the record's
        /// timestamp, and Codigo is not checked for existence here.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role="Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Municipio>, IList<Municipio>>.Update(IList<Municipio> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMsg = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()) {
                if (Validate(eAccionSR.Modificar , out vMsg)) {
                    LibDatabase vDb = new LibDatabase();
                    vResult.Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MunicipioUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
                    vDb.Dispose();
                } else {
                    throw new CyretraValidationException(vMsg);
                }
            }
            return vResult;
        }
        
        /// <summary>
        /// Validates every record instead of stopping at the first failure. Validate is placed
        /// before &amp;&amp; so it still runs once vResult is false. For example, with records A
        /// invalid and B valid the result is false, and A's messages are collected. Blank messages
        /// are not appended.
        /// </summary>
        bool ILibDataComponent<IList<Municipio>, IList<Municipio>>.ValidateAll(IList<Municipio> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vResult = true;
            string vMsg = "";
            foreach(var vItem in refRecords) {
                CurrentRecord = vItem;
                vResult = Validate(valAction, out vMsg) && vResult;
                if (!LibString.IsNullOrEmpty(vMsg, true)) {
                    refErrorMessage.AppendLine(vMsg);
                }
            }
            return vResult;
        }
        
        LibResponse ILibDataComponent<IList<Municipio>, IList<Municipio>>.SpecializedUpdate(IList<Municipio> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }
        
        /// <summary>
        /// ClearValidationInfo runs first so messages from a previously validated record are not
        /// carried over. Both checks always run, because the second result is combined after the
        /// call, so all missing fields are reported together.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {            
            bool vResult = true;
            ClearValidationInfo();
            vResult = IsValidCodigo(valAction, CurrentRecord.Codigo);
            vResult = IsValidNombreMunicipio(valAction, CurrentRecord.NombreMunicipio) && vResult;
            outErrorMessage = Information.ToString();
            return vResult;
        }
        
        /// <summary>
        /// Skips checking for FijarValoresPorDefecto and Eliminar. The value is trimmed first, so a
        /// code of only spaces counts as missing. The database duplicate lookup runs only on
        /// Insertar.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool vResult = true;
            if (valAction == eAccionSR.FijarValoresPorDefecto || valAction == eAccionSR.Eliminar) {
               return vResult;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)) {
                BuildValidationInfo(MsgRequiredField("Código"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                vResult = false;
            }
            return vResult;
        }

        /// <summary>
        /// Same skip rule as IsValidCodigo. A name is required for insert and update, and a name of
        /// only spaces counts as missing.
        /// </summary>
        private bool IsValidNombreMunicipio(eAccionSR valAction, string valNombreMunicipio) {
            bool vResult = true;
            if (valAction == eAccionSR.FijarValoresPorDefecto || valAction == eAccionSR.Eliminar) {
               return vResult;
            }
            valNombreMunicipio = LibString.Trim(valNombreMunicipio);
            if (LibString.IsNullOrEmpty(valNombreMunicipio, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre Municipio"));
                vResult = false;
            }
            return vResult;
        }

        /// <summary>
        /// Wraps the code in a temporary Municipio so ParametrosClave can be reused, without the
        /// return and timestamp parameters.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool vResult = false;
            Municipio vRecordBusqueda = new Municipio();
            vRecordBusqueda.Codigo = valCodigo;
            LibDatabase vDb = new LibDatabase();
            vResult = vDb.ExistsRecord(DbSchema + ".Municipio", "Codigo", ParametrosClave(vRecordBusqueda, false, false));
            vDb.Dispose();
            return vResult;
        }
        
        /// <summary>
        /// Same lookup as the string overload, but with a record the caller has already filled.
        /// </summary>
        private bool KeyExists(Municipio valRecordBusqueda) {
            bool vResult = false;
            LibDatabase vDb = new LibDatabase();
            vResult = vDb.ExistsRecord(DbSchema + ".Municipio", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
            vDb.Dispose();
            return vResult;
        }
        
        /// <summary>
        /// Returns true only when a document came back whose root element has children. A null
        /// document, a missing root or an empty result gives false. valType is not consulted;
        /// LoadForConnect is used for every type.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            LibDatabase vDb = new LibDatabase();
            refResulset = vDb.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            vDb.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                vResult = true;
            }
            return vResult;
        }
        
        /// <summary>
        /// Each GpResult element anywhere in the document becomes one record. Element(...).Value
        /// throws if any of the five child elements is missing. The fldOrigen text is converted
        /// through LibConvert.DbValueToEnum.
        /// </summary>
        private IList<Municipio> ParseToListEntity(XmlReader valXmlEntityReader, eAccionSR valAction) {
            IList<Municipio> vResult = new List<Municipio>();
            Municipio vRecord;            
            XDocument vXmlDocument = XDocument.Load(valXmlEntityReader);
            IEnumerable<XElement> vList  = (from vRecordDat in vXmlDocument.Descendants("GpResult") select vRecordDat);
            foreach (var vItem in vList) {
                vRecord = new Municipio();
                vRecord.Codigo = vItem.Element("Codigo").Value;
                vRecord.NombreMunicipio = vItem.Element("NombreMunicipio").Value;
                vRecord.NombreRpx = vItem.Element("NombreRpx").Value;
                vRecord.NombreTxt = vItem.Element("NombreTxt").Value;
                vRecord.fldOrigenAsEnum = (eInsertSource)LibConvert.DbValueToEnum(vItem.Element("fldOrigen").Value);
                vResult.Add(vRecord);
            }            
            return vResult;
        }

        /// <summary>
        /// Requires the Tablas.Insertar role. All records are parsed before any insert, so
        /// malformed XML fails before anything is written.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role="Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                string vStrMessage = "";
                int vI = 0;
                LibXmlResult vResult = new LibXmlResult();
                vResult.AddTitle("Importación Municipio");                
                var vRecords = ParseToListEntity(refRecord, eAccionSR.Insertar);
                LibDatabase vDb = new LibDatabase();
                int vTotal = vRecords.Count();
                foreach (Municipio vCurrRecord in vRecords) {                    
                    try {
                        // The message is built before vI is incremented, so with three records the
                        // texts read 0, 1 and 2 of 3, while ReportProgress receives 1, 2 and 3.
                        vStrMessage = string.Format("Insertando {0:n0} de {1:n0}", vI, vTotal);
                        LibDbo vDbo = new LibDbo();
                        // The procedure's existence is checked once per record. If
                        // Comun.Gp_MunicipioINST is absent, the record is skipped without an error
                        // but still counted in the progress.
                        if (vDbo.Exists(DbSchema + ".Gp_MunicipioINST", eDboType.StoreProcedure)) {
                            vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "MunicipioINST"), ParametrosActualizacion(vCurrRecord, eAccionSR.Insertar));
                        }
                    } catch (SqlException vSqlException) {
                        if (LibExceptionMng.IsPrimaryKeyViolation(vSqlException)) {
                            vResult.AddDetailWithAttribute(vCurrRecord.Codigo, "Ya existe", eXmlResultType.Error);
                        } else {
                            throw;
                        }                        
                    } catch (CyretraException vActionException) {
                        // A Cyretra exception is recorded as a duplicate only when its message
                        // contains the unique-key text. Any other message is rethrown.
                        if (LibString.S1IsInS2("Ya existe la clave única.", vActionException.Message)) {                            
                            vResult.AddDetailWithAttribute(vCurrRecord.Codigo, "Ya existe", eXmlResultType.Error);
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after the current record has been attempted. A break
                    // leaves the remaining records unprocessed and returns the results gathered so
                    // far.
                    if (valManager.CancellationPending ) {
                        break;
                    }
                    ++vI;
                    // The final flag passes valShowMessage only once vI reaches vTotal; every
                    // earlier report passes false.
                    valManager.ReportProgress(vI, "Ejecutando por favor espere...", vStrMessage, vI < vTotal ? false : valShowMessage);
                }
                vDb.Dispose();
                return vResult;
            } catch (Exception) {
                throw;
            }
        }
    } 
}
