/*
 * Wraps Moneda records for a view. ILibView calls are cast to Moneda and passed to typed insert,
 * update, delete and clear methods. Those methods validate the record, pick a business component
 * through RegistraCliente and send it a one-item list. Lookups by code use the same component and
 * replace ListMoneda with whatever MonedaGET returns. Validation messages collect in the inherited
 * validation info: ValidateAll clears it once, then each field check adds to it.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Windows;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen {
   public class clsMonedaIpl:LibMRO, ILibView, IDisposable {
       #region Variables
       /// <summary>
       /// Business component behind every call. It stays null until RegistraCliente first runs and
       /// is replaced each time it runs.
       /// </summary>
       private ILibBusinessComponentWithSearch<IList<Moneda>, IList<Moneda>> _Reglas = null;
       private IList<Moneda> _ListMoneda = null;
       public IList<Moneda> ListMoneda {
           get { return _ListMoneda; }
           set { _ListMoneda = value; }
       }
       #endregion //Variables

       #region Constructores
       /// <summary>
       /// Starts the list with one blank Moneda, so there is a record to fill in.
       /// </summary>
       public clsMonedaIpl() {
           ListMoneda = new List<Moneda>();
           ListMoneda.Add(new Moneda());
       }

       /// <summary>
       /// The empty list set here is overwritten by the lookup result in FindAndSetObject.
       /// </summary>
       public clsMonedaIpl(string initCodigo) {
           ListMoneda = new List<Moneda>();
           FindAndSetObject(initCodigo);
       } 
       #endregion //Constructores

       #region Metodos Generados

       internal void Clear(Moneda refRecord){
           refRecord.Clear();
       }

       /// <summary>
       /// Runs at the start of every data operation. When WorkWithRemoting is set it uses the
       /// component from RegisterType; otherwise it creates a local clsMonedaNav. Under remoting, a
       /// failed cast leaves _Reglas null.
       /// </summary>
       private void RegistraCliente() {
           if(WorkWithRemoting) {
               _Reglas = RegisterType() as ILibBusinessComponentWithSearch<IList<Moneda>, IList<Moneda>>;
           } else {
               _Reglas = new Cyretra.Comun.Brl.TablasGen.clsMonedaNav();
           }
       }

       void ILibView.Clear(object refRecord) {
           Clear((Moneda) refRecord);
       }

       void IDisposable.Dispose() {
           throw new NotSupportedException();
       }

       bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
           return InsertRecord((Moneda) refRecord, out outErrorMsg);
       }

       string ILibView.MessageName {
           get { return "Moneda"; }
       }

       bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
           return UpdateRecord((Moneda) refRecord, valAction, out outErrorMsg);
       }

       bool ILibView.DeleteRecord(object refRecord) {
           return DeleteRecord((Moneda) refRecord);
       }

       object ILibView.NextSequential(string valSequentialName) {
           throw new System.NotSupportedException();
       }

       bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
           throw new System.NotSupportedException();
       }

       /// <summary>
       /// The role demand runs before the body, so a caller without Tablas.Insertar gets a
       /// SecurityException. When validation fails nothing is sent, and outErrorMsg holds the
       /// gathered messages.
       /// </summary>
       [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Tablas.Insertar")]
       internal bool InsertRecord(Moneda refRecord, out string outErrorMsg) {
           bool result = false;
           if(ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
               RegistraCliente();
               IList<Moneda> param = new List<Moneda>();
               param.Add(refRecord);
               result = _Reglas.DoAction(param, eAccionSR.Insertar, null).Success;
           }
           return result;
       }

       [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Tablas.Modificar")]
       internal bool UpdateRecord(Moneda refRecord, eAccionSR valAction, out string outErrorMessage) {
           bool result = false;
           if(ValidateAll(refRecord, valAction, out outErrorMessage)) {
               RegistraCliente();
               IList<Moneda> param = new List<Moneda>();
               param.Add(refRecord);
               // Validation follows the caller's valAction, but the component always receives
               // Modificar.
               result = _Reglas.DoAction(param, eAccionSR.Modificar, null).Success;
           }
           return result;
       }

       /// <summary>
       /// Deletion calls no ValidateAll; the field checks would pass for Eliminar anyway.
       /// </summary>
       [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Tablas.Eliminar")]
       internal bool DeleteRecord(Moneda refRecord) {
           bool result = false;
           RegistraCliente();
           IList<Moneda> param = new List<Moneda>();
           param.Add(refRecord);
           result = _Reglas.DoAction(param, eAccionSR.Eliminar, null).Success;
           return result;
       }

       public void FindAndSetObject(string valCodigo) {
           RegistraCliente();
           LibGpParams dbfParam = new LibGpParams();
           dbfParam.AddInString("Codigo", valCodigo, 4);
           // Replaces the whole list with the procedure's result rather than adding to it.
           ListMoneda = _Reglas.GetData(eProcessMessageType.SpName, "MonedaGET", dbfParam.Get());
       }

       public bool ValidateAll(Moneda refRecord, eAccionSR valAction, out string outErrorMessage) {
           bool result = true;
           ClearValidationInfo();
           result = IsValidCodigo(valAction, refRecord.Codigo, false);
           // Runs even after a Codigo failure, so both messages are gathered. A failure here
           // forces false; a pass keeps the earlier result. Example: empty Codigo with Nombre
           // "Dolar" gives false and one message.
           result = !IsValidNombre(valAction, refRecord.Nombre, false)?false:result;
           outErrorMessage = Information.ToString();
           return result;
       }

       public bool IsValidCodigo(eAccionSR valAction, string valCodigo, bool valCleanInfoBeforeStart) {
           bool result = true;
           // Delete and master-detail control skip the check and return true.
           bool aux = valAction != eAccionSR.Eliminar && valAction != eAccionSR.ControlarMaestroDetalle;
           if (!aux) {
               return result;
           }
           // ValidateAll passes false because it has already cleared the info. Passing true clears
           // it here, for a check run on its own.
           aux = !valCleanInfoBeforeStart;
           if (!aux) {
               ClearValidationInfo();
           }
           aux = !LibString.IsNullOrEmpty(valCodigo, true);
           if (!aux) {
               BuildValidationInfo( MsgRequiredField("Codigo"));
               result = false;
           }
           return result;
       }

       public bool IsValidNombre(eAccionSR valAction, string valNombre, bool valCleanInfoBeforeStart) {
           bool result = true;
           bool aux = valAction != eAccionSR.Eliminar && valAction != eAccionSR.ControlarMaestroDetalle;
           if (!aux) {
               return result;
           }
           aux = !valCleanInfoBeforeStart;
           if (!aux) {
               ClearValidationInfo();
           }
           aux = !LibString.IsNullOrEmpty(valNombre, true);
           if (!aux) {
               BuildValidationInfo( MsgRequiredField("Nombre"));
               result = false;
           }
           return result;
       } 
       #endregion //Metodos Generados
   }
}
