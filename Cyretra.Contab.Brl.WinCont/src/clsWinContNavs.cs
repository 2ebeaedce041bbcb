/*
 * Maintains the Auxiliar and CentroDeCostos tables on top of the shared clsTablaNav base. For each
 * table, a navigator assigns the next key on insert, checks required fields and duplicate codes,
 * and reports the Asiento rows that still reference a record. It also answers a "ProximoCodigo"
 * query with the next numeric code. Every database filter is built by clsFiltro.Crear, which turns
 * name/value pairs into the parameter block passed to Filas, ActualizarFila and the stored
 * procedures. The code-changing operations rewrite the matching Asiento rows before they update or
 * delete the owning row, so those entries already carry the new code when that row changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.LeyCosto;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Dal;

namespace Cyretra.Contab.Brl.WinCont {
    /// <summary>Parámetros de búsqueda a partir de pares nombre, valor (entero o texto).</summary>
    internal static class clsFiltro {
        /// <summary>
        /// Reads the arguments as consecutive pairs, with the name at an even index and its value
        /// right after it, so the count has to be even. An int value becomes an integer parameter.
        /// Any other value, including long or bool, is turned into text with Convert.ToString and
        /// added as a string parameter with 120 as its size argument. For example,
        /// Crear("ConsecutivoPeriodo", 4, "Codigo", "A1") yields an integer parameter 4 and a text
        /// parameter "A1".
        /// </summary>
        internal static StringBuilder Crear(params object[] valPares) {
            LibGpParams vParams = new LibGpParams();
            for (int vI = 0; vI < valPares.Length; vI += 2) {
                if (valPares[vI + 1] is int) {
                    vParams.AddInInteger((string)valPares[vI], (int)valPares[vI + 1]);
                } else {
                    vParams.AddInString((string)valPares[vI], Convert.ToString(valPares[vI + 1]), 120);
                }
            }
            return vParams.Get();
        }
    }

    /// <summary>Auxiliares de cada período; el código no se repite en un grupo. Un auxiliar con asientos no se elimina.</summary>
    public class clsAuxiliarNav : clsTablaNav<Auxiliar>, IAuxiliarPdn {
        public clsAuxiliarNav() : base(new clsAuxiliarED()) {
        }

        /// <summary>
        /// Takes the next Consecutivo among rows of the same ConsecutivoPeriodo, so Consecutivo is
        /// unique only inside a period. Together with the period, it is the key that
        /// SustituirElCodigo and UnificarAuxiliar later use to update or delete the row.
        /// </summary>
        protected override void AsignarClave(Auxiliar refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                refRecord.Consecutivo = vDb.NextLngConsecutive(DbSchema + "." + Tabla, "Consecutivo", clsFiltro.Crear("ConsecutivoPeriodo", refRecord.ConsecutivoPeriodo));
            }
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = IsValidRequerido("Código", CurrentRecord.Codigo) && IsValidRequerido("Nombre", CurrentRecord.Nombre);
            // The duplicate search runs only when both required fields pass, and it matches
            // period, code and group. A matching row counts as a duplicate on insert, and on
            // update only when its Consecutivo differs from the record's own. Example: updating
            // record 5 to code "A1" passes when the only "A1" row is 5 itself, but fails if row 7
            // also has "A1" in that group.
            if (vResult && Filas(Tabla, clsFiltro.Crear("ConsecutivoPeriodo", CurrentRecord.ConsecutivoPeriodo, "Codigo", CurrentRecord.Codigo, "TipodeAuxiliar", CurrentRecord.TipodeAuxiliarAsDB))
                    .Any(vFila => LibConvert.ToInt(vFila.Element("Consecutivo").Value) != CurrentRecord.Consecutivo || valAction == eAccionSR.Insertar)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", CurrentRecord.Codigo));
                vResult = false;
            }
            outErrorMessage = Information.ToString();
            return vResult;
        }

        /// <summary>
        /// Returns the names of the tables whose rows still use this auxiliar, one per line; an
        /// empty builder means none. Only Asiento rows with the same period, code and group are
        /// looked up.
        /// </summary>
        protected override StringBuilder ValidateFK(Auxiliar valRecord) {
            StringBuilder vResult = new StringBuilder();
            if (Filas("Asiento", clsFiltro.Crear("ConsecutivoPeriodo", valRecord.ConsecutivoPeriodo, "CodigoAuxiliar", valRecord.Codigo, "TipodeAuxiliar", valRecord.TipodeAuxiliarAsDB)).Count > 0) {
                vResult.AppendLine("Asiento");
            }
            return vResult;
        }

        /// <summary>"ProximoCodigo": el siguiente código numérico del período y grupo.</summary>
        public override XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            // Any other message is passed to the base class unchanged.
            if (valProcessMessage != "ProximoCodigo") {
                return base.QueryInfo(valType, valProcessMessage, valParameters);
            }
            using (LibDatabase vDb = new LibDatabase()) {
                // The caller's parameters are used as the filter, so they decide which rows the
                // next numeric Codigo is counted among. The result is wrapped in an element named
                // Codigo.
                return vDb.NextStrConsecutive(DbSchema + "." + Tabla, "Codigo", valParameters, true).ValueToXElement("Codigo");
            }
        }

        /// <summary>
        /// Returns the rows with exactly this period, code and group, or an empty list; the public
        /// methods below do all their lookups of auxiliares through it.
        /// </summary>
        private List<XElement> Buscar(int valConsecutivoPeriodo, string valCodigo, string valTipodeAuxiliar) {
            return Filas(Tabla, clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "Codigo", valCodigo, "TipodeAuxiliar", valTipodeAuxiliar));
        }

        /// <summary>Pasa los asientos del período que usan un código del grupo al otro código.</summary>
        private void CambiarEnAsientos(int valConsecutivoPeriodo, string valCodigo, string valNuevoCodigo, string valTipodeAuxiliar) {
            // Each Asiento row is updated by its own key (period, NumeroComprobante and
            // ConsecutivoAsiento), setting CodigoAuxiliar to the new code. The group is not part
            // of that update key, so it is the search filter that limits the change to this group.
            foreach (XElement vAsiento in Filas("Asiento", clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "CodigoAuxiliar", valCodigo, "TipodeAuxiliar", valTipodeAuxiliar))) {
                ActualizarFila("Asiento", clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "NumeroComprobante", vAsiento.Element("NumeroComprobante").Value,
                    "ConsecutivoAsiento", LibConvert.ToInt(vAsiento.Element("ConsecutivoAsiento").Value), "CodigoAuxiliar", valNuevoCodigo));
            }
        }

        #region IAuxiliarPdn
        /// <summary>
        /// Crea en el período un auxiliar por cada cliente o proveedor de la compañía que aún no lo tiene. Los clientes y
        /// proveedores están en las tablas Adm.Cliente y Adm.Proveedor del programa administrativo; sin ellas no hay de dónde generar.
        /// </summary>
        public bool GenerarAuxiliares(int valConsecutivoPeriodo, int valConsecutivoCompania, string valGrupoAuxiliar) {
            eGrupoAuxiliar vGrupo = (eGrupoAuxiliar)LibConvert.DbValueToEnum(valGrupoAuxiliar);
            // Only the Clientes and Proveedores groups have a source table; any other group
            // returns false without touching data.
            if (vGrupo != eGrupoAuxiliar.Clientes && vGrupo != eGrupoAuxiliar.Proveedores) {
                return false;
            }
            string vTabla = vGrupo == eGrupoAuxiliar.Clientes ? "Cliente" : "Proveedor";
            // Also returns false when the Adm source table is not in the database.
            if (!new LibDbo().Exists("Adm." + vTabla)) {
                return false;
            }
            XElement vOrigen;
            using (LibDatabase vDb = new LibDatabase()) {
                // Loads the company's rows with the Adm SCH procedure of the chosen table. The
                // connection is closed before any insert starts, because only the XML result is
                // kept.
                vOrigen = vDb.LoadFromSp(vDb.ToSpName("Adm", vTabla + "SCH"), clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania), CmdTimeOut).ToXElement();
            }
            // A null result is treated as having no rows, so the method still returns true with
            // nothing created.
            foreach (XElement vFila in vOrigen == null ? Enumerable.Empty<XElement>() : vOrigen.Elements("GpResult")) {
                string vCodigo = vFila.GetPropertyString("Codigo");
                // Runs one lookup per source row and skips codes already present in the period and
                // group, so a second run adds nothing new.
                if (Buscar(valConsecutivoPeriodo, vCodigo, valGrupoAuxiliar).Count == 0) {
                    Auxiliar vAuxiliar = new Auxiliar { ConsecutivoPeriodo = valConsecutivoPeriodo, Codigo = vCodigo, Nombre = vFila.GetPropertyString("Nombre"),
                        TipodeAuxiliarAsEnum = vGrupo, NoRif = vFila.GetPropertyString("NumeroRIF"), NoNit = vFila.GetPropertyString("NumeroNIT") };
                    // Inserts each new auxiliar in its own DoAction call. Consecutivo, passport
                    // and operator fields are left at their defaults.
                    DoAction(new List<Auxiliar> { vAuxiliar }, eAccionSR.Insertar);
                }
            }
            return true;
        }

        public bool BuscarPorCodigoYTipo(int valConsecutivoPeriodo, string valCodigo, string valTipodeAuxiliar) {
            return Buscar(valConsecutivoPeriodo, valCodigo, valTipodeAuxiliar).Count > 0;
        }

        /// <summary>Cambia el código del auxiliar y el de sus asientos; falso si no existe o el nuevo código ya está en uso.</summary>
        public bool SustituirElCodigo(int valConsecutivoPeriodo, string valCodigoViejo, string valCodigoNuevo, string valTipodeAuxiliar) {
            XElement vAuxiliar = Buscar(valConsecutivoPeriodo, valCodigoViejo, valTipodeAuxiliar).FirstOrDefault();
            // Fails when the old code has no row, when the new code is empty according to
            // LibString.IsNullOrEmpty, or when the new code is already taken in the same period
            // and group.
            if (vAuxiliar == null || LibString.IsNullOrEmpty(valCodigoNuevo, true) || BuscarPorCodigoYTipo(valConsecutivoPeriodo, valCodigoNuevo, valTipodeAuxiliar)) {
                return false;
            }
            // The Asiento rows move first; then the auxiliar row is updated by period and
            // Consecutivo. The return value reflects only that last update.
            CambiarEnAsientos(valConsecutivoPeriodo, valCodigoViejo, valCodigoNuevo, valTipodeAuxiliar);
            return ActualizarFila(Tabla, clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "Consecutivo", LibConvert.ToInt(vAuxiliar.Element("Consecutivo").Value), "Codigo", valCodigoNuevo));
        }

        /// <summary>Pasa los asientos del auxiliar al que lo sustituye y lo elimina; falso si alguno de los dos no existe o son el mismo.</summary>
        public bool UnificarAuxiliar(int valConsecutivoPeriodo, string valCodigo, string valSustituirPor, string valTipodeAuxiliar) {
            XElement vAuxiliar = Buscar(valConsecutivoPeriodo, valCodigo, valTipodeAuxiliar).FirstOrDefault();
            // Requires the source to exist, to differ from the target, and the target to exist in
            // the same period and group; unlike SustituirElCodigo, the target must already be
            // present.
            if (vAuxiliar == null || LibString.S1IsEqualToS2(valCodigo, valSustituirPor) || !BuscarPorCodigoYTipo(valConsecutivoPeriodo, valSustituirPor, valTipodeAuxiliar)) {
                return false;
            }
            CambiarEnAsientos(valConsecutivoPeriodo, valCodigo, valSustituirPor, valTipodeAuxiliar);
            using (LibDatabase vDb = new LibDatabase()) {
                // Deletes through the DEL procedure after the Asiento rows have moved. ValidateFK
                // is not called on this path.
                return vDb.ExecSpNonQueryNonTransaction(vDb.ToSpName(DbSchema, Tabla + "DEL"), clsFiltro.Crear("ConsecutivoPeriodo", valConsecutivoPeriodo, "Consecutivo", LibConvert.ToInt(vAuxiliar.Element("Consecutivo").Value)));
            }
        }
        #endregion //IAuxiliarPdn
    }

    /// <summary>Centros de costos de cada compañía y período; el código no se repite en la compañía. Uno con asientos no se elimina.</summary>
    public class clsCentroDeCostosNav : clsTablaNav<CentroDeCostos>, ICentroDeCostosPdn {
        public clsCentroDeCostosNav() : base(new clsCentroDeCostosED()) {
        }

        /// <summary>
        /// Consecutivo is counted within the company and period together.
        /// </summary>
        protected override void AsignarClave(CentroDeCostos refRecord) {
            using (LibDatabase vDb = new LibDatabase()) {
                refRecord.Consecutivo = vDb.NextLngConsecutive(DbSchema + "." + Tabla, "Consecutivo", clsFiltro.Crear("ConsecutivoCompania", refRecord.ConsecutivoCompania, "ConsecutivoPeriodo", refRecord.ConsecutivoPeriodo));
            }
        }

        protected override bool Validate(eAccionSR valAction, out string outErrorMessage) {
            bool vResult = IsValidRequerido("Código", CurrentRecord.Codigo) && IsValidRequerido("Descripción", CurrentRecord.Descripcion);
            // The duplicate check runs only on insert and searches the whole company, not just the
            // period, through BuscarPorCodigo. An update keeps whatever code the record carries.
            if (vResult && valAction == eAccionSR.Insertar && BuscarPorCodigo(CurrentRecord.ConsecutivoCompania, CurrentRecord.Codigo)) {
                BuildValidationInfo(MsgFieldValueAlreadyExist("Código", CurrentRecord.Codigo));
                vResult = false;
            }
            outErrorMessage = Information.ToString();
            return vResult;
        }

        protected override StringBuilder ValidateFK(CentroDeCostos valRecord) {
            StringBuilder vResult = new StringBuilder();
            // Asiento rows are searched by period and code only; the company is not part of the
            // filter.
            if (Filas("Asiento", clsFiltro.Crear("ConsecutivoPeriodo", valRecord.ConsecutivoPeriodo, "CodigoCentroDeCostos", valRecord.Codigo)).Count > 0) {
                vResult.AppendLine("Asiento");
            }
            return vResult;
        }

        /// <summary>"ProximoCodigo": el siguiente código numérico de la compañía.</summary>
        public override XElement QueryInfo(eProcessMessageType valType, string valProcessMessage, StringBuilder valParameters) {
            if (valProcessMessage != "ProximoCodigo") {
                return base.QueryInfo(valType, valProcessMessage, valParameters);
            }
            using (LibDatabase vDb = new LibDatabase()) {
                // Same as the Auxiliar query: the caller's parameters decide the rows counted for
                // the next numeric Codigo.
                return vDb.NextStrConsecutive(DbSchema + "." + Tabla, "Codigo", valParameters, true).ValueToXElement("Codigo");
            }
        }

        #region ICentroDeCostosPdn
        /// <summary>
        /// True when any period of the company already has the code.
        /// </summary>
        public bool BuscarPorCodigo(int valConsecutivoCompania, string valCodigo) {
            return Filas(Tabla, clsFiltro.Crear("ConsecutivoCompania", valConsecutivoCompania, "Codigo", valCodigo)).Count > 0;
        }

        /// <summary>Cada registro trae su nuevo código: lo guarda, y pasa a ese código los asientos del período que usaban el anterior.</summary>
        public bool SustituirElCodigo(IList<CentroDeCostos> valListaParaActualizar) {
            // An empty list returns false. Each record is located by company, period and
            // Consecutivo, and the old code is read from that stored row before it is overwritten.
            bool vResult = valListaParaActualizar.Count > 0;
            foreach (CentroDeCostos vRecord in valListaParaActualizar) {
                XElement vActual = Filas(Tabla, clsFiltro.Crear("ConsecutivoCompania", vRecord.ConsecutivoCompania, "ConsecutivoPeriodo", vRecord.ConsecutivoPeriodo, "Consecutivo", vRecord.Consecutivo)).FirstOrDefault();
                // Returns false at the first record that has no stored row or has an empty new
                // code; records earlier in the list have already been changed by then.
                if (vActual == null || LibString.IsNullOrEmpty(vRecord.Codigo, true)) {
                    return false;
                }
                // Asiento rows of the period that hold the old code get the new one, each keyed by
                // NumeroComprobante and ConsecutivoAsiento.
                foreach (XElement vAsiento in Filas("Asiento", clsFiltro.Crear("ConsecutivoPeriodo", vRecord.ConsecutivoPeriodo, "CodigoCentroDeCostos", vActual.Element("Codigo").Value))) {
                    ActualizarFila("Asiento", clsFiltro.Crear("ConsecutivoPeriodo", vRecord.ConsecutivoPeriodo, "NumeroComprobante", vAsiento.Element("NumeroComprobante").Value,
                        "ConsecutivoAsiento", LibConvert.ToInt(vAsiento.Element("ConsecutivoAsiento").Value), "CodigoCentroDeCostos", vRecord.Codigo));
                }
                // ActualizarFila sits before the && so it runs for every record, even after an
                // earlier failure. The result stays true only while every row update succeeds.
                vResult = ActualizarFila(Tabla, clsFiltro.Crear("ConsecutivoCompania", vRecord.ConsecutivoCompania, "ConsecutivoPeriodo", vRecord.ConsecutivoPeriodo, "Consecutivo", vRecord.Consecutivo, "Codigo", vRecord.Codigo)) && vResult;
            }
            return vResult;
        }
        #endregion //ICentroDeCostosPdn
    }
}
