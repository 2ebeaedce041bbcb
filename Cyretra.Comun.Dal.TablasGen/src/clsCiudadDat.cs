/*
 * Data access for the city table in the Comun schema. Insert, update and delete run stored
 * procedures built from the record's name and origin, after Validate checks the name and, on
 * update, whether other tables still reference the original name. Each write operation stores
 * refRecord[0] in CurrentRecord, which Validate and the parameter builders then read, so
 * CurrentRecord must be set before Validate runs. Reference checks go through ValidateFK, which
 * chooses a set of table probes by running product and returns the names of referencing tables,
 * one per line. Queries, lookups and bulk XML import use LibDatabase instances that are created
 * and disposed inside each method.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Security.Permissions;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The data interfaces are implemented explicitly, so their operations are reachable only
    /// through an interface reference, not through a clsCiudadDat variable.
    /// </summary>
    public class clsCiudadDat: LibData, ILibDataComponentWithSearch<IList<Ciudad>, IList<Ciudad>>, ILibDataFKSearch, ILibDataImport {
        #region Variables
        /// <summary>
        /// Record being handled by the latest Insert, Update, Delete or ValidateAll call. Validate
        /// reads it rather than taking a parameter, so overlapping calls on one instance would
        /// overwrite each other's record.
        /// </summary>
        private Ciudad _CurrentRecord;
        #endregion //Variables
        #region Propiedades

        private Ciudad CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        #endregion //Properties
        #region Constructores

        /// <summary>
        /// Every procedure name built with ToSpName in this class is qualified with the Comun
        /// schema set here.
        /// </summary>
        public clsCiudadDat ():base() {
            base.DbSchema = "Comun";
        }
        #endregion //Constructores
        #region Funciones Privadas

        /// <summary>
        /// Parameters for the insert and update procedures: return value, the name declared as 100
        /// characters and the origin in its database enum form. Update also sends the name the
        /// record was loaded with plus its timestamp, so the procedure can find the row by its old
        /// key even when the name itself is being changed. Import reuses this with Insertar.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Ciudad valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInString("NombreCiudad",valRecord.NombreCiudad,100);
            vParams.AddInEnum("fldOrigen",valRecord.fldOrigenAsDB);
            if (valAction == eAccionSR.Actualizar) {
                vParams.AddInString("NombreCiudadOriginal",valRecord.NombreCiudadOriginal,100);
                vParams.AddInTimestamp("TimeStampAsInt",valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }
        /// <summary>
        /// Key-only parameters: the name, with an optional return value and timestamp. Delete asks
        /// for both. KeyExists asks for neither.
        /// </summary>
        private StringBuilder ParametrosClave(Ciudad valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vParams = new LibGpParams();
            if (valAddReturnParameter) {
                vParams.AddReturn();
            }
            vParams.AddInString("NombreCiudad",valRecord.NombreCiudad,100);
            if (valIncludeTimestamp) {
                vParams.AddInTimestamp("TimeStampAsInt",valRecord.fldTimeStamp);
            }
            vResult = vParams.Get();
            return vResult;
        }
        #endregion //Funciones Privadas 
        #region ILibDataComponent<IList<Ciudad>, IList<Ciudad>> Members
        /// <summary>
        /// Checks whether the first record in the list may be chosen for an action. Only Borrar is
        /// tested: ValidateFK lists referencing tables, and a non-empty list throws an alert
        /// instead of returning a failed response. All other actions succeed.
        /// </summary>
        LibResponse ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.CanBeChoosen(IList<Ciudad> refRecord, eAccionSR valAction) {
            LibResponse vResult = new LibResponse();
            Ciudad vCurrentRecord = refRecord[0];
            StringBuilder vSbValidationResult = new StringBuilder();
            string vMsg="";
            LibDatabase vObjDb=new LibDatabase();
            if (valAction == eAccionSR.Borrar) {
                vSbValidationResult = ValidateFK(vCurrentRecord.NombreCiudad);
                if (vSbValidationResult.Length == 0) {
                    vResult.Success = true;
                }
            } else {
                vResult.Success = true;
            }
            vObjDb.Dispose();
            if (!vResult.Success) {
                // The alert text is built from the referencing table names that ValidateFK
                // returned.
                vMsg = LibResMsg.InfoForeignKeyCanNotBeDeleted(vSbValidationResult.ToString());
                throw new CyretraAlertException(vMsg);
            }
            return vResult;
        }
        /// <summary>
        /// Requires the Tablas.Eliminar role. Validate with Borrar passes at once in
        /// IsValidNombreCiudad, so reference checks for deletion happen in CanBeChoosen, not here.
        /// A failed validation throws rather than returning Success false.
        /// </summary>
        [PrincipalPermission (SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.Delete(IList<Ciudad> refRecord) {
            LibResponse vResult = new LibResponse();
            string vValidationMessage= "";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Borrar, out vValidationMessage)) {
                LibDatabase vLibDatabase=new LibDatabase();
                // Delete sends the key together with the timestamp and a return parameter.
                vResult.Success = vLibDatabase.ExecSpNonQueryNonTransaction(vLibDatabase.ToSpName(DbSchema,"CiudadDEL"),ParametrosClave(CurrentRecord, true, true));
                vLibDatabase.Dispose();
            } else {
                throw new CyretraValidationException(vValidationMessage);
            }
            return vResult;
        }
        /// <summary>
        /// Only SpName requests are served, and any other type returns an empty list. Each loaded
        /// record gets NombreCiudadOriginal set to its current name, so a later Update sends the
        /// key the row was read with.
        /// </summary>
        IList<Ciudad> ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Ciudad> vResult = new List<Ciudad>();
            LibDatabase vLibDataBase = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    // The incoming name is qualified with DbSchema before it runs.
                    valProcessMessage = vLibDataBase.ToSpName(DbSchema, valProcessMessage);
                    vResult = vLibDataBase.LoadFromSp<Ciudad>(valProcessMessage, valParameters, CmdTimeOut);
                    foreach (Ciudad vRecord in vResult) {
                        vRecord.NombreCiudadOriginal = vRecord.NombreCiudad;
                    }
                    break;
            }
            vLibDataBase.Dispose();
            return vResult;
        }
        /// <summary>
        /// Requires Tablas.Insertar. When ExecuteProcessBeforeInsert returns false, the response is
        /// returned without validating or running the procedure.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.Insert(IList<Ciudad> refRecord) {
            LibResponse vResult = new LibResponse();
            string vValidationMessage = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out vValidationMessage)) {
                    LibDatabase vLibDatabase = new LibDatabase();
                    vResult.Success = vLibDatabase.ExecSpNonQueryNonTransaction(vLibDatabase.ToSpName(DbSchema,"CiudadINS"),ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    vLibDatabase.Dispose();
                } else {
                    throw new CyretraValidationException(vValidationMessage);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Unlike GetData, an SpName request here passes the procedure name to LoadFromSp as given,
        /// with no schema qualification, and returns XML. Message requests recognise two names. Any
        /// other message, or any other type, returns null.
        /// </summary>
        XElement ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement vResult = null;
            LibDatabase vLibDataBase = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    vResult = vLibDataBase.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut).ToXElement();
                    break;
                case eProcessMessageType.Message:
                    if (valProcessMessage.Equals("VerificaExistenciaPorNombre")) {
                        // Parameters arrive as XML, and the valor attribute of the param element
                        // is the name to test. The answer is an Existe element holding BoolToSN's
                        // form of the existence result.
                        XElement xmlCriterios = XElement.Load(XmlReader.Create(new StringReader(valParameters.ToString())));
                        string vValue = clsLibTabGenDal.ObtenerValorAtributo(xmlCriterios, "param", "valor");
                        vResult = LibConvert.BoolToSN(vLibDataBase.ExistsValue("Comun.Ciudad", "NombreCiudad", vLibDataBase.InsSql.ToSqlValue(vValue), true)).ValueToXElement("Existe");
                    }
                    if(valProcessMessage.Equals("BuscaCiudad")) {
                        vResult = BuscarCiudad(valParameters);
                    }
                    break;
            }
            vLibDataBase.Dispose();
            return vResult;
        }

        /// <summary>
        /// Runs the generic Lib.Gp_List procedure on the Comun.Gv_Ciudad_B1 view. It asks for the
        /// NombreCiudad column, filters on an exact match with the requested name and orders by
        /// name.
        /// </summary>
        private XElement BuscarCiudad(StringBuilder valParameters) {
            LibDatabase vQDb = new LibDatabase();
            XElement xmlCriterios = XElement.Load(XmlReader.Create(new StringReader(valParameters.ToString())));
            string vValue = clsLibTabGenDal.ObtenerValorAtributo(xmlCriterios, "param", "valor");
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("campos", "NombreCiudad", 100);
            vParams.AddInString("nombreVista", "Comun.Gv_Ciudad_B1", 128);
            // The filter is declared as 100 characters and holds the column prefix followed by the
            // value as formatted by ToSqlValue.
            vParams.AddInString("filtro", "NombreCiudad = " + vQDb.InsSql.ToSqlValue(vValue), 100);            
            vParams.AddInString("orden", "NombreCiudad", 100);            
            XmlDocument xmlDocumento = vQDb.LoadFromSp("Lib.Gp_List", vParams.Get(), CmdTimeOut);
            return xmlDocumento.ToXElement();
        }

        /// <summary>
        /// Requires Tablas.Modificar. Validation for Actualizar checks references under
        /// NombreCiudadOriginal, so a city still used elsewhere cannot be renamed. The update
        /// parameters then carry both the old and the new name.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.Update(IList<Ciudad> refRecord) {
            LibResponse vResult = new LibResponse();
            string vValidationMessage = "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()) {
                if (Validate(eAccionSR.Actualizar, out vValidationMessage)) {
                    LibDatabase vLibDatabase = new LibDatabase();
                    vResult.Success = vLibDatabase.ExecSpNonQueryNonTransaction(vLibDatabase.ToSpName(DbSchema,"CiudadUPD"),ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                    vLibDatabase.Dispose();
                } else {
                    throw new CyretraValidationException(vValidationMessage);
                }
            }
            return vResult;
        }
        /// <summary>
        /// Validates every record even after one fails. Validate sits left of the &amp;&amp;, so it
        /// is never short-circuited. Each non-blank message is added on its own line. The result is
        /// true only when all records pass, and an empty list yields true. CurrentRecord ends on
        /// the last record.
        /// </summary>
        bool ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.ValidateAll(IList<Ciudad> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool vResult=true;
            string vErrorMessage="";
            foreach (Ciudad vRecord in refRecords) {
                CurrentRecord = vRecord;
                vResult = Validate(valAction, out vErrorMessage) && vResult;
                if(!LibString.IsNullOrEmpty(vErrorMessage, true)) {
                    refErrorMessage.AppendLine(vErrorMessage);
                }
            }
            return vResult;
        }
        LibResponse ILibDataComponent<IList<Ciudad>, IList<Ciudad>>.SpecializedUpdate(IList<Ciudad> refRecord, string valSpecializedAction){
            throw new NotSupportedException();
        }
        #endregion //ILibDataComponent<IList<Ciudad>, IList<Ciudad>> Members
        #region Validaciones

        /// <summary>
        /// ClearValidationInfo resets the messages gathered so far, so Information, and the
        /// returned text, hold only this call's errors and may be empty.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            ClearValidationInfo();
            vResult = IsValidNombreCiudad(valAction,CurrentRecord.NombreCiudad,CurrentRecord.NombreCiudadOriginal);
            outErrorMessage = this.Information.ToString();
            return vResult;
        }
        /// <summary>
        /// Consultar and Borrar pass at once. For other actions the trimmed name must not be blank.
        /// For Actualizar, a non-blank name also needs no table to reference the original name.
        /// Insertar gets only the required-field check.
        /// </summary>
        private bool IsValidNombreCiudad(eAccionSR valAction, string valNombreCiudad, string valNombreCiudadOriginal) {
            bool result = true;
            if ((valAction == eAccionSR.Consultar)||(valAction == eAccionSR.Borrar)) {
                return true;
            }
            // Only the local copy is trimmed. The record keeps its untrimmed name for the
            // procedures.
            valNombreCiudad=LibString.Trim(valNombreCiudad);
            if (LibString.IsNullOrEmpty(valNombreCiudad,true)) {
                BuildValidationInfo(MsgRequiredField("Nombre Ciudad"));
                result = false;
            } else  if (valAction == eAccionSR.Borrar) {
                StringBuilder vSbValidationResult = new StringBuilder();
                vSbValidationResult = ValidateFK(valNombreCiudad);
                if (vSbValidationResult != null && vSbValidationResult.Length>0){
                    BuildValidationInfo(LibResMsg.InfoForeignKeyCanNotBeDeleted(vSbValidationResult.ToString()));
                    result = false;
                }
            } else if (valAction == eAccionSR.Actualizar) {
                StringBuilder vSbValidationResult = new StringBuilder();
                // Uses the original name, because referencing rows hold the stored key, not the
                // edited one.
                vSbValidationResult = ValidateFK(valNombreCiudadOriginal);
                if (vSbValidationResult != null && vSbValidationResult.Length>0) {
                    BuildValidationInfo(LibResMsg.InfoForeignKeyCanNotBeModified(vSbValidationResult.ToString()));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Tests whether a row with this name exists, using key-only parameters with no return
        /// value or timestamp.
        /// </summary>
        private bool KeyExists(string valNombreCiudad) {
            bool vResult = false;
            Ciudad vCompData=new Ciudad();
            vCompData.NombreCiudad = valNombreCiudad;
            LibDatabase vLibDatabase=new LibDatabase();
            vResult = vLibDatabase.ExistsRecord("Comun.Ciudad","NombreCiudad",ParametrosClave(vCompData,false,false));
            vLibDatabase.Dispose();
            return vResult;
        }
        #endregion //Validaciones
        #region ILibDataFKSearch Members
        /// <summary>
        /// Loads the lookup result into refResulset. It returns true only when the document has a
        /// root element with at least one child, so a null or empty result counts as not found.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool vResult = false;
            LibDatabase vLibDataBase = new LibDatabase();
            refResulset = vLibDataBase.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            vLibDataBase.Dispose();
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                vResult = true; 
            }
            return vResult;
        }
        #endregion
        /// <summary>
        /// Returns the display names of tables whose city column holds the given name, one per
        /// line. An empty builder means no references. The name is formatted once with ToSqlValue
        /// and reused for every probe.
        /// </summary>
        private StringBuilder ValidateFK(string valNombreCiudad) {
            LibDatabase vObjDb = new LibDatabase();
            StringBuilder result = new StringBuilder();
            string vValue = vObjDb.InsSql.ToSqlValue(valNombreCiudad);

            // Product flags are computed once. Each ExistsValue call below gets some combination
            // of them as its last argument, while the Compania probe always passes true.
            bool vIsForAxi = LibDefGen.IsProduct(LibProduct.GetInitialsWinRet());
            bool vIsForInt = LibDefGen.IsProduct(LibProduct.GetInitialsAdmInterno());
            bool vIsForSaw = LibDefGen.IsProduct(LibProduct.GetInitialsSaw());
            bool vIsForAdmEcu = LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador());
            bool vIsForIva = LibDefGen.IsProduct(LibProduct.GetInitialsWinIva());
            bool vIsForIvaEcu = LibDefGen.IsProduct(LibProduct.GetInitialsWinIvaEcuador());
            // When any of these three product checks holds, the prefixed-table checks in
            // ValidateFKInProdDNA replace the whole list below.
            bool vForDna = LibDefGen.IsProduct(LibProduct.GetInitialsDer()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinAxi()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinNomina());

            if (!vForDna) {
                if (vObjDb.ExistsValue("Compania", "Ciudad", vValue, true)) {
                    result.AppendLine("Compañía");
                }
                if (vObjDb.ExistsValue("Vendedor", "Ciudad", vValue, vIsForInt || vIsForSaw || vIsForAdmEcu)) {
                    result.AppendLine("Vendedor");
                }
                if (vObjDb.ExistsValue("Cliente", "Ciudad", vValue, vIsForInt || vIsForSaw || vIsForAdmEcu || vIsForIvaEcu)) {
                    result.AppendLine("Cliente");
                }
                if (vObjDb.ExistsValue("DireccionDeDespacho", "Ciudad", vValue, vIsForInt || vIsForSaw || vIsForAdmEcu)) {
                    result.AppendLine("Dirección de Despacho");
                }
                if (vObjDb.ExistsValue("Forma02", "CiudadLugar", vValue, vIsForIva || vIsForAxi)) {
                    result.AppendLine("Forma 02");
                }
                if (vObjDb.ExistsValue("planillaDec", "Ciudad", vValue, vIsForAxi)) {
                    result.AppendLine("Planilla");
                }
                // The two Forma00030 tables are probed only when the program's country is
                // Venezuela.
                if (LibDefGen.ProgramInfo.IsCountryVenezuela()) {
                    if (vObjDb.ExistsValue("planillaForma00030", "CiudadDePago", vValue, vIsForIva || vIsForSaw || vIsForInt)) {
                        result.AppendLine("Planilla Forma00030");
                    }
                    if (vObjDb.ExistsValue("planillaForma00030Nueva", "CiudadDePago", vValue, vIsForIva)) {
                        result.AppendLine("Planilla Forma00030 2006");
                    }
                }
                if (vObjDb.ExistsValue("RepresentanteLegal", "Lugar", vValue, vIsForIva || vIsForAdmEcu || vIsForIvaEcu)) {
                    result.AppendLine("Representante Legal");
                }
                if (vObjDb.ExistsValue("Comun.MunicipioCiudad", "NombreCiudad", vValue, vIsForSaw)) {
                    result.AppendLine("MunicipioCiudad");
                }
            } else {
                // The builder passed in is still empty here, so the result holds only the
                // prefixed-table findings.
                result = ValidateFKInProdDNA(result, valNombreCiudad);
            }
            vObjDb.Dispose();
            return result;
        }

        /// <summary>
        /// Table names are built from "IG", the value of ProgramInitialsStr3 and an underscore.
        /// With initials ABC, the first probe reads IGABC_Compania. The company check always runs,
        /// then at most one of the product-specific lists is added.
        /// </summary>
        private StringBuilder ValidateFKInProdDNA(StringBuilder refSbValidationResult, string valNombreCiudad) {
            LibDatabase vObjDb = new LibDatabase();
            string vValue = vObjDb.InsSql.ToSqlValue(valNombreCiudad);

            bool vForDer = LibDefGen.IsProduct(LibProduct.GetInitialsDer());

            bool vForAxi = LibDefGen.IsProduct(LibProduct.GetInitialsWinAxi());

            bool vForNom = LibDefGen.IsProduct(LibProduct.GetInitialsWinNomina());

            string vPfx = "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";

            string vTable = vPfx + "Compania";
            if (vObjDb.ExistsValue(vTable, "Ciudad", vValue, true)) {
                refSbValidationResult.AppendLine("Compañía");
            }
            // The two product-specific lists are mutually exclusive. When neither flag holds, the
            // result has at most the company entry.
            if (vForDer) {
                refSbValidationResult = ValidaFKEnDer(refSbValidationResult, valNombreCiudad);
            } else if (vForNom) {
                refSbValidationResult = ValidaFKEnNom(refSbValidationResult, valNombreCiudad);
            }

            vObjDb.Dispose();
            return refSbValidationResult;
        }

        /// <summary>
        /// Appends the company, form and tax-return tables that use the name in one of their city
        /// columns. Each probe passes true as its last argument and adds the readable name of the
        /// referencing form.
        /// </summary>
        private StringBuilder ValidaFKEnDer(StringBuilder refSbValidationResult, string valNombreCiudad) {
            LibDatabase vObjDb = new LibDatabase();
            string vValue = vObjDb.InsSql.ToSqlValue(valNombreCiudad);
            
            string vPfx = "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";
            string vTable = vPfx + "Compania";
            if (vObjDb.ExistsValue(vTable, "CiudadContribuyente", vValue, true)) {
                refSbValidationResult.AppendLine("Compañía");
            }
            if (vObjDb.ExistsValue(vTable, "RLCiudad", vValue, true)) {
                refSbValidationResult.AppendLine("Compañía");
            }
            if (vObjDb.ExistsValue(vPfx + "Forma02", "CiudadLugar", vValue, true)) {
                refSbValidationResult.AppendLine("Forma 02");
            }
            if (vObjDb.ExistsValue(vPfx + "ActivoEmpresarial", "CiudadDePago", vValue, true)) {
                refSbValidationResult.AppendLine("Activo Empresarial (Forma 31)");
            }
            if (vObjDb.ExistsValue(vPfx + "DPJ26", "CiudadDePago", vValue, true)) {
                refSbValidationResult.AppendLine("Declaración definitiva de Rentas y Pago para Personas Jurídicas (DPJ-26)");
            }
            if (vObjDb.ExistsValue(vPfx + "DPN25", "CiudadDePago", vValue, true)) {
                refSbValidationResult.AppendLine("Declaración definitiva de Rentas y Pago para Personas Naturales (DPN-25)");
            }
            if (vObjDb.ExistsValue(vPfx + "EPJ28", "CiudadDePago", vValue, true)) {
                refSbValidationResult.AppendLine("Declaración Estimada de Rentas y Pago para Personas Jurídicas (EPJ-28)");
            }
            if (vObjDb.ExistsValue(vPfx + "EPN29", "CiudadDePago", vValue, true)) {
                refSbValidationResult.AppendLine("Declaración Estimada de Rentas y Pago para Personas Naturales (EPN-29)");
            }
            if (vObjDb.ExistsValue(vPfx + "Rar23", "CiudadDePago", vValue, true)) {
                refSbValidationResult.AppendLine("Ajuste Inicial por Inflación (RAR-23)");
            }
            vObjDb.Dispose();
            return refSbValidationResult;
        }

        /// <summary>
        /// Only the prefixed worker table is checked here.
        /// </summary>
        private StringBuilder ValidaFKEnNom(StringBuilder refSbValidationResult, string valNombreCiudad) {
            LibDatabase vObjDb = new LibDatabase();
            string vValue = vObjDb.InsSql.ToSqlValue(valNombreCiudad);

            string vPfx = "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";
            string vTable = vPfx + "Trabajador";
            if (vObjDb.ExistsValue(vTable, "Ciudad", vValue, true)) {
                refSbValidationResult.AppendLine("Trabajador");
            }
            vObjDb.Dispose();
            return refSbValidationResult;
        }

        /// <summary>
        /// Each GpResult element anywhere in the document becomes one Ciudad, cleared first. A
        /// missing NombreCiudad or fldOrigen child leaves the value that Clear set.
        /// NombreCiudadOriginal is not filled, and import only inserts.
        /// </summary>
        private List<Ciudad> ParseToListEntity(XmlReader valXmlEntity) {
            List<Ciudad> vResultado = new List<Ciudad>();
            XDocument docEntities = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> records = from vRecord in docEntities.Descendants("GpResult") select vRecord;
            foreach (var vRecord in records) {
                Ciudad vItemResult = new Ciudad();
                vItemResult.Clear();
                if (!object.ReferenceEquals(vRecord.Element("NombreCiudad"), null)) {
                    vItemResult.NombreCiudad =  vRecord.Element("NombreCiudad").Value; 
                }
                if (!object.ReferenceEquals(vRecord.Element("fldOrigen"), null)) {
                    vItemResult.fldOrigen =  vRecord.Element("fldOrigen").Value;
                }
                vResultado.Add(vItemResult);
            }
            return vResultado;
        }

        /// <summary>
        /// Requires Tablas.Insertar. Inserts each parsed record through CiudadINST with its own
        /// call on one shared LibDatabase. A primary-key violation becomes a "Ya existe" warning
        /// for that name and the loop goes on. Any other SQL error ends the import, and rows
        /// already inserted stay.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            try {
                string vMessage = "";
                int nRecordsRead=0;            
                LibXmlResult vResultado = new LibXmlResult();
                vResultado.AddTitle("Importación Ciudad");
                // All records are parsed before any insert, so malformed XML stops the import
                // before a row is written.
                List<Ciudad> Importinfo = ParseToListEntity(refRecord);
                LibDatabase vLibDatabase=new LibDatabase();
                int nRecords = Importinfo.Count();
                foreach(Ciudad vRecord in Importinfo) {
                    try {
                        // The message shows the count before this record. With 3 records, the
                        // first reads "Insertando 0 de 3".
                        vMessage = String.Format("Insertando {0:n0} de {1:n0}", nRecordsRead, nRecords);
                        vLibDatabase.ExecSpNonQueryNonTransaction(vLibDatabase.ToSpName(DbSchema,"CiudadINST"),ParametrosActualizacion(vRecord, eAccionSR.Insertar));
                    } catch (SqlException SqlException) {
                        if (LibExceptionMng.IsPrimaryKeyViolation(SqlException)) {
                            vResultado.AddDetailWithAttribute(vRecord.NombreCiudad, "Ya existe", eXmlResultType.Warning);
                        } else {
                            throw;
                        }
                    }
                    // Cancellation is checked after the record has been sent, so the record in
                    // progress is still inserted but is neither counted nor reported.
                    if (valManager.CancellationPending)
                        break;
                    nRecordsRead++;
                    // The last argument carries valShowMessage only on the final record. With 3
                    // records, the reports at 1 and 2 send false and the report at 3 sends
                    // valShowMessage.
                    valManager.ReportProgress(nRecordsRead, "Ejecutando por favor espere...", vMessage, nRecordsRead < nRecords ? false : valShowMessage);
                }
                vLibDatabase.Dispose();
                return vResultado;
            } catch (Exception) {
                throw;
            }
        }
    }
}
