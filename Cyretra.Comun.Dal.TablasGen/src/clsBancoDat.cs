/*
 * Reads, validates, inserts, updates, deletes and imports Banco rows in the table named DbSchema +
 * ".Banco". Insert, Update and Delete each take the first element of the list, store it in
 * CurrentRecord, run Validate against that shared record, and then call a schema-qualified stored
 * procedure with a parameter string built by ParametrosActualizacion or ParametrosClave. Before a
 * deletion, CanBeChoosen asks ValidateFK whether other tables still point at the bank's
 * Consecutivo; which tables it checks depends on the running product. Lookups go through GetData
 * or QueryInfo according to eProcessMessageType. Import parses GpResult elements and inserts them
 * one by one, turning duplicate-key errors into warnings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Data;
using System.Xml.Linq;
using System.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using System.Security.Permissions;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.DefGen;
using System.Data.SqlClient;
using System.Threading;
using Cyretra.Comun.Dal.TablasGen;
namespace Cyretra.Comun.Dal.TablasGen {
    public class clsBancoDat: LibData, ILibDataComponentWithSearch<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>, ILibDataImport {
        /// <summary>
        /// Shared record that Validate and the IsValid checks read; Insert, Update, Delete and
        /// ValidateAll assign it first, so validation always applies to the record assigned most
        /// recently.
        /// </summary>
        Cyretra.Comun.Ccl.TablasGen.Banco _CurrentRecord;
        Cyretra.Comun.Ccl.TablasGen.Banco CurrentRecord {
            get {
                return _CurrentRecord;
            }
            set {
                _CurrentRecord = value;
            }
        }

        public clsBancoDat() {
            // DbSchema qualifies table and procedure names below, for example DbSchema + ".Banco"
            // and ToSpName(DbSchema, "BancoINS").
            DbSchema = "Comun";
        }

        /// <summary>
        /// Builds the insert/update parameter string: a return parameter, then the record's fields
        /// (Codigo cut to 4, Nombre to 40), the operator login taken from the current thread and
        /// today's date; only Update appends the record's fldTimeStamp.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Cyretra.Comun.Ccl.TablasGen.Banco valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
            vParams.AddInString("Codigo", valRecord.Codigo, 4);
            vParams.AddInString("Nombre", valRecord.Nombre, 40);
            vParams.AddInEnum("Status", valRecord.StatusAsDB);
            vParams.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            // The identity is cast to CustomIdentity, so the operator comes from the logged-in
            // principal, never from the record.
            vParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 20);
            vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            if (valAction == eAccionSR.Update) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }

        /// <summary>
        /// Builds parameters for one key column chosen by name; an unrecognised name adds no key,
        /// leaving only the optional return and timestamp. Delete asks for both extras, while the
        /// KeyExists methods ask for neither, so their string holds a single column.
        /// </summary>
        private StringBuilder ParametrosClave(string valParametroClave, Cyretra.Comun.Ccl.TablasGen.Banco valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if (valAddReturnParameter) {
                vParams.AddReturn();
            }
            switch (valParametroClave) {
                case "Consecutivo": {
                vParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
                }
                break;
                case "Codigo": {
                vParams.AddInString("Codigo", valRecord.Codigo, 4);
                }
                break;
                case "Nombre": {
                vParams.AddInString("Nombre", valRecord.Nombre, 40);
                }
                break;
            }
            if (valIncludeTimestamp) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }

        /// <summary>
        /// Pre-delete gate: for Delete, Success becomes true only when ValidateFK finds no
        /// dependent table; any other action succeeds. Failure is reported by throwing
        /// CyretraAlertException with the dependent table names, so a returned response is always
        /// successful.
        /// </summary>
        LibResponse ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.CanBeChoosen(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refRecord, eAccionSR valAction) {
            LibResponse result = new LibResponse();
            // Only the first record is examined; an empty list throws on this index.
            Cyretra.Comun.Ccl.TablasGen.Banco entity = refRecord[0];
            StringBuilder sbValidationResult = new StringBuilder();
            string sMessage = "";
            LibDatabase dbMain = new LibDatabase();
            if (valAction == eAccionSR.Delete) {
                sbValidationResult = ValidateFK(entity.Consecutivo);
                if (sbValidationResult.Length == 0) {
                    result.Success = true;
                }
            } else {
                result.Success = true;
            }
            dbMain.Dispose();
            if (!result.Success) {
                // The builder holds one table name per line, for example "Cuenta Bancaria", which
                // becomes part of the alert text.
                sMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(sbValidationResult.ToString());
                throw new CyretraAlertException(sMessage);
            }
            return result;
        }

        /// <summary>
        /// All three field checks return true at once for Delete, so validation passes and BancoDEL
        /// runs keyed by Consecutivo plus the record's timestamp. Dependent-row checks are not
        /// repeated here; they belong to CanBeChoosen.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.Delete(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refRecord) {
            LibResponse result = new LibResponse();
            string sErrors = "";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Delete, out sErrors)) {
                LibDatabase dbMain = new LibDatabase();
                result.Success = dbMain.ExecSpNonQueryNonTransaction(dbMain.ToSpName(DbSchema,"BancoDEL"), ParametrosClave("Consecutivo", CurrentRecord, true, true));
                dbMain.Dispose();
            } else {
                throw new CyretraValidationException(sErrors);
            }
            return result;
        }

        /// <summary>
        /// SpName qualifies the bare procedure name with DbSchema and loads entities through it;
        /// Query runs the text as given with valParameters. Any other type throws.
        /// CodigoPorNombreONuevoCodigo relies on the Query path.
        /// </summary>
        IList<Cyretra.Comun.Ccl.TablasGen.Banco> ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Cyretra.Comun.Ccl.TablasGen.Banco> result = new List<Cyretra.Comun.Ccl.TablasGen.Banco>();
            LibDatabase dbMain = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                valProcessMessage = dbMain.ToSpName(DbSchema, valProcessMessage);
                result = dbMain.LoadFromSp<Cyretra.Comun.Ccl.TablasGen.Banco>(valProcessMessage, valParameters, CmdTimeOut);
                break;
                case eProcessMessageType.Query:
                result = dbMain.LoadData<Cyretra.Comun.Ccl.TablasGen.Banco>(valProcessMessage, CmdTimeOut, valParameters);
                break;
                default:
                throw new ProgrammerMissingCodeException();
            }
            dbMain.Dispose();
            return result;
        }

        /// <summary>
        /// Runs only when ExecuteProcessBeforeInsert returns true; otherwise the response returns
        /// with Success at its default. A validation failure throws CyretraValidationException with
        /// the collected messages.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.Insert(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refRecord) {
            LibResponse result = new LibResponse();
            string sErrors = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insert, out sErrors)) {
                    LibDatabase dbMain = new LibDatabase();
                    // Consecutivo is always reassigned from the next value of the column, so any
                    // value the caller set on the record is overwritten before BancoINS runs.
                    CurrentRecord.Consecutivo = dbMain.NextLngConsecutive(base.DbSchema + ".Banco", "Consecutivo", "");
                    result.Success = dbMain.ExecSpNonQueryNonTransaction(dbMain.ToSpName(DbSchema,"BancoINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insert));
                    dbMain.Dispose();
                } else {
                    throw new CyretraValidationException(sErrors);
                }
            }
            return result;
        }

        /// <summary>
        /// QueryInfo returns XML. QueryAd dispatches on the message name, and a name matching no
        /// branch leaves the result null. Unlike GetData, the SpName branch does not prefix
        /// DbSchema, so the caller supplies the full procedure name.
        /// </summary>
        XElement ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase dbMain = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.QueryAd:
                if (valProcessMessage.Equals("ProximoCodigo")) {
                    // Next Codigo value wrapped in a "Codigo" element; it differs from the
                    // ProximoCodigoSinCeros branch only by the extra false argument passed there.
                    vResult = dbMain.NextStrConsecutive(base.DbSchema + ".Banco", "Codigo", valParameters).ValueToXElement("Codigo");
                }
                else if (valProcessMessage.Equals("ProximoConsecutivo")) {
                    vResult = dbMain.NextLngConsecutive(base.DbSchema + ".Banco", "Consecutivo", valParameters).ValueToXElement("Consecutivo");
                }
                else if (valProcessMessage.Equals("VerificaExistenciaPorNombre")) {
                    // valParameters must hold well-formed XML. The name is read from attribute
                    // "valor" of element "param", checked against Nombre, and the boolean answer
                    // is converted by BoolToSN into an "Existe" element.
                    XElement xmlParams = XElement.Load(XmlReader.Create(new StringReader(valParameters.ToString())));
                    string nombre = clsLibTabGenDal.ObtenerValorAtributo(xmlParams, "param", "valor");
                    vResult = dbMain.ExistsValue(base.DbSchema + ".Banco", "Nombre", dbMain.InsSql.ToSqlValue(nombre)).BoolToSN().ValueToXElement("Existe");
                }
                else if (valProcessMessage.Equals("BuscaPorNombre")) {
                    // Parses the same param/valor XML as VerificaExistenciaPorNombre, but returns
                    // the matching rows instead of a flag.
                    vResult = BuscarPorNombre(valParameters);
                }
                else if (valProcessMessage.Equals("ProximoCodigoSinCeros")) {
                    vResult = dbMain.NextStrConsecutive(base.DbSchema + ".Banco", "Codigo", valParameters, false).ValueToXElement("Codigo");
                }
                break;
                case eProcessMessageType.SpName:
                vResult = dbMain.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut).ToXElement();
                break;
                case eProcessMessageType.Query:
                vResult = dbMain.LoadData(valProcessMessage, CmdTimeOut, valParameters).ToXElement();
                break;
                default:
                throw new ProgrammerMissingCodeException();
            }
            dbMain.Dispose();
            return vResult;
        }

        /// <summary>
        /// Same flow as Insert, but the record keeps its Consecutivo and the timestamp is sent.
        /// Only CyretraAlertException is caught: its message is rethrown in a new alert, and when
        /// it contains "Ya existe la clave" it is replaced by a message naming the bank's Nombre.
        /// Update does no uniqueness check of its own, so a duplicate name surfaces here from the
        /// database.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.Update(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refRecord) {
            LibResponse result = new LibResponse();
            string sErrors = "";
            CurrentRecord = refRecord[0];
            try{
            if (ExecuteProcessBeforeUpdate()) {
                if (Validate(eAccionSR.Update, out sErrors)) {
                    LibDatabase dbMain = new LibDatabase();
                    result.Success = dbMain.ExecSpNonQueryNonTransaction(dbMain.ToSpName(DbSchema,"BancoUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Update));
                    dbMain.Dispose();
                } else {
                    throw new CyretraValidationException(sErrors);
                }
            }
            }
            catch(CyretraAlertException ex){
                sErrors = ex.Message;
                if(LibString.S1IsInS2("Ya existe la clave",ex.Message)){
                    sErrors = "Ya existe el nombre del banco: "+ CurrentRecord.Nombre;
                }
                throw new CyretraAlertException(sErrors);
            }
            return result;
        }

        /// <summary>
        /// Validates every record without stopping at the first failure. Validate sits on the left
        /// of &amp;&amp;, so it still runs after result turns false. For example, with three
        /// records where only the second fails, the result is false and only that record's messages
        /// are appended.
        /// </summary>
        bool ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.ValidateAll(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool result = true;
            string sErrors = "";
            foreach (Cyretra.Comun.Ccl.TablasGen.Banco entity in refRecords) {
                CurrentRecord = entity;
                result = Validate(valAction, out sErrors) && result;
                if (!sErrors.IsNullOrEmpty(true)) {
                    refErrorMessage.AppendLine(sErrors);
                }
            }
            return result;
        }

        /// <summary>
        /// Throws for every specialised action name.
        /// </summary>
        LibResponse ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>>.SpecializedUpdate(IList<Cyretra.Comun.Ccl.TablasGen.Banco> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }

        /// <summary>
        /// Clears earlier messages, then runs all three checks; each check is called before
        /// &amp;&amp; so every failure adds its message. The returned text is whatever
        /// BuildValidationInfo accumulated in Information.
        /// </summary>
        protected override bool Validate(eAccionSR valAction,out string outErrorMessage) {
            bool result = true;
            ClearValidationInfo();
            result = IsValidConsecutivo(valAction, CurrentRecord.Consecutivo);
            result = IsValidCodigo(valAction, CurrentRecord.Codigo) && result;
            result = IsValidNombre(valAction, CurrentRecord.Nombre) && result;
            outErrorMessage = Information.ToString();
            return result;
        }

        /// <summary>
        /// Skipped for Delete, Insert and ImportBussinesClass. For other actions such as Update, a
        /// zero Consecutivo is reported as a required field.
        /// </summary>
        bool IsValidConsecutivo(eAccionSR valAction, int valConsecutivo) {
            bool mResult = true;
            if (valAction == eAccionSR.Delete || valAction == eAccionSR.Insert || valAction == eAccionSR.ImportBussinesClass) {
                return true;
            }
            if (valConsecutivo == 0) {
                base.BuildValidationInfo(MsgRequiredField("Consecutivo"));
                mResult = false;
            } else if (valAction == eAccionSR.Insert && KeyExists(valConsecutivo)) {
                base.BuildValidationInfo(MsgFieldValueAlreadyExist("Consecutivo", valConsecutivo));
                mResult = false;
            }
            return mResult;
        }

        /// <summary>
        /// Skipped for Delete and import. The value is trimmed first, so "  " counts as empty. On
        /// Insert, a code already present in the table is reported as a duplicate.
        /// </summary>
        bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool mResult = true;
            if (valAction == eAccionSR.Delete || valAction == eAccionSR.ImportBussinesClass) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (valCodigo.IsNullOrEmpty(true)) {
                base.BuildValidationInfo(MsgRequiredField("Código"));
                mResult = false;
            } else if (valAction == eAccionSR.Insert && KeyExistsCodigo(valCodigo)) {
                base.BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                mResult = false;
            }
            return mResult;
        }

        /// <summary>
        /// Same rules as Codigo, applied to Nombre: required after trimming and, on Insert, unique
        /// in the table.
        /// </summary>
        bool IsValidNombre(eAccionSR valAction, string valNombre) {
            bool mResult = true;
            if (valAction == eAccionSR.Delete || valAction == eAccionSR.ImportBussinesClass) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if (valNombre.IsNullOrEmpty(true)) {
                base.BuildValidationInfo(MsgRequiredField("Nombre"));
                mResult = false;
            } else if (valAction == eAccionSR.Insert && KeyExistsNombre(valNombre)) {
                base.BuildValidationInfo(MsgFieldValueAlreadyExist("Nombre", valNombre));
                mResult = false;
            }
            return mResult;
        }

        /// <summary>
        /// Uses the literal "Comun.Banco" while the other lookups use DbSchema; both name the same
        /// table as long as the constructor's value is kept.
        /// </summary>
        bool KeyExists(int valConsecutivo) {
            bool vResult = false;
            Cyretra.Comun.Ccl.TablasGen.Banco entity = new Cyretra.Comun.Ccl.TablasGen.Banco();
            entity.Consecutivo = valConsecutivo;

            LibDatabase dbMain = new LibDatabase();
            vResult = dbMain.ExistsRecord("Comun.Banco", "Consecutivo", ParametrosClave("Consecutivo", entity, false, false));
            dbMain.Dispose();
            return vResult;
        }

        /// <summary>
        /// A throwaway entity carries only the code, so ParametrosClave can emit just the Codigo
        /// parameter for ExistsRecord.
        /// </summary>
        bool KeyExistsCodigo(string valCodigo) {
            bool vResult = false;
            Cyretra.Comun.Ccl.TablasGen.Banco entity = new Cyretra.Comun.Ccl.TablasGen.Banco();
            entity.Codigo = valCodigo;

            LibDatabase dbMain = new LibDatabase();
            vResult = dbMain.ExistsRecord(base.DbSchema + ".Banco", "Codigo", ParametrosClave("Codigo", entity, false, false));
            dbMain.Dispose();
            return vResult;
        }

        bool KeyExistsNombre(string valNombre) {
            bool vResult = false;
            Cyretra.Comun.Ccl.TablasGen.Banco entity = new Cyretra.Comun.Ccl.TablasGen.Banco();
            entity.Nombre = valNombre;

            LibDatabase dbMain = new LibDatabase();
            vResult = dbMain.ExistsRecord(base.DbSchema + ".Banco", "Nombre", ParametrosClave("Nombre", entity, false, false));
            dbMain.Dispose();
            return vResult;
        }

        /// <summary>
        /// Returns true only when the loaded document exists and its root has child nodes; a null
        /// result or an empty root gives false. The procedure name is passed without adding the
        /// schema.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            LibDatabase dbMain = new LibDatabase();
            refResulset = dbMain.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            dbMain.Dispose();
            if (refResulset != null) {
                if (refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                    vResult = true;
                }
            }
            return vResult;
        }

        /// <summary>
        /// Both roles are demanded. All items are parsed first and then inserted one procedure call
        /// at a time through BancoINST.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Importar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibCyretra.Aos.Base.LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                string vProgressMsg = "";
                int vMultiplicador = 0;
                LibCyretra.Aos.Base.LibXmlResult result = new LibCyretra.Aos.Base.LibXmlResult();
                result.AddTitle("Importación Banco");
                List<Cyretra.Comun.Ccl.TablasGen.Banco> items = ParseToListEntity(refRecord);
                LibDatabase db = new LibDatabase();
                int TotalCantidad = items.Count();
                foreach (Cyretra.Comun.Ccl.TablasGen.Banco iEntityItem in items) {
                    try {
                        // Built before the counter advances, so the message counts items already
                        // done: with 5 items, the first reads "Insertando 0 de 5", and n0 adds
                        // thousands separators for large counts.
                        vProgressMsg = string.Format("Insertando {0:n0} de {1:n0}", vMultiplicador, TotalCantidad);
                        iEntityItem.Consecutivo = db.NextLngConsecutive( base.DbSchema + ".Banco","Consecutivo", "");
                        // Outside Ecuador, the imported Codigo is replaced by an existing bank's
                        // code with the same name or by a newly generated one; in Ecuador the
                        // file's code is kept.
                        if (!LibDefGen.ProgramInfo.IsCountryEcuador()) {
                        iEntityItem.Codigo = CodigoPorNombreONuevoCodigo(iEntityItem.Nombre);
                        }
                        db.ExecSpNonQueryNonTransaction(db.ToSpName(DbSchema,"BancoINST"), ParametrosActualizacion(iEntityItem, eAccionSR.Insert));
                    } catch (SqlException fe) {
                        // A duplicate arriving as a primary-key SqlException, or as a
                        // CyretraException carrying the unique-key text, becomes a "Ya existe"
                        // warning keyed by Nombre, and the import continues. Any other error
                        // rethrows and ends the import.
                        if (LibExceptionMng.IsPrimaryKeyViolation(fe)) {
                            result.AddDetailWithAttribute(iEntityItem.Nombre, "Ya existe", eXmlResultType.Warning);
                        } else {
                            throw;
                        }
                    } catch (CyretraException gvex) {
                        if (LibString.S1IsInS2("Ya existe la clave única.", gvex.Message)) {
                            result.AddDetailWithAttribute(iEntityItem.Nombre, "Ya existe", eXmlResultType.Warning);
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after each item's attempt, so the current item
                    // finishes and then the loop exits without reporting progress for it.
                    if (valManager.CancellationPending) {
                        break;
                    }
                    vMultiplicador = vMultiplicador + 1;
                    // valShowMessage is passed only for the last item. With 3 items, the calls
                    // carry (1, false), (2, false) and (3, valShowMessage).
                    valManager.ReportProgress(vMultiplicador, "Ejecutando por favor espere...", vProgressMsg, vMultiplicador < TotalCantidad? false: valShowMessage);
                }
                db.Dispose();
                return result;
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Every GpResult element at any depth becomes one entity reset by Clear. Only Codigo,
        /// Nombre and fldOrigen are read, so missing elements and all other fields keep their
        /// cleared values; Import assigns Consecutivo afterwards.
        /// </summary>
        private List<Cyretra.Comun.Ccl.TablasGen.Banco> ParseToListEntity(XmlReader valXmlEntity) {
            List<Cyretra.Comun.Ccl.TablasGen.Banco> result = new List<Cyretra.Comun.Ccl.TablasGen.Banco>();
            XDocument vXDoc = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> vXMlEntities =
                from vRecord in vXDoc.Descendants("GpResult")
                select vRecord;

            foreach (XElement iXmlEntity in vXMlEntities) {
                Cyretra.Comun.Ccl.TablasGen.Banco entity = new Cyretra.Comun.Ccl.TablasGen.Banco();
                entity.Clear();
                if (iXmlEntity.Element("Codigo") != null ) {
                    entity.Codigo = iXmlEntity.Element("Codigo").Value;
                }
                if (iXmlEntity.Element("Nombre") != null ) {
                    entity.Nombre = iXmlEntity.Element("Nombre").Value;
                }
                if (iXmlEntity.Element("fldOrigen") != null ) {
                    entity.fldOrigen = iXmlEntity.Element("fldOrigen").Value;
                }
                result.Add(entity);
            }
            return result;
        }

        /// <summary>
        /// Calls the generic list procedure Lib.Gp_List with a column list, the view
        /// Comun.Gv_Banco_B1, an equality filter on Nombre and ordering by Nombre. The name is
        /// converted with ToSqlValue and concatenated into the filter text.
        /// </summary>
        private XElement BuscarPorNombre(StringBuilder valParameters) {
            LibDatabase db = new LibDatabase();
            XElement xmlParams = XElement.Load(XmlReader.Create(new StringReader(valParameters.ToString())));
            String nombre = clsLibTabGenDal.ObtenerValorAtributo(xmlParams, "param", "valor");
            LibGpParams vParams = new LibGpParams();       
       
            vParams.AddInString("campos", "Consecutivo,Codigo,Nombre,Status,fldOrigen", 250);
            vParams.AddInString("nombreVista", "Comun.Gv_Banco_B1", 128);
            vParams.AddInString("filtro", "Nombre = "+db.InsSql.ToSqlValue(nombre), 250);
            vParams.AddInString("orden", "Nombre", 250);
            XmlDocument resultSet = db.LoadFromSp("Lib.Gp_List", vParams.Get(), CmdTimeOut);
            return resultSet.ToXElement();
        }

        /// <summary>
        /// Which dependent tables are checked depends on the product. When none of the Der, WinAxi
        /// or WinNomina initials match, rows in dbo.CuentaBancaria whose CodigoBanco equals the
        /// Consecutivo block the delete; the last argument is true except under WinRet. Otherwise
        /// the check moves to ValidateFKInProdDNA.
        /// </summary>
        private StringBuilder ValidateFK(int valConsecutivoBanco) {
            LibDatabase dbMain = new LibDatabase();
            StringBuilder sbValidationResult = new StringBuilder();
            string sSQLValueConsecutivoBanco = dbMain.InsSql.ToSqlValue(valConsecutivoBanco);
            bool isProductCorp = LibDefGen.IsProduct(LibProduct.GetInitialsWinRet());
            bool isProductNomDerAxi = LibDefGen.IsProduct(LibProduct.GetInitialsDer()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinAxi()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinNomina());
            if (!isProductNomDerAxi) {
                if (dbMain.ExistsValue("dbo.CuentaBancaria","CodigoBanco",sSQLValueConsecutivoBanco,!isProductCorp)) {
                    sbValidationResult.AppendLine("Cuenta Bancaria");
                }
            } else {
                sbValidationResult = ValidateFKInProdDNA(sbValidationResult, valConsecutivoBanco);
            }
            dbMain.Dispose();
            return sbValidationResult;
        }

        /// <summary>
        /// Only WinNomina gets table checks here; for Der and WinAxi the builder comes back
        /// unchanged, so nothing blocks the delete.
        /// </summary>
        private StringBuilder ValidateFKInProdDNA(StringBuilder refSbValidationResult, int valConsecutivo) {
            LibDatabase dbMain = new LibDatabase();
            bool isProductNom = LibDefGen.IsProduct(LibProduct.GetInitialsWinNomina());
            if (isProductNom) {
                refSbValidationResult = ValidaFKEnNom(refSbValidationResult, valConsecutivo);
            }
            dbMain.Dispose();
            return refSbValidationResult;
        }

        /// <summary>
        /// Table names are "IG" + ProgramInitialsStr3 + "_" + the base name. isRemoveTabPrefix is
        /// false, so true is passed to ExistsValue. Each table still holding the Consecutivo adds
        /// one line.
        /// </summary>
        private StringBuilder ValidaFKEnNom(StringBuilder refSbValidationResult, int valConsecutivoBanco) {
            LibDatabase dbMain = new LibDatabase();
            string sSQLValueConsecutivoBanco = dbMain.InsSql.ToSqlValue(valConsecutivoBanco);
            string sNomPrefix = "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";
            bool isRemoveTabPrefix = false;
            if (dbMain.ExistsValue(sNomPrefix + "Trabajador","ConsecutivoBanco",sSQLValueConsecutivoBanco,!isRemoveTabPrefix)) {
                refSbValidationResult.AppendLine("Trabajador");
            }
            if (dbMain.ExistsValue(sNomPrefix + "DisenadorArchivoDeTexto","ConsecutivoBanco",sSQLValueConsecutivoBanco,!isRemoveTabPrefix)) {
                refSbValidationResult.AppendLine("Diseñador Archivo De Texto");
            }
            dbMain.Dispose();
            return refSbValidationResult;
        }

        /// <summary>
        /// Returns the Codigo of an existing bank with the same Nombre, or else a new code. A new
        /// clsBancoDat is created so GetData and QueryInfo can be reached through the interface,
        /// because explicit interface implementations cannot be called on the class type directly.
        /// </summary>
        private String CodigoPorNombreONuevoCodigo(string valNombre) {
            String result = "";
            ILibDataComponent<IList<Cyretra.Comun.Ccl.TablasGen.Banco>, IList<Cyretra.Comun.Ccl.TablasGen.Banco>> vDat = new clsBancoDat();
            String sql = "SELECT Codigo FROM " + DbSchema + ".Banco WHERE Nombre = @Nombre";
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("Nombre", valNombre, 40);
            // Runs through the GetData Query path with Nombre as a parameter, so only Codigo is
            // populated on the returned entities.
            IList<Cyretra.Comun.Ccl.TablasGen.Banco> vResult = vDat.GetData(eProcessMessageType.Query, sql, vParams.Get());

            if (vResult!=null && vResult.Count>0) {
                result = vResult[0].Codigo;
            } else if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsWinNomina() )) {
                result = vDat.QueryInfo(eProcessMessageType.QueryAd, "ProximoCodigo", null).GetPropertyString("Codigo") ;
            } else {
                result = vDat.QueryInfo(eProcessMessageType.QueryAd, "ProximoCodigoSinCeros", null).GetPropertyString("Codigo") ;
            }
                return result;
            }
        }
}
