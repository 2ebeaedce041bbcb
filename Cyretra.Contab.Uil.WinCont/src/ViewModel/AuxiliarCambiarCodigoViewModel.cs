/*
 * Shows a chosen Auxiliar record and replaces its code with a new one that the user types twice.
 * The constructor ties the model to the current period, and FindCurrentRecord reloads the record
 * by period and consecutive number. InitializeLookAndFeel builds the read-only "type: name" label.
 * Validation requires both new-code fields and rejects them when they differ. When the "Cambiar
 * Código" action arrives, CambiarCodigo checks that the new code is free for the same period and
 * type before asking the business layer to substitute it, then sets DialogResult and
 * CloseOnActionComplete from the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AuxiliarCambiarCodigoViewModel : LibInputViewModelMfc<Cyretra.Contab.Ccl.WinCont.Auxiliar> {
        #region Constantes

        public const string CodigoPropertyName = "Codigo";
        public const string NuevoCodigoPropertyName = "NuevoCodigo";
        public const string TipoYNombrePropertyName = "TipoYNombre";
        public const string ConfirmeNuevoCodigoPropertyName = "ConfirmeNuevoCodigo";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes

        #region Variables
        private string VarTipoYNombre = "";
        private string VarNuevoCodigo = "";
        private string VarConfirmeNuevoCodigo = "";
        #endregion //Variables

        #region Propiedades

        public override string ModuleName {
            get {
                return "Auxiliar";
            }
        }

        /// <summary>
        /// The key properties below write straight to the model without setting IsDirty or raising
        /// PropertyChanged, so changing them in code does not refresh bound controls.
        /// </summary>
        public int ConsecutivoPeriodo {
            get {
                return Model.ConsecutivoPeriodo;
            }
            set {
                if (Model.ConsecutivoPeriodo != value) {
                    Model.ConsecutivoPeriodo = value;
                }
            }
        }

        public int Consecutivo {
            get {
                return Model.Consecutivo;
            }
            set {
                if (Model.Consecutivo != value) {
                    Model.Consecutivo = value;
                }
            }
        }

        public Cyretra.Contab.Ccl.WinCont.eGrupoAuxiliar TipodeAuxiliar {
            get { return Model.TipodeAuxiliarAsEnum; }
            set {
                if (Model.TipodeAuxiliarAsEnum != value) {
                    Model.TipodeAuxiliarAsEnum = value;
                }
            }
        }

        public string Codigo {
            get {
                return Model.Codigo;
            }
            set {
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        /// <summary>
        /// Display-only label, normally filled through its backing field in InitializeLookAndFeel,
        /// so that first fill neither marks the form dirty nor raises a change.
        /// </summary>
        public string TipoYNombre {
            get {
                return VarTipoYNombre;
            }
            set {
                if (VarTipoYNombre != value) {
                    VarTipoYNombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipoYNombrePropertyName);
                }
            }
        }

        [LibRequiredAttribute(ErrorMessage = "El campo Nuevo Código es requerido.")]
        public string NuevoCodigo {
            get {
                return VarNuevoCodigo;
            }
            set {
                if (VarNuevoCodigo != value) {
                    VarNuevoCodigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(NuevoCodigoPropertyName);
                }
            }
        }

        [LibCustomValidationAttribute("ConfirmeNuevoCodigoValidating")]
        [LibRequiredAttribute(ErrorMessage = "El campo Confirme Nuevo Código es requerido.")]
        public string ConfirmeNuevoCodigo {
            get {
                return VarConfirmeNuevoCodigo;
            }
            set {
                if (VarConfirmeNuevoCodigo != value) {
                    VarConfirmeNuevoCodigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(ConfirmeNuevoCodigoPropertyName);
                }
            }
        }

        public string NombreOperador {
            get {
                return Model.NombreOperador;
            }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public DateTime FechaUltimaModificacion {
            get {
                return Model.FechaUltimaModificacion;
            }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        /// <summary>
        /// Supplies the eGrupoAuxiliar values that LibEnumHelper returns, for binding a selector of
        /// auxiliary types.
        /// </summary>
        public eGrupoAuxiliar[] ArrayGrupoAuxiliar {
            get { return LibEnumHelper<eGrupoAuxiliar>.GetValuesInArray(); }
        }
        #endregion Propiedades

        #region Constructores
        /// <summary>
        /// A parameterless instance starts from an empty Auxiliar in Insertar mode.
        /// </summary>
        public AuxiliarCambiarCodigoViewModel()
            : this(new Cyretra.Contab.Ccl.WinCont.Auxiliar(), eAccionSR.Insertar) { }

        public AuxiliarCambiarCodigoViewModel(Cyretra.Contab.Ccl.WinCont.Auxiliar initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            // Overwrites whatever period the incoming model carried with the Mfc "Periodo" value,
            // so the lookup and the code change always run against the current period.
            this.Model.ConsecutivoPeriodo = this.Mfc.GetInt("Periodo");
            DefaultFocusedPropertyName = CodigoPropertyName;
        }
        #endregion Constructores

        #region Metodos Generados

        protected override void InitializeLookAndFeel(Cyretra.Contab.Ccl.WinCont.Auxiliar valModel) {
            // Writes the backing field rather than the property, so building the label does not
            // set IsDirty; for example, type text "T" and name "N" give "T: N".
            this.VarTipoYNombre = Model.TipodeAuxiliarAsString + ": " + Model.Nombre;

            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// Returns null for a null model. Otherwise it calls stored procedure "AuxiliarGET" with
        /// ConsecutivoPeriodo and Consecutivo and takes the first row, or null when none comes
        /// back.
        /// </summary>
        protected override Auxiliar FindCurrentRecord(Auxiliar valModel) {
            if (valModel == null) {
                return null;
            } else {
                LibGpParams myGPParams = new LibGpParams();
                myGPParams.AddInInteger("ConsecutivoPeriodo", valModel.ConsecutivoPeriodo);
                myGPParams.AddInInteger("Consecutivo", valModel.Consecutivo);
                return BusinessComponent.GetData(eProcessMessageType.SpName, "AuxiliarGET", myGPParams.Get()).FirstOrDefault();
            }
        }

        protected override ILibBusinessComponentWithSearch<IList<Auxiliar>, IList<Auxiliar>> GetBusinessComponent() {
            return new Cyretra.Contab.Brl.WinCont.clsAuxiliarNav();
        }

        #endregion //Metodos Generados

        #region Validating

        /// <summary>
        /// Reports a mismatch only when both fields hold text, because the required attributes
        /// already cover empty fields. For example, NuevoCodigo "A01" with confirmation "A02" gives
        /// "El código es distinto", while "A01" with "A01" passes.
        /// </summary>
        private ValidationResult ConfirmeNuevoCodigoValidating() {
            ValidationResult myResult = ValidationResult.Success;

            if (!LibString.IsNullOrEmpty(this.NuevoCodigo) && !LibString.IsNullOrEmpty(this.ConfirmeNuevoCodigo)
                && !LibString.S1IsEqualToS2(this.NuevoCodigo, this.ConfirmeNuevoCodigo)) {
                myResult = new ValidationResult("El código es distinto");
            }
            return myResult;
        }

        #endregion

        #region Commands

        protected override bool ExecuteSpecialAction(string valCustomAction) {
            // The && short-circuits, so CambiarCodigo runs only for the exact "Cambiar Código"
            // action; any other action returns false without touching data.
            return LibString.S1IsEqualToS2(valCustomAction, "Cambiar Código") && CambiarCodigo();
        }
        
        private bool CambiarCodigo() {
            IAuxiliarPdn myPdn = new clsAuxiliarNav();
            StringBuilder mensaje = new StringBuilder();
            // The duplicate check is scoped to the same period and auxiliary type, so an equal
            // code under another type or period does not block the change.
            if (myPdn.BuscarPorCodigoYTipo(this.Model.ConsecutivoPeriodo, this.NuevoCodigo, this.Model.TipodeAuxiliarAsDB)) {
                mensaje.AppendLine("El Código ya existe");
            }
            // Collects messages in a builder so that any non-empty text stops the substitution and
            // sets DialogResult to false.
            if (!LibString.IsNullOrEmpty(mensaje.ToString())) {
                LibMessages.MessageBox.Warning(this, mensaje.ToString(), "Observaciones");
                DialogResult = false;
            } else {
                // Passes the old code from the model and the new code separately; the model itself
                // is not changed here, so Codigo still holds the old value in the success message
                // below.
                DialogResult = myPdn.SustituirElCodigo(this.Model.ConsecutivoPeriodo, this.Model.Codigo, this.NuevoCodigo, this.Model.TipodeAuxiliarAsDB);
            }

            // The window is asked to close only when the substitution reported success; after a
            // failure it stays open so the user can correct the new code.
            CloseOnActionComplete = DialogResult;
            if (CloseOnActionComplete) {
                LibMessages.MessageBox.Information(this, "El Código del Auxiliar " + this.Codigo
                                                    + " ha sido sustituido por " + this.NuevoCodigo, "");
            }
            return DialogResult;
        }

        #endregion //Commands
    }
}
