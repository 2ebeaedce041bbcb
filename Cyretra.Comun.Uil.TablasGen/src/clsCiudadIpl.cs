/*
 * Handles create, update, delete and lookup of Ciudad records. ValidateAll checks the one required
 * name. The record is then wrapped in a one-element list and sent to a rules component chosen by
 * RegistraCliente: a remoting proxy, or a local clsCiudadNav. FindAndSetObject fetches by city
 * name through CiudadGET and replaces ListCiudad with the result. The explicit ILibView members
 * cast the untyped record and forward it to the typed internal methods.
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
    public class clsCiudadIpl : LibMROMF, ILibView {
        #region Variables

        /// <summary>
        /// Null until RegistraCliente runs; each method that uses it calls RegistraCliente first.
        /// </summary>
        ILibBusinessComponentWithSearch<IList<Ciudad>,IList<Ciudad>> _Reglas = null;
        IList<Ciudad> _ListCiudad;
        #endregion
        #region Propiedades
        public IList<Ciudad> ListCiudad {
            get { return _ListCiudad; }
            set { _ListCiudad = value; }
        }
        #endregion //Propiedades
		#region Constructores y otros

		/// <summary>
		/// Seeds one empty Ciudad so the list has a record to bind before any lookup.
		/// </summary>
		public clsCiudadIpl() : base() {
            ListCiudad = new List<Ciudad>();
            ListCiudad.Add(new Ciudad());
		}
		/// <summary>
		/// The empty list is replaced by the CiudadGET result, so ListCiudad ends up with whatever
		/// matches initNombreCiudad.
		/// </summary>
		public clsCiudadIpl(string initNombreCiudad) : base(){
            ListCiudad = new List<Ciudad>();
			FindAndSetObject(initNombreCiudad);
		 }
		/// <summary>
		/// Passes the memory info and MFC objects to the base class and, like the default
		/// constructor, starts with one blank Ciudad, writing the backing field directly.
		/// </summary>
		public clsCiudadIpl(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc): base( initAppMemoryInfo,  initMfc) {
            _ListCiudad = new List<Ciudad>();
            _ListCiudad.Add(new Ciudad());
		}
        internal void Clear(Ciudad refRecord) {
            refRecord.Clear();
        }
		#endregion //Constructores y otros
        #region ILibView Members
        /// <summary>
        /// Runs before every call into _Reglas, so the component is chosen again each time and
        /// follows the current WorkWithRemoting value.
        /// </summary>
        void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessComponentWithSearch<IList<Ciudad>, IList<Ciudad>>)RegisterType();
            } else {
                _Reglas = new clsCiudadNav();
            }
        }
        void ILibView.Clear(object refRecord) {
            this.Clear((Ciudad)refRecord);
       }
        void IDisposable.Dispose() {
            throw new NotImplementedException();
        }

        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
            return this.InsertRecord((Ciudad)refRecord, out outErrorMsg);
        }

        string ILibView.MessageName {
            get { return "Ciudad"; }
        }

        bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
            return this.UpdateRecord((Ciudad)refRecord, valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord) {
            return this.DeleteRecord((Ciudad)refRecord);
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
        /// The role demand fails with a SecurityException before validation if the current
        /// principal lacks Tablas.Insertar.
        /// </summary>
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Insertar")]
        internal bool InsertRecord(Ciudad refRecord, out string outErrorMsg) {
           bool result = false;
           // A failed validation returns false with the messages in outErrorMsg, and the rules are
           // never contacted.
           if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
               this.RegistraCliente();
               IList<Ciudad> valObject = new List<Ciudad>();
               valObject.Add(refRecord);
               result = this._Reglas.DoAction(valObject, eAccionSR.Insertar).Success;
           }
           return result;
        }        
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Modificar")]
        internal bool UpdateRecord(Ciudad refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = false;
            if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
                this.RegistraCliente();
                IList<Ciudad> valObject = new List<Ciudad>();
                valObject.Add(refRecord);
                // The rules always receive Modificar here; valAction only decides how ValidateAll
                // behaves.
                result = this._Reglas.DoAction(valObject, eAccionSR.Modificar).Success;
            }
            return result;
        }        
        [System.Security.Permissions.PrincipalPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Role = "Tablas.Eliminar")]
        internal bool DeleteRecord(Ciudad refRecord) {
            // No validation runs before a delete; the name check would pass for Eliminar in any
            // case.
            bool result = false;
            this.RegistraCliente();
            IList<Ciudad> valObject = new List<Ciudad>();
            valObject.Add(refRecord);
            result = this._Reglas.DoAction(valObject, eAccionSR.Eliminar).Success;
            return result;
        }
		#endregion //Transacciones
		#region Funciones
		public void FindAndSetObject(string valNombreCiudad) {
            this.RegistraCliente();
			LibGpParams findParams = new LibGpParams();
			// The city name is both the lookup key and the only parameter, declared with length
			// 100.
			findParams.AddInString("NombreCiudad",valNombreCiudad, 100);
			this.ListCiudad = this._Reglas.GetData(eProcessMessageType.SpName, "CiudadGET",findParams.Get());
		}
		#endregion //Funciones
		#region Validaciones
        public bool ValidateAll(Ciudad refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            // Clears earlier validation messages; the check below gets false so it does not clear
            // them again.
            base.ClearValidationInfo();
            result = IsValidNombreCiudad(valAction, refRecord.NombreCiudad, false);
            // outErrorMessage receives the collected text even when the check passes.
            outErrorMessage = base.Information.ToString();
            return result;
        }
		public bool IsValidNombreCiudad(eAccionSR valAction,string valNombreCiudad, bool valCleanInfoBeforeStart) {
			bool result = true;
			// Deletes and queries skip the check entirely and return true.
			if ((valAction == eAccionSR.Eliminar
				|| valAction == eAccionSR.Consultar )) {
				return result;
			}

			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}

			// A missing name records the required-field message for Nombre Ciudad and fails
			// validation, which stops InsertRecord and UpdateRecord before the rules are called.
			if (LibString.IsNullOrEmpty(valNombreCiudad,true)) {
				BuildValidationInfo(MsgRequiredField("Nombre Ciudad"));
				result = false;
			}
			return result;
		}
        #endregion
    }
}
