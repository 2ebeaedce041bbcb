/*
 * Creates and edits an auxiliary record within the current period. Grid column attributes shape
 * list display, and the RIF/NIT labels, RIF length and passport visibility switch when the country
 * is Ecuador. The type drives the code: on insert, changing the type asks the business component's
 * "ProximoCodigo" query for the next code. InitializeLookAndFeel fills an empty code and, when the
 * running product is not WinCont, forces the type to Empleado on insert and edit. The offered
 * types narrow by product and action. Validation compares the current type with the one captured
 * at load time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AuxiliarViewModel : LibInputViewModelMfc<Auxiliar> {
        #region Constructores
        public AuxiliarViewModel()
            : this(new Auxiliar(), eAccionSR.Insertar) {
        }

        public AuxiliarViewModel(Auxiliar initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            // The period always comes from Mfc "Periodo", overriding whatever initModel carried.
            Model.ConsecutivoPeriodo = Mfc.GetInt("Periodo");
            DefaultFocusedPropertyName = TipodeAuxiliarPropertyName;
        }
        #endregion //Constructores

        #region Propiedades

        public override string ModuleName {
            get { return "Auxiliar"; }
        }
        /// <summary>
        /// ConsecutivoPeriodo and Consecutivo write the model without dirty tracking or
        /// notification; they are the key FindCurrentRecord sends to AuxiliarGET.
        /// </summary>
        public int ConsecutivoPeriodo {
            get { return Model.ConsecutivoPeriodo; }
            set {
                if (Model.ConsecutivoPeriodo != value) {
                    Model.ConsecutivoPeriodo = value;
                }
            }
        }

        public int Consecutivo {
            get { return Model.Consecutivo; }
            set {
                if (Model.Consecutivo != value) {
                    Model.Consecutivo = value;
                }
            }
        }
        public const string TipodeAuxiliarPropertyName = "TipodeAuxiliar";
        [LibCustomValidation("TipodeAuxiliarValidating")]
        [LibRequired(ErrorMessage = "El campo Tipo de Auxiliar es requerido.")]
        [LibGridColum("Tipo de Auxiliar", eGridColumType.Enum, PrintingMemberPath = "TipodeAuxiliarStr")]
        public eGrupoAuxiliar TipodeAuxiliar {
            get { return Model.TipodeAuxiliarAsEnum; }
            set {
                if (Model.TipodeAuxiliarAsEnum != value) {                    
                    // The model is updated before the code is regenerated because
                    // GenerarProximoCodigo reads Model.TipodeAuxiliarAsDB; reversing the order
                    // would fetch the next code for the old type.
                    Model.TipodeAuxiliarAsEnum = value;
                    // Only an insert regenerates the code: switching from Cliente to Proveedor
                    // replaces the code with the next Proveedor code, while an edit keeps the
                    // stored code.
                    if (Action == eAccionSR.Insertar) {
                        Codigo = GenerarProximoCodigo();
                    }
                    IsDirty = true;
                    RaisePropertyChanged(TipodeAuxiliarPropertyName);
                }
            }
        }
        /// <summary>
        /// The type as loaded, captured in InitializeLookAndFeel; TipodeAuxiliarValidating compares
        /// against it to block moving a grouped record to SinGrupo.
        /// </summary>
        eGrupoAuxiliar TipodeAuxiliarInicial;
        public const string CodigoPropertyName = "Codigo";
        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código")]
        public string Codigo {
            get { return Model.Codigo; }
            set {
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        public const string NombrePropertyName = "Nombre";
        [LibRequired(ErrorMessage="El campo Nombre es requerido.")]
        [LibGridColum("Nombre", Width = 300)]
        public string Nombre {
            get { return Model.Nombre; }
            set {
                if (Model.Nombre != value) {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombrePropertyName);
                }
            }
        }

        public const string NoRifPropertyName = "NoRif";
        [LibGridColum("Nro Rif", IsLocalizable = true, HeaderEc = "Nro RUC")]
        public string NoRif { //NoRif
            get { return Model.NoRif; }
            set {
                if (Model.NoRif != value) {
                    Model.NoRif = value;
                    IsDirty = true;
                    RaisePropertyChanged(NoRifPropertyName);
                }
            }
        }

        public const string NoRifLabelPropertyName = "NoRifLabel";
        public string NoRifLabel {
            // Ecuador shows "Nro RUC" and every other country "Nro Rif"; NoRifLength follows the
            // same switch, 13 versus 10.
            get { return LibDefGen.ProgramInfo.IsCountryEcuador() ? "Nro RUC" : "Nro Rif"; }
        }

        public const string NoRifLengthPropertyName = "NoRifLength";
        public int NoRifLength {
            get { return LibDefGen.ProgramInfo.IsCountryEcuador() ? 13 : 10; }
        }

        public const string NoNitPropertyName = "NoNit";
        [LibGridColum("Nro Nit", IsLocalizable = true, HeaderEc = "Nro CI")]
        public string NoNit { //NoNit
            get { return Model.NoNit; }
            set {
                if (Model.NoNit != value) {
                    Model.NoNit = value;
                    IsDirty = true;
                    RaisePropertyChanged(NoNitPropertyName);
                }
            }
        }

        public const string NoNitLabelPropertyName = "NoNitLabel";
        public string NoNitLabel {
            get { return LibDefGen.ProgramInfo.IsCountryEcuador() ? "Nro CI" : "Nro Nit"; }
        }
        public const string numeroPasaportePropertyName = "numeroPasaporte";
        [LibGridColum("Nro Pasaporte")]
        public string numeroPasaporte {
            get { return Model.numeroPasaporte; }
            set {
                if (Model.numeroPasaporte != value) {
                    Model.numeroPasaporte = value;
                    IsDirty = true;
                    RaisePropertyChanged(numeroPasaportePropertyName);
                }
            }
        }
        public const string NombreOperadorPropertyName = "NombreOperador";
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

        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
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

        public const string IsFocusedTipodeAuxiliarPropertyName = "IsFocusedTipodeAuxiliar";
        #endregion //Propiedades

        #region Propiedades de Sólo Lectura
        public eGrupoAuxiliar[] ArrayGrupoAuxiliar {
            get {
                // Outside WinCont, insert offers only Empleado, edit offers Empleado and SinGrupo,
                // and any other action gets every value. Inside WinCont, insert offers Cliente,
                // Proveedor and Empleado, and other actions get every value.
                if (!LibDefGen.IsProduct(LibProduct.GetInitialsWinCont())) {
                    if (Action == eAccionSR.Insertar) {
                        return new List<eGrupoAuxiliar>() { eGrupoAuxiliar.Empleado }.ToArray();
                    }
                    else if (Action == eAccionSR.Editar) {
                        return new List<eGrupoAuxiliar>() { eGrupoAuxiliar.Empleado, eGrupoAuxiliar.SinGrupo }.ToArray();
                    }
                    return LibEnumHelper<eGrupoAuxiliar>.GetValuesInArray();
                }
                else {
                    if (Action == eAccionSR.Insertar) {
                        return new List<eGrupoAuxiliar>() { eGrupoAuxiliar.Cliente, eGrupoAuxiliar.Proveedor, eGrupoAuxiliar.Empleado }.ToArray();
                    }
                    return LibEnumHelper<eGrupoAuxiliar>.GetValuesInArray();
                }
            }
        }

        public bool IsVisibleNoPasaporte {
            // The passport field is shown only when the country is Ecuador.
            get { return LibDefGen.ProgramInfo.IsCountryEcuador(); }
        }
        #endregion //Propiedades de Sólo Lectura

        #region Comandos

        #endregion //Comandos

        #region Métodos

        protected override void InitializeLookAndFeel(Auxiliar valModel) {
            // The period is set on valModel before the base call, so base initialization and the
            // code query below see the current period.
            valModel.ConsecutivoPeriodo = Mfc.GetInt("Periodo");
            base.InitializeLookAndFeel(valModel);
            // Captured after the base load but before the forced Empleado below, so it keeps the
            // loaded type rather than the forced one.
            TipodeAuxiliarInicial = TipodeAuxiliar;
            // A code is generated only when LibString.IsNullOrEmpty, with its second argument
            // true, reports it empty, and it is based on the type held at this point. If the next
            // step changes the type during an insert, the setter generates the code again.
            if (LibString.IsNullOrEmpty(Codigo, true)) {
                Codigo = GenerarProximoCodigo();
            }
            // Outside WinCont, insert and edit always end with type Empleado. The setter does
            // nothing when the type is already Empleado and regenerates the code only on insert.
            if (!LibDefGen.IsProduct(LibProduct.GetInitialsWinCont())) {
                if(Action == eAccionSR.Insertar || Action == eAccionSR.Editar) {
                    TipodeAuxiliar = eGrupoAuxiliar.Empleado;
                }
            }
        }

        protected override Auxiliar FindCurrentRecord(Auxiliar valModel) {
            // A null model yields null; otherwise AuxiliarGET is queried by period and
            // consecutive, and the first row is returned, or null.
            if (valModel == null) {
                return null;
            }
            LibGpParams gPar = new LibGpParams();
            gPar.AddInInteger("ConsecutivoPeriodo", valModel.ConsecutivoPeriodo);
            gPar.AddInInteger("Consecutivo", valModel.Consecutivo);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "AuxiliarGET", gPar.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<Auxiliar>, IList<Auxiliar>> GetBusinessComponent() {
            return new clsAuxiliarNav();
        }
        /// <summary>
        /// Queries "ProximoCodigo" with the model's period and a one-character type in database
        /// form, then reads the Codigo property from the returned XML. The result therefore depends
        /// on both values already set in the model.
        /// </summary>
        private string GenerarProximoCodigo() {
            LibGpParams gPar = new LibGpParams();
            gPar.AddInInteger("ConsecutivoPeriodo", Model.ConsecutivoPeriodo);
            gPar.AddInString(AuxiliarViewModel.TipodeAuxiliarPropertyName, Model.TipodeAuxiliarAsDB, 1);
            return LibXml.GetPropertyString(BusinessComponent.QueryInfo(eProcessMessageType.QueryInfo, "ProximoCodigo", gPar.Get()), CodigoPropertyName);
        }

        private ValidationResult TipodeAuxiliarValidating() {
            ValidationResult vResult = ValidationResult.Success;
            // Only insert, copy and edit are checked; every other action passes.
            if (Action != eAccionSR.Insertar && Action != eAccionSR.Copiar && Action != eAccionSR.Editar) {
                return ValidationResult.Success;
            }
            // Only an edit is restricted: a record loaded as Cliente and changed to SinGrupo
            // fails, while a record loaded as SinGrupo may stay SinGrupo. Insert and copy always
            // pass this rule.
            if (Action==eAccionSR.Editar && TipodeAuxiliarInicial != eGrupoAuxiliar.SinGrupo && TipodeAuxiliar == eGrupoAuxiliar.SinGrupo) {
                vResult = new ValidationResult("No puede cambiar el Tipo de Auxiliar a \"Sin Grupo\"");
            }
            return vResult;
        }
        #endregion //Métodos
    } //End of class AuxiliarViewModel

} //End of namespace Cyretra.Contab.Uil.WinCont
