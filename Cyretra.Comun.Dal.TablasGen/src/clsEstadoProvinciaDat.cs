/*
 * Reads and writes state or province records, each a two-character code and a name, in the Comun
 * schema through stored procedures, and checks them before any change. Insert, Update and Delete
 * each take only the first record of the list, place it in CurrentRecord and then run Validate,
 * which reads that shared field, so the field must be set before Validate is called.
 * ParametrosActualizacion builds parameters for inserts, updates and import, and ParametrosClave
 * builds key-only parameters for deletion and the existence check. Import parses GpResult elements
 * from XML and inserts them one at a time, recording duplicate codes instead of stopping. Each
 * operation creates its own LibDatabase rather than sharing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Dal;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Dal.TablasGen;
namespace Cyretra.Comun.Dal.TablasGen {
	public class clsEstadoProvinciaDat: LibData, ILibDataComponentWithSearch<IList<EstadoProvincia>, IList<EstadoProvincia>>, ILibDataFKSearch, ILibDataImport {
		private EstadoProvincia _CurrentRecord;
		private EstadoProvincia CurrentRecord {
			get {
				return _CurrentRecord;
			}
			set {
				_CurrentRecord = value;
			}
		}

		public clsEstadoProvinciaDat() {
			// DbSchema is put in front of every stored procedure name through ToSpName and in
			// front of the table name in KeyExists.
			DbSchema = "Comun";
		}

		/// <summary>
		/// Parameters are a return value, code (2 characters), name (50), origin, operator login
		/// (10) and today's date; only an update adds TimeStampAsInt.
		/// </summary>
		private StringBuilder ParametrosActualizacion(EstadoProvincia valRecord, eAccionSR valAction) {
			StringBuilder result = new StringBuilder();
			LibGpParams param = new LibGpParams();
			param.AddReturn();
			param.AddInString("Codigo", valRecord.Codigo, 2);
			param.AddInString("Nombre", valRecord.Nombre, 50);
			param.AddInEnum("fldOrigen", valRecord.fldOrigenAsDB);
			// The cast needs Thread.CurrentPrincipal.Identity to be a CustomIdentity; any other
			// identity type throws InvalidCastException.
			param.AddInString("NombreOperador", ((CustomIdentity) Thread.CurrentPrincipal.Identity).Login, 10);
			param.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
			if (valAction == eAccionSR.Actualizar) {
				param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
			}
			result = param.Get();
			return result;
		}

		/// <summary>
		/// Delete passes (true, true) to send return value, code and timestamp; KeyExists passes
		/// (false, false) to send the code alone.
		/// </summary>
		private StringBuilder ParametrosClave(EstadoProvincia valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
			StringBuilder result = new StringBuilder();
			LibGpParams param = new LibGpParams();
			if (valAddReturnParameter) {
				param.AddReturn();
			}
			param.AddInString("Codigo", valRecord.Codigo, 2);
			if (valIncludeTimestamp) {
				param.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
			}
			result = param.Get();
			return result;
		}

		/// <summary>
		/// Only the first element of the list is checked, so an empty list throws. For a deletion,
		/// this reports failure by throwing CyretraAlertException, which names the dependent
		/// tables, rather than by returning Success false.
		/// </summary>
		LibResponse ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.CanBeChoosen(IList<EstadoProvincia> refRecord, eAccionSR valAction) {
			LibResponse result = new LibResponse();
			EstadoProvincia registro = refRecord[0];
			StringBuilder rta = new StringBuilder();
			string msg = "";
			LibDatabase vDB = new LibDatabase();
			if (valAction == eAccionSR.Eliminar) {
				// Deletion is blocked when any Comun.MunicipioCanton row refers to this code
				// through CodigoEstadoProvincia; the name of each blocking table goes on its own
				// line of the message.
				if (vDB.ExistsValue("Comun.MunicipioCanton", "CodigoEstadoProvincia", vDB.InsSql.ToSqlValue(registro.Codigo), true)) {
					rta.AppendLine("MunicipioCantón");
				}
				if (rta.Length == 0) {
					result.Success = true;
				}
			} else {
				result.Success = true;
			}
			// The database object is disposed before the throw below, so it is released even when
			// deletion is refused.
			vDB.Dispose();
			if (!result.Success) {
				msg = LibResMsg.InfoForeignKeyCanNotBeDeleted(rta.ToString());
				throw new CyretraAlertException(msg);
			}
			return result;
		}

		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Eliminar")]
		LibResponse ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.Delete(IList<EstadoProvincia> refRecord) {
			LibResponse result = new LibResponse();
			string errors = "";
			CurrentRecord = refRecord[0];
			// For Eliminar both field checks return true at once, so deletion goes straight to the
			// DEL procedure with the key and timestamp.
			if (Validate(eAccionSR.Eliminar, out errors)) {
				LibDatabase vDB = new LibDatabase();
				result.Success = vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "EstadoProvinciaDEL"), ParametrosClave(CurrentRecord, true, true));
				vDB.Dispose();
			} else {
				throw new CyretraValidationException(errors);
			}
			return result;
		}

		/// <summary>
		/// Only stored-procedure requests are served: the name is qualified with the schema and the
		/// rows are mapped to EstadoProvincia; any other message type throws
		/// ProgrammerMissingCodeException.
		/// </summary>
		IList<EstadoProvincia> ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
			List<EstadoProvincia> result = new List<EstadoProvincia>();
			LibDatabase vDB = new LibDatabase();
			switch (valType) {
			case eProcessMessageType.SpName:
				valProcessMessage = vDB.ToSpName(DbSchema, valProcessMessage);
				result = vDB.LoadFromSp<EstadoProvincia>(valProcessMessage, valParameters, CmdTimeOut);
				break;
			default:
				throw new ProgrammerMissingCodeException();
			}
			vDB.Dispose();
			return result;
		}

		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
		LibResponse ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.Insert(IList<EstadoProvincia> refRecord) {
			LibResponse result = new LibResponse();
			string errors = "";
			CurrentRecord = refRecord[0];
			// When ExecuteProcessBeforeInsert returns false, nothing is validated or written and
			// the response is returned without a database call.
			if (ExecuteProcessBeforeInsert()) {
				if (Validate(eAccionSR.Insertar, out errors)) {
					LibDatabase vDB = new LibDatabase();
					result.Success = vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "EstadoProvinciaINS"), ParametrosActualizacion(CurrentRecord, eAccionSR.Insertar));
					vDB.Dispose();
				} else {
					throw new CyretraValidationException(errors);
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike GetData, the procedure name is used as given, without ToSpName; the Query type
		/// runs the text directly and casts the result to XmlDocument.
		/// </summary>
		XElement ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
			XElement result = null;
			LibDatabase vDB = new LibDatabase();
			switch (valType) {
			case eProcessMessageType.SpName:
				result = LibXml.ToXElement(vDB.LoadFromSp(valProcessMessage, valParameters, CmdTimeOut));
				break;
			case eProcessMessageType.Query:
				result = LibXml.ToXElement((XmlDocument) vDB.LoadData(valProcessMessage, CmdTimeOut, valParameters));
				break;
			default:
				throw new ProgrammerMissingCodeException();
			}
			vDB.Dispose();
			return result;
		}

		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Modificar")]
		LibResponse ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.Update(IList<EstadoProvincia> refRecord) {
			LibResponse result = new LibResponse();
			string errors = "";
			CurrentRecord = refRecord[0];
			// When ExecuteProcessBeforeUpdate returns false, the record is neither validated nor
			// written.
			if (ExecuteProcessBeforeUpdate()) {
				if (Validate(eAccionSR.Actualizar, out errors)) {
					LibDatabase vDB = new LibDatabase();
					result.Success = vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "EstadoProvinciaUPD"), ParametrosActualizacion(CurrentRecord, eAccionSR.Actualizar));
					vDB.Dispose();
				} else {
					throw new CyretraValidationException(errors);
				}
			}
			return result;
		}

		/// <summary>
		/// Each record in turn becomes CurrentRecord; Validate is placed before &amp;&amp; so every
		/// record is still checked after one fails. Example: with three records where only the
		/// second lacks a name, result goes true, false, false and only the second record's errors
		/// are appended.
		/// </summary>
		bool ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.ValidateAll(IList<EstadoProvincia> refRecords, eAccionSR valAction, StringBuilder refErrorMessage) {
			bool result = true;
			string errors = "";
			foreach (EstadoProvincia registro in refRecords) {
				CurrentRecord = registro;
				result = Validate(valAction, out errors) && result;
				if (!LibString.IsNullOrEmpty(errors, true)) {
					refErrorMessage.AppendLine(errors);
				}
			}
			return result;
		}

		LibResponse ILibDataComponent<IList<EstadoProvincia>, IList<EstadoProvincia>>.SpecializedUpdate(IList<EstadoProvincia> refRecord, string valSpecializedAction) {
			throw new ProgrammerMissingCodeException();
		}

		/// <summary>
		/// IsValidNombre is evaluated before &amp;&amp; result, so both checks always run and the
		/// message lists every failing field; ClearValidationInfo empties the messages left by an
		/// earlier record.
		/// </summary>
		protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
			bool result = true;
			ClearValidationInfo();
			result = IsValidCodigo(valAction, CurrentRecord.Codigo);
			result = IsValidNombre(valAction, CurrentRecord.Nombre) && result;
			outErrorMessage = Information.ToString();
			return result;
		}

		/// <summary>
		/// Trimming comes before the emptiness test, so a code made only of spaces counts as
		/// missing; the duplicate lookup runs only on insertion, so an update keeping its own code
		/// passes.
		/// </summary>
		private bool IsValidCodigo(eAccionSR valAction, string valCodigo) {
			bool result = true;
			if (valAction == eAccionSR.BuscarTipoCaracter || valAction == eAccionSR.Eliminar) {
				return true;
			}
			valCodigo = LibString.Trim(valCodigo);
			if (LibString.IsNullOrEmpty(valCodigo, true)) {
				BuildValidationInfo(MsgRequiredField("Código"));
				result = false;
			} else if (valAction == eAccionSR.Insertar && KeyExists(valCodigo)) {
				BuildValidationInfo(MsgFieldValueAlreadyExist("Código", valCodigo));
				result = false;
			}
			return result;
		}

		private bool IsValidNombre(eAccionSR valAction, string valNombre) {
			bool result = true;
			if (valAction == eAccionSR.BuscarTipoCaracter || valAction == eAccionSR.Eliminar) {
				return true;
			}
			valNombre = LibString.Trim(valNombre);
			if (LibString.IsNullOrEmpty(valNombre, true)) {
				BuildValidationInfo(MsgRequiredField("Nombre"));
				result = false;
			}
			return result;
		}

		/// <summary>
		/// A throwaway record holding only the code lets ParametrosClave produce the bare code
		/// parameter for ExistsRecord on the EstadoProvincia table.
		/// </summary>
		private bool KeyExists(string valCodigo) {
			bool result = false;
			EstadoProvincia Registro = new EstadoProvincia();
			Registro.Codigo = valCodigo;
			LibDatabase vDB = new LibDatabase();
			result = vDB.ExistsRecord(DbSchema + ".EstadoProvincia", "Codigo", ParametrosClave(Registro, false, false));
			vDB.Dispose();
			return result;
		}

		/// <summary>
		/// Returns true only when the loaded document has a root element with at least one child; a
		/// root with no rows gives false while refResulset still holds the empty document.
		/// </summary>
		bool ILibDataFKSearch.ConnectFk(ref XmlDocument refResulset, eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
			bool result = false;
			LibDatabase vDB = new LibDatabase();
			refResulset = vDB.LoadForConnect(valProcessMessage, valXmlParamsExpression, CmdTimeOut);
			vDB.Dispose();
			if (refResulset != null) {
				if (refResulset.DocumentElement != null) {
					if (refResulset.DocumentElement.HasChildNodes) {
						result = true;
					}
				}
			}
			return result;
		}

		[PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
		LibXmlResult ILibDataImport.Import(XmlReader refRecord, LibProgressManager valManager, bool valShowMessage) {
			try {
				string vProcess = "";
				int vProgress = 0;
				LibXmlResult vResult = new LibXmlResult();
				vResult.AddTitle(@"Importación EstadoProvincia");
				List<EstadoProvincia> vRecord = ParseToListEntity(refRecord);
				LibDatabase vDB = new LibDatabase();
				int vCount = vRecord.Count();
				foreach (EstadoProvincia vReg in vRecord) {
					try {
						// The text is built before the counter is raised, so the first record
						// reads "Insertando 0 de N".
						vProcess = string.Format("Insertando {0:n0} de {1:n0}", vProgress, vCount);
						vDB.ExecSpNonQueryNonTransaction(vDB.ToSpName(DbSchema, "EstadoProvinciaINST"), ParametrosActualizacion(vReg, eAccionSR.Insertar));
					} catch(System.Data.SqlClient.SqlException exc) {
						if (LibExceptionMng.IsPrimaryKeyViolation(exc)) {
							vResult.AddDetailWithAttribute(vReg.Codigo, "Ya existe", eXmlResultType.Level0);
						} else {
							throw;
						}
					}
					// Cancellation is checked after the current record has been tried, so that
					// record is already sent and no progress is reported for it.
					if (valManager.CancellationPending) {
						break;
					}
					vProgress = vProgress + 1;
					// Only the last record passes valShowMessage: with vCount 3, calls one and two
					// send false and call three sends valShowMessage.
					valManager.ReportProgress(vProgress, "Ejecutando por favor espere...", vProcess, (vProgress < vCount ? false: valShowMessage));
				}
				vDB.Dispose();
				return vResult;
			} catch(Exception) {
				throw;
			}
		}

		/// <summary>
		/// Each GpResult element anywhere in the document becomes one record; a missing Codigo,
		/// Nombre or fldOrigen child leaves the value Clear set, and element text is taken without
		/// trimming.
		/// </summary>
		private List<EstadoProvincia> ParseToListEntity(XmlReader valXmlEntity) {
			List<EstadoProvincia> vResult = new List<EstadoProvincia>();
			XDocument vDocument = XDocument.Load(valXmlEntity);
			var vItems = vDocument.Descendants("GpResult").Select(vRecord => vRecord);
			EstadoProvincia vRegister;
			foreach (XElement vItem in vItems) {
				vRegister = new EstadoProvincia();
				vRegister.Clear();
				if (!ReferenceEquals(vItem.Element("Codigo"), null)) {
					vRegister.Codigo = vItem.Element("Codigo").Value;
				}
				if (!ReferenceEquals(vItem.Element("Nombre"), null)) {
					vRegister.Nombre = vItem.Element("Nombre").Value;
				}
				if (!ReferenceEquals(vItem.Element("fldOrigen"), null)) {
					vRegister.fldOrigen = vItem.Element("fldOrigen").Value;
				}
				vResult.Add(vRegister);
			}
			return vResult;
		}
	} // End of class clsEstadoProvinciaDat

} // End of namespace Cyretra.Comun.Dal.TablasGen
