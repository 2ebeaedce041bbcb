/*
 * Handles create, update, delete and lookup of CIIU records for a view. Each write first runs the
 * field checks in ValidateAll, then wraps the single record in a one-element list and hands it to
 * a business-rules component. RegistraCliente picks that component before every use: a remoting
 * proxy when WorkWithRemoting is set, or a local clsCIIUNav otherwise. Lookups go through
 * FindAndSetObject, which replaces ListCIIU with what the rules return. The explicit ILibView
 * members cast the untyped record to CIIU and forward it to the typed internal methods.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using System.Windows;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Wpf;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsCIIUIpl : LibMRO, ILibView {
        #region Variables

        /// <summary>
        /// Null until RegistraCliente assigns it. Every method that calls into it runs
        /// RegistraCliente first, so the component is chosen again on each call.
        /// </summary>
        ILibBusinessComponentWithSearch<IList<CIIU>,IList<CIIU>> _Reglas = null;
        IList<CIIU> _ListCIIU;
        #endregion
        #region Propiedades
        /// <summary>
        /// Records bound to the view; FindAndSetObject replaces the whole list rather than updating
        /// it in place.
        /// </summary>
        public IList<CIIU> ListCIIU {
            get { return _ListCIIU; }
            set { _ListCIIU = value; }
        }
        #endregion //Propiedades
		#region Constructores y otros

		/// <summary>
		/// Seeds one blank CIIU so a new-record view has an element to bind to; the list count
		/// starts at 1.
		/// </summary>
		public clsCIIUIpl() : base() {
            ListCIIU = new List<CIIU>();
            ListCIIU.Add(new CIIU());
		}
		/// <summary>
		/// The empty list is assigned first and then overwritten by the query result, so ListCIIU
		/// ends up holding whatever GetData returns for this table type and code.
		/// </summary>
		public clsCIIUIpl(eTablaCiiu initTipoTabla,string initCodigo) : base(){
            ListCIIU = new List<CIIU>();
			FindAndSetObject(initTipoTabla,initCodigo);
        }
        internal void Clear(CIIU refRecord) {
            refRecord.Clear();
        }
		#endregion //Constructores y otros
        #region ILibView Members
        void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<CIIU>, IList<CIIU>>)RegisterType();
            } else {
                _Reglas = new clsCIIUNav();
            }
        }
        void ILibView.Clear(object refRecord) {
            this.Clear((CIIU)refRecord);
       }
        void IDisposable.Dispose() {
            throw new NotImplementedException();
        }

        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
            return this.InsertRecord((CIIU)refRecord, out outErrorMsg);
        }

        string ILibView.MessageName {
            get { return "C.I.I.U."; }
        }

        bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
            return this.UpdateRecord((CIIU)refRecord, valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord) {
            return this.DeleteRecord((CIIU)refRecord);
        }


        object ILibView.NextSequential(string valSequentialName) {
            throw new NotImplementedException();
        }

        bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
            throw new NotImplementedException();
        }
        #endregion
        #region Transacciones
        /// <summary>
        /// The PrincipalPermission demand is checked before the body runs. A caller whose principal
        /// lacks the Tablas.Insertar role gets a SecurityException, and nothing is validated or
        /// sent.
        /// </summary>
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        internal bool InsertRecord(CIIU refRecord, out string outErrorMsg) {
           bool result = false;
           // Validation runs before RegistraCliente, so a record that fails never reaches the
           // rules component, and outErrorMsg carries the collected messages.
           if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
               this.RegistraCliente();
               IList<CIIU> valObject = new List<CIIU>();
               valObject.Add(refRecord);
               // Only the Success flag of the DoAction result is returned; any other detail it
               // carries is dropped.
               result = this._Reglas.DoAction(valObject, eAccionSR.Insertar).Success;
           }
           return result;
        }        
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Modificar")]
        internal bool UpdateRecord(CIIU refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = false;
            if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
                this.RegistraCliente();
                IList<CIIU> valObject = new List<CIIU>();
                valObject.Add(refRecord);
                // valAction only steers validation; the action sent to the rules is Modificar
                // whatever value arrives.
                result = this._Reglas.DoAction(valObject, eAccionSR.Modificar).Success;
            }
            return result;
        }        
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Eliminar")]
        internal bool DeleteRecord(CIIU refRecord) {
            // Nothing is validated here; the field checks would return true for Eliminar anyway.
            bool result = false;
            this.RegistraCliente();
            IList<CIIU> valObject = new List<CIIU>();
            valObject.Add(refRecord);
            result = this._Reglas.DoAction(valObject, eAccionSR.Eliminar).Success;
            return result;
        }
		#endregion //Transacciones
		#region Funciones
		public void FindAndSetObject(eTablaCiiu valTipoTabla,string valCodigo) {
            this.RegistraCliente();
			LibGpParams findParams = new LibGpParams();
			findParams.AddInEnum("TipoTabla",LibConvert.EnumToDbValue((int)valTipoTabla));
			// Codigo is declared with length 6; the CIIUGET lookup is keyed on table type plus
			// code.
			findParams.AddInString("Codigo",valCodigo, 6);
			// The returned list replaces ListCIIU whatever it contains, so the previous records
			// are no longer held.
			this.ListCIIU = this._Reglas.GetData(eProcessMessageType.SpName, "CIIUGET",findParams.Get());
		}
		#endregion //Funciones
		#region Validaciones
        public bool ValidateAll(CIIU refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            // Clears earlier messages once, then passes false to each check so they add to the
            // same information instead of wiping it.
            base.ClearValidationInfo();
            result = IsValidTipoTabla(valAction, refRecord.TipoTablaAsEnum, false);
            // Each check still runs after an earlier failure so every message is collected; the
            // ternary can only turn result to false. Example: a blank Codigo and a blank
            // Descripcion give false with two required-field messages.
            result = (IsValidCodigo(valAction, refRecord.Codigo, false)?result:false);
            result = (IsValidDescripcion(valAction, refRecord.Descripcion, false)?result:false);
            outErrorMessage = base.Information.ToString();
            return result;
        }
		/// <summary>
		/// Every path returns true, so the table type never blocks a save.
		/// </summary>
		public bool IsValidTipoTabla(eAccionSR valAction,eTablaCiiu valTipoTabla, bool valCleanInfoBeforeStart) {
			bool result = true;
			if ((valAction == eAccionSR.Eliminar
				|| valAction == eAccionSR.Consultar )) {
				return result;
			}
			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}
			return result;
		}
		public bool IsValidCodigo(eAccionSR valAction,string valCodigo, bool valCleanInfoBeforeStart) {
			bool result = true;
			// Eliminar and Consultar skip the check and return true before any information is
			// cleared.
			if ((valAction == eAccionSR.Eliminar
				|| valAction == eAccionSR.Consultar )) {
				return result;
			}

			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}

			// A missing code adds the required-field message for Código and makes the check return
			// false.
			if (LibString.IsNullOrEmpty(valCodigo,true)) {
				BuildValidationInfo(MsgRequiredField("Código"));
				result = false;
			}
			return result;
		}
		public bool IsValidDescripcion(eAccionSR valAction,string valDescripcion, bool valCleanInfoBeforeStart) {
			bool result = true;
			if ((valAction == eAccionSR.Eliminar
				|| valAction == eAccionSR.Consultar )) {
				return result;
			}

			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}

			// A missing description adds the required-field message for Descripción; ValidateAll
			// still combines it with the other results.
			if (LibString.IsNullOrEmpty(valDescripcion,true)) {
				BuildValidationInfo(MsgRequiredField("Descripción"));
				result = false;
			}
			return result;
		}
        #endregion
    }
}
