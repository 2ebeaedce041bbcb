/*
 * Stores and reads local-currency records, one per country and currency code pair, in the Comun
 * schema through stored procedures, and imports them in bulk from XML. Insert, Update and Delete
 * take the first record of the list, place it in CurrentRecord, run the field checks in Validate,
 * and then call the matching INS, UPD or DEL procedure. They pass parameters built by
 * ParametrosActualizacion for full rows or ParametrosClave for the key. Import reads every
 * GpResult element into a record and inserts each through the INST procedure, counting duplicates
 * as warnings rather than failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dal;
using System.Xml.Linq;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using System.Data.SqlClient;
using LibCyretra.Aos.DefGen;
using System.Threading;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsMonedaLocalDat : LibData, ILibDataComponentWithSearch<IList<MonedaLocal>, IList<MonedaLocal>>, ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// The record being checked or saved; Validate and the IsValid checks read it, so each
        /// public entry point sets it before calling Validate.
        /// </summary>
        MonedaLocal _CurrentRecord;
        MonedaLocal CurrentRecord { get { return _CurrentRecord; } set { _CurrentRecord = value; } }

        public clsMonedaLocalDat() {
            DbSchema = "Comun";
        }

        /// <summary>
        /// Builds the full parameter list for the insert, update and import procedures; the row's
        /// timestamp is added only for Actualizar, so insert and import calls send no
        /// TimeStampAsInt.
        /// </summary>
        StringBuilder ParametrosActualizacion(MonedaLocal valRecord, eAccionSR valAction) {
            StringBuilder result = new StringBuilder();
            LibGpParams param = new LibGpParams();
            param.AddReturn();
            param.AddInDateFormat("DateFormat");
            param.AddInString("CodigoPais", valRecord. CodigoPais , 4);
            param.AddInString("CodigoMoneda", valRecord. CodigoMoneda , 4);
            param.AddInDecimal("FactorDeConversion", valRecord. FactorDeConversion , 5);
            param.AddInInteger("NumeroDeDecimales", valRecord. NumeroDeDecimales);
            param.AddInString("CodigoDeMonedaAnterior", valRecord. CodigoDeMonedaAnterior , 4);
            param.AddInDateTime("FechaDeVigenciaDesde", valRecord. FechaDeVigenciaDesde);
            param.AddInDateTime("FechaDeVigenciaHasta", valRecord. FechaDeVigenciaHasta);
            param.AddInBoolean("MostrarEtiquetaMoneda", valRecord. MostrarEtiquetaMonedaAsBool);
            // The operator login comes from the current thread principal; if its identity is not a
            // CustomIdentity this cast throws InvalidCastException before any database call.
            param.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login,10);
            param.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            if (valAction == eAccionSR.Actualizar) {
                param.AddInTimestamp("TimeStampAsInt", valRecord. fldTimeStamp);
            }
            result = param.Get();
            return result;
        }

        /// <summary>
        /// Builds the key parameters (country and currency code); Delete asks for the timestamp and
        /// return parameter, while KeyExists asks for neither.
        /// </summary>
        StringBuilder ParametrosClave(MonedaLocal valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder result = new StringBuilder();
            LibGpParams param = new LibGpParams();
            if (valAddReturnParameter) {
                param.AddReturn();
            }
            param.AddInString("CodigoPais", valRecord. CodigoPais , 4);
            param.AddInString("CodigoMoneda", valRecord. CodigoMoneda , 4);
            if (valIncludeTimestamp) {
                param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = param.Get();
            return result;
        }

        /// <summary>
        /// For Borrar, success depends on stbErrors being empty, and for any other action it is set
        /// directly; on failure the collected text becomes a foreign-key alert exception.
        /// </summary>
        LibResponse ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.CanBeChoosen(IList<MonedaLocal> refRecord, eAccionSR valAction) {
            LibResponse result = new LibResponse();
            MonedaLocal currentRecord = refRecord[0];
            StringBuilder stbErrors = new StringBuilder();
            string SqlStatement = "";
            LibDatabase AdoNetDB = new LibDatabase();
            if (valAction == eAccionSR.Borrar) {
                if (stbErrors.Length == 0) {
                    result.Success = true;
                }
            } else {
                result.Success = true;
            }
            AdoNetDB.Dispose();
            if (!result.Success) {
                SqlStatement = LibResMsg.InfoForeignKeyCanNotBeDeleted(stbErrors.ToString());
                throw new CyretraAlertException(SqlStatement);
            }
            return result;
        }

        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.Delete(IList<MonedaLocal> refRecord) {
            LibResponse result = new LibResponse();
            string errorValidacion = "";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Borrar, out errorValidacion)) {
                LibDatabase AdoNetDB = new LibDatabase();
                result.Success = AdoNetDB.ExecSpNonQueryNonTransaction(AdoNetDB.ToSpName(DbSchema, "MonedaLocalDEL"), ParametrosClave(CurrentRecord, true, true));
                AdoNetDB.Dispose();
            } else {
                throw new CyretraValidationException(errorValidacion);
            }
            return result;
        }

        /// <summary>
        /// For SpName the message is qualified with the Comun schema before loading; for
        /// QueryString it runs as given; any other type throws.
        /// </summary>
        IList<MonedaLocal> ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<MonedaLocal> result = new List<MonedaLocal>();
            LibDatabase AdoNetDB = new LibDatabase();
            switch(valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = AdoNetDB.ToSpName(DbSchema, valProcessMessage);
                    result = AdoNetDB.LoadFromSp<MonedaLocal>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
                case eProcessMessageType.QueryString:
                    result = AdoNetDB.LoadData<MonedaLocal>(valProcessMessage,CmdTimeOut, valParameters);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            AdoNetDB.Dispose();
            return result;
        }

        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.Insert(IList<MonedaLocal> refRecord) {
            LibResponse result = new LibResponse();
            string errorValidacion = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out errorValidacion)) {
                    LibDatabase AdoNetDB = new LibDatabase();
                    result.Success = AdoNetDB.ExecSpNonQueryNonTransaction(AdoNetDB.ToSpName(DbSchema, "MonedaLocalINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    AdoNetDB.Dispose();
                } else {
                    throw new CyretraValidationException(errorValidacion);
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike GetData, the SpName branch here passes the procedure name on without adding the
        /// schema, so callers supply the full name.
        /// </summary>
        XElement ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement result = null;
            LibDatabase AdoNetDB = new LibDatabase();
            switch(valType) {
                case eProcessMessageType.SpName:
                    result = LibXml.ToXElement(AdoNetDB.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                    break;
                case eProcessMessageType.QueryString:
                    result = LibXml.ToXElement((XmlDocument)AdoNetDB.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            AdoNetDB.Dispose();
            return result;
        }

        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.Update(IList<MonedaLocal> refRecord) {
            LibResponse result = new LibResponse();
            string errorValidacion = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()) {
                if (Validate(eAccionSR.Actualizar, out errorValidacion)) {
                    LibDatabase AdoNetDB = new LibDatabase();
                    result.Success = AdoNetDB.ExecSpNonQueryNonTransaction(AdoNetDB.ToSpName(DbSchema, "MonedaLocalUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                    AdoNetDB.Dispose();
                } else {
                    throw new CyretraValidationException(errorValidacion);
                }
            }
            return result;
        }

        /// <summary>
        /// Validate is called before the &amp;&amp; so every record is checked even after one
        /// fails; each non-empty message goes on its own line. Example: three records where the
        /// second fails gives false and one line of errors.
        /// </summary>
        bool ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.ValidateAll(IList<MonedaLocal> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool result = true;
            string errorMessage = "";
            foreach (MonedaLocal item in refRecords) {
                CurrentRecord = item;
                result = Validate(valAction, out errorMessage) && result;
                if (!LibString.IsNullOrEmpty(errorMessage, true)) {refErrorMessage.AppendLine(errorMessage);}
            }
            return result;
        }

        LibResponse ILibDataComponent<IList<MonedaLocal>, IList<MonedaLocal>>.SpecializedUpdate(IList<MonedaLocal> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }


        /// <summary>
        /// Each check's result is combined through a ternary instead of returning early, so all
        /// checks run and all messages gather in Information. Example: an empty currency code plus
        /// an empty previous currency code gives false with two messages.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            ClearValidationInfo();
            result = IsValidCodigoPais(valAction, CurrentRecord.CodigoPais, CurrentRecord.CodigoMoneda );
            result = !IsValidCodigoMoneda(valAction, CurrentRecord.CodigoPais, CurrentRecord.CodigoMoneda )? false : result;
            result = !IsValidFactorDeConversion(valAction, CurrentRecord.FactorDeConversion )? false : result;
            result = !IsValidCodigoDeMonedaAnterior(valAction, CurrentRecord.CodigoDeMonedaAnterior )? false : result;
            result = !IsValidFechaDeVigenciaDesde(valAction, CurrentRecord.FechaDeVigenciaDesde )? false : result;
            result = !IsValidFechaDeVigenciaHasta(valAction, CurrentRecord.FechaDeVigenciaHasta )? false : result;
            outErrorMessage = Information.ToString();
            return result;
        }
        
        /// <summary>
        /// Consultar and Borrar skip the check; on Insertar a blank code is reported as required,
        /// and an existing country and currency pair is reported as a duplicate.
        /// </summary>
        bool IsValidCodigoPais(eAccionSR valAction, string valCodigoPais, string valCodigoMoneda) {
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Borrar) {
                return true;
            }
            valCodigoPais = LibString.Trim(valCodigoPais);
            if (LibString.IsNullOrEmpty(valCodigoPais, true)) {
                BuildValidationInfo(MsgRequiredField("Código de País"));
                result = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigoPais, valCodigoMoneda)) {
                    BuildValidationInfo(MsgFieldValueAlreadyExist("Código de País", valCodigoPais));
                    result = false;
            }
            return result;
        }
        
        bool IsValidCodigoMoneda(eAccionSR valAction, string valCodigoPais, string valCodigoMoneda) {
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Borrar) {
                return true;
            }
            valCodigoMoneda = LibString.Trim(valCodigoMoneda);
            if (LibString.IsNullOrEmpty(valCodigoMoneda, true)) {
                BuildValidationInfo(MsgRequiredField("Código de Moneda"));
                result = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigoPais, valCodigoMoneda)) {
                    BuildValidationInfo(MsgFieldValueAlreadyExist("Código de Moneda", valCodigoMoneda));
                    result = false;
            }
            return result;
        }
        
        /// <summary>
        /// No rule is applied to the factor for any action; it always returns true.
        /// </summary>
        bool IsValidFactorDeConversion(eAccionSR valAction, decimal valFactorDeConversion) {
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Borrar) {
                return true;
            }
            return result;
        }
        
        bool IsValidCodigoDeMonedaAnterior(eAccionSR valAction, string valCodigoDeMonedaAnterior) {
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Borrar) {
                return true;
            }
            valCodigoDeMonedaAnterior = LibString.Trim(valCodigoDeMonedaAnterior);
            if (LibString.IsNullOrEmpty(valCodigoDeMonedaAnterior, true)) {
                BuildValidationInfo(MsgRequiredField("Código de Moneda Anterior"));
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// The date is compared with the date limit for entering data from LibDefGen; a later date
        /// adds that class's demo-program restriction message.
        /// </summary>
        bool IsValidFechaDeVigenciaDesde(eAccionSR valAction, DateTime valFechaDeVigenciaDesde) {
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Borrar) {
                return true;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFechaDeVigenciaDesde, false, valAction)) {
                BuildValidationInfo(LibDefGen.MessageDateRestrictionDemoProgram());
                result = false;
            }
            return result;
        }
        
        bool IsValidFechaDeVigenciaHasta(eAccionSR valAction, DateTime valFechaDeVigenciaHasta) {
            bool result = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Borrar) {
                return true;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(valFechaDeVigenciaHasta, false, valAction)) {
                BuildValidationInfo(LibDefGen.MessageDateRestrictionDemoProgram());
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// Queries the Comun.MonedaLocal table for the given country and currency pair, sending key
        /// parameters with no return or timestamp.
        /// </summary>
        private bool KeyExists(string valCodigoPais, string valCodigoMoneda) {
            bool result = false;
            MonedaLocal registro = new MonedaLocal();
            registro.CodigoPais= valCodigoPais;
            registro.CodigoMoneda= valCodigoMoneda;
            LibDatabase AdoNetDB = new LibDatabase();
            result = AdoNetDB.ExistsRecord(DbSchema + ".MonedaLocal", "CodigoPais", ParametrosClave(registro, false, false));
            AdoNetDB.Dispose();
            return result;
        }
        #region ILibDataFKSearch Members

        /// <summary>
        /// Returns true only when the loaded document has a root element with at least one child; a
        /// null or empty result gives false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool result = false;
            LibDatabase AdoBD = new LibDatabase();
            refResulset = AdoBD.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            AdoBD.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                result = true;
            }
            return result;
        }

        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Importar")]
        [System.Security.Permissions.PrincipalPermission(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                string SqlStatement = "";
                int intCont = 0;
                LibXmlResult xmlResult = new LibXmlResult();
                xmlResult.AddTitle("Importación Moneda Local");
                List<MonedaLocal> lstEntity = ParseToListEntity(refRecord);
                LibDatabase AdoBD = new LibDatabase();
                int totalRegistros = lstEntity.Count();
                foreach (MonedaLocal vEntity in lstEntity) {
                    try {
                        // The text is built before intCont is incremented, so it shows the count
                        // of records already processed.
                        SqlStatement = string.Format("Insertando {0:n0} de {1:n0}", intCont, totalRegistros);
                        AdoBD.ExecSpNonQueryNonTransaction(AdoBD.ToSpName(DbSchema, "MonedaLocalINST"), ParametrosActualizacion(vEntity, eAccionSR.Insertar));
                    }
                    catch (SqlException exc) {
                        // A primary-key violation is counted as a warning for that country code
                        // and the loop continues; any other SQL error ends the import.
                        if (LibExceptionMng.IsPrimaryKeyViolation(exc)) {
                            xmlResult.AddDetailWithAttribute(vEntity.CodigoPais, "Ya existe", eXmlResultType.Warning);
                        }
                        else {
                            throw;
                        }
                    }
                    // Cancellation is checked after each record is attempted, so a record already
                    // in progress is not rolled back, and no progress is reported for it.
                    if (valManager.CancellationPending) {
                        break;
                    }
                    intCont++;
                    // The last argument is valShowMessage only once intCont reaches the total.
                    // Example: with 3 records, the third report has 3 < 3 false and passes
                    // valShowMessage.
                    valManager.ReportProgress(intCont, "Ejecutando por favor espere...", SqlStatement, (intCont < totalRegistros) ? false : valShowMessage);
                }
                AdoBD.Dispose();
                return xmlResult;
            }
            catch(Exception) {
                throw;
            }
        }

        /// <summary>
        /// Reads each GpResult element anywhere in the document into a cleared record, setting only
        /// the fields whose child element is present; missing elements keep the values set by
        /// Clear.
        /// </summary>
        private List<MonedaLocal> ParseToListEntity(XmlReader valXmlEntity) {
            List<MonedaLocal> colLista = new List<MonedaLocal>();
            XDocument document = XDocument.Load(valXmlEntity); var result = (from vRecord in document.Descendants("GpResult") select vRecord); foreach (XElement item in result) {
                MonedaLocal vEntity = new MonedaLocal();
                vEntity.Clear();
                if (!ReferenceEquals(item.Element("CodigoPais"), null)) {
                    vEntity.CodigoPais = item.Element("CodigoPais").Value;
                }
                if (!ReferenceEquals(item.Element("CodigoMoneda"), null)) {
                    vEntity.CodigoMoneda = item.Element("CodigoMoneda").Value;
                }
                if (!ReferenceEquals(item.Element("FactorDeConversion"), null)) {
                    vEntity.FactorDeConversion = LibConvert.ToDec(item.Element("FactorDeConversion"));
                }
                if (!ReferenceEquals(item.Element("NumeroDeDecimales"), null)) {
                    vEntity.NumeroDeDecimales = LibConvert.ToInt(item.Element("NumeroDeDecimales"));
                }
                if (!ReferenceEquals(item.Element("CodigoDeMonedaAnterior"), null)) {
                    vEntity.CodigoDeMonedaAnterior = item.Element("CodigoDeMonedaAnterior").Value;
                }
                if (!ReferenceEquals(item.Element("FechaDeVigenciaDesde"), null)) {
                    vEntity.FechaDeVigenciaDesde = LibConvert.ToDate(item.Element("FechaDeVigenciaDesde"));
                }
                if (!ReferenceEquals(item.Element("FechaDeVigenciaHasta"), null)) {
                    vEntity.FechaDeVigenciaHasta = LibConvert.ToDate(item.Element("FechaDeVigenciaHasta"));
                }
                if (!ReferenceEquals(item.Element("MostrarEtiquetaMoneda"), null)) {
                    vEntity.MostrarEtiquetaMoneda = item.Element("MostrarEtiquetaMoneda").Value;
                }
                colLista.Add(vEntity);
            }
            return colLista;
        }
        #endregion
    }
}
