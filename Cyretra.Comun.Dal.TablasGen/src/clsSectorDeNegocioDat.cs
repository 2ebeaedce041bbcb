/*
 * Reads and writes business-sector records, which are keyed by their description and stored in the
 * Comun schema. Insert, Update and Delete each copy the first list element into CurrentRecord, run
 * Validate on it, and then call the stored procedure named SectorDeNegocio plus INS, UPD or DEL.
 * ParametrosActualizacion and ParametrosClave build the parameters for those calls. GetData copies
 * each loaded description into DescripcionOriginal, so a later Update can send both the old key
 * and the new one. CanBeChoosen refuses a delete while a Cliente row still refers to the
 * description.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsSectorDeNegocioDat : LibData, 
    ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>, ILibDataComponentWithSearch<IList<SectorDeNegocio>,IList<SectorDeNegocio>>, ILibDataFKSearch, ILibHCIL {
     
        /// <summary>
        /// Validate takes no record argument, so each operation stores its record here before
        /// validating, and ValidateAll overwrites it on each pass.
        /// </summary>
        private SectorDeNegocio _CurrentRecord;
        
        private SectorDeNegocio CurrentRecord {
            get {
                return _CurrentRecord;
            }
            set {
                _CurrentRecord = value;
            }
        }
        public clsSectorDeNegocioDat() : base() {
            // ToSpName combines this schema with the procedure suffixes used below.
            DbSchema="Comun";
        }
        
        #region Funcions Privadas

        /// <summary>
        /// Parameters for the INS and UPD procedures: a return value, then Descripcion truncated to
        /// 20 characters. Update also sends DescripcionOriginal and the loaded timestamp, so the
        /// procedure can find the row by its old key even when the description has changed.
        /// </summary>
        private StringBuilder ParametrosActualizacion(SectorDeNegocio valRecord, eAccionSR valAction) {
            StringBuilder result = new StringBuilder();
            LibGpParams myParams = new LibGpParams();
            myParams.AddReturn();
            myParams.AddInString("Descripcion", valRecord.Descripcion, 20);
            if (valAction == eAccionSR.Update) {
                myParams.AddInString("DescripcionOriginal", valRecord.DescripcionOriginal, 20);
                myParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = myParams.Get();
            return result;
        }

        /// <summary>
        /// Key-only parameters. Delete asks for both the timestamp and the return value, while
        /// KeyExists asks for neither.
        /// </summary>
        private StringBuilder ParametrosClave(SectorDeNegocio valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder result = new StringBuilder();
            LibGpParams myParams = new LibGpParams();
            if (valAddReturnParameter) {
                myParams.AddReturn();
            }
            myParams.AddInString("Descripcion", valRecord.Descripcion, 20);
            if (valIncludeTimestamp) {
                myParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            result = myParams.Get();
            return result;
        }

        LibResponse ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.CanBeChoosen(IList<SectorDeNegocio> refRecord, eAccionSR valAction) {
            LibResponse result = new LibResponse();
            // Only the first element is checked, so an empty list throws here.
            SectorDeNegocio myResult = (SectorDeNegocio)refRecord[0];
            StringBuilder myMsg = new StringBuilder();
            string msgCustom = "";
            LibDatabase myData = new LibDatabase();
            if (valAction == eAccionSR.Delete) {
                // Each referring table with a matching value adds its name to myMsg. A non-empty
                // message leaves Success unset, which only happens for Delete.
                if(myData.ExistsValue("dbo.Cliente", "SectorDeNegocio", myData.InsSql.ToSqlValue(myResult.Descripcion), true))
                    myMsg.AppendLine("Cliente");
                if ( myMsg.Length == 0 ) {
                    result.Success = true;
                }
            } else {
                result.Success = true;
            }
            // Disposed before the possible throw, so the database object is released on both
            // paths.
            myData.Dispose();
            if (!result.Success) {
                // A blocked delete surfaces as an alert exception listing the referring tables,
                // not as a failed LibResponse.
                msgCustom = LibResMsg.InfoForeignKeyCanNotBeDeleted(myMsg.ToString());
                throw new CyretraAlertException(msgCustom);
            }
            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.Delete(IList<SectorDeNegocio> refRecord) {
            LibResponse result = new LibResponse();
            string errors = "";
            CurrentRecord = (SectorDeNegocio)refRecord[0]; 
            if (Validate(eAccionSR.Delete, out errors)) {
                LibDatabase myData = new LibDatabase();
                // The DEL call carries the key, the timestamp and a return parameter.
                result.Success = myData.ExecSpNonQueryNonTransaction(myData.ToSpName(DbSchema,"SectorDeNegocioDEL"), ParametrosClave(CurrentRecord, true, true) );
                myData.Dispose();
            } else {
                // A validation failure is thrown with the collected messages instead of returning
                // an unsuccessful result.
                throw new CyretraValidationException(errors);
            }
            return result;
        }

        IList<SectorDeNegocio> ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<SectorDeNegocio> myResult = new List<SectorDeNegocio>();
         	LibDatabase myData = new LibDatabase();
            // Only SpName is handled, so any other message type returns an empty list.
            switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = myData.ToSpName(DbSchema, valProcessMessage);
                    myResult = myData.LoadFromSp<SectorDeNegocio>(valProcessMessage,valParameters, CmdTimeOut);
                    foreach (SectorDeNegocio myOneRow in myResult) {
                        // Keeps the loaded key. For example, if "Comercio" is loaded and renamed
                        // to "Servicios", Update sends Descripcion "Servicios" and
                        // DescripcionOriginal "Comercio".
                        myOneRow.DescripcionOriginal = myOneRow.Descripcion;
                    }
                    break;
            }
            myData.Dispose();
            return myResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.Insert(IList<SectorDeNegocio> refRecord) {
            LibResponse result = new LibResponse();
            string errors = "";
            CurrentRecord = (SectorDeNegocio)refRecord[0]; 
            // When the before-insert hook returns false, nothing is validated or written, and
            // result is returned as constructed.
            if (ExecuteProcessBeforeInsert()){ 
	            if (Validate(eAccionSR.Insert, out errors) ) {
	                LibDatabase myData = new LibDatabase();
	                result.Success = myData.ExecSpNonQueryNonTransaction(myData.ToSpName(DbSchema,"SectorDeNegocioINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insert));
	                myData.Dispose();
	            } else { 
	                throw new CyretraValidationException(errors);
	            }
	        }
            return result;
        }

        XElement ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement result = null;
         	LibDatabase myData = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    // Unlike GetData, the procedure name is used as passed, without ToSpName.
                    result = LibXml.ToXElement(myData.LoadFromSp(valProcessMessage,valParameters, CmdTimeOut));
                    break;
            }
            myData.Dispose();
            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.Update(IList<SectorDeNegocio> refRecord) {
            LibResponse result = new LibResponse();
            string errors = "";
            CurrentRecord = (SectorDeNegocio)refRecord[0]; 
            try {
	            // The same hook-then-validate order as Insert applies, and both run inside the
	            // try, so alerts from either are reworded too.
	            if (ExecuteProcessBeforeUpdate()){ 
		            if (Validate(eAccionSR.Update, out errors) ) {
		                LibDatabase myData = new LibDatabase();
		                result.Success = myData.ExecSpNonQueryNonTransaction(myData.ToSpName(DbSchema,"SectorDeNegocioUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Update));
		                myData.Dispose();
		            } else { 
		                throw new CyretraValidationException(errors);
		            }
		        }
            } catch (CyretraAlertException ex) {
                errors = ex.Message;
                // The stored procedure's duplicate-key alert is reworded to name the sector; any
                // other alert is rethrown with its original message, so callers always see a
                // CyretraAlertException here.
                if (LibString.S1IsInS2("Ya existe la clave", ex.Message)) {
                    errors = "Ya existe el sector de negocio: " + CurrentRecord.Descripcion;
                }
                throw new CyretraAlertException(errors);
            }
            return result;
        }

        bool ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.ValidateAll(IList<SectorDeNegocio> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool result = true;
            string errors = "";
			// Every record is validated and none is written. Messages from all failing records
			// accumulate in refErrorMessage.
			foreach(SectorDeNegocio myCurrentRecors in refRecords) {
                CurrentRecord = (SectorDeNegocio)myCurrentRecors;
                // Validate is on the left of the && so it still runs after an earlier failure. For
                // example, with three records where the second fails, result ends false, the
                // second record's messages are appended, and the third is still checked.
                result = Validate(valAction,out errors) && result;
				if (!LibString.IsNullOrEmpty(errors,true)) {
					refErrorMessage.AppendLine(errors);
				}
            }
            return result;
        }

        LibResponse ILibDataComponent<IList<SectorDeNegocio>,IList<SectorDeNegocio>>.SpecializedUpdate(IList<SectorDeNegocio> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            // Clears messages left by a previous call, so each record reports only its own errors.
            ClearValidationInfo();

            result = IsValidDescripcion(valAction,CurrentRecord.Descripcion);

            // Information holds the messages added through BuildValidationInfo during this call.
            outErrorMessage = Information.ToString();
            return result;
        }

        private bool IsValidDescripcion(eAccionSR valAction, string valDescripcion) {
            bool result = true;
			// Delete and ImportarXML skip the description checks entirely.
			if (valAction == eAccionSR.Delete || valAction == eAccionSR.ImportarXML) {
				return true;
			}
			// Trimming only this local copy makes whitespace-only input count as empty and lets
			// the duplicate lookup use the trimmed key. The record itself is sent untrimmed.
			valDescripcion = LibString.Trim(valDescripcion);
            if (LibString.IsNullOrEmpty(valDescripcion,true)) {
                BuildValidationInfo(MsgRequiredField("Sector de Negocio"));
                result = false;
            } else if (valAction == eAccionSR.Insert && KeyExists(valDescripcion)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Sector de Negocio", valDescripcion));
                result = false;
            }
            return result;
        }

        private bool KeyExists(string valDescripcion) {
            bool result = false;
            SectorDeNegocio myRecord=new SectorDeNegocio();
            myRecord.Descripcion = valDescripcion;
            LibDatabase myData = new LibDatabase();
            // Queries Comun.SectorDeNegocio on Descripcion using key parameters without a
            // timestamp or return value.
            result = myData.ExistsRecord("Comun.SectorDeNegocio","Descripcion",ParametrosClave(myRecord, false, false));
            myData.Dispose();
            return result;
        }
        #endregion //Funcions Privadas

		bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool result = false;
            LibDatabase myData = new LibDatabase();
            // Unlike the other loads, no command is chosen by valType here, and valProcessMessage
            // goes to LoadForConnect as given.
            refResulset = myData.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
            myData.Dispose();
            // Returns true only when the loaded document has a root element with at least one
            // child node. A null document or an empty root returns false.
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                result = true;
            }
            return result;
		}

        bool ILibHCIL.InsertDefaultRecords() {
            bool ok;
            LibDatabase myData = new LibDatabase();
            SectorDeNegocio myRecord = new SectorDeNegocio();
            // The default "No Asignado" sector is inserted directly, bypassing
            // ExecuteProcessBeforeInsert, Validate and KeyExists, so no duplicate check is made
            // here.
            myRecord.Descripcion = "No Asignado";
            ok = myData.ExecSpNonQueryNonTransaction(myData.ToSpName(DbSchema, "SectorDeNegocioINS"), ParametrosActualizacion(myRecord, eAccionSR.Insert));
            myData.Dispose();
            return ok;
        }
    }
}
