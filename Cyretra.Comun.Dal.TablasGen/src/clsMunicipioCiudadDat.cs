/*
 * Data-access class for municipality–city records in the Comun schema: it inserts, updates,
 * deletes, queries and imports them through stored procedures and LibDatabase calls. Insert,
 * Update, Delete and ValidateAll first store the record in CurrentRecord, because Validate reads
 * from that field. Parameter lists for the procedures come from ParametrosActualizacion (full row)
 * or ParametrosClave (key only). Import parses an XML reader into records, checks that each
 * record's city name and municipality code exist, and inserts each one while reporting progress
 * and collecting per-record results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Data;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsMunicipioCiudadDat : LibData, ILibDataComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>>, ILibDataImport {
        #region Variables
        /// <summary>
        /// Record being processed; Validate reads it, so calls that overlap on the same instance
        /// would overwrite each other's record.
        /// </summary>
        private MunicipioCiudad _CurrentRecord=null;
        #endregion //Variables
        #region Propiedades
        private MunicipioCiudad CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }
        #endregion //Propiedades
        #region Constructores
        public clsMunicipioCiudadDat() {
            // The schema is used to qualify procedure names through ToSpName and table names such
            // as DbSchema + ".MunicipioCiudad".
            base.DbSchema = "Comun";
        }
        #endregion //Constructores
        #region Metodos Generados
        /// <summary>
        /// Builds the parameter list for the INS and UPD procedures: a return parameter, the
        /// record's fields, the operator login and today's date.
        /// </summary>
        private StringBuilder ParametrosActualizacion(MunicipioCiudad valRecord, eAccionSR valAction) {
            StringBuilder sqlParameters = new StringBuilder();
            LibGpParams GpParams = new LibGpParams();
            GpParams.AddReturn();
            GpParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
            GpParams.AddInString("NombreCiudad", valRecord.NombreCiudad,100);
            GpParams.AddInString("CodigoMunicipio", valRecord.CodigoMunicipio,10);
						GpParams.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
						// The operator comes from the thread principal, whose Identity must be a
						// CustomIdentity or the cast throws InvalidCastException.
						GpParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 20);
						GpParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
						// Only Update passes the stored timestamp. Insert sends no timestamp.
						if (valAction == eAccionSR.Actualizar) {
							GpParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
						}
            sqlParameters = GpParams.Get();
            return sqlParameters;
        }

        /// <summary>
        /// Builds a key-only parameter list. Delete asks for the return parameter and timestamp
        /// (true, true), and KeyExists asks for neither (false, false).
        /// </summary>
        private StringBuilder ParametrosClave(MunicipioCiudad valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder sqlParameters = new StringBuilder();
            LibGpParams GpParams = new LibGpParams();
            if (valAddReturnParameter) {
              GpParams.AddReturn();
            }
            GpParams.AddInInteger("Consecutivo", valRecord.Consecutivo);
						if (valIncludeTimestamp) {
							GpParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
						}
            sqlParameters = GpParams.Get();
            return sqlParameters;
        }
        #endregion Metodos Generados
        #region Implementacion de Interfaces
        #region ILibDataComponent
        /// <summary>
        /// Only the first element of the list is examined. On delete it fails if a Compania row
        /// references this Consecutivo. Any other action always succeeds.
        /// </summary>
        LibResponse ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.CanBeChoosen( IList<MunicipioCiudad> refRecord, eAccionSR valAction) {
            LibResponse Response = new LibResponse();
            MunicipioCiudad MyData = refRecord[0] ;
            StringBuilder ForeignTables = new StringBuilder();
            string ExceptionMessage = "";
            LibDatabase ZDatabase = new LibDatabase();
            if (valAction == eAccionSR.Eliminar) {//si es Update la accion no debe revisar la relación
                if (ZDatabase.ExistsValue("dbo.Compania", "ConsecutivoMunicipio", ZDatabase.InsSql.ToSqlValue(MyData.Consecutivo), true)) {
                    ForeignTables.AppendLine("Compañía");
                }
                // ForeignTables lists each referencing table by display name. An empty list means
                // nothing blocks the delete.
                if (ForeignTables.Length== 0) {
                    Response.Success = true;
                }
            } else {
                Response.Success = true;
            }
            ZDatabase.Dispose();
            // A blocked delete throws an alert naming the referencing tables rather than returning
            // an unsuccessful response.
            if (!Response.Success) {
                ExceptionMessage =LibResMsg.InfoForeignKeyCanNotBeDeleted(ForeignTables.ToString());
                throw new CyretraAlertException(ExceptionMessage);
            }
            return Response;
        }

        /// <summary>
        /// The PrincipalPermission demand requires the current principal to be in role
        /// Tablas.Eliminar, otherwise a SecurityException is thrown before the body runs.
        /// </summary>
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Eliminar")]
        LibResponse ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.Delete( IList<MunicipioCiudad> refRecord) {
            LibResponse Response = new LibResponse();
			string ErrorMessages = "";
			CurrentRecord = refRecord[0];
			// For Eliminar both field checks return true at once, so this validation passes and
			// the DEL procedure runs with the key and timestamp.
			if (Validate(eAccionSR.Eliminar, out ErrorMessages)) {
                LibDatabase MyData =new LibDatabase();
                Response.Success=MyData.ExecSpNonQueryNonTransaction(MyData.ToSpName(base.DbSchema, "MunicipioCiudadDEL"),ParametrosClave(CurrentRecord, true, true));
                MyData.Dispose();
			} else {
				throw new CyretraValidationException(ErrorMessages);
			}
            return Response;
        }
        IList<MunicipioCiudad> ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<MunicipioCiudad> Response = new List<MunicipioCiudad>();
            LibDatabase MyData = new LibDatabase();
            // SpName qualifies the procedure with the schema before loading. QueryEnum passes the
            // message and parameters to LoadData unchanged. Any other type throws.
            switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = MyData.ToSpName(base.DbSchema, valProcessMessage);
                    Response = MyData.LoadFromSp<MunicipioCiudad>(valProcessMessage, valParameters, base.CmdTimeOut);
                    break;
                case eProcessMessageType.QueryEnum:
                    Response = MyData.LoadData<MunicipioCiudad>(valProcessMessage, base.CmdTimeOut, valParameters);
                    break;
                default:
                   throw new ProgrammerMissingCodeException();
            }
            MyData.Dispose();
            return Response;
        }

        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.Insert( IList<MunicipioCiudad> refRecord) {
            LibResponse Response = new LibResponse();
            string ErrorMessages = "";
            CurrentRecord = refRecord[0];
            // If the pre-insert step returns false, nothing is validated or written, and the
            // untouched response is returned.
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out ErrorMessages)) {
                    LibDatabase MyData = new LibDatabase();
                    // The key is assigned only after validation passes, from the next value of
                    // Consecutivo in the table, and is written back into the caller's record.
                    CurrentRecord.Consecutivo = MyData.NextLngConsecutive(base.DbSchema+".MunicipioCiudad", "Consecutivo", "");
                    Response.Success = MyData.ExecSpNonQueryNonTransaction(MyData.ToSpName(base.DbSchema, "MunicipioCiudadINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
                    MyData.Dispose();
                } else {
                    throw new CyretraValidationException(ErrorMessages);
                }
            }
            return Response;
        }
        XElement ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            XElement Response = null;
            LibDatabase MyData = new LibDatabase();
            switch (valType) {
                case eProcessMessageType.SpName:
                    // Here the procedure name goes to LoadFromSp as given, without ToSpName, and
                    // the result is converted to XML.
                    Response = LibXml.ToXElement(MyData.LoadFromSp(valProcessMessage, valParameters, base.CmdTimeOut));
                    break;
                case eProcessMessageType.QueryEnum:
                    Response = LibXml.ToXElement(MyData.LoadData(valProcessMessage, base.CmdTimeOut, valParameters));
                    break;
                default:
                   throw new ProgrammerMissingCodeException();
            }
            MyData.Dispose();
            return Response;
        }

        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Modificar")]
        LibResponse ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.Update( IList<MunicipioCiudad> refRecord) {
            LibResponse Response = new LibResponse();
            string ErrorMessages="";
			CurrentRecord = refRecord[0];	
            // As with Insert, a false pre-update step skips validation and the database call
            // entirely.
            if (ExecuteProcessBeforeUpdate()) { 
                if (Validate(eAccionSR.Actualizar, out ErrorMessages)) {
                    LibDatabase MyData = new LibDatabase();
                    // ParametrosActualizacion with Actualizar includes the timestamp, so the UPD
                    // procedure receives the version read with the record.
                    Response.Success = MyData.ExecSpNonQueryNonTransaction(MyData.ToSpName(base.DbSchema, "MunicipioCiudadUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
                    MyData.Dispose();
                } else {
                    throw new CyretraValidationException(ErrorMessages);
                }
            }
            return Response;
        }

        /// <summary>
        /// Validates every record in turn and appends each non-empty message block to
        /// refErrorMessage. The result is false if any record fails.
        /// </summary>
        bool ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.ValidateAll( IList<MunicipioCiudad> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
            bool Response = true;
            string ErrorMessages = "";
            foreach(MunicipioCiudad DataItem in refRecords) {//Recibe la lista y le manda cada campo clave a validate
                CurrentRecord = DataItem;
                // Validate is evaluated before the && so it runs for every record even after a
                // failure. For example, with three records where only the second fails, the result
                // is false and only the second's messages are appended.
                Response = Validate(valAction, out ErrorMessages) && Response;
                if (!LibString.IsNullOrEmpty(ErrorMessages, true)) {
                    refErrorMessage.AppendLine(ErrorMessages);
                }
            }
            return Response;
        }

        LibResponse ILibDataComponent<IList<MunicipioCiudad>, IList<MunicipioCiudad>>.SpecializedUpdate(IList<MunicipioCiudad> refRecord, string valSpecializedAction) {
            throw new ProgrammerMissingCodeException();
        }
        #endregion ILibDataComponent
        #region implementacion de Validaciones Non-Editables
        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool Result = true;
            // Clearing first makes Information hold only this record's messages. The same
            // call-before-&& pattern makes both fields get checked, so a record missing both
            // reports two messages.
            base.ClearValidationInfo();
            Result = IsValidNombreCiudad(valAction, this.CurrentRecord.NombreCiudad) && Result;
            Result = IsValidCodigoMunicipio(valAction, this.CurrentRecord.CodigoMunicipio) && Result;
            outErrorMessage = this.Information.ToString();
            return Result;
        }
        #endregion implementacion Validaciones Non-Editables
        #region Implementacion Validaciones
        /// <summary>
        /// Validate does not call this check. Insert, delete and print pass without any test.
        /// </summary>
        private bool IsValidConsecutivo(eAccionSR valAction, Int32 valConsecutivo) {
       
            switch (valAction) {
                case eAccionSR.Insertar:
                case eAccionSR.Eliminar:
                case eAccionSR.Imprimir:	
                    return true;
            }
			// For the remaining actions, such as Actualizar, a zero Consecutivo adds a
			// required-field message and fails.
			if (valConsecutivo == 0) {				
				BuildValidationInfo(MsgRequiredField("Consecutivo"));
				return false;
            }else if (valAction==eAccionSR.Insertar){
				 if (KeyExists(valConsecutivo)) {
					 BuildValidationInfo(MsgFieldValueAlreadyExist("Consecutivo", valConsecutivo));
					return false;
				 }
			}
			return true;
        }

        private bool IsValidNombreCiudad(eAccionSR valAction, string valNombreCiudad) {
            bool Result = true;
            switch (valAction) {//para cuando sea inválido sin importar la accion:
                case eAccionSR.Eliminar:
                case eAccionSR.Imprimir:
                    return true;
            }
			// Trimming first means a value of only spaces, e.g. "   ", becomes empty and is
			// reported as a missing required field.
			valNombreCiudad = LibString.Trim(valNombreCiudad);
            if (LibString.IsNullOrEmpty(valNombreCiudad,true)) {
                this.BuildValidationInfo(MsgRequiredField("Nombre Ciudad"));
                return false;
            }
            return Result;
        }

        private bool IsValidCodigoMunicipio(eAccionSR valAction, string valCodigoMunicipio) {
            bool Result = true;
            switch (valAction) {//para cuando sea inválido sin importar la accion:
                case eAccionSR.Eliminar:
                case eAccionSR.Imprimir:
                    return true;
            }
			// Same rule as the city name: trimmed, then required for every action except delete
			// and print.
			valCodigoMunicipio = LibString.Trim(valCodigoMunicipio);
            if (LibString.IsNullOrEmpty(valCodigoMunicipio,true)) {
                this.BuildValidationInfo(MsgRequiredField("Codigo Municipio"));
                return false;
            }
            return Result;
        }
		/// <summary>
		/// Checks for an existing row with this key by building a temporary record that carries
		/// only Consecutivo.
		/// </summary>
		private bool KeyExists(Int32 valConsecutivo) {
			bool Response=false;
			MunicipioCiudad TempRecord=new MunicipioCiudad();
			TempRecord.Consecutivo = valConsecutivo;
			LibDatabase BD=new LibDatabase();
			Response=BD.ExistsRecord(base.DbSchema+".MunicipioCiudad","Consecutivo",ParametrosClave(TempRecord, false, false));
			BD.Dispose();
			return Response;
		}
        #endregion Implementacion Validaciones
        #region ILibDataFKSearch
        bool ILibDataFKSearch.ConnectFk(ref System.Xml.XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
            bool Response = false;
            LibDatabase MyData = new LibDatabase();
            refResulset = MyData.LoadForConnect(valProcessMessage, valXmlParamsExpression, base.CmdTimeOut);
            MyData.Dispose();
            // The lookup counts as found only when a document with a root that has at least one
            // child node comes back. A null or empty result gives false.
            if (refResulset != null && refResulset.DocumentElement != null && refResulset.DocumentElement.HasChildNodes) {
                Response = true;
            }
            return Response;
        }
        #endregion ILibDataFKSearch
        #region ILibDataImport
		[System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
		LibXmlResult ILibDataImport.Import(System.Xml.XmlReader refRecord, LibCyretra.Aos.Base.LibProgressManager valManager, bool valShowMessage) {
			try {
				string progressText = "";
				int RecordProcessingCount = 0;
                LibXmlResult pResult = new LibXmlResult();
                pResult.AddTitle("Importación Municipio-Ciudad");
				// The whole XML is parsed into entities before any insert, so a parse failure
				// stops the import before any database write.
				IList<MunicipioCiudad> olstEntity = ParseToListEntity(refRecord);
				LibDatabase Database = new LibDatabase();
				int TotalRecords = olstEntity.Count();
				foreach (var item in olstEntity) {
                    try {
						// The text shows records finished so far, so the first record reads
						// "Insertando 0 de 10" when there are 10.
						progressText = string.Format("Insertando {0:n0} de {1:n0}", RecordProcessingCount, TotalRecords);
						// Records whose city or municipality is not found are not inserted. They
						// are listed with the city name as "No existe".
						if (ValidateFK(item.NombreCiudad, item.CodigoMunicipio)) {
							LibDbo Sp = new LibDbo();
							// Insertion happens only when the INST procedure exists in the schema.
							// Otherwise the record is passed over without a detail entry.
							if (Sp.Exists(base.DbSchema + ".Gp_MunicipioCiudadINST", eDboType.SP)) {
								item.Consecutivo = Database.NextLngConsecutive("Comun.MunicipioCiudad", "Consecutivo", "");
								Database.ExecSpNonQueryNonTransaction(Database.ToSpName(base.DbSchema, "MunicipioCiudadINST"), ParametrosActualizacion(item, eAccionSR.Insertar));
							}
						} else {
							pResult.AddDetailWithAttribute(item.NombreCiudad, "No existe", eXmlResultType.Information);
						}
					} catch (System.Data.SqlClient.SqlException exception) {
						// A primary-key violation is recorded as "Ya existe" and the loop
						// continues. Any other SQL error is rethrown and ends the import.
						if (LibExceptionMng.IsPrimaryKeyViolation(exception)) {
							pResult.AddDetailWithAttribute(item.CodigoMunicipio + " " + item.NombreCiudad, "Ya existe", eXmlResultType.Information);
						} else {
							throw;
						}
					} catch (CyretraException exception) {
						// A CyretraException whose message contains the unique-key text is also
						// treated as a duplicate. Other messages are rethrown.
						if (LibString.S1IsInS2("Ya existe la clave única.",exception.Message)) {
							pResult.AddDetailWithAttribute(item.CodigoMunicipio, "Ya existe", eXmlResultType.Information);
						} else {
							throw;
						}
					}

					// Cancellation is checked after the current record is handled, so that record
					// is finished but not counted in the progress report.
					if (valManager.CancellationPending) {
						break;
					}
					RecordProcessingCount++;
					// The final flag is valShowMessage only once the count reaches the total, e.g.
					// at 10 of 10. Every earlier report passes false.
					valManager.ReportProgress(RecordProcessingCount, "Ejecutando por favor espere...", progressText, RecordProcessingCount < TotalRecords ? false : valShowMessage);
				}
				Database.Dispose();
				return pResult;
			} catch (Exception) {
				throw;
			}
		}

		/// <summary>
		/// Both lookups always run, and the result is true only when the city name exists in
		/// Comun.Ciudad and the code exists in Comun.Municipio.
		/// </summary>
		private bool ValidateFK(string valNombreCiudad, string valCodigoMunicipio) {
			LibDatabase Database = new LibDatabase();
			bool IsValid = false;
			IsValid = Database.ExistsValue("Comun.Ciudad", "NombreCiudad", Database.InsSql.ToSqlValue(valNombreCiudad), true);
			IsValid = Database.ExistsValue("Comun.Municipio ", "Codigo", Database.InsSql.ToSqlValue(valCodigoMunicipio), true) && IsValid;
			Database.Dispose();
			return IsValid;
		}

		private List<MunicipioCiudad> ParseToListEntity(System.Xml.XmlReader valXmlEntity) {
			List<MunicipioCiudad> olstEntity = new List<MunicipioCiudad>();
			XDocument xDocumentArticle = XDocument.Load(valXmlEntity);

			// Each GpResult element anywhere in the document becomes one record.
			var xmlQuery = from vRecord in xDocumentArticle.Descendants("GpResult") select vRecord;

			MunicipioCiudad oEntity;
			foreach (XElement Record in xmlQuery) {
				oEntity = new MunicipioCiudad();
				// Clear sets defaults, so any element missing from a GpResult leaves that field at
				// its cleared value instead of failing.
				oEntity.Clear();
				//Se verifica que el documento tenga los nodos que se recuperaran si no es asi se deja el valor por defecto
                if (Record.Element("Consecutivo") != null) {
                    oEntity.Consecutivo = LibConvert.ToInt(Record.Element("Consecutivo"));
				}
                if (Record.Element("NombreCiudad") != null) {
                    oEntity.NombreCiudad = Record.Element("NombreCiudad").Value;
				}
                if (Record.Element("CodigoMunicipio") != null) {
                    oEntity.CodigoMunicipio = Record.Element("CodigoMunicipio").Value;
				}
                if (Record.Element("fldOrigen") != null) {
                    // fldOrigen is read as text here. ParametrosActualizacion later sends
                    // fldOrigenAsDB to the procedure.
                    oEntity.fldOrigen = Record.Element("fldOrigen").Value;
                }
				olstEntity.Add(oEntity);
			}
			return olstEntity;
		}
		#endregion
		#endregion Implementacion de Interfaces
		#region Funciones Privadas
		#endregion //Funciones Privadas
	}
}
