/*
 * Reads and writes province records, each a Codigo and a Nombre, in the Comun database schema.
 * Inserts, updates and deletes go through the ProvinciaINS, ProvinciaUPD and ProvinciaDEL stored
 * procedures, and reads go through a stored procedure or a SQL query. Each write takes the first
 * record of the list it gets, stores it in CurrentRecord and then calls Validate, which reads that
 * property, so the property must be set first. ParametrosActualizacion and ParametrosClave build
 * the parameter blocks that LibDatabase sends. Import reads GpResult elements from XML and inserts
 * each one through ProvinciaINST, noting duplicate codes instead of stopping.
 */
using System;
using System.Data;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Linq;
using System.Security.Permissions;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The interface members are implemented explicitly, so callers can only reach them through an
    /// interface reference.
    /// </summary>
    public class clsProvinciaDat : LibData, ILibDataComponentWithSearch<IList<Provincia>, IList<Provincia>>, ILibDataFKSearch, ILibDataImport {
        /// <summary>
        /// Holds the record that Validate and the field checks read, so every write method and
        /// ValidateAll assign it before validating.
        /// </summary>
        private Provincia CurrentRecord { get; set; }

        public clsProvinciaDat() {
            // Used as the prefix for stored procedure names through ToSpName, and as
            // "Comun.Provincia" in the existence checks.
            DbSchema = "Comun";
        }

        #region Metodos Generados

        /// <summary>
        /// Builds the parameters for ProvinciaINS, ProvinciaUPD and ProvinciaINST, with Codigo
        /// capped at 10 characters and Nombre at 40. The operator login comes from the current
        /// thread's principal, and the cast fails with InvalidCastException if that identity is not
        /// a CustomIdentity.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Provincia valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParam = new LibGpParams();
            vParam.AddReturn();
            vParam.AddInString("Codigo", valRecord.Codigo, 10);
            vParam.AddInString("Nombre", valRecord.Nombre, 40);
            vParam.AddInString("NombreOperador", ((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login, 10);
            vParam.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only updates send the timestamp that was read with the record, because a new record
            // has none yet.
            if (valAction == eAccionSR.Modificar) {
                vParam.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParam.Get();
            return vResult;
        }

        /// <summary>
        /// Builds key-only parameters. Delete asks for the return value and the timestamp, while
        /// the KeyExists overloads ask for neither.
        /// </summary>
        private StringBuilder ParametrosClave(Provincia valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParam = new LibGpParams();
            if (valAddReturnParameter) {
                vParam.AddReturn();
            }
            vParam.AddInString("Codigo", valRecord.Codigo, 10);
            if (valIncludeTimestamp) {
                vParam.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParam.Get();
            return vResult;
        }

        /// <summary>
        /// Only the first element of the list is read, and an empty list makes the indexer throw.
        /// </summary>
        LibResponse ILibDataComponent<IList<Provincia>, IList<Provincia>>.CanBeChoosen(IList<Provincia> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            var vCurrentRecord = refRecord[0];
            StringBuilder vErrorMessage = new StringBuilder();
            string vMessage = "";

            using (LibDatabase vBDD = new LibDatabase()) {
                // A delete succeeds here only while no error text has been collected, and any
                // other action succeeds at once. If the response is not successful, it is turned
                // into an alert listing the blocking references.
                if (valAction == eAccionSR.Eliminar) {
                    if (vErrorMessage.Length == 0) {
                        vResult.Success = true;
                    }
                } else {
                    vResult.Success = true;
                }
            }
            if (!vResult.Success) {
                vMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(vErrorMessage.ToString());
                throw new CyretraAlertException(vMessage);
            }
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Provincia>, IList<Provincia>>.Delete(IList<Provincia> refRecord) {
            LibResponse vResult = new LibResponse();
            string vMessage = "";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Eliminar, out vMessage)) {
                using (LibDatabase vBDD = new LibDatabase()) {
                    vResult.Success = vBDD.ExecSpNonQueryNonTransaction(vBDD.ToSpName(DbSchema, "ProvinciaDEL"), ParametrosClave(CurrentRecord, true, true));
                }
            } else {
                throw new CyretraValidationException(vMessage);
            }
            return vResult;
        }

        /// <summary>
        /// A SpName is qualified with the schema before running, while a SqlQuery runs as given.
        /// Any other message type throws.
        /// </summary>
        IList<Provincia> ILibDataComponent<IList<Provincia>, IList<Provincia>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Provincia> vResult = new List<Provincia>();
            using (LibDatabase vBDD = new LibDatabase()) {
                switch (valType) {
                    case eProcessMessageType.SpName:
                        valProcessMessage = vBDD.ToSpName(DbSchema, valProcessMessage);
                        vResult = vBDD.LoadFromSp<Provincia>(valProcessMessage, valParameters, CmdTimeOut);
                        break;
                    case eProcessMessageType.SqlQuery:
                        vResult = vBDD.LoadData<Provincia>(valProcessMessage, CmdTimeOut, valParameters);
                        break;
                    default:
                        throw new ProgrammerMissingCodeException();
                }
            }
            return vResult;
        }

        /// <summary>
        /// Only refRecord[0] is inserted. If ExecuteProcessBeforeInsert returns false, nothing is
        /// written, no exception is raised and the response's Success is left as it was.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Provincia>, IList<Provincia>>.Insert(IList<Provincia> refRecord) {
            LibResponse result = new LibResponse();
            string vMessage = "";
            CurrentRecord = refRecord[0];

            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out vMessage)) {
                    using (LibDatabase vBDD = new LibDatabase()) {
                        result.Success = vBDD.ExecSpNonQueryNonTransaction(vBDD.ToSpName(DbSchema, "ProvinciaINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    }
                } else {
                    throw new CyretraValidationException(vMessage);
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike GetData, the SpName branch here does not pass the name through ToSpName, so the
        /// procedure name is used as supplied.
        /// </summary>
        XElement ILibDataComponent<IList<Provincia>, IList<Provincia>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement result = null;
            using (LibDatabase vBDD = new LibDatabase()) {
                switch (valType) {
                    case eProcessMessageType.SpName:
                        result = LibXml.ToXElement(vBDD.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
                        break;
                    case eProcessMessageType.SqlQuery:
                        result = LibXml.ToXElement(vBDD.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                        break;
                    default:
                        throw new ProgrammerMissingCodeException();
                }
            }

            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Provincia>, IList<Provincia>>.Update(IList<Provincia> refRecord) {
            LibResponse result = new LibResponse();
            string vMessage = "";
            CurrentRecord = refRecord[0];

            try {
                if (ExecuteProcessBeforeUpdate()) {
                    if (Validate(eAccionSR.Modificar, out vMessage)) {
                        using (LibDatabase vBDD = new LibDatabase()) {
                            result.Success = vBDD.ExecSpNonQueryNonTransaction(vBDD.ToSpName(DbSchema, "ProvinciaUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Modificar));
                        }
                    } else {
                        throw new CyretraValidationException(vMessage);
                    }
                }
            }
            catch (CyretraAlertException ex) {
                vMessage = ex.Message;
                if ((LibString.S1IsInS2("Ya existe la clave", ex.Message))) {
                    vMessage = "Ya existe el nombre: " + CurrentRecord.Nombre;
                }
                throw new CyretraAlertException(vMessage);
            }

            return result;
        }

        /// <summary>
        /// Validates every record and collects one line of messages per failing record into
        /// refErrorMessage. CurrentRecord is left pointing at the last record.
        /// </summary>
        bool ILibDataComponent<IList<Provincia>, IList<Provincia>>.ValidateAll(IList<Provincia> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vValidated = true;
            string vErrorMessage = "";
            foreach (Provincia vRecord in refRecords) {
                CurrentRecord = vRecord;
                // Validate is written before && so it still runs after an earlier failure. For
                // records A (valid), B (blank Nombre) and C (valid), the method returns false and
                // appends only B's message.
                vValidated = Validate(valAction, out vErrorMessage) && vValidated;
                if (!LibString.IsNullOrEmpty(vErrorMessage, true)) {
                    refErrorMessage.AppendLine(vErrorMessage);
                }
            }
            return vValidated;
        }

        LibResponse ILibDataComponent<IList<Provincia>, IList<Provincia>>.SpecializedUpdate(IList<Provincia> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }

        /// <summary>
        /// Both field checks always run, so a record with a blank Codigo and a blank Nombre reports
        /// both messages. The conditional keeps a false result from IsValidCodigo even when
        /// IsValidNombre passes.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            ClearValidationInfo();

            result = IsValidCodigo(valAction, CurrentRecord.Codigo);

            result = IsValidNombre(valAction, CurrentRecord.Nombre) ? result : false;

            outErrorMessage = Information.ToString();

            return result;
        }

        /// <summary>
        /// Buscar and Eliminar skip the check. The value is trimmed first, so "   " counts as
        /// missing. A database lookup for a duplicate Codigo happens only on Insertar.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool vResult = true;
            if (valAction == eAccionSR.Buscar || valAction == eAccionSR.Eliminar) {
                return true;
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
        /// Same rules as IsValidCodigo, but the duplicate lookup matches the Nombre column, with
        /// the value converted through ToSqlValue.
        /// </summary>
        private bool IsValidNombre(eAccionSR valAction, string valNombre) {
            bool vResult = true;
            if (valAction == eAccionSR.Buscar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if (LibString.IsNullOrEmpty(valNombre, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                vResult = false;
            } else if (valAction == eAccionSR.Insertar && KeyExistsNombre(valNombre)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Nombre", valNombre));
                vResult = false;
            }
            return vResult;
        }
        /// <summary>
        /// Puts the code into an otherwise empty record so that ParametrosClave can be reused
        /// without the return or timestamp parameters.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool vResult = false;
            Provincia vRecordBusqueda = new Provincia();
            vRecordBusqueda.Codigo = valCodigo;
            using (LibDatabase vBDD = new LibDatabase()) {
                vResult = vBDD.ExistsRecord(DbSchema + ".Provincia", "Codigo", ParametrosClave(vRecordBusqueda, false, false));
            }
            return vResult;
        }

        private bool KeyExistsNombre(string valNombre) {
            bool vResult = false;
            using (LibDatabase vBDD = new LibDatabase()) {
                vResult = vBDD.ExistsValue(DbSchema + ".Provincia", "Nombre", vBDD.InsSql.ToSqlValue(valNombre));
            }
            return vResult;
        }

        /// <summary>
        /// Runs the same lookup as the string overload, taking the key from a full record.
        /// </summary>
        private bool KeyExists(Provincia valRecordBusqueda) {
            bool vResult = false;
            using (LibDatabase vBDD = new LibDatabase()) {
                vResult = vBDD.ExistsRecord(DbSchema + ".Provincia", "Codigo", ParametrosClave(valRecordBusqueda, false, false));
            }
            return vResult;
        }


        #endregion Metodos Generados
        #region Metodos FK

        /// <summary>
        /// Returns true only when a document came back whose root has child nodes. refResulset is
        /// replaced with whatever LoadForConnect returned even when the result is false.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            using (LibDatabase vBDD = new LibDatabase()) {
                refResulset = vBDD.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            }
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                vResult = true;
            }
            return vResult;
        }

        #endregion Metodos FK

        #region Metodos Importar

        /// <summary>
        /// The caller needs both the Tablas.Importar and the Tablas.Insertar roles. Records go in
        /// without Validate, so Codigo and Nombre are sent exactly as parsed from the XML.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Importar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(System.Xml.XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            string vProgressMessage = "";
            int vRecordCount = 0;
            LibXmlResult oResult = null;
            try {
                LibXmlResult ufImport = new LibXmlResult();
                ufImport.AddTitle("Importación Provincia");

                List<Provincia> vRecords = ParseToListEntity(refRecord);
                using (LibDatabase vBDD = new LibDatabase()) {
                    int vCount = vRecords.Count();
                    foreach (Provincia vRecord in vRecords) {
                        try {
                            // The counter is read before it is incremented, so for 1500 records
                            // the first message is "Insertando 0 de 1,500" (separators depend on
                            // the culture).
                            vProgressMessage = string.Format("Insertando {0:n0} de {1:n0}", vRecordCount, vCount);
                            vBDD.ExecSpNonQueryNonTransaction(vBDD.ToSpName(DbSchema, "ProvinciaINST"), ParametrosActualizacion(vRecord, eAccionSR.Insertar));
                        }
                        catch (System.Data.SqlClient.SqlException ex) {
                            if (LibExceptionMng.IsPrimaryKeyViolation(ex)) {
                                ufImport.AddDetailWithAttribute(vRecord.Codigo, "Ya existe");
                            } else {
                                throw;
                            }
                        }

                        // Cancellation is checked after the current record is sent, so that record
                        // is kept but is not counted or reported.
                        if (valManager.CancellationPending) {
                            break;
                        }

                        vRecordCount = vRecordCount + 1;
                        // The last argument is valShowMessage only when the last record is
                        // reached. With 3 records the values passed are false, false,
                        // valShowMessage.
                        valManager.ReportProgress((int)vRecordCount,
                            "Ejecutando por favor espere...",
                            vProgressMessage,
                            ((vRecordCount < vCount) ? false : valShowMessage));
                    }
                }
                oResult = ufImport;
            }
            catch (System.Exception) {
                throw;
            }
            return oResult;
        }

        /// <summary>
        /// Loads the whole XML into memory, and each GpResult element at any depth becomes one
        /// Provincia. A missing Codigo or Nombre element leaves the value that Clear set, and
        /// values are taken without trimming.
        /// </summary>
        private List<Provincia> ParseToListEntity(XmlReader valXmlEntity) {
            List<Provincia> vResult = new List<Provincia>();

            XDocument vXmlData = XDocument.Load(valXmlEntity);

            var query = vXmlData.Descendants("GpResult").Select(vRecord => vRecord);

            foreach (XElement vXRecord in query) {
                Provincia vEntity = new Provincia();
                vEntity.Clear();
                if (vXRecord.Element("Codigo") != null) {
                    vEntity.Codigo = vXRecord.Element("Codigo").Value;
                }
                if (vXRecord.Element("Nombre") != null) {
                    vEntity.Nombre = vXRecord.Element("Nombre").Value;
                }

                vResult.Add(vEntity);
            }

            return vResult;

        }
        #endregion Metodos Importar
    }
}
