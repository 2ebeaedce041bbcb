/*
 * Validates Grupo De Activos records and sends them to a business component as one-element lists
 * tagged with an insert, modify or delete action; it also reads records or an XML list back. Each
 * data operation first calls RegistraCliente, which stores a remoting proxy or a local
 * clsGrupoDeActivosNav in _Reglas. _Reglas is therefore usable only after that call. Validation
 * messages collect in the inherited information buffer between ClearValidationInfo and the final
 * read of Information. The ILibView members cast the object to GrupoDeActivos and forward to the
 * typed methods.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml;
using LibCyretra.Aos.Base;
using Cyretra.Contab.Ccl.WinCont;
using System.Security.Permissions;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont {
    public class clsGrupoDeActivosIpl: LibMROMF, ILibView {

        /// <summary>
        /// Reassigned by every RegistraCliente call and null until the first data operation.
        /// </summary>
        private ILibBusinessComponentWithSearch<IList<GrupoDeActivos>, IList<GrupoDeActivos>> _Reglas;
        private IList<GrupoDeActivos> _ListGrupoDeActivos;

        public IList<GrupoDeActivos> ListGrupoDeActivos {
            get { return _ListGrupoDeActivos; }
            set { _ListGrupoDeActivos = value; }
        }

        ///<summary>
        ///Inicializa una nueva instancia de <see cref="Cyretra.Contab.Uil.WinCont.clsGrupoDeActivosIpl" />, para que sea administrado por el MRO.
        /// </summary>
        public clsGrupoDeActivosIpl(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc): base(initAppMemoryInfo, initMfc) {
            // The list starts with one blank record and keeps it until FindAndSetObject replaces
            // the whole list.
            ListGrupoDeActivos = new List<GrupoDeActivos>();
            ListGrupoDeActivos.Add(new GrupoDeActivos());
        }

        /// <summary>
        /// Resets the record, then assigns ConsecutivoPeriodo from the integer "Periodo" value of
        /// the Mfc.
        /// </summary>
        internal void Clear(GrupoDeActivos refRecord) {
            refRecord.Clear();
            refRecord.ConsecutivoPeriodo = this.Mfc.GetInt("Periodo");
        }

        /// <summary>
        /// With remoting on, the object from RegisterType is cast to the search-capable component
        /// interface; an object of the wrong type fails with InvalidCastException. Otherwise a new
        /// local clsGrupoDeActivosNav is created on every call.
        /// </summary>
        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<GrupoDeActivos>, IList<GrupoDeActivos>>)RegisterType();
            } else {
                _Reglas = new clsGrupoDeActivosNav();
            }
        }

        void ILibView.Clear(object refRecord) {
            Clear((GrupoDeActivos)refRecord);
        }

        /// <summary>
        /// Disposing through IDisposable throws NotSupportedException, as do NextSequential and
        /// SpecializedUpdateRecord below.
        /// </summary>
        void IDisposable.Dispose() {
            throw new NotSupportedException();
        }

        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
            return InsertRecord((GrupoDeActivos)refRecord, out outErrorMsg);
        }

        string ILibView.MessageName {
            get { return "Grupo De Activos"; }
        }

        bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
            return UpdateRecord((GrupoDeActivos)refRecord, valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord) {
            return DeleteRecord((GrupoDeActivos)refRecord);
        }

        object ILibView.NextSequential(string valSequentialName) {
            throw new NotSupportedException();
        }

        bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The attribute demands that the current principal hold the "Grupo De Activos.Insertar"
        /// role; if it does not, a SecurityException is thrown before the body runs. When
        /// validation fails nothing is sent, false is returned and outErrorMsg carries the
        /// messages.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Grupo De Activos.Insertar")]
        internal bool InsertRecord(GrupoDeActivos refRecord, out string outErrorMsg) {
            bool result = false;
            if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
                RegistraCliente();
                IList<GrupoDeActivos> regGrupoDeActivos = new List<GrupoDeActivos>();
                regGrupoDeActivos.Add(refRecord);
                result = _Reglas.DoAction(regGrupoDeActivos, eAccionSR.Insertar, null).Success;
            }
            return result;
        }

        /// <summary>
        /// Requires the "Grupo De Activos.Modificar" role. valAction drives validation, but the
        /// component always receives eAccionSR.Modificar.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Grupo De Activos.Modificar")]
        internal bool UpdateRecord(GrupoDeActivos refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = false;
            if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
                RegistraCliente();
                IList<GrupoDeActivos> regRecord = new List<GrupoDeActivos>();
                regRecord.Add(refRecord);
                result = _Reglas.DoAction(regRecord, eAccionSR.Modificar, null).Success;
            }
            return result;
        }

        /// <summary>
        /// Requires the "Grupo De Activos.Eliminar" role. No validation runs, so the record is sent
        /// as is and the component's Success flag decides the result.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "Grupo De Activos.Eliminar")]
        internal bool DeleteRecord(GrupoDeActivos refRecord) {
            RegistraCliente();
            IList<GrupoDeActivos> regRecord=new List<GrupoDeActivos>();
            regRecord.Add(refRecord);
            return _Reglas.DoAction(regRecord, eAccionSR.Eliminar, null).Success;
        }

        /// <summary>
        /// Calls "GrupoDeActivosGET" as a named procedure, passing the period and code as integer
        /// parameters. ListGrupoDeActivos is replaced with whatever comes back.
        /// </summary>
        public void FindAndSetObject(int valConsecutivoPeriodo, int valCodigo) {
            RegistraCliente();
            LibGpParams myParams = new LibGpParams();
            myParams.AddInInteger("ConsecutivoPeriodo", valConsecutivoPeriodo);
            myParams.AddInInteger("Codigo", valCodigo);
            ListGrupoDeActivos = _Reglas.GetData(eProcessMessageType.SpName,"GrupoDeActivosGET", myParams.Get());
        }

        /// <summary>
        /// Each validator call sits to the left of "&amp;&amp; result", so every check runs even
        /// after an earlier one fails and all messages accumulate. Example: on insert, Codigo 0 and
        /// a blank Nombre give false with both required-field messages in outErrorMessage. Each
        /// validator gets false for valCleanInfoBeforeStart, so it adds to the buffer cleared just
        /// above.
        /// </summary>
        public bool ValidateAll(GrupoDeActivos refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            ClearValidationInfo();
            result = IsValidCodigo(valAction, refRecord.Codigo, false);
            result = IsValidNombre(valAction, refRecord.Nombre, false) && result;
            result = IsValidCasillaIAE(valAction, refRecord.CasillaIAE, false) && result;
            result = IsValidCuentaDepreciacionAcumulada(valAction, refRecord.CuentaDepreciacionAcumulada, false) && result;
            result = IsValidCuentaGastosDepreciacion(valAction, refRecord.CuentaGastosDepreciacion, false) && result;

            outErrorMessage = Information.ToString();
            return result;
        }

        /// <summary>
        /// Delete and query return true without checking anything. For other actions a code of 0
        /// counts as missing. Passing true for valCleanInfoBeforeStart discards earlier messages
        /// first.
        /// </summary>
        public bool IsValidCodigo(eAccionSR valAction, int valCodigo, bool valCleanInfoBeforeStart) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Consultar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            if (valCodigo == 0) {
                BuildValidationInfo(MsgRequiredField("Codigo"));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Follows the IsValidCodigo pattern for a string: outside delete and query, Nombre is
        /// required.
        /// </summary>
        public bool IsValidNombre(eAccionSR valAction, string valNombre, bool valCleanInfoBeforeStart) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Consultar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            if (LibString.IsNullOrEmpty(valNombre, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre"));
                result = false;
            }
            return result;
        }

        public bool IsValidCasillaIAE(eAccionSR valAction, string valCasillaIAE, bool valCleanInfoBeforeStart) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Consultar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            if (LibString.IsNullOrEmpty(valCasillaIAE, true)) {
                BuildValidationInfo(MsgRequiredField("Casilla IAE"));
                result = false;
            }
            return result;
        }

        public bool IsValidCuentaDepreciacionAcumulada(eAccionSR valAction, string valCuentaDepreciacionAcumulada, bool valCleanInfoBeforeStart) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Consultar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            if (LibString.IsNullOrEmpty(valCuentaDepreciacionAcumulada, true)) {
                BuildValidationInfo(MsgRequiredField("Cuenta: depreciación Acumulada"));
                result = false;
            }
            return result;
        }

        public bool IsValidCuentaGastosDepreciacion(eAccionSR valAction, string valCuentaGastosDepreciacion, bool valCleanInfoBeforeStart) {
            bool result = true;
            if (valAction == eAccionSR.Eliminar || valAction == eAccionSR.Consultar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            if (LibString.IsNullOrEmpty(valCuentaGastosDepreciacion, true)) {
                BuildValidationInfo(MsgRequiredField("Cuenta: gastos de depreciación período"));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Casts _Reglas to IGrupoDeActivosPdn, so whichever component RegistraCliente picks must
        /// implement it. Returns null when the result is null or has no child elements; otherwise
        /// it returns a reader over that XML, which the caller owns.
        /// </summary>
        public XmlReader XmlListaGrupoDeActivos(int valConsecutivoPeriodo) {
            XmlReader result = null;
            RegistraCliente();
            XElement xmlResult = ((IGrupoDeActivosPdn)_Reglas).GetListaGrupoDeActivos("Grupo De Activos", valConsecutivoPeriodo);            
            if(xmlResult!=null && xmlResult.HasElements) {
              result=xmlResult.CreateReader();
            }
            return result;
        }
    }
}
