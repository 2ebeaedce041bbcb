/*
 * Edit view model for one cost center, used by the manager for create, update, view and delete. It
 * binds Codigo and Descripcion to the model; both are required and shown as grid columns. It
 * forces company and period from the session, both at construction and again in
 * InitializeLookAndFeel. When Codigo is blank, it fills it with the next code from the business
 * component's ProximoCodigo query. Codigo can be edited only on insert. In view mode, it copies
 * the code and description into Model.Datos as XML.
 */
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System.Linq;
using System.Xml.Linq;
using Cyretra.Contab.Brl.WinCont;
using LibCyretra.Aos.Brl;
using System;
namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class CentroDeCostosViewModel : LibInputViewModelMfc<CentroDeCostos> {
        #region Constantes
        public const string CodigoPropertyName = "Codigo";
        public const string DescripcionPropertyName = "Descripcion";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes
        #region Propiedades
        public override string ModuleName {
            get { return "Centro De Costos"; }
        }

        /// <summary>
        /// The key setters write to the model without IsDirty or change notification; the
        /// constructor and InitializeLookAndFeel overwrite the company and period values anyway.
        /// </summary>
        public Int32 ConsecutivoCompania {
            get { return Model.ConsecutivoCompania; }
            set {
                if (Model.ConsecutivoCompania != value) {
                    Model.ConsecutivoCompania = value;
                }
            }
        }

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

        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código", Width = 150)]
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

        [LibRequired(ErrorMessage = "El campo Descripción es requerido.")]
        [LibGridColum("Descripción", Width = 300)]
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

        /// <summary>
        /// This is true only for Insertar. Code changes for existing records go through
        /// CentroDeCostosCambiarCodigoViewModel, which the manager provides.
        /// </summary>
        public Boolean IsEnabledCodigo {
            get { return Action == eAccionSR.Insertar; }
        }
        #endregion //Propiedades

        #region Constructores
        public CentroDeCostosViewModel()
            : this(new CentroDeCostos(), eAccionSR.Insertar) {
        }

        public CentroDeCostosViewModel(CentroDeCostos initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            // Whatever company and period the passed model held are replaced with the session
            // values, so edits always target the current company and period.
            Model.ConsecutivoCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania");
            Model.ConsecutivoPeriodo = Mfc.GetInt("Periodo");
        }
        #endregion //Constructores
        #region Metodos Generados
        protected override void InitializeLookAndFeel(CentroDeCostos valModel) {
            // Company and period are set on valModel before base initialization, so the next-code
            // query below sees the session's company.
            valModel.ConsecutivoCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania");
            valModel.ConsecutivoPeriodo = Mfc.GetInt("Periodo");
            base.InitializeLookAndFeel(valModel);
            // Assigning through the property marks the view model dirty and raises change
            // notification. The generated code is used only when the current code is null or
            // empty, as LibString.IsNullOrEmpty decides with its second argument true.
            if (LibString.IsNullOrEmpty(this.Codigo, true)) {
                Codigo = GenerarProximoCodigo();
            }
        }

        protected override CentroDeCostos FindCurrentRecord(CentroDeCostos valModel) {
            CentroDeCostos result = null;
            if (valModel != null) {
                LibGpParams filter = new LibGpParams();
                filter.AddInInteger("ConsecutivoCompania", valModel.ConsecutivoCompania);
                filter.AddInInteger("ConsecutivoPeriodo", valModel.ConsecutivoPeriodo);
                filter.AddInInteger("Consecutivo", valModel.Consecutivo);
                // This uses the same company, period and consecutive-number lookup as the
                // change-code dialog; the result is null when valModel is null or no row matches.
                result = BusinessComponent.GetData(eProcessMessageType.SpName, "CentroDeCostosGET", filter.Get()).FirstOrDefault<CentroDeCostos>();
            }
            return result;
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<CentroDeCostos>, System.Collections.Generic.IList<CentroDeCostos>> GetBusinessComponent() {
            return new clsCentroDeCostosNav();
        }
        #endregion //Metodos Generados
        #region Metodos Personalizados
        private string GenerarProximoCodigo() {
            string result = string.Empty;
            LibGpParams paramsProx = new LibGpParams();
            paramsProx.AddInInteger("ConsecutivoCompania", this.Model.ConsecutivoCompania);
            // Only the company is sent; the reply is an XElement whose Codigo property is read
            // back as the proposed code.
            XElement proximoCodigo = GetBusinessComponent().QueryInfo(eProcessMessageType.QueryInfo, "ProximoCodigo", paramsProx.Get());
            result = LibXml.GetPropertyString(proximoCodigo, CodigoPropertyName);
            return result;
        }

        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            // The XML in Model.Datos, holding Codigo and Descripcion, is built only in Consultar
            // mode; other actions leave Datos unchanged.
            if (Action == eAccionSR.Consultar) {
                System.Xml.Linq.XElement xDoc = new System.Xml.Linq.XElement(LibDalProp.GpData, new System.Xml.Linq.XElement(LibDalProp.GpResult, new System.Xml.Linq.XElement(CodigoPropertyName, Model.Codigo),
                    new XElement(DescripcionPropertyName, Model.Descripcion)));
                Model.Datos = LibXml.CreateXmlDocument(xDoc);
            }
        }
        #endregion //Metodos Personalizados
    } /*Fin de la Clase*/
} /*Fin del Namespace */
