/*
 * Binds the general parameter record (ParametrosGen) to an input form. Each editable property
 * reads straight from Model and, only on a real change, writes back, sets IsDirty and raises a
 * change notification named by its string constant. Boolean settings go through the model's AsBool
 * members and the enum setting through its AsEnum member. The record is loaded by
 * FindCurrentRecord, which asks the business component built in GetBusinessComponent for the row
 * with Secuencial 1. Six report-name properties carry LibCustomValidation attributes that point to
 * private methods which reject a null or empty name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.Uil;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    [TypeConverter(typeof(LibEnumTypeConverter))]
    public class ParametrosGenViewModel : LibInputViewModel<ParametrosGen> {
        #region Constantes de Propiedades para Comandos


        /// <summary>
        /// Setters pass these strings to RaisePropertyChanged, so each one must stay equal to the
        /// name of its property or bound controls will not refresh after a change.
        /// </summary>
        public const string SecuencialPropertyName = "Secuencial";
        public const string FormaDeEscogerCompaniaPropertyName = "FormaDeEscogerCompania";
        public const string EscogerCompaniaAlEntrarPropertyName = "EscogerCompaniaAlEntrar";
        public const string EscogerUltimaCompaniaUsadaPropertyName = "EscogerUltimaCompaniaUsada";
        public const string MostrarCuentasTituloYMovimientoPropertyName = "MostrarCuentasTituloYMovimiento";
        public const string RepetirFechaDocumentoAnteriorInsertandoComprobantePropertyName = "RepetirFechaDocumentoAnteriorInsertandoComprobante";
        public const string PermitirComprobantesDescuadradosPropertyName = "PermitirComprobantesDescuadrados";
        public const string ImprimirComprobanteDespuesDeInsertarPropertyName = "ImprimirComprobanteDespuesDeInsertar";
        public const string VerAuditoriaDeComprobantePropertyName = "VerAuditoriaDeComprobante";
        /// <summary>
        /// The constant's own name differs in casing from the property, but its value is the exact
        /// property name FormaDeValidarCentroDeCostos, and only the value reaches the notification.
        /// </summary>
        public const string FormadeValidarCentroDeCostosPropertyName = "FormaDeValidarCentroDeCostos";
        public const string PermitirAsientosEnCeroPropertyName = "PermitirAsientosEnCero";
        public const string RepetirDescripcionComprobanteEnElAsientoPropertyName = "RepetirDescripcionComprobanteEnElAsiento";
        public const string RepetirDescripcionUltimoAsientoPropertyName = "RepetirDescripcionUltimoAsiento";
        public const string RepetirNumReferenciaUltimoAsientoPropertyName = "RepetirNumReferenciaUltimoAsiento";
        public const string RepetirFechaDeReferenciaDelUltimoAsientoPropertyName = "RepetirFechaDeReferenciaDelUltimoAsiento";
        public const string ImprimirDatosDeAuxiliaresYCentrosPropertyName = "ImprimirDatosDeAuxiliaresYCentros";
        public const string ImprimirSignoMenosConNumerosNegativosPropertyName = "ImprimirSignoMenosConNumerosNegativos";
        public const string NombreDiarioDeComprobantePropertyName = "NombreDiarioDeComprobante";
        public const string NombreBalanceDeComprobacionPropertyName = "NombreBalanceDeComprobacion";
        public const string NombreMovimientoDeUnaCuentaPropertyName = "NombreMovimientoDeUnaCuenta";
        public const string NombreMayorAnaliticoDetalladoPropertyName = "NombreMayorAnaliticoDetallado";
        /// <summary>
        /// The constant's identifier is spelled differently from the property, but its value is
        /// "NombreBalanceGeneral", the exact property name, so notifications still match the
        /// binding.
        /// </summary>
        public const string NombreBalanceGerenalPropertyName = "NombreBalanceGeneral";
        public const string NombreEstadoDeResultadoPropertyName = "NombreEstadoDeResultado";
        public const string AgregarDatosParaFirmaEnInformePropertyName = "AgregarDatosParaFirmaEnInforme";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes de Propiedades para Comandos
        #region Propiedades

        /// <summary>
        /// Fixed label returned for this view model; it does not depend on the loaded record.
        /// </summary>
        public override string ModuleName {
            get { return "Parametros Gen"; }
        }

        /// <summary>
        /// Pattern shared by every setter below: the equality check comes first, so assigning the
        /// value already held neither marks the form dirty nor raises a notification.
        /// </summary>
        public int Secuencial {
            get { return Model.Secuencial; }
            set {
                if (Model.Secuencial != value) {
                    Model.Secuencial = value;
                    // IsDirty is set before the notification, so a handler reacting to the change
                    // already sees the view model as modified.
                    IsDirty = true;                    RaisePropertyChanged(SecuencialPropertyName);
                }
            }
        }
        /// <summary>
        /// The form binds a plain bool here, while the model is reached through its AsBool
        /// accessor; every bool setting below works the same way.
        /// </summary>
        public bool MostrarCuentasTituloYMovimiento {
            get { return Model.MostrarCuentasTituloYMovimientoAsBool; }
            set {
                if (Model.MostrarCuentasTituloYMovimientoAsBool != value) {
                    Model.MostrarCuentasTituloYMovimientoAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(MostrarCuentasTituloYMovimientoPropertyName);
                }
            }
        }
        public bool RepetirFechaDocumentoAnteriorInsertandoComprobante {
            get { return Model.RepetirFechaDocumentoAnteriorInsertandoComprobanteAsBool; }
            set {
                if (Model.RepetirFechaDocumentoAnteriorInsertandoComprobanteAsBool != value) {
                    Model.RepetirFechaDocumentoAnteriorInsertandoComprobanteAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(RepetirFechaDocumentoAnteriorInsertandoComprobantePropertyName);
                }
            }
        }
        public bool PermitirComprobantesDescuadrados {
            get { return Model.PermitirComprobantesDescuadradosAsBool; }
            set {
                if (Model.PermitirComprobantesDescuadradosAsBool != value) {
                    Model.PermitirComprobantesDescuadradosAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(PermitirComprobantesDescuadradosPropertyName);
                }
            }
        }
        public bool ImprimirComprobanteDespuesDeInsertar {
            get { return Model.ImprimirComprobanteDespuesDeInsertarAsBool; }
            set {
                if (Model.ImprimirComprobanteDespuesDeInsertarAsBool != value) {
                    Model.ImprimirComprobanteDespuesDeInsertarAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(ImprimirComprobanteDespuesDeInsertarPropertyName);
                }
            }
        }
        public bool VerAuditoriaDeComprobante {
            get { return Model.VerAuditoriaDeComprobanteAsBool; }
            set {
                if (Model.VerAuditoriaDeComprobanteAsBool != value) {
                    Model.VerAuditoriaDeComprobanteAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(VerAuditoriaDeComprobantePropertyName);
                }
            }
        }
        /// <summary>
        /// Exposed as the enum through the model's AsEnum accessor; the values offered for it come
        /// from ArrayFormaDeValidarCentroDeCostos.
        /// </summary>
        public eFormaDeValidarCentroDeCostos FormaDeValidarCentroDeCostos {
            get { return Model.FormaDeValidarCentroDeCostosAsEnum; }
            set {
                if (Model.FormaDeValidarCentroDeCostosAsEnum != value) {
                    Model.FormaDeValidarCentroDeCostosAsEnum = value;
                    IsDirty = true;
                    // Uses the constant whose value equals this property's name, even though the
                    // constant's identifier is cased differently.
                    RaisePropertyChanged(FormadeValidarCentroDeCostosPropertyName);
                }
            }
        }
        public bool PermitirAsientosEnCero {
            get { return Model.PermitirAsientosEnCeroAsBool; }
            set {
                if (Model.PermitirAsientosEnCeroAsBool != value) {
                    Model.PermitirAsientosEnCeroAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(PermitirAsientosEnCeroPropertyName);
                }
            }
        }
        public bool RepetirDescripcionComprobanteEnElAsiento {
            get { return Model.RepetirDescripcionComprobanteEnElAsientoAsBool; }
            set {
                if (Model.RepetirDescripcionComprobanteEnElAsientoAsBool != value) {
                    Model.RepetirDescripcionComprobanteEnElAsientoAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(RepetirDescripcionComprobanteEnElAsientoPropertyName);
                }
            }
        }
        public bool RepetirDescripcionUltimoAsiento {
            get { return Model.RepetirDescripcionUltimoAsientoAsBool; }
            set {
                if (Model.RepetirDescripcionUltimoAsientoAsBool != value) {
                    Model.RepetirDescripcionUltimoAsientoAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(RepetirDescripcionUltimoAsientoPropertyName);
                }
            }
        }
        public bool RepetirNumReferenciaUltimoAsiento {
            get { return Model.RepetirNumReferenciaUltimoAsientoAsBool; }
            set {
                if (Model.RepetirNumReferenciaUltimoAsientoAsBool != value) {
                    Model.RepetirNumReferenciaUltimoAsientoAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(RepetirNumReferenciaUltimoAsientoPropertyName);
                }
            }
        }
        public bool RepetirFechaDeReferenciaDelUltimoAsiento {
            get { return Model.RepetirFechaDeReferenciaDelUltimoAsientoAsBool; }
            set {
                if (Model.RepetirFechaDeReferenciaDelUltimoAsientoAsBool != value) {
                    Model.RepetirFechaDeReferenciaDelUltimoAsientoAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(RepetirFechaDeReferenciaDelUltimoAsientoPropertyName);
                }
            }
        }
        public bool ImprimirDatosDeAuxiliaresYCentros {
            get { return Model.ImprimirDatosDeAuxiliaresYCentrosAsBool; }
            set {
                if (Model.ImprimirDatosDeAuxiliaresYCentrosAsBool != value) {
                    Model.ImprimirDatosDeAuxiliaresYCentrosAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(ImprimirDatosDeAuxiliaresYCentrosPropertyName);
                }
            }
        }
        public bool ImprimirSignoMenosConNumerosNegativos {
            get { return Model.ImprimirSignoMenosConNumerosNegativosAsBool; }
            set {
                if (Model.ImprimirSignoMenosConNumerosNegativosAsBool != value) {
                    Model.ImprimirSignoMenosConNumerosNegativosAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(ImprimirSignoMenosConNumerosNegativosPropertyName);
                }
            }
        }
        /// <summary>
        /// The attribute's string matches the private method DiarioDeComprobanteValidating below;
        /// renaming that method without updating this string would break the link between them.
        /// </summary>
        [LibCustomValidation("DiarioDeComprobanteValidating")]
        public string NombreDiarioDeComprobante {
            get { return Model.NombreDiarioDeComprobante; }
            set {
                if (Model.NombreDiarioDeComprobante != value) {
                    Model.NombreDiarioDeComprobante = value;
                    IsDirty = true;                    RaisePropertyChanged(NombreDiarioDeComprobantePropertyName);
                }
            }
        }
        /// <summary>
        /// Linked by name to BalanceDeComprobacionValidating, which requires a non-empty name.
        /// </summary>
        [LibCustomValidation("BalanceDeComprobacionValidating")]
        public string NombreBalanceDeComprobacion {
            get { return Model.NombreBalanceDeComprobacion; }
            set {
                if (Model.NombreBalanceDeComprobacion != value) {
                    Model.NombreBalanceDeComprobacion = value;
                    IsDirty = true;                    RaisePropertyChanged(NombreBalanceDeComprobacionPropertyName);
                }
            }
        }
        /// <summary>
        /// Linked by name to MovimientoDeUnaCuentaValidating, which requires a non-empty name.
        /// </summary>
        [LibCustomValidation("MovimientoDeUnaCuentaValidating")]
        public string NombreMovimientoDeUnaCuenta {
            get { return Model.NombreMovimientoDeUnaCuenta; }
            set {
                if (Model.NombreMovimientoDeUnaCuenta != value) {
                    Model.NombreMovimientoDeUnaCuenta = value;
                    IsDirty = true;                    RaisePropertyChanged(NombreMovimientoDeUnaCuentaPropertyName);
                }
            }
        }
        /// <summary>
        /// Linked by name to MayorAnaliticoDetalladoValidating, which requires a non-empty name.
        /// </summary>
        [LibCustomValidation("MayorAnaliticoDetalladoValidating")]
        public string NombreMayorAnaliticoDetallado {
            get { return Model.NombreMayorAnaliticoDetallado; }
            set {
                if (Model.NombreMayorAnaliticoDetallado != value) {
                    Model.NombreMayorAnaliticoDetallado = value;
                    IsDirty = true;                    RaisePropertyChanged(NombreMayorAnaliticoDetalladoPropertyName);
                }
            }
        }
        /// <summary>
        /// Unlike the first four report names, the validating method named here keeps the "Nombre"
        /// prefix: NombreBalanceGeneralValidating.
        /// </summary>
        [LibCustomValidation("NombreBalanceGeneralValidating")]
        public string NombreBalanceGeneral {
            get { return Model.NombreBalanceGeneral; }
            set {
                if (Model.NombreBalanceGeneral != value) {
                    Model.NombreBalanceGeneral = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreBalanceGerenalPropertyName);
                }
            }
        }
        /// <summary>
        /// Linked by name to NombreEstadoDeResultadoValidating, which requires a non-empty name.
        /// </summary>
        [LibCustomValidation("NombreEstadoDeResultadoValidating")]
        public string NombreEstadoDeResultado {
            get { return Model.NombreEstadoDeResultado; }
            set {
                if (Model.NombreEstadoDeResultado != value) {
                    Model.NombreEstadoDeResultado = value;
                    IsDirty = true;                    RaisePropertyChanged(NombreEstadoDeResultadoPropertyName);
                }
            }
        }
        public bool AgregarDatosParaFirmaEnInforme {
            get { return Model.AgregarDatosParaFirmaEnInformeAsBool; }
            set {
                if (Model.AgregarDatosParaFirmaEnInformeAsBool != value) {
                    Model.AgregarDatosParaFirmaEnInformeAsBool = value;
                    IsDirty = true;                    RaisePropertyChanged(AgregarDatosParaFirmaEnInformePropertyName);
                }
            }
        }
        /// <summary>
        /// No validation applies here; the != test on strings is ordinal, so a change in letter
        /// case alone counts as a change and marks the form dirty.
        /// </summary>
        public string NombreOperador {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }
        /// <summary>
        /// DateTime inequality compares ticks, so any difference, even below a second, counts as a
        /// change.
        /// </summary>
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
        /// Each array lists every value of its enum through LibEnumHelper, for use as the set of
        /// choices a control can show.
        /// </summary>
        public eFormaDeEscogerCompania[] ArrayFormaDeEscogerCompania {
            get { return LibEnumHelper<eFormaDeEscogerCompania>.GetValuesInArray(); }
        }
        public eFormaDeValidarCentroDeCostos[] ArrayFormaDeValidarCentroDeCostos {
            get { return LibEnumHelper<eFormaDeValidarCentroDeCostos>.GetValuesInArray(); }
        }
        public eEscogerCompañiaAlEntrar[] ArrayFormaDeEscogerCompaniaAlEntrar {
            get { return LibEnumHelper<eEscogerCompañiaAlEntrar>.GetValuesInArray(); }
        }

        /// <summary>
        /// Always false, so whatever is bound to this stays hidden whatever the product or record.
        /// </summary>
        public bool IsVisibleSeccionCompania {
            get { return false; }
        }
        /// <summary>
        /// Worked out again on each read from the program initials and the country taken from
        /// settings; true only when LibProduct.IsEcuadorProduct accepts that pair.
        /// </summary>
        public bool IsVisibleAgregarDatosParaLaFirma {
            get { return LibProduct.IsEcuadorProduct(LibDefGen.ProgramInfo.ProgramInitials, LibInstallCountry.CountryAccordingSettings(LibDefGen.ProgramInfo.Country)); }
        }
        #endregion //Propiedades

        #region Metodos Generados

        /// <summary>
        /// True when the running product matches any of three sets of initials; the || chain stops
        /// at the first match.
        /// </summary>
        private bool EsProductoAdministrativo() {
            return LibDefGen.IsProduct(LibProduct.GetInitialsAdmInterno()) || LibDefGen.IsProduct(LibProduct.GetInitialsSaw()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador());
        }

        /// <summary>
        /// Starts with a new empty ParametrosGen and the Consultar action.
        /// </summary>
        public ParametrosGenViewModel()
            : this(new ParametrosGen(), eAccionSR.Consultar) {
        }

        /// <summary>
        /// Hands the model and action to the base class, which the properties above then reach
        /// through Model.
        /// </summary>
        public ParametrosGenViewModel(ParametrosGen initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        /// <summary>
        /// Adds nothing to the base look-and-feel setup; it only forwards the model.
        /// </summary>
        protected override void InitializeLookAndFeel(ParametrosGen valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// A null valModel returns null before any data access; otherwise valModel's contents play
        /// no part in the lookup.
        /// </summary>
        protected override ParametrosGen FindCurrentRecord(ParametrosGen valModel) {
            if (valModel == null)
                return null;
            LibGpParams filter = new LibGpParams();
            // The filter always asks for Secuencial 1, whatever Secuencial valModel itself holds.
            filter.AddInInteger(SecuencialPropertyName, 1);
            // Casts the component to the plain business interface to call GetData with the stored
            // procedure "ParametrosGenGET"; if that cast fails it throws InvalidCastException, and
            // an empty result makes FirstOrDefault return null.
            return (((ILibBusinessComponent<IList<ParametrosGen>, IList<ParametrosGen>>)BusinessComponent).GetData(eProcessMessageType.SpName, "ParametrosGenGET", filter.Get()).FirstOrDefault());
        }
        /// <summary>
        /// Supplies the clsParametrosGenNav instance that FindCurrentRecord casts and queries.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<ParametrosGen>, IList<ParametrosGen>> GetBusinessComponent() {
            return new clsParametrosGenNav();
        }

        #endregion //Metodos Generados

        #region Validaciones

        /// <summary>
        /// Each validator starts from ValidationResult.Success and replaces it with a message only
        /// when LibString.IsNullOrEmpty is true for the property; for example, an empty
        /// NombreBalanceGeneral yields the "es requerido" result.
        /// </summary>
        private ValidationResult NombreBalanceGeneralValidating() {
            ValidationResult valRes = ValidationResult.Success;
            if(LibString.IsNullOrEmpty(NombreBalanceGeneral)) {
                valRes  = new ValidationResult("El valor del campo nombre del informe de Balance General es requerido.");
            }
           return valRes;
       }

        /// <summary>
        /// Same rule for the trial balance report name.
        /// </summary>
        private ValidationResult BalanceDeComprobacionValidating() {
            ValidationResult valRes = ValidationResult.Success;
            if(LibString.IsNullOrEmpty(NombreBalanceDeComprobacion)) {
                valRes  = new ValidationResult("El valor del campo nombre de informe de Balance De Comprobación es requerido.");
            }
           return valRes;
       }

        /// <summary>
        /// Same rule for the income statement report name.
        /// </summary>
        private ValidationResult NombreEstadoDeResultadoValidating() {
            ValidationResult valRes = ValidationResult.Success;
            if(LibString.IsNullOrEmpty(NombreEstadoDeResultado)) {
                valRes  = new ValidationResult("El valor del campo nombre de informe de Estado De Resultado es requerido.");
            }
           return valRes;
       }

        /// <summary>
        /// Same rule for the detailed ledger report name.
        /// </summary>
        private ValidationResult MayorAnaliticoDetalladoValidating() {
            ValidationResult valRes = ValidationResult.Success;
            if(LibString.IsNullOrEmpty(NombreMayorAnaliticoDetallado)) {
                valRes  = new ValidationResult("El valor del campo nombre de informe de Mayor Analítico  es requerido.");
            }
           return valRes;
       }

        /// <summary>
        /// Same rule for the single-account movement report name.
        /// </summary>
        private ValidationResult MovimientoDeUnaCuentaValidating() {
            ValidationResult valRes = ValidationResult.Success;
            if(LibString.IsNullOrEmpty(NombreMovimientoDeUnaCuenta)) {
                valRes  = new ValidationResult("El valor del campo nombre de informe de Movimiento De Una Cuenta es requerido.");
            }
           return valRes;
       }

        /// <summary>
        /// Same rule for the voucher journal report name; named by the attribute on
        /// NombreDiarioDeComprobante.
        /// </summary>
        private ValidationResult DiarioDeComprobanteValidating() {
            ValidationResult valRes = ValidationResult.Success;
            if(LibString.IsNullOrEmpty(NombreDiarioDeComprobante)) {
                valRes  = new ValidationResult("El valor del campo nombre de informe de Diario De Comprobante es requerido.");
            }
           return valRes;
       }
        #endregion //Validaciones
    }
}
