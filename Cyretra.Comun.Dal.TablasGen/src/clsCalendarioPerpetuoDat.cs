/*
 * Stores CalendarioPerpetuo records, each a master row with numbered CalendarioPerpetuoDetalle
 * lines, by calling stored procedures in the Comun schema, and also serves foreign-key lookups and
 * XML import. Insert, Update and Delete first put the incoming record in CurrentRecord. They then
 * validate it, and only after that do they write through the one shared LibTrn. That transaction
 * is committed on success and rolled back in a finally block when the response is not successful.
 * Validation messages collect in the base class's Information, and a failed check is thrown as a
 * Cyretra exception. Import works outside that transaction: it inserts each parsed record on its
 * own and reports progress as it goes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Threading;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Catching;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsCalendarioPerpetuoDat : LibData, ILibDataMasterComponentWithSearch<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>> ,ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// One transaction object serves every write in this instance, and it is also handed to the
        /// detail data class, so master and detail writes go through the same LibTrn.
        /// </summary>
        LibTrn insTrn;
        /// <summary>
        /// Validate and its helpers read this field instead of taking a parameter, so every caller
        /// must assign it before calling Validate.
        /// </summary>
        CalendarioPerpetuo _CurrentRecord;
        CalendarioPerpetuo CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        
        /// <summary>
        /// The schema set here qualifies every table name and stored procedure name built later
        /// with DbSchema.
        /// </summary>
        public clsCalendarioPerpetuoDat() {
            DbSchema = "Comun";
            insTrn = new LibTrn();
        }

        /// <summary>
        /// Builds the parameter list shared by the INS, UPD and INST procedures; the string widths
        /// (4, 50, 10) are the maximum lengths passed for Codigo, Descripcion and the operator
        /// name.
        /// </summary>
        StringBuilder ParametrosActualizacion(CalendarioPerpetuo valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vPar = new LibGpParams();
            vPar.AddReturn();
            vPar.AddInDateFormat("DateFormat");
            vPar.AddInString("Codigo", valRecord.Codigo, 4);
            vPar.AddInDateTime("Fecha", valRecord.Fecha);
            vPar.AddInString("Descripcion", valRecord.Descripcion, 50);
            vPar.AddInEnum("TipoDeFeriado", valRecord.TipoDeFeriadoAsDB);
            vPar.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            // The cast to CustomIdentity throws InvalidCastException if the current principal
            // carries a different identity type, so writes need the application's own login in
            // place.
            vPar.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 10);
            vPar.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only Modificar sends the timestamp, so the insert procedures get one parameter fewer
            // than the update procedure.
            if (valAction == eAccionSR.Modificar) {
                vPar.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vPar.Get();
            return vResult;
        }

        /// <summary>
        /// Builds the key parameters; Delete asks for the timestamp and the return value, while
        /// KeyExists asks for the bare Codigo only.
        /// </summary>
        StringBuilder ParametrosClave(CalendarioPerpetuo valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vPar = new LibGpParams();
            if (valAddReturnParameter) {
                vPar.AddReturn();
            }
            vPar.AddInString("Codigo", valRecord.Codigo, 4);
            if (valIncludeTimestamp) {
                vPar.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vPar.Get();
            return vResult;
        }

        #region ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>
        /// <summary>
        /// Only Eliminar and Modificar can refuse a record; every other action succeeds at once.
        /// </summary>
        LibResponse ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.CanBeChoosen(IList<CalendarioPerpetuo> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            CalendarioPerpetuo vrecord = refRecord[0];
            StringBuilder vValidationTables = new StringBuilder();
            string vMessage = "";
            LibDatabase vDb = new LibDatabase();
            // vValidationTables is never appended to, so for these actions the outcome depends
            // only on the record's origin.
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Modificar) {
                if (vValidationTables.Length == 0) {
                    vResult.Success = true;
                }
                // A record whose origin is Installation is refused, so that when a message is
                // built the specific text wins over the generic foreign-key message.
                if (vrecord.fldOrigenAsEnum == eInsertSource.Installation) {
                    vResult.Success = false;
                    vMessage = "Este registro no puede ser modificado ni eliminado, debido a que su origen proviene de instalación.";
                }
            } else {
                vResult.Success = true;
            }
            vDb.Dispose();
            if (!vResult.Success) {
                if (vMessage == "") {
                    vMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(vValidationTables.ToString());
                }
                // Any refusal surfaces as a CyretraAlertException, so callers never receive a
                // LibResponse with Success false from this method.
                throw new CyretraAlertException(vMessage);
            }
            return vResult;
        } // CanBeChoosen

        /// <summary>
        /// Callers without the Tablas.Eliminar role are rejected by the permission demand before
        /// the body runs.
        /// </summary>
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.Delete(IList<CalendarioPerpetuo> refRecord) {
            LibResponse vResult = new LibResponse();
            try {
                string vValidateMessage = "";
                // Validate reads CurrentRecord, so it is set before validation; only the first
                // element of the list is used.
                CurrentRecord = refRecord[0];
                if (Validate(eAccionSR.Eliminar, out vValidateMessage)) {
                    if (ExecuteProcessBeforeDelete()) {
                        insTrn.StartTransaction();
                        // The DEL procedure receives the code, the timestamp and a return
                        // parameter.
                        vResult.Success = insTrn.ExecSpNonQuery(insTrn.ToSpName(DbSchema, "CalendarioPerpetuoDEL"), ParametrosClave(CurrentRecord, true, true));
                        if (vResult.Success) {
                            ExecuteProcessAfterDelete();
                        }
                        insTrn.CommitTransaction();
                    }
                } else {
                    throw new CyretraException(vValidateMessage, eExceptionManagementType.Controled);
                }
                return vResult;
            } finally {
                if (!vResult.Success) {
                    insTrn.RollBackTransaction();
                }
            }
        } // Delete
        
        /// <summary>
        /// Only the SpName mode is supported, and the name is qualified with the schema before it
        /// runs; any other mode throws ProgrammerMissingCodeException.
        /// </summary>
        IList<CalendarioPerpetuo> ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters, bool valUseDetail) {
            List<CalendarioPerpetuo> vResult = new List<CalendarioPerpetuo>();
            LibDatabase vDb = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = vDb.ToSpName(DbSchema, valProcessMessage);
                    vResult = vDb.LoadFromSp<CalendarioPerpetuo>(valProcessMessage, valParameters, CmdTimeOut);
                    // Detail lines are loaded and attached only when the caller asks for them and
                    // at least one master row came back.
                    if (valUseDetail && vResult !=null && vResult.Count >0 ) {
                        clsCalendarioPerpetuoDetalleDat vDetailDat = new clsCalendarioPerpetuoDetalleDat();
                        vDetailDat.GetDetailAndAppendToMaster(ref vResult);
                    }
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDb.Dispose();
            return vResult;
        } // GetData

        /// <summary>
        /// A new four-character code is taken from the next consecutive value of
        /// CalendarioPerpetuo.Codigo, and it overwrites whatever code the record already had.
        /// </summary>
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.Insert(IList<CalendarioPerpetuo> refRecord, bool valUseDetail) {
            LibResponse vResult = new LibResponse();
            try {
                CurrentRecord = refRecord[0];
                CurrentRecord.Codigo = new LibDatabase().NextStrConsecutive(DbSchema + ".CalendarioPerpetuo", "Codigo", "", true, 4);
                insTrn.StartTransaction();
                // ValidateMasterDetail either returns true or throws, so a validation failure
                // leaves the method through an exception, and the finally block then sees Success
                // still false.
                if (ExecuteProcessBeforeInsert() && ValidateMasterDetail(eAccionSR.Insertar, CurrentRecord, valUseDetail)) {
                    // Detail lines are inserted only after the master INS procedure succeeds, so
                    // they can carry the new master code.
                    if (insTrn.ExecSpNonQuery(insTrn.ToSpName(DbSchema, "CalendarioPerpetuoINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar))) {
                        if (valUseDetail) {
                            // Success follows the result of InsertDetail, so a failed detail
                            // insert leaves Success false.
                            vResult.Success = InsertDetail(CurrentRecord);
                        } else {
                            vResult.Success = true;
                        }
                        if (vResult.Success) {
                            ExecuteProcessAfterInsert();
                        }
                    }
                }
                insTrn.CommitTransaction();
                return vResult;
            } finally {
                if (!vResult.Success) {
                    insTrn.RollBackTransaction();
                }
            }
        } // Insert
        
        /// <summary>
        /// Unlike GetData, the procedure name is used as given and is not qualified with ToSpName;
        /// the Query mode runs text as it is and turns the resulting XmlDocument into an XElement.
        /// </summary>
        XElement ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase vDb = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    vResult = (vDb.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut)).ToXElement();
                    break;
                case eProcessMessageType.Query:
                    vResult = ((XmlDocument)vDb.LoadData(valProcessMessage, CmdTimeOut, valParameters)).ToXElement();
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            vDb.Dispose();
            return vResult;
        }

        /// <summary>
        /// Every call throws, so no specialized action is available for this entity.
        /// </summary>
        LibResponse ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.SpecializedUpdate(IList<CalendarioPerpetuo> refRecord, bool valUseDetail, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException(); 
        } //SpecializedUpdate

        /// <summary>
        /// Validation runs before the transaction starts, so a record that fails validation throws
        /// without touching the database.
        /// </summary>
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.Update(IList<CalendarioPerpetuo> refRecord, bool valUseDetail, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            try {
                CurrentRecord = refRecord[0];
                if (ValidateMasterDetail(valAction, CurrentRecord, valUseDetail)) {
                    insTrn.StartTransaction();
                    if (ExecuteProcessBeforeUpdate()) {
                        if (valUseDetail) {
                            // With detail, the lines are written before the master row; without
                            // it, only the UPD procedure runs.
                            vResult = UpdateMasterAndDetail(CurrentRecord, valAction);
                        } else {
                            vResult = UpdateMaster(CurrentRecord, valAction);
                        }
                        if (vResult.Success) {
                            ExecuteProcessAfterUpdate();
                        }
                    }
                    insTrn.CommitTransaction();
                }
                return vResult;
            } finally {
                if (!vResult.Success) {
                    insTrn.RollBackTransaction();
                }
            }
        } // Update

        /// <summary>
        /// Checks every record and keeps going after a failure, so one call collects all messages;
        /// an empty list returns true.
        /// </summary>
        bool ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>.ValidateAll(IList<CalendarioPerpetuo> refRecords, bool valUseDetail, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vResult = true;
            string vValidateMessage = "";
            foreach (CalendarioPerpetuo vItem in refRecords) {
                CurrentRecord = vItem;
                // Validate is written first so that it still runs, and adds its message, after an
                // earlier record has already made vResult false; for example, with three records
                // where the first fails, records two and three are still checked.
                vResult = Validate(valAction, out vValidateMessage) && vResult;
                if (!LibString.IsNullOrEmpty(vValidateMessage, true)) {
                    refErrorMessage.AppendLine(vValidateMessage);
                }
            }
            return vResult;
        } // ValidateAll
        #endregion ILibDataMasterComponent<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>>
        /// <summary>
        /// Passes valAction on to ParametrosActualizacion, so the timestamp is included only when
        /// the action is Modificar.
        /// </summary>
        private LibResponse UpdateMaster(CalendarioPerpetuo refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            vResult.Success = insTrn.ExecSpNonQuery(insTrn.ToSpName(DbSchema, "CalendarioPerpetuoUPD"), ParametrosActualizacion(refRecord, valAction));
            return vResult;
        } //UpdateMaster

        /// <summary>
        /// The master row is updated only when detail validation and the detail write both succeed;
        /// otherwise the freshly created LibResponse is returned as it is.
        /// </summary>
        private LibResponse UpdateMasterAndDetail(CalendarioPerpetuo refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            string vMessage = "";
            if (ValidateDetail(refRecord, eAccionSR.Modificar, out vMessage) &&
                UpdateDetail(refRecord)) {
                vResult = UpdateMaster(refRecord, valAction);
            }
            return vResult;
        } //UpdateMasterAndDetail

        /// <summary>
        /// Used by Insert; it shares its numbering and writing with UpdateDetail through
        /// SetPkInDetailCalendarioPerpetuoDetalleAndUpdateDb.
        /// </summary>
        private bool InsertDetail(CalendarioPerpetuo valRecord) {
            bool vResult = true;
            vResult = vResult && SetPkInDetailCalendarioPerpetuoDetalleAndUpdateDb(valRecord);
            return vResult;
        } // InsertDetail

        /// <summary>
        /// Stamps each detail line with the master code and numbers the lines from 1 in list order,
        /// then hands the whole record and the shared transaction to InsertChild.
        /// </summary>
        private bool SetPkInDetailCalendarioPerpetuoDetalleAndUpdateDb(CalendarioPerpetuo valRecord) {
            bool vResult = false;
            int vConsecutivo = 1;
            clsCalendarioPerpetuoDetalleDat vCalendarioPerpetuoDetalleDat = new clsCalendarioPerpetuoDetalleDat();
            // For example, master code 0007 with three lines gives each line
            // CodigoCalendarioPerpetuo 0007 and Consecutivo values 1, 2 and 3, whatever they held
            // before.
            foreach (CalendarioPerpetuoDetalle vDetail in valRecord.DetailCalendarioPerpetuoDetalle) {
                vDetail.CodigoCalendarioPerpetuo = valRecord.Codigo;
                vDetail.Consecutivo = vConsecutivo;
                vConsecutivo = vConsecutivo + 1;
            }
            vResult = vCalendarioPerpetuoDetalleDat.InsertChild(valRecord, insTrn);
            return vResult;
        } //SetPkInDetailCalendarioPerpetuoDetalleAndUpdateDb

        private bool UpdateDetail(CalendarioPerpetuo valRecord) {
            bool vResult = true;
            vResult = vResult && SetPkInDetailCalendarioPerpetuoDetalleAndUpdateDb(valRecord);
            return vResult;
        } // UpdateDetail

        /// <summary>
        /// ClearValidationInfo resets the message buffer so messages from a previous record do not
        /// leak into this one.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            ClearValidationInfo();
            vResult = IsValidCodigo(valAction, CurrentRecord.Codigo);
            // The ternary form still runs every check after an earlier failure, so all messages
            // collect in Information while any single failure keeps the result false.
            vResult = IsValidFecha(valAction, CurrentRecord.Fecha) ? vResult : false;
            vResult = IsValidDescripcion(valAction, CurrentRecord.Descripcion) ? vResult : false;
            outErrorMessage = Information.ToString();
            return vResult;
        } //Validate

        /// <summary>
        /// Consultar, Eliminar and Insertar return true at once, so the code is checked only for
        /// the remaining actions such as Modificar.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool vResult = true;
            switch (valAction) {
                case eAccionSR.Consultar:
                case eAccionSR.Eliminar:
                case eAccionSR.Insertar:
                    return true;
                default:
                    break;
            }
            // After trimming, a code made only of spaces counts as empty and produces the
            // required-field message.
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)) {
                BuildValidationInfo(MsgRequiredField("Codigo"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar) {
                if (KeyExists(valCodigo)) {
                    BuildValidationInfo(MsgFieldValueAlreadyExist("Codigo", valCodigo));
                    vResult = false;
                }
            }
            return vResult;
        } //IsValidCodigo

        /// <summary>
        /// For actions other than Consultar and Eliminar, a date beyond LibDefGen's data-entry
        /// limit is rejected with the demo-program restriction message.
        /// </summary>
        private bool IsValidFecha(eAccionSR valAction, DateTime valFecha) {
            bool vResult = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return vResult;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFecha, false, valAction)) {
                BuildValidationInfo(LibDefGen.MessageDateRestrictionDemoProgram());
                return false;
            }
            return vResult;
        }

        /// <summary>
        /// Descripcion is required for every action except Consultar and Eliminar, and it is
        /// trimmed first so blank text fails.
        /// </summary>
        private bool IsValidDescripcion(eAccionSR valAction, string valDescripcion) {
            bool vResult = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valDescripcion = LibString.Trim(valDescripcion);
            if (LibString.IsNullOrEmpty(valDescripcion, true)) {
                BuildValidationInfo(MsgRequiredField("Descripción"));
                vResult = false;
            }
            return vResult;
        }

        /// <summary>
        /// Wraps the code in a temporary record so the same key-parameter builder can be reused for
        /// the existence check.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool vResult = false;
            CalendarioPerpetuo vValCalendarioPerpetuo = new CalendarioPerpetuo();
            vValCalendarioPerpetuo.Codigo = valCodigo;
            LibDatabase vDB = new LibDatabase();
            vResult = vDB.ExistsRecord(DbSchema + ".CalendarioPerpetuo", "Codigo", ParametrosClave(vValCalendarioPerpetuo, false, false));
            vDB.Dispose();
            return vResult;
        } //KeyExists

        /// <summary>
        /// Same check as the string overload, but it takes the search record directly.
        /// </summary>
        private bool KeyExists(CalendarioPerpetuo valRecordBusqueda) {
            bool vResult = false;
            LibDatabase vDB = new LibDatabase();
            vResult = vDB.ExistsRecord(DbSchema + ".CalendarioPerpetuo", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
            vDB.Dispose();
            return vResult;
        } //KeyExists

        /// <summary>
        /// Either returns true or throws CyretraValidationException with the collected messages;
        /// the detail failure message is prefixed with a header line.
        /// </summary>
        bool ValidateMasterDetail(eAccionSR valAction, CalendarioPerpetuo valRecordMaster, bool valUseDetail) {
            bool vResult = false;
            string vMessage;
            if (Validate(valAction, out vMessage)) {
                if (valUseDetail) {
                    // The detail check always runs with Insertar, and that action is not read
                    // further down, so Update validates detail lines by the same rules as Insert.
                    if (ValidateDetail(valRecordMaster, eAccionSR.Insertar, out vMessage)) {
                        vResult = true;
                    } else {
                        throw new CyretraValidationException("Calendario Perpetuo (detalle)\n" + vMessage);
                    }
                } else {
                    vResult = true;
                }
            } else {
                throw new CyretraValidationException(vMessage);
            }
            return vResult;
        } //ValidateMasterDetail

        /// <summary>
        /// This both validates and changes the record: a Nacional holiday has its detail list
        /// cleared, so the detail write that follows gets no lines.
        /// </summary>
        private bool ValidateDetail(CalendarioPerpetuo valRecord, eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            outErrorMessage = "";
            // No detail checks apply to Nacional, and the result stays true.
            if (valRecord.TipoDeFeriadoAsEnum == eTipoDeFeriado.Nacional) {
                 valRecord.DetailCalendarioPerpetuoDetalle.Clear();
            } else {
                vResult = vResult && ValidateDetailCalendarioPerpetuoDetalle(valRecord, valAction, out outErrorMessage);
            }
           return vResult;
        } //ValidateDetail

        /// <summary>
        /// Only Estadal records can fail here; other non-Nacional types pass every line. Lines are
        /// numbered from 1 in the messages.
        /// </summary>
        private bool ValidateDetailCalendarioPerpetuoDetalle(CalendarioPerpetuo valRecord, eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            StringBuilder vError = new StringBuilder();
            int vConsecutivo = 1;
            bool vValidateMessage;
            foreach (CalendarioPerpetuoDetalle vDetail in valRecord.DetailCalendarioPerpetuoDetalle) {
                vValidateMessage = true;
                if(vDetail.CodigoEstadoProvinciaMunicipioCanton.IsNullOrEmpty() && valRecord.TipoDeFeriadoAsEnum == eTipoDeFeriado.Estadal) {
                    vError.AppendLine("Línea " + vConsecutivo.ToString() + ": No fue asignado el Nombre para " + clsLocalizacion.PromptEstadoProvincia+ ".");
                } else if (vDetail.CodigoMunicipioCanton.IsNullOrEmpty() && valRecord.TipoDeFeriadoAsEnum == eTipoDeFeriado.Estadal) {
                    vError.AppendLine("Línea " + vConsecutivo.ToString() + ": No fue asignado el Nombre para " + clsLocalizacion.PromptMunicipioCanton + ".");
                } else {
                    vValidateMessage = false;
                }
                // Once any line fails, the result stays false, but the loop continues so every
                // faulty line is listed.
                vResult = vResult && !vValidateMessage;
                vConsecutivo++; 
            }
            outErrorMessage = vError.ToString();
            return vResult;
        } //ValidateDetailCalendarioPerpetuoDetalle

        #region ILibDataFK
        /// <summary>
        /// Returns true only when the loaded document has a root element with at least one child;
        /// refResulset is replaced even when the result is false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref System.Xml.XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            LibDatabase vDb = new LibDatabase();
            refResulset = vDb.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            vDb.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                vResult = true;
            }
            return vResult;
        } //ConnectFk
        #endregion ILibDataFK
        #region Import Anterior
               
        /// <summary>
        /// Each record gets a fresh consecutive code and is inserted through the INST procedure
        /// without the shared transaction, so records inserted before an error are kept.
        /// </summary>
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage){                                                                                                                           
            try {
                string vMessage = "";
                int vCantCurrent = 0;
                LibXmlResult vResult = new LibXmlResult();
                vResult.AddTitle("Importación Calendario Perpetuo");
                System.Collections.Generic.List<Cyretra.Comun.Ccl.TablasGen.CalendarioPerpetuo> vLstXmlRecord = ParseToListEntity(refRecord);
                LibDatabase vDb = new LibDatabase();
                int vCantCount = vLstXmlRecord.Count();
                foreach (Cyretra.Comun.Ccl.TablasGen.CalendarioPerpetuo vItem in vLstXmlRecord) {
                    try{
                        vMessage = string.Format("Insertando {0:n0} de {1:n0}", vCantCurrent, vCantCount);
                        // Any Codigo read from the XML is replaced, so imported codes are never
                        // kept.
                        vItem.Codigo = vDb.NextStrConsecutive(DbSchema + ".CalendarioPerpetuo", "Codigo", "", true, 4);
                        vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, "CalendarioPerpetuoINST"), ParametrosActualizacion(vItem, eAccionSR.Insertar));
                    } catch (SqlException vEx) {
                        // A primary-key violation is recorded against the record's date in
                        // dd/MM/yyyy form with the text Ya existe, and the import moves on; any
                        // other SQL error stops it.
                        if (vEx.IsPrimaryKeyViolation()) {
                            vResult.AddDetailWithAttribute(LibConvert.ToStr(vItem.Fecha, "dd/MM/yyyy"), "Ya existe");
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after each record, so the record in progress is
                    // always finished before the loop stops.
                    if (valManager.CancellationPending) {
                        break;
                    } else {
                        vCantCurrent++;
                        // The message shows the count from before this record; for example, with
                        // three records the first report says Insertando 0 de 3 with progress 1,
                        // and valShowMessage is passed only on the report where the count reaches
                        // the total.
                        valManager.ReportProgress(vCantCurrent, "Ejecutando por favor espere...", vMessage, vCantCurrent < vCantCount ? false : valShowMessage);
                    }
                }
                vDb.Dispose();
                return vResult;
            } catch (System.Exception) {
                throw;
            }
        }

        /// <summary>
        /// Loads the whole XML into memory and makes one entity for each GpResult element found at
        /// any depth.
        /// </summary>
        private List<CalendarioPerpetuo> ParseToListEntity(System.Xml.XmlReader valXmlEntity) {
            var vResult = new List<CalendarioPerpetuo>();
            XDocument vDoc = XDocument.Load(valXmlEntity);
            var vGpResultList = from vRecord in vDoc.Descendants("GpResult") select vRecord;
            foreach (XElement vGpResult in vGpResultList) {
                var vItem = new Cyretra.Comun.Ccl.TablasGen.CalendarioPerpetuo();
                {
                    vItem.Clear();
                }
                // Each field is copied only when its element exists, so missing elements keep the
                // values set by Clear.
                if (vGpResult.Element("Codigo") != null) {
                    vItem.Codigo = vGpResult.Element("Codigo").Value;
                }
                if (vGpResult.Element("Fecha") != null) {
                    vItem.Fecha = vGpResult.Element("Fecha").ToDate();
                }

                if (vGpResult.Element("Descripcion") != null) {
                    vItem.Descripcion = vGpResult.Element("Descripcion").Value;
                }

                if (vGpResult.Element("TipoDeFeriado") != null) {
                    vItem.TipoDeFeriado = vGpResult.Element("TipoDeFeriado").Value;
                }

                if (vGpResult.Element("fldOrigen") != null) {
                    vItem.fldOrigen = vGpResult.Element("fldOrigen").Value;
                }
                vResult.Add(vItem);
            }
            return vResult;
        }//ParseToListEntity
        #endregion //Import Anterior
    }
} // end of Cyretra.Comun.Dal.TablasGen
