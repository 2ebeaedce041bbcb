/*
 * Dialog view model that replaces the code of one existing cost-center record. It wraps the
 * selected CentroDeCostos and shows its current Codigo and Descripcion. It collects the new code
 * twice in private fields that stay outside the model until the change is confirmed. The manager
 * builds it with eAccionSR.Custom and then calls InitializeViewModel with "Cambiar Código".
 * ExecuteSpecialAction runs CambiarCodigo only for that action name. CambiarCodigo rejects a code
 * already used in the company; otherwise it writes the new code to the model, sends it to the
 * business component, and uses the returned bool as the dialog result.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System.Text;
using Cyretra.Contab.Brl.WinCont;
using System.Collections.Generic;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class CentroDeCostosCambiarCodigoViewModel : LibInputViewModelMfc<CentroDeCostos> {
        #region Constantes
        public const string CodigoPropertyName = "Codigo";
        public const string DescripcionPropertyName = "Descripcion";
        public const string NuevoCodigoPropertyName = "NuevoCodigo";
        public const string ConfirmeNuevoCodigoPropertyName = "ConfirmeNuevoCodigo";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes
        #region Propiedades
        public override string ModuleName {
            get { return "Cambiar Código"; }
        }

        /// <summary>
        /// The ConsecutivoPeriodo and Consecutivo setters write straight to the model without
        /// setting IsDirty or raising change notification. They only identify the record that
        /// FindCurrentRecord reloads.
        /// </summary>
        public Int32 ConsecutivoPeriodo {
            get { return Model.ConsecutivoPeriodo; }
            set {
                if (Model.ConsecutivoPeriodo != value) {
                    Model.ConsecutivoPeriodo = value;
                }
            }
        }

        public Int32 Consecutivo {
            get { return Model.Consecutivo; }
            set {
                if (Model.Consecutivo != value) {
                    Model.Consecutivo = value;
                }
            }
        }

        public String Codigo {
            get { return Model.Codigo; }
            set {
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        public String Descripcion {
            get { return Model.Descripcion; }
            set {
                if (Model.Descripcion != value) {
                    Model.Descripcion = value;
                    IsDirty = true;
                    RaisePropertyChanged(DescripcionPropertyName);
                }
            }
        }

        /// <summary>
        /// The new code is kept here rather than in Model.Codigo, so the model keeps the old code
        /// until CambiarCodigo copies this value in. It starts empty, so the required check fails
        /// until something is typed.
        /// </summary>
        private String _NuevoCodigo = "";
        [LibRequiredAttribute(ErrorMessage = "El campo Nuevo Código es requerido.")]
        public String NuevoCodigo {
            get { return _NuevoCodigo; }
            set {
                if (_NuevoCodigo != value) {
                    _NuevoCodigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(NuevoCodigoPropertyName);
                }
            }
        }
        /// <summary>
        /// Two checks apply here: presence, through the required attribute, and a match with
        /// NuevoCodigo, through ConfirmeNuevoCodigoValidating named in LibCustomValidation.
        /// </summary>
        private String _ConfirmeNuevoCodigo = "";
        [LibCustomValidation("ConfirmeNuevoCodigoValidating")]
        [LibRequiredAttribute(ErrorMessage = "El campo Confirme Nuevo Código es requerido.")]
        public String ConfirmeNuevoCodigo {
            get { return _ConfirmeNuevoCodigo; }
            set {
                if (_ConfirmeNuevoCodigo != value) {
                    _ConfirmeNuevoCodigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(ConfirmeNuevoCodigoPropertyName);
                }
            }
        }

        public String NombreOperador {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public DateTime FechaUltimaModificacion {
            get { return Model.FechaUltimaModificacion; }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }
        #endregion //Propiedades

        #region Constructores
        /// <summary>
        /// Builds an empty model in insert mode; the manager uses the two-argument constructor with
        /// the selected record instead.
        /// </summary>
        public CentroDeCostosCambiarCodigoViewModel()
            : this(new CentroDeCostos(), eAccionSR.Insertar) {
        }

        public CentroDeCostosCambiarCodigoViewModel(CentroDeCostos initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
        }
        #endregion //Constructores
        #region Metodos Generados
        protected override void InitializeLookAndFeel(CentroDeCostos valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// Reloads the record through CentroDeCostosGET by company, period and consecutive number.
        /// The result is null when valModel is null or no row comes back, because FirstOrDefault
        /// returns null then.
        /// </summary>
        protected override CentroDeCostos FindCurrentRecord(CentroDeCostos valModel) {
            CentroDeCostos result = null;
            if (valModel != null) {
                LibGpParams filter = new LibGpParams();
                filter.AddInInteger("ConsecutivoCompania", valModel.ConsecutivoCompania);
                filter.AddInInteger("ConsecutivoPeriodo", valModel.ConsecutivoPeriodo);
                filter.AddInInteger("Consecutivo", valModel.Consecutivo);
                result = BusinessComponent.GetData(eProcessMessageType.SpName, "CentroDeCostosGET", filter.Get()).FirstOrDefault<CentroDeCostos>();
            }
            return result;
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<CentroDeCostos>, System.Collections.Generic.IList<CentroDeCostos>> GetBusinessComponent() {
            return new clsCentroDeCostosNav();
        }
        #endregion Metodos Generados
        #region Metodos Personalizados
        private ValidationResult ConfirmeNuevoCodigoValidating() {
            // Este método es llamado porque se ha indicado el atributo LibCustomValidation sobre la propiedad
            // ConfirmeNuevoCodigo. El nombre de este método debe de coincidir con el que se define como CustomMethod en 'LibCustomValidation'
            ValidationResult result = ValidationResult.Success;
            // When either field is empty the result stays Success, leaving that case to the
            // required attributes. For example, "A1" against "A2" gives "El código es distinto",
            // while "A1" against "" passes this check.
            if (!LibString.IsNullOrEmpty(this.NuevoCodigo) && !LibString.IsNullOrEmpty(this.ConfirmeNuevoCodigo)) {
                if (!LibString.S1IsEqualToS2(this.NuevoCodigo, this.ConfirmeNuevoCodigo)) {
                    result = new ValidationResult("El código es distinto");
                }
            }
            return result;
        }

        public override void InitializeViewModel(eAccionSR valAction, string valCustomAction) {
            base.InitializeViewModel(valAction, valCustomAction);
            // After base initialization, stores the current code in Model.Datos as an XML document
            // shaped GpData > GpResult > Codigo.
            System.Xml.Linq.XElement xDoc = new System.Xml.Linq.XElement(LibDalProp.GpData, new System.Xml.Linq.XElement(LibDalProp.GpResult, new System.Xml.Linq.XElement(CodigoPropertyName, Model.Codigo)));
            Model.Datos = LibXml.CreateXmlDocument(xDoc);
        }

        protected override bool ExecuteSpecialAction(string valCustomAction) {
            // The && short-circuits, so CambiarCodigo runs only for the custom action "Cambiar
            // Código"; any other action returns false and leaves the record untouched.
            return LibString.S1IsEqualToS2(valCustomAction, "Cambiar Código") && CambiarCodigo();
        }
        #endregion //Metodos Personalizados
        #region Metodos Privados
        private bool CambiarCodigo() {
            ICentroDeCostosPdn busComp = new clsCentroDeCostosNav();
            StringBuilder validaciones = new StringBuilder();
            IList<CentroDeCostos> ListaParaActualizar = new List<CentroDeCostos>();
            // The old code is captured before Model.Codigo is overwritten, because the Codigo
            // getter reads the model; the success message needs the old value.
            string codigoAnterior = Codigo;
            // BuscarPorCodigo returning true means the new code already exists in the model's
            // company, so a warning line is queued and the change is blocked.
            if (busComp.BuscarPorCodigo(Model.ConsecutivoCompania, NuevoCodigo)) {
                validaciones.AppendLine("El Código ya existe");
            }
            // Any collected text counts as failure: the warnings are shown and DialogResult
            // becomes false without calling SustituirElCodigo.
            if (!LibString.IsNullOrEmpty(validaciones.ToString())) {
                LibMessages.MessageBox.Warning(this, validaciones.ToString(), "Observaciones");
                DialogResult = false;
            } else {
                // The model gets the new code only here and is passed as a one-item list; the bool
                // from SustituirElCodigo becomes DialogResult.
                Model.Codigo = NuevoCodigo;
                ListaParaActualizar.Add(Model);
                DialogResult = busComp.SustituirElCodigo(ListaParaActualizar);
            }
            // The dialog closes only when the substitution succeeded, and only then is the old
            // code to new code message shown.
            CloseOnActionComplete = DialogResult;
            if (CloseOnActionComplete) {
                LibMessages.MessageBox.Information(this, "El código del Centro de Costos " + codigoAnterior + " ha sido sustituido por " + NuevoCodigo, "");
            }
            return DialogResult;
        }
        #endregion //Metodos Privados

    } /*Fin de la Clase*/
} /*Fin del Namespace */
