/*
 * Keeps the VAT rate table with no data class in between: each request is built here and sent
 * straight to stored procedures in the Comun schema, over a LibDatabase that is opened and
 * disposed within each call. Reads go through GetData with a procedure name from the caller.
 * Writes go through DoAction, which picks the INS, UPD or DEL procedure and gets its parameters
 * from ParametrosActualizacion. InsertDefaultRecord joins both: it reads the whole table first and
 * inserts the default row only when that read comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Brl.TablasGen {
    /// <summary>Alícuotas del IVA: no tiene clase de datos, así que sus reglas van directo a la base de datos.</summary>
    public class clsAlicuotaIVANav : ILibBusinessComponentWithSearch<IList<AlicuotaIVA>, IList<AlicuotaIVA>>, IAlicuotaIVAPdn {
        #region Variables
        /// <summary>
        /// Schema that ToSpName joins to the procedure names passed to it, so "AlicuotaIVAINS" runs
        /// as a procedure of Comun.
        /// </summary>
        private const string cDbSchema = "Comun";
        #endregion //Variables

        /// <summary>
        /// Builds the parameter list shared by the three write procedures. Operator and
        /// modification date come from the current thread's identity and today's date, not from the
        /// record, so any values the record holds there are not sent.
        /// </summary>
        private StringBuilder ParametrosActualizacion(AlicuotaIVA valRecord, eAccionSR valAction) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddReturn();
            vParams.AddInDateTime("FechaDeInicioDeVigencia", valRecord.FechaDeInicioDeVigencia, false);
            vParams.AddInDecimal("MontoAlicuotaGeneral", valRecord.MontoAlicuotaGeneral, 2);
            vParams.AddInDecimal("MontoAlicuota2", valRecord.MontoAlicuota2, 2);
            vParams.AddInDecimal("MontoAlicuota3", valRecord.MontoAlicuota3, 2);
            vParams.AddInDecimal("PorcentajePasajeAereo", valRecord.PorcentajePasajeAereo, 2);
            // The thread identity is cast to CustomIdentity; an identity of any other type throws
            // InvalidCastException here, before the database is reached. The login is sent with a
            // length of 20.
            vParams.AddInString("NombreOperador", ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, 20);
            vParams.AddInDateTime("FechaUltimaModificacion", LibDate.Today());
            // An insert sends no timestamp; update and delete also send the record's fldTimeStamp,
            // as read with the record.
            if (valAction != eAccionSR.Insertar) {
                vParams.AddInTimestamp("TimeStampAsInt", valRecord.fldTimeStamp);
            }
            return vParams.Get();
        }

        #region ILibBusinessComponentWithSearch
        public IList<AlicuotaIVA> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            // valProcessMessage is a bare procedure name; the schema is added below, so
            // "AlicuotaIVASCH" runs the Comun procedure of that name.
            if (valType != eProcessMessageType.SpName) {
                throw new ProgrammerMissingCodeException();
            }
            using (LibDatabase vDb = new LibDatabase()) {
                // The list is fully loaded before the using block disposes the connection; the
                // command timeout is 30.
                return vDb.LoadFromSp<AlicuotaIVA>(vDb.ToSpName(cDbSchema, valProcessMessage), valParameters, 30);
            }
        }

        /// <summary>Inserta, modifica o elimina; la fecha de inicio de vigencia es la clave.</summary>
        public LibResponse DoAction(IList<AlicuotaIVA> refRecord, eAccionSR valAction, XmlReader valExtended = null) {
            // Only the first record of the list is written; an empty list throws here, before any
            // database call.
            AlicuotaIVA vRecord = refRecord[0];
            string vSp;
            switch (valAction) {
                case eAccionSR.Insertar: vSp = "AlicuotaIVAINS"; break;
                case eAccionSR.Modificar: vSp = "AlicuotaIVAUPD"; break;
                case eAccionSR.Eliminar: vSp = "AlicuotaIVADEL"; break;
                default: throw new ProgrammerMissingCodeException();
            }
            using (LibDatabase vDb = new LibDatabase()) {
                // Success carries the procedure's boolean result; no other field of the response
                // is filled.
                return new LibResponse { Success = vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(cDbSchema, vSp), ParametrosActualizacion(vRecord, valAction)) };
            }
        }

        /// <summary>
        /// No rule here blocks choosing or deleting a rate.
        /// </summary>
        public bool CanBeChoosen(IList<AlicuotaIVA> refRecord, eAccionSR valAction) {
            return true;
        }

        /// <summary>
        /// Unlike GetData, the procedure name is passed as given, with no schema added, so the
        /// caller supplies the full name.
        /// </summary>
        public XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            using (LibDatabase vDb = new LibDatabase()) {
                return vDb.LoadFromSp(valProcessMessage, valParameters, 30).ToXElement();
            }
        }

        /// <summary>
        /// valModule is not consulted: every module gets this table's search list.
        /// </summary>
        public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
            using (LibDatabase vDb = new LibDatabase()) {
                refXmlDocument = vDb.LoadForConnect(vDb.ToSpName(cDbSchema, "AlicuotaIVASCH"), valXmlParamsExpression, 30);
            }
            // True only when the loaded document has a root element with at least one child node.
            return refXmlDocument.DocumentElement != null && refXmlDocument.DocumentElement.HasChildNodes;
        }
        #endregion //ILibBusinessComponentWithSearch

        #region IAlicuotaIVAPdn
        /// <summary>
        /// Con la tabla vacía guarda las alícuotas vigentes en Venezuela desde el 01/09/2018: general 16 %,
        /// reducida 8 % y general más la adicional de bienes suntuarios 31 %. Verdadero si la tabla queda con registros.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Tablas.Insertar")]
        public bool InsertDefaultRecord() {
            // Null parameters read the whole table; a single row of any kind counts as already set
            // up, so nothing is inserted and existing rates stay as they are.
            if (GetData(eProcessMessageType.SpName, "AlicuotaIVASCH", null).Any()) {
                return true;
            }
            // Fields not set here keep their default values, PorcentajePasajeAereo among them; an
            // insert sends no timestamp.
            AlicuotaIVA vRecord = new AlicuotaIVA { FechaDeInicioDeVigencia = new DateTime(2018, 9, 1), MontoAlicuotaGeneral = 16, MontoAlicuota2 = 8, MontoAlicuota3 = 31 };
            // Goes through DoAction, so the operator and the date come from the current identity
            // and today.
            return DoAction(new List<AlicuotaIVA> { vRecord }, eAccionSR.Insertar).Success;
        }
        #endregion //IAlicuotaIVAPdn
    }
}
