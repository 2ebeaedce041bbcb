/*
 * View model for editing one local currency record. Each property reads from and writes to the
 * wrapped MonedaLocal, and the attributes on each property declare its required-field message, its
 * grid column and, for the two validity dates, a custom validator. A setter marks the record dirty
 * and raises a change notification only when the value really changes. The property-name constants
 * are used both for those notifications and as parameter names when the record is reloaded by its
 * country and currency codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Validation;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class MonedaLocalViewModel : LibInputViewModel<MonedaLocal> {
        #region Properties

        #region Propiedades Mapeadas

        #region CodigoPais

        /// <summary>
        /// This name is used in change notifications and as the CodigoPais parameter name in
        /// FindCurrentRecord.
        /// </summary>
        public const string CodigoPaisPropertyName = "CodigoPais";

        [LibRequired(ErrorMessage = "El campo Código de País es requerido.")]
        [LibGridColum("Código de País", Width = 180, WidthForPrinting = 20)]
        public string CodigoPais {
            get { return Model.CodigoPais; }
            set {
                // The comparison keeps a no-op assignment from setting IsDirty; the same guard
                // repeats in every mapped setter below.
                if (Model.CodigoPais != value) {
                    Model.CodigoPais = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPaisPropertyName);
                }
            }
        }

        #endregion //CodigoPais

        #region CodigoMoneda

        public const string CodigoMonedaPropertyName = "CodigoMoneda";

        [LibRequired(ErrorMessage = "El campo Código de Moneda es requerido.")]
        [LibGridColum("Código de Moneda", Width = 200, WidthForPrinting = 20)]
        public string CodigoMoneda {
            get { return Model.CodigoMoneda; }
            set {
                if (Model.CodigoMoneda != value) {
                    Model.CodigoMoneda = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoMonedaPropertyName);
                }
            }
        }

        #endregion //CodigoMoneda

        #region FactorDeConversion

        public const string FactorDeConversionPropertyName = "FactorDeConversion";

        [LibRequired(ErrorMessage = "El campo Factor de Conversión es requerido.")]
        [LibGridColum("Factor de Conversión", eGridColumType.Decimal, Width = 160, BindingStringFormat = "N3", IsForSearch = false)]
        public decimal FactorDeConversion {
            get { return Model.FactorDeConversion; }
            set {
                if (Model.FactorDeConversion != value) {
                    Model.FactorDeConversion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FactorDeConversionPropertyName);
                }
            }
        }

        #endregion //FactorDeConversion


        #region NumeroDeDecimales

        public const string NumeroDeDecimalesPropertyName = "NumeroDeDecimales";

        /// <summary>
        /// Has no validation or grid attributes, unlike the fields above.
        /// </summary>
        public int NumeroDeDecimales {
            get { return Model.NumeroDeDecimales; }
            set {
                if (Model.NumeroDeDecimales != value) {
                    Model.NumeroDeDecimales = value;
                    IsDirty = true;
                    RaisePropertyChanged(NumeroDeDecimalesPropertyName);
                }
            }
        }

        #endregion //NumeroDeDecimales

        #region CodigoDeMonedaAnterior

        public const string CodigoDeMonedaAnteriorPropertyName = "CodigoDeMonedaAnterior";

        [LibRequired(ErrorMessage = "El campo Código de Moneda Anterior es requerido.")]
        [LibGridColum("Código de Moneda Anterior", IsForSearch = false)]
        public string CodigoDeMonedaAnterior {
            get { return Model.CodigoDeMonedaAnterior; }
            set {
                if (Model.CodigoDeMonedaAnterior != value) {
                    Model.CodigoDeMonedaAnterior = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoDeMonedaAnteriorPropertyName);
                }
            }
        }

        #endregion //CodigoDeMonedaAnterior

        #region FechaDeVigenciaDesde

        public const string FechaDeVigenciaDesdePropertyName = "FechaDeVigenciaDesde";

        [LibRequired(ErrorMessage = "El campo Fecha de Vigencia Desde es requerido.")]
        [LibCustomValidation("FechaDeVigenciaDesdeValidating")]
        [LibGridColum("Fecha de Vigencia Desde", eGridColumType.Date, Width = 160, IsForSearch = false)]
        public DateTime FechaDeVigenciaDesde {
            get { return Model.FechaDeVigenciaDesde; }
            set {
                if (Model.FechaDeVigenciaDesde != value) {
                    Model.FechaDeVigenciaDesde = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaDeVigenciaDesdePropertyName);
                }
            }
        }

        #endregion //FechaDeVigenciaDesde

        #region FechaDeVigenciaHasta

        public const string FechaDeVigenciaHastaPropertyName = "FechaDeVigenciaHasta";

        [LibRequired(ErrorMessage = "El campo Fecha de Vigencia Hasta es requerido.")]
        [LibCustomValidation("FechaDeVigenciaHastaValidating")]
        [LibGridColum("Fecha de Vigencia Hasta", eGridColumType.Date, Width = 160, IsForSearch = false)]
        public DateTime FechaDeVigenciaHasta {
            get { return Model.FechaDeVigenciaHasta; }
            set {
                if (Model.FechaDeVigenciaHasta != value) {
                    Model.FechaDeVigenciaHasta = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaDeVigenciaHastaPropertyName);
                }
            }
        }

        #endregion //FechaDeVigenciaHasta

        #region MostrarEtiquetaMoneda
        /// <summary>
        /// Writes the model's boolean form directly. Unlike the other setters, it neither sets
        /// IsDirty nor raises a change notification.
        /// </summary>
        public bool MostrarEtiquetaMoneda {
            get { return Model.MostrarEtiquetaMonedaAsBool; }
            set {
                if (Model.MostrarEtiquetaMonedaAsBool != value) {
                    Model.MostrarEtiquetaMonedaAsBool = value;
                }
            }
        }

        #endregion //MostrarEtiquetaMoneda

        #region NombreOperador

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

		#endregion //NombreOperador

        #region FechaUltimaModificacion

        /// <summary>
        /// Like NombreOperador, this property carries no validation or grid attributes.
        /// </summary>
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

        #endregion //FechaUltimaModificacion

        #region Propiedades de Lectura

        public override string ModuleName {
            get { return "Moneda Local"; }
        }
        #endregion //Propiedades de Lectura

        #endregion //Propiedades Mapeadas

        #endregion //Properties

        #region Constructores

        /// <summary>
        /// A new record starts from an empty MonedaLocal in Insertar mode.
        /// </summary>
        public MonedaLocalViewModel()
            : this(new MonedaLocal(), eAccionSR.Insertar) {
        }

        public MonedaLocalViewModel(MonedaLocal initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }
        #endregion //Constructores

        #region Metodos Generados

        protected override void InitializeLookAndFeel(MonedaLocal valModel) {
            base.InitializeLookAndFeel(valModel);            
        }

        /// <summary>
        /// Reloads the stored row by its two key fields through the MonedaLocalGET call. Each code
        /// is sent as an input string of length 4, and the method returns null when valModel is
        /// null or no row matches.
        /// </summary>
        protected override MonedaLocal FindCurrentRecord(MonedaLocal valModel) {            
            if (valModel == null) {
                return null;
            }
            LibGpParams myParams = new LibGpParams();
            myParams.AddInString(MonedaLocalViewModel.CodigoPaisPropertyName, valModel.CodigoPais, 4);            
            myParams.AddInString(MonedaLocalViewModel.CodigoMonedaPropertyName, valModel.CodigoMoneda, 4);            
            return BusinessComponent.GetData(eProcessMessageType.Message, "MonedaLocalGET", myParams.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<MonedaLocal>, IList<MonedaLocal>> GetBusinessComponent() {
            return new clsMonedaLocalNav();
        }

        /// <summary>
        /// Deleting and viewing skip the check, since those actions enter no date. For other
        /// actions, LibDefGen decides whether the date passes the entry limit; if not, its tooltip
        /// message becomes the validation error.
        /// </summary>
        private ValidationResult FechaDeVigenciaDesdeValidating() {
            ValidationResult result = ValidationResult.Success;
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Consultar) {
                return ValidationResult.Success;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(this.FechaDeVigenciaDesde, false, Action)) {
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha de Vigencia Desde"));
            }
            return result;
        }

        /// <summary>
        /// Same rule as FechaDeVigenciaDesdeValidating, applied to the end date with its own field
        /// label in the message.
        /// </summary>
        private ValidationResult FechaDeVigenciaHastaValidating() {
            ValidationResult result = ValidationResult.Success;
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Consultar) {
                return ValidationResult.Success;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(this.FechaDeVigenciaHasta, false, Action)) {
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha de Vigencia Hasta"));
            }
            return result;
        }
        #endregion //Metodos Generados
    }
}
