/*
 * Provides database access for the detail rows of a CalendarioPerpetuo, each of which links a
 * calendar code and Consecutivo to a state or province code and a municipality or canton code in
 * the Comun schema. Reads go through GetData, which runs either a stored procedure or a message
 * query, or through GetDetailAndAppendToMaster, which fills the detail collection of each master.
 * Insert stores a single validated row with a database-assigned Consecutivo. InsertChild instead
 * serializes every detail of a master to XML and sends them to one stored procedure inside the
 * caller's transaction. Validation reads the shared _CurrentRecord field, so that field must be
 * set before Validate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using Cyretra.Comun.Ccl.TablasGen;
using System.Data;
using System.Security.Permissions;

namespace Cyretra.Comun.Dal.TablasGen {
    public class clsCalendarioPerpetuoDetalleDat : LibData, ILibDataDetailComponent<IList<CalendarioPerpetuoDetalle>, IList<CalendarioPerpetuoDetalle>> {

        /// <summary>
        /// Set by Insert before the before-insert hook and Validate run, since Validate reads the
        /// record from here and takes no argument.
        /// </summary>
        private CalendarioPerpetuoDetalle _CurrentRecord;

        private CalendarioPerpetuoDetalle CurrentRecord {
            get { return _CurrentRecord; }
            set { _CurrentRecord = value; }
        }

        public clsCalendarioPerpetuoDetalleDat() {
            DbSchema = "Comun";
        }

        private StringBuilder ParametrosActualizacion(CalendarioPerpetuoDetalle valRecord, eAccionSR valAction) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vPars = new LibGpParams();
            vPars.AddReturn();
            // The codes are passed with maximum lengths of 4, 2 and 2 characters, which must agree
            // with the stored procedure's parameter sizes.
            vPars.AddInString("CodigoCalendarioPerpetuo", valRecord.CodigoCalendarioPerpetuo, 4);
            vPars.AddInInteger("Consecutivo", valRecord.Consecutivo);
            vPars.AddInString("CodigoEstadoProvinciaMunicipioCanton", valRecord.CodigoEstadoProvinciaMunicipioCanton, 2);
            vPars.AddInString("CodigoMunicipioCanton", valRecord.CodigoMunicipioCanton, 2);
            vResult = vPars.Get();
            return vResult;
        }

        /// <summary>
        /// Builds the parameters for the bulk detail procedure: the master code plus every detail
        /// row of the master as one XML document.
        /// </summary>
        private StringBuilder ParametrosActualizacionDetail(CalendarioPerpetuo valRecord, eAccionSR eAccionSR) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vPars = new LibGpParams();
            vPars.AddReturn();
            vPars.AddInString("CodigoCalendarioPerpetuo", valRecord.Codigo, 4);
            vPars.AddInXml("XmlDataDetail", this.ParseToXml(valRecord));
            vResult = vPars.Get();
            return vResult;
        }

        /// <summary>
        /// Sends only the composite key (calendar code and Consecutivo); callers that probe for
        /// existence pass false so that no return parameter is added.
        /// </summary>
        private StringBuilder ParametrosClave(CalendarioPerpetuoDetalle valRecord, bool valIncludeTimestamp, bool valAddReturnParameter) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vPars = new LibGpParams();
            if (valAddReturnParameter) {
                vPars.AddReturn();
            }
            vPars.AddInString("CodigoCalendarioPerpetuo", valRecord.CodigoCalendarioPerpetuo, 4);
            vPars.AddInInteger("Consecutivo", valRecord.Consecutivo);
            vResult = vPars.Get();
            return vResult;
        }

        private StringBuilder ParametrosDetail(CalendarioPerpetuo valMaster) {
            StringBuilder vResult = new StringBuilder();
            LibGpParams vPars = new LibGpParams();
            vPars.AddInString("CodigoCalendarioPerpetuo", valMaster.Codigo, 4);
            vResult = vPars.Get();
            return vResult;
        }

        /// <summary>
        /// Wraps the single master in a list so the same projection shape yields GpData containing
        /// one GpResult with the master Codigo and its detail block.
        /// </summary>
        private XElement ParseToXml(CalendarioPerpetuo valEntidad) {
            List<CalendarioPerpetuo> vList = new List<CalendarioPerpetuo>();
            vList.Add(valEntidad);
            XElement vResult = new XElement("GpData"
                , vList.Select(vEntity
                    => new XElement("GpResult"
                        , new XElement("Codigo", vEntity.Codigo)
                        , new XElement(BuildElementDetail(vEntity))
                    )
                )
            );
            return vResult;
        }

        /// <summary>
        /// Emits one GpDetailCalendarioPerpetuoDetalle element per detail, taking
        /// CodigoCalendarioPerpetuo from the master's Codigo rather than from the detail, so the
        /// detail rows need not have that field filled in.
        /// </summary>
        private XElement BuildElementDetail(CalendarioPerpetuo valMaster) {
            XElement vResult = new XElement("GpDataCalendarioPerpetuoDetalle"
                , valMaster.DetailCalendarioPerpetuoDetalle.Select(vEntity
                    => new XElement("GpDetailCalendarioPerpetuoDetalle"
		                    , new XElement("CodigoCalendarioPerpetuo", valMaster.Codigo)
		                    , new XElement("Consecutivo", vEntity.Consecutivo)
		                    , new XElement("CodigoEstadoProvinciaMunicipioCanton", vEntity.CodigoEstadoProvinciaMunicipioCanton)
		                    , new XElement("CodigoMunicipioCanton", vEntity.CodigoMunicipioCanton)
		                )
                )
            );
            return vResult;
        }

        IList<CalendarioPerpetuoDetalle> ILibDataDetailComponent<IList<CalendarioPerpetuoDetalle>, IList<CalendarioPerpetuoDetalle>>.GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            List<CalendarioPerpetuoDetalle> vResult = new List<CalendarioPerpetuoDetalle>();
            LibDatabase db = new LibDatabase();
            // SpName prefixes the schema to a bare procedure name before loading, while Message
            // runs the given text as is; any other type throws ProgrammerMissingCodeException.
            switch (valType) {
                case eProcessMessageType.SpName:
                    valProcessMessage = db.ToSpName(DbSchema, valProcessMessage);
                    vResult = db.LoadFromSp<CalendarioPerpetuoDetalle>(valProcessMessage, valParameters, CmdTimeOut);
                    break;
                case eProcessMessageType.Message:
                    vResult = db.LoadData<CalendarioPerpetuoDetalle>(valProcessMessage, CmdTimeOut, valParameters);
                    break;
                default:
                    throw new ProgrammerMissingCodeException();
            }
            db.Dispose();
            return vResult;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        LibResponse ILibDataDetailComponent<IList<CalendarioPerpetuoDetalle>, IList<CalendarioPerpetuoDetalle>>.Insert(IList<CalendarioPerpetuoDetalle> refRecord, XmlReader valExtended) {
            LibResponse vResult = new LibResponse();
            string vErrorMessage = "";
            // Only the first element of the list is inserted; the call fails on an empty list.
            _CurrentRecord = refRecord[0];
            // When the before-insert hook returns false, nothing is executed and the freshly
            // created response is returned unchanged.
            if (ExecuteProcessBeforeInsert()) {
                if (Validate(eAccionSR.Insertar, out vErrorMessage)) {
                    LibDatabase db = new LibDatabase();
                    // Consecutivo is assigned after validation, from the next consecutive the
                    // database reports for the table's Consecutivo column, which is why
                    // IsValidConsecutivo accepts any value for Insertar.
                    _CurrentRecord.Consecutivo = db.NextLngConsecutive(DbSchema + ".CalendarioPerpetuoDetalle", "Consecutivo", "");
                    vResult.Success = db.ExecSpNonQueryNonTransaction(db.ToSpName(DbSchema, "CalendarioPerpetuoDetalleINS"), ParametrosActualizacion(_CurrentRecord, eAccionSR.Insertar));
                    db.Dispose();
                } else {
                    // All messages gathered by Validate are joined into the exception text.
                    throw new CyretraValidationException(vErrorMessage);
                }
            } 
            return vResult;
        }

        public bool InsertChild(CalendarioPerpetuo valRecord, LibTrn insTrn) {
            bool vResult = false;
            // The procedure runs in the caller's transaction, so a failure is rolled back together
            // with the master insert.
            vResult = insTrn.ExecSpNonQuery(insTrn.ToSpName(DbSchema, "CalendarioPerpetuoDetalleInsDet"), ParametrosActualizacionDetail(valRecord, eAccionSR.Insertar));
            // A false result is tolerated only when the master's detail list exists and is empty,
            // because an empty XML set may legitimately affect no rows.
            if (!vResult  
                && (valRecord.DetailCalendarioPerpetuoDetalle!= null && valRecord.DetailCalendarioPerpetuoDetalle.Count == 0)){
                    // For example, for master Codigo "0001" with no details, the count returns 0
                    // and the insert counts as a success; if 3 rows already exist, the result
                    // stays false.
                    object vObjectResult = insTrn.ExecuteScalar("SELECT COUNT(Consecutivo) AS NroRecords FROM " + DbSchema + ".CalendarioPerpetuoDetalle WHERE CodigoCalendarioPerpetuo = "	+ insTrn.InsSql.ToSqlValue(valRecord.Codigo), -1);
                    if (vObjectResult == null) {
                        vResult = true;
                    } else if (LibConvert.ToInt(vObjectResult) == 0) {
                        vResult = true;
                    }
            }
            return vResult;
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = true;
            ClearValidationInfo();
			// Each later check keeps an earlier false through the conditional, so every validator
			// runs and every message accumulates before the result is returned.
			vResult = IsValidConsecutivo(valAction, _CurrentRecord.CodigoCalendarioPerpetuo, _CurrentRecord.Consecutivo);
            vResult = IsValidCodigoEstadoProvinciaMunicipioCanton(valAction, _CurrentRecord.CodigoEstadoProvinciaMunicipioCanton) ? vResult : false;
            vResult = IsValidCodigoMunicipioCanton(valAction, _CurrentRecord.CodigoMunicipioCanton) ? vResult : false;
            outErrorMessage = Information.ToString();
            return vResult;
        }

		private bool IsValidConsecutivo(eAccionSR valAction, string valCodigoCalendarioPerpetuo, int valConsecutivo) {
			bool vResult = true;
			// Deleting, printing and inserting skip this check; for other actions a Consecutivo of
			// 0 is reported as a missing required field.
			switch(valAction) {
				case eAccionSR.Eliminar:
				case eAccionSR.Imprimir:
				case eAccionSR.Insertar:
					return true;
				default:
					break;
			}
			if(valConsecutivo == 0) {
				BuildValidationInfo(MsgRequiredField("Consecutivo"));
				vResult = false;
			}
			return vResult;
		}

		private bool IsValidCodigoEstadoProvinciaMunicipioCanton(eAccionSR valAction, string valCodigoEstadoProvinciaMunicipioCanton) {
			bool vResult = true;
			if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Imprimir) {
				return true;
			}
			// The value is trimmed first, so a code made only of spaces fails as empty.
			valCodigoEstadoProvinciaMunicipioCanton = LibString.Trim(valCodigoEstadoProvinciaMunicipioCanton);
			if (LibString.IsNullOrEmpty(valCodigoEstadoProvinciaMunicipioCanton, true)) {
				BuildValidationInfo(MsgRequiredField(clsLocalizacion.PromptEstadoProvincia));
				vResult = false;
			}
			return vResult;
		}

		private bool IsValidCodigoMunicipioCanton(eAccionSR valAction, string valCodigoMunicipioCanton) {
			bool vResult = true;
			if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Imprimir) {
				return true;
			}
			valCodigoMunicipioCanton = LibString.Trim(valCodigoMunicipioCanton);
			if (LibString.IsNullOrEmpty(valCodigoMunicipioCanton, true)) {
				BuildValidationInfo(MsgRequiredField(clsLocalizacion.PromptMunicipioCanton));
				vResult = false;
			}
			return vResult;
		}

		/// <summary>
		/// Builds a search record from the key parts and checks for an existing row using the same
		/// key parameters that ParametrosClave produces.
		/// </summary>
		private bool KeyExists(string valCodigoCalendarioPerpetuo, int valConsecutivo) {
			bool vResult = false;
			CalendarioPerpetuoDetalle vRecordBusqueda = new CalendarioPerpetuoDetalle();
			vRecordBusqueda.CodigoCalendarioPerpetuo = valCodigoCalendarioPerpetuo;
			vRecordBusqueda.Consecutivo = valConsecutivo;
			LibDatabase db = new LibDatabase();
			vResult = db.ExistsRecord(DbSchema + ".CalendarioPerpetuoDetalle", "CodigoCalendarioPerpetuo", ParametrosClave(vRecordBusqueda, false, false));
			db.Dispose();
			return vResult;
		}

		private bool KeyExists(CalendarioPerpetuoDetalle valRecordBusqueda) {
			bool vResult = false;
			LibDatabase db = new LibDatabase();
			vResult = db.ExistsRecord(DbSchema + ".CalendarioPerpetuoDetalle", "CodigoCalendarioPerpetuo", ParametrosClave(valRecordBusqueda, false, false));
			db.Dispose();
			return vResult;
		}

        public bool GetDetailAndAppendToMaster(ref List<CalendarioPerpetuo> refMaster) {
            bool vResult = false;
            IList<CalendarioPerpetuoDetalle> vListDetail = null;
            foreach (CalendarioPerpetuo vItemMaster in refMaster) {
                // Each master gets a new collection, so any details it held before are discarded
                // rather than merged.
                vItemMaster.DetailCalendarioPerpetuoDetalle = new System.Collections.ObjectModel.ObservableCollection<CalendarioPerpetuoDetalle>();
                // The procedure name is written with the Comun schema directly instead of using
                // DbSchema, and a new database object is created for every master.
                vListDetail = new LibDatabase().LoadFromSp<CalendarioPerpetuoDetalle>("Comun.Gp_CalendarioPerpetuoDetalleSelDet", ParametrosDetail(vItemMaster), CmdTimeOut);
                foreach (CalendarioPerpetuoDetalle vItemDetail in vListDetail) {
                    vItemMaster.DetailCalendarioPerpetuoDetalle.Add(vItemDetail);
                }
            }
            // The method returns true whenever no exception occurs, including when refMaster is
            // empty or a master has no detail rows.
            vResult = true;
            return vResult;
        }
    }
}
