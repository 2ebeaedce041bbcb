/*
 * Handles persistence and lookup of country (Pais) records through stored procedures in the Comun
 * schema: insert, update and delete single records, validate code and name, refuse deletion while
 * a Compania row references the code, bulk-import records from XML, and search by name or code.
 * Insert, Update, Delete and ValidateAll each first assign the record to CurrentRecord, and
 * Validate and its field checks read only that field. Validate must therefore run after the
 * assignment and checks whichever record was assigned last. Writes build their parameter lists
 * with ParametrosActualizacion or ParametrosClave, and searches arrive through QueryInfo's custom
 * messages.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Security.Permissions;
using System.Data.Common;
using System.Text;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dlg;
using LibCyretra.Aos.DefGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.Dal.Report;
using LibCyretra.Aos.Dal.Rpt.Fmt;

namespace Cyretra.Comun.Dal.TablasGen {
    /// <summary>
    /// The interface members are implemented explicitly, so callers reach Insert, Update, Delete,
    /// GetData, QueryInfo, ConnectFk and Import only through an interface reference, not through a
    /// clsPaisDat variable.
    /// </summary>
    public class clsPaisDat : LibData, ILibDataComponentWithSearch<IList<Pais>, IList<Pais>>, ILibDataFKSearch, ILibDataImport {
        #region Variables y propiedades

        /// <summary>
        /// Holds the record under validation; Validate, IsValidCodigo and IsValidNombre take their
        /// values from here rather than from parameters.
        /// </summary>
        Pais _CurrentRecord;
        Pais CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }

        #endregion //Variables y propiedades
        #region Constructores
        /// <summary>
        /// ToSpName combines DbSchema with a bare procedure name such as "PaisINS" to get the name
        /// qualified by the Comun schema.
        /// </summary>
        public clsPaisDat() : base() {
            DbSchema = "Comun";
        }
        #endregion //Constructores
        #region Metodos Generados
        /// <summary>
        /// Builds the insert and update parameter list: a return parameter, Codigo (size 4), Nombre
        /// (size 80), the origin as its database enum, the login of the current thread principal as
        /// operator, and today's date. Import also uses this list for its own insert procedure.
        /// </summary>
        private StringBuilder ParametrosActualizacion(Pais valRecord, eAccionSR valAction) {
            StringBuilder Result = new StringBuilder();
            LibGpParams myGp = new LibGpParams();
            myGp.AddReturn();
            myGp.AddInString("Codigo", valRecord.Codigo, 4);
            myGp.AddInString("Nombre", valRecord.Nombre, 80);
            myGp.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
            myGp.AddInString("NombreOperador", ((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login, 10);
            myGp.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // Only updates send the record's timestamp; inserts send none.
            if (valAction == eAccionSR.Actualizar) {
                myGp.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            Result = myGp.Get();
            return Result;
        }

        /// <summary>
        /// Builds the key-only parameter list. Delete passes (true, true) to get return parameter,
        /// Codigo and timestamp; KeyExists passes (false, false) to get Codigo alone.
        /// </summary>
        private StringBuilder ParametrosClave(Pais valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder Result = new StringBuilder();
            LibGpParams myGp = new LibGpParams();
            if(valAddReturnParameter){ 
              myGp.AddReturn();
            }
            myGp.AddInString("Codigo", valRecord.Codigo, 4);
            if(valIncludeTimestamp){ 
            myGp.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            Result = myGp.Get();
            return Result;
        }

        /// <summary>
        /// Only the first record in the list is examined, and an empty list makes refRecord[0]
        /// throw. For Eliminar it succeeds only when no Compania row has this code in CodigoPais;
        /// otherwise it throws an alert naming the referencing table instead of returning a failed
        /// response. Every other action succeeds without a database check.
        /// </summary>
        LibResponse ILibDataComponent<IList<Pais>, IList<Pais>>.CanBeChoosen(IList<Pais> refRecord, eAccionSR valAction) {
            LibResponse Result = new LibResponse();
            Pais TempCurrentRecord = refRecord[0];
            StringBuilder ForeignKeysInUse = new StringBuilder();
            string ResultMessage = "";
            LibDatabase MyData = new LibDatabase();
            if (valAction==eAccionSR.Eliminar) {
                if (MyData.ExistsValue("Compania", "CodigoPais", MyData.InsSql.ToSqlValue(TempCurrentRecord.Codigo),true)) {
                    ForeignKeysInUse.AppendLine("Compañía");
                }
                if (ForeignKeysInUse.Length==0) {
                    Result.Success=true;
                }
            } else {
                Result.Success=true;
            }
            // Disposed before the possible throw, so the connection is released on the alert path
            // as well.
            MyData.Dispose();
            if(!Result.Success) {
                ResultMessage = LibResMsg.InfoForeignKeyCanNotBeDeleted(ForeignKeysInUse.ToString());
                throw new CyretraAlertException(ResultMessage);
            }
            return Result;
        }
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<Pais>, IList<Pais>>.Delete(IList<Pais> refRecord) {
            LibResponse Result = new LibResponse();
            string sValError= "";
            CurrentRecord = refRecord[0];
            if (Validate(eAccionSR.Eliminar, out sValError)) {
                LibDatabase MyData = new LibDatabase();
                // The key list includes the timestamp, so PaisDEL receives the version the caller
                // last read along with Codigo.
                Result.Success = MyData.ExecSpNonQueryNonTransaction(MyData.ToSpName(DbSchema, "PaisDEL"), ParametrosClave(CurrentRecord, true, true));
                MyData.Dispose();
            } else {
                throw new CyretraValidationException(sValError);
            }
            return Result;
        }

        /// <summary>
        /// Only SpName is supported. The bare procedure name is qualified with DbSchema before
        /// loading, and the rows are mapped to Pais objects. Any other type throws.
        /// </summary>
        IList<Pais> ILibDataComponent<IList<Pais>, IList<Pais>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<Pais> Result = new List<Pais>();
            LibDatabase bd = new LibDatabase();
            switch(valType) {
               case eProcessMessageType.SpName: {
                     valProcessMessage = bd.ToSpName(DbSchema, valProcessMessage);
                     Result = bd.LoadFromSp<Pais>(valProcessMessage,valParameters,CmdTimeOut);
                     break;
                  }
               default: {
                     throw new ProgrammerMissingCodeException();
                  }
            }
            bd.Dispose();
            return Result;
        }
        
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<Pais>, IList<Pais>>.Insert(IList<Pais> refRecord) {
            LibResponse Result = new LibResponse();
            string sValError= "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeInsert()) {
                 if (Validate(eAccionSR.Insertar, out sValError)) {
                     LibDatabase MyData = new LibDatabase();
                     Result.Success = MyData.ExecSpNonQueryNonTransaction(MyData.ToSpName(DbSchema, "PaisINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                     MyData.Dispose();
                 } else {
                    throw new CyretraValidationException(sValError);
                 }
            }
            return Result;
        }

        /// <summary>
        /// Unlike GetData, SpName passes the procedure name through without adding the schema.
        /// QueryStored runs the text through LoadData. A CustomMessage other than "BuscaPorNombre"
        /// or "BuscaPorCodigo" leaves the result null.
        /// </summary>
        XElement ILibDataComponent<IList<Pais>, IList<Pais>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement Result = null;
            LibDatabase bd = new LibDatabase();
            switch(valType) {
               case eProcessMessageType.SpName: {
                     Result = LibXml.ToXElement(bd.LoadFromSp(valProcessMessage,valParameters, CmdTimeOut));
                     break;
                  }
               case eProcessMessageType.QueryStored: {
                     Result = LibXml.ToXElement(bd.LoadData(valProcessMessage, CmdTimeOut, valParameters));
                     break;
                  }
               case eProcessMessageType.CustomMessage: {
                        if (valProcessMessage.Equals("BuscaPorNombre")) {
                             Result = BuscaPorNombre(valParameters);
                        } else if (valProcessMessage.Equals("BuscaPorCodigo")) {
                             Result = BuscaPorCodigo(valParameters);
                        }
                     break;
                  }
               default: {
                     throw new ProgrammerMissingCodeException();
                  }
            }
            bd.Dispose();
            return Result;
        }
        
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<Pais>, IList<Pais>>.Update(IList<Pais> refRecord) {
            LibResponse Result = new LibResponse();
            string sValError= "";
            CurrentRecord = refRecord[0];
            if (ExecuteProcessBeforeUpdate()) {
                 if (Validate(eAccionSR.Actualizar, out sValError)) {
                     LibDatabase MyData = new LibDatabase();
                     Result.Success = MyData.ExecSpNonQueryNonTransaction(MyData.ToSpName(DbSchema, "PaisUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                     MyData.Dispose();
                 } else {
                    throw new CyretraValidationException(sValError);
                 }
            }          
            return Result;
        }

        /// <summary>
        /// Validate is placed left of &amp;&amp; so it runs for every record even after one has
        /// failed. For example, with records A (blank name) and B (valid), the result is false and
        /// only A's message is appended. Validate clears earlier messages, so each record
        /// contributes only its own.
        /// </summary>
        bool ILibDataComponent<IList<Pais>, IList<Pais>>.ValidateAll(IList<Pais> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool Result = true;
            string sValError = "";
            foreach(Pais iPaisCurrent in refRecords) {
                CurrentRecord = iPaisCurrent;
                Result = Validate(valAction, out sValError) && Result;
                if (!LibString.IsNullOrEmpty(sValError, true)) {
                    refErrorMessage.AppendLine(sValError);
                }
            }
            return Result;
        }
        
      LibResponse ILibDataComponent<IList<Pais>, IList<Pais>>.SpecializedUpdate(IList<Pais> refRecord, string valSpecializedAction) {
            // Always throws; this component defines no specialized update.
            throw new ProgrammerMissingCodeException();
        }
        #endregion //Metodos Generados

        /// <summary>
        /// Clearing first keeps messages from a previously validated record out of this result.
        /// Writing IsValidNombre left of &amp;&amp; makes the name check run even when the code
        /// failed, so both messages can be reported together.
        /// </summary>
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool isValid = true;
            ClearValidationInfo();
            isValid = IsValidCodigo(valAction, CurrentRecord.Codigo);
            isValid = IsValidNombre(valAction, CurrentRecord.Nombre) && isValid;
            outErrorMessage = Information.ToString();
            return isValid;
        }
        #region Codigo
        /// <summary>
        /// Consultar and Eliminar skip all checks. A code that is empty after trimming is rejected
        /// for both insert and update. The existence check runs only on insert, so a taken code is
        /// reported only when adding.
        /// </summary>
        private bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
            bool Result = true;
            if(valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valCodigo = LibString.Trim(valCodigo);
            if (LibString.IsNullOrEmpty(valCodigo, true)) {
                BuildValidationInfo(MsgRequiredField("Código"));
                Result = false;
            } else if (valAction == eAccionSR.Insertar && KeyExists(valCodigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
                Result = false;
            }
            return Result;
        }
        #endregion
        #region Nombre
        /// <summary>
        /// Follows the same rules as the code check, applied to the name: required after trimming
        /// for insert and update, and unique only on insert.
        /// </summary>
        private bool IsValidNombre(eAccionSR valAction, string valNombre) {
            bool Result = true;
            if(valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            valNombre = LibString.Trim(valNombre);
            if (LibString.IsNullOrEmpty(valNombre, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                Result = false;
            } else if (valAction == eAccionSR.Insertar && KeyExistsNombre(valNombre)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Nombre", valNombre));
                Result = false;
            }
            return Result;
        }
        #endregion
        /// <summary>
        /// Builds a temporary Pais so the key list can be reused without return parameter or
        /// timestamp, then looks for a Comun.Pais row with that Codigo.
        /// </summary>
        private bool KeyExists(string valCodigo) {
            bool Result = false;
            Pais TempRecord = new Pais();
            TempRecord.Codigo=valCodigo;
            LibDatabase bd = new LibDatabase();
            Result = bd.ExistsRecord("Comun.Pais", "Codigo", ParametrosClave(TempRecord, false, false));
            bd.Dispose();
            return Result;
        }

        /// <summary>
        /// The name is passed as a SQL literal produced by InsSql.ToSqlValue, and ExistsValue
        /// searches the Nombre column of Comun.Pais for it.
        /// </summary>
        private bool KeyExistsNombre(string valNombre) {
            bool Result = false;
            LibDatabase bd = new LibDatabase();
            Result = bd.ExistsValue("Comun.Pais", "Nombre", bd.InsSql.ToSqlValue(valNombre));
            bd.Dispose();
            return Result;
        }

        /// <summary>
        /// Returns true only when the loaded document has a root element with at least one child
        /// node. A null document, a missing root or an empty root all give false, while refResulset
        /// still receives whatever was loaded.
        /// </summary>
        bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool Result = false;
            LibDatabase bd = new LibDatabase();
            refResulset = bd.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            bd.Dispose();
            if ((refResulset != null) && (refResulset.DocumentElement != null) && refResulset.DocumentElement.HasChildNodes) {
                Result = true;
            }
            return Result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Base de Datos.Creación")]
        LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
            string ActualTask = "";
            int idRecord = 0;
            try {
                LibXmlResult xmlResult = new LibXmlResult();
                xmlResult.AddTitle("Importación País");
                List<Pais> ListEntity = ParseToListEntity(refRecord);
                LibDatabase dbBD = new LibDatabase();
                int totalRecord = ListEntity.Count();
                foreach(Pais RecordImport in ListEntity) {
                    try {
                        // Formed before idRecord is incremented, so the first record shows
                        // "Insertando 0 de N", with counts given thousands separators by n0.
                        ActualTask = string.Format("Insertando {0:n0} de {1:n0}", idRecord, totalRecord);
                        dbBD.ExecSpNonQueryNonTransaction(dbBD.ToSpName(DbSchema, "PaisINST"), ParametrosActualizacion(RecordImport, eAccionSR.Insertar));  
                    }
                    catch (CyretraAlertException ex) {
                        xmlResult.AddDetailWithAttribute(RecordImport.Nombre, "ERROR: " + ex.Message, eXmlResultType.Error);
                    }
                    // Cancellation is checked after each record's attempt and before the progress
                    // report, so the record just tried gets no report.
                    if (valManager.CancellationPending) {
                        break;
                    }
                    idRecord++;
                    // The final flag passes valShowMessage only on the last record. With 3
                    // records, the reports at 1 and 2 pass false, and at 3 the test 3 < 3 fails so
                    // valShowMessage is used.
                    valManager.ReportProgress(idRecord, "Ejecutando por favor espere...", ActualTask, idRecord < totalRecord ? false : valShowMessage);
                }
                dbBD.Dispose();
                return xmlResult;
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Loads the whole document and turns every GpResult element at any depth into a Pais.
        /// Clear sets the starting values, so a missing Codigo, Nombre or fldOrigen child leaves
        /// that field as Clear set it.
        /// </summary>
        private List<Pais> ParseToListEntity(XmlReader valXmlEntity) {
            List<Pais> results = new List<Pais>();
            XDocument myXmlDocument = XDocument.Load(valXmlEntity);
            IEnumerable<XElement> bla =
            from vRecord in myXmlDocument.Descendants("GpResult")
            select vRecord;
       	    Pais TempPais;
       		foreach(XElement PaisXMLItem in bla) {
				TempPais = new Pais();
				TempPais.Clear();
				if (! object.ReferenceEquals(PaisXMLItem.Element("Codigo"),null)) {
					TempPais.Codigo = PaisXMLItem.Element("Codigo").Value;
				}
				if (! object.ReferenceEquals(PaisXMLItem.Element("Nombre"),null)) {
					TempPais.Nombre = PaisXMLItem.Element("Nombre").Value;
				}
				if (! object.ReferenceEquals(PaisXMLItem.Element("fldOrigen"),null)) {
					TempPais.fldOrigen = PaisXMLItem.Element("fldOrigen").Value;
				}
				results.Add(TempPais);
       		}
        	return results;
        }

        /// <summary>
        /// Reads the "valor" attribute of the "param" element from the XML parameters and asks
        /// Lib.Gp_List for Codigo, Nombre and fldOrigen from view Comun.Gv_Pais_B1. Rows are
        /// filtered by valCampo equal to that value as a SQL literal and sorted by the same field.
        /// For "Codigo" and value VE, the filter is "Codigo = " followed by ToSqlValue("VE").
        /// </summary>
        private XElement BuscaPais(string valCampo, StringBuilder valParameters) {
            LibDatabase QueryBase = new LibDatabase();
            XElement xParams = XElement.Load(XmlReader.Create(new StringReader(valParameters.ToString())));
            string valor = clsLibTabGenDal.ObtenerValorAtributo(xParams, "param", "valor");
            LibGpParams myGpParams = new LibGpParams();
            myGpParams.AddInString("campos", "Codigo,Nombre,fldOrigen", 250);
            myGpParams.AddInString("nombreVista", "Comun.Gv_Pais_B1", 128);
            myGpParams.AddInString("filtro", valCampo + " = " + QueryBase.InsSql.ToSqlValue(valor), 250);
            myGpParams.AddInString("orden",valCampo,250);
            XmlDocument Result = QueryBase.LoadFromSp("Lib.Gp_List", myGpParams.Get(), CmdTimeOut);          
            return LibXml.ToXElement(Result);

        }
        /// <summary>
        /// BuscaPorNombre and BuscaPorCodigo are the targets of QueryInfo's two custom message
        /// names and differ only in the column passed to BuscaPais.
        /// </summary>
        private XElement BuscaPorNombre(StringBuilder valParameters) {
         return BuscaPais("Nombre",valParameters);
        }

        private XElement BuscaPorCodigo(StringBuilder valParameters) {
         return BuscaPais("Codigo",valParameters);
        }

    }
}
