/*
 * Wraps SectorDeNegocio records for a view. ILibView calls are cast to SectorDeNegocio and passed
 * to typed methods, which validate, pick a business component through RegistraCliente and send it
 * a one-item list. Records are looked up by Descripcion rather than by a code, and
 * SectorDeNegocioGET's result replaces ListSectorDeNegocio. Descripcion is the only field checked,
 * and its required-field message uses the label "Sector de Negocio".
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
   public class clsSectorDeNegocioIpl:LibMRO, ILibView, IDisposable {
       #region Variables
       /// <summary>
       /// Business component for every call. It is null until RegistraCliente first runs and is
       /// replaced on every later run.
       /// </summary>
       private ILibBusinessComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>> _Reglas = null;
       private IList<SectorDeNegocio> _ListSectorDeNegocio = null;
       public IList<SectorDeNegocio> ListSectorDeNegocio {
           get { return _ListSectorDeNegocio; }
           set { _ListSectorDeNegocio = value; }
       }
       #endregion //Variables

       #region Constructores
       /// <summary>
       /// Starts the list with one blank SectorDeNegocio to edit.
       /// </summary>
       public clsSectorDeNegocioIpl() {
           ListSectorDeNegocio = new List<SectorDeNegocio>();
           ListSectorDeNegocio.Add(new SectorDeNegocio());
       }

       /// <summary>
       /// The argument is a description, not a code; the lookup replaces the empty list set just
       /// before.
       /// </summary>
       public clsSectorDeNegocioIpl(string initDescripcion) {
           ListSectorDeNegocio = new List<SectorDeNegocio>();
           FindAndSetObject(initDescripcion);
       } 
       #endregion //Constructores

       #region Metodos Generados

       internal void Clear(SectorDeNegocio refRecord){
           refRecord.Clear();
       }

       /// <summary>
       /// Called before every operation. Under WorkWithRemoting it casts RegisterType's result,
       /// which gives null if the cast fails; otherwise it creates a local clsSectorDeNegocioNav.
       /// </summary>
       private void RegistraCliente() {
           if(WorkWithRemoting) {
               _Reglas = RegisterType() as ILibBusinessComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>>;
           } else {
               _Reglas = new Cyretra.Comun.Brl.TablasGen.clsSectorDeNegocioNav();
           }
       }

       void ILibView.Clear(object refRecord) {
           Clear((SectorDeNegocio) refRecord);
       }

       void IDisposable.Dispose() {
           throw new NotSupportedException();
       }

       bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
           return InsertRecord((SectorDeNegocio) refRecord, out outErrorMsg);
       }

       string ILibView.MessageName {
           get { return "Sector de Negocio"; }
       }

       bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
           return UpdateRecord((SectorDeNegocio) refRecord, valAction, out outErrorMsg);
       }

       bool ILibView.DeleteRecord(object refRecord) {
           return DeleteRecord((SectorDeNegocio) refRecord);
       }

       object ILibView.NextSequential(string valSequentialName) {
           throw new System.NotSupportedException();
       }

       bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
           throw new System.NotSupportedException();
       }

       /// <summary>
       /// A caller without Tablas.Insertar gets a SecurityException before the body runs. When
       /// validation fails nothing is sent, and outErrorMsg carries the message.
       /// </summary>
       [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Tablas.Insertar")]
       internal bool InsertRecord(SectorDeNegocio refRecord, out string outErrorMsg) {
           bool result = false;
           if(ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
               RegistraCliente();
               IList<SectorDeNegocio> param = new List<SectorDeNegocio>();
               param.Add(refRecord);
               result = _Reglas.DoAction(param, eAccionSR.Insertar, null).Success;
           }
           return result;
       }

       [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Tablas.Modificar")]
       internal bool UpdateRecord(SectorDeNegocio refRecord, eAccionSR valAction, out string outErrorMessage) {
           bool result = false;
           if(ValidateAll(refRecord, valAction, out outErrorMessage)) {
               RegistraCliente();
               IList<SectorDeNegocio> param = new List<SectorDeNegocio>();
               param.Add(refRecord);
               // The component gets Modificar whatever valAction was used for validation.
               result = _Reglas.DoAction(param, eAccionSR.Modificar, null).Success;
           }
           return result;
       }

       /// <summary>
       /// Deletion sends the record without ValidateAll.
       /// </summary>
       [PrincipalPermissionAttribute(SecurityAction.Demand, Role = "Tablas.Eliminar")]
       internal bool DeleteRecord(SectorDeNegocio refRecord) {
           bool result = false;
           RegistraCliente();
           IList<SectorDeNegocio> param = new List<SectorDeNegocio>();
           param.Add(refRecord);
           result = _Reglas.DoAction(param, eAccionSR.Eliminar, null).Success;
           return result;
       }

       public void FindAndSetObject(string valDescripcion) {
           RegistraCliente();
           LibGpParams dbfParam = new LibGpParams();
           // Descripcion is the search key, so lookups match on description text.
           dbfParam.AddInString("Descripcion", valDescripcion, 20);
           // The list is replaced, not added to, so earlier entries are gone after a lookup.
           ListSectorDeNegocio = _Reglas.GetData(eProcessMessageType.SpName, "SectorDeNegocioGET", dbfParam.Get());
       }

       public bool ValidateAll(SectorDeNegocio refRecord, eAccionSR valAction, out string outErrorMessage) {
           bool result = true;
           ClearValidationInfo();
           // With a single check, its result is the overall result. Example: a blank Descripcion
           // with Insertar gives false and one "Sector de Negocio" message.
           result = IsValidDescripcion(valAction, refRecord.Descripcion, false);
           outErrorMessage = Information.ToString();
           return result;
       }

       public bool IsValidDescripcion(eAccionSR valAction, string valDescripcion, bool valCleanInfoBeforeStart) {
           bool result = true;
           // Eliminar and ControlarMaestroDetalle return true without checking.
           bool aux = valAction != eAccionSR.Eliminar && valAction != eAccionSR.ControlarMaestroDetalle;
           if (!aux) {
               return result;
           }
           // When true, only this check's message is left in the info. ValidateAll passes false
           // because it cleared the info itself.
           aux = !valCleanInfoBeforeStart;
           if (!aux) {
               ClearValidationInfo();
           }
           aux = !LibString.IsNullOrEmpty(valDescripcion, true);
           if (!aux) {
               // The label is the entity's display name rather than the field name Descripcion.
               BuildValidationInfo( MsgRequiredField("Sector de Negocio"));
               result = false;
           }
           return result;
       } 
       #endregion //Metodos Generados
   }
}
