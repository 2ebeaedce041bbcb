/*
 * Edits a single ValorUT record: each bindable property reads and writes the wrapped Model, and
 * only when the value really changes does it set IsDirty and raise change notification. The
 * currency code is tied to a FkMonedaViewModel connection. Picking a record through
 * ChooseCodigoMonedaCommand sets both the code and the connection, clearing either one clears the
 * other, and ReloadRelatedConnections rebuilds the connection from the stored code. Records are
 * read back through clsValorUTNav by calling "ValorUTGET" with FechaEnGacetaOficial as the only
 * key. Private validating methods, named in LibCustomValidation attributes, check the dates
 * against a date limit and their order, and require a positive amount.
 */
using System;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Comun.Ccl.TablasLey;
using Cyretra.Comun.Brl.TablasLey;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.TablasLey.ViewModel{
    public class ValorUTViewModel:LibInputViewModel<ValorUT>{
        #region Constantes
        /// <summary>
        /// These names are passed to RaisePropertyChanged, and FechaEnGacetaOficialPropertyName is
        /// also the parameter name in FindCurrentRecord, so each must stay equal to its property
        /// name.
        /// </summary>
        public const string FechaEnGacetaOficialPropertyName = "FechaEnGacetaOficial";
        public const string FechaDeInicioDeVigenciaPropertyName = "FechaDeInicioDeVigencia";
        public const string MontoUnidadTributariaPropertyName = "MontoUnidadTributaria";
        public const string CodigoMonedaPropertyName = "CodigoMoneda";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes
        #region Variables
        /// <summary>
        /// Holds the chosen currency record; null means no currency is linked, and the
        /// ConexionCodigoMoneda setter then empties CodigoMoneda.
        /// </summary>
        private Cyretra.Comun.Uil.TablasGen.ViewModel.FkMonedaViewModel _ConexionCodigoMoneda = null;
        #endregion //Variables
        #region Propiedades
        public override string ModuleName{
            get{
                return "Unidad Tributaria";
            }
        }


        /// <summary>
        /// The string equals the name of the private method FechaEnGacetaOficialValidating further
        /// down.
        /// </summary>
        [LibCustomValidation("FechaEnGacetaOficialValidating")]
        [LibGridColum("Fecha en Gaceta Oficial", eGridColumType.Date, Width = 200)]
        public DateTime FechaEnGacetaOficial{
            get{
                return Model.FechaEnGacetaOficial;
            }
            set{
                // Comparing first means a binding that writes back the same value neither marks
                // the record dirty nor raises a notification; the other setters follow the same
                // pattern.
                if(Model.FechaEnGacetaOficial!=value){
                    Model.FechaEnGacetaOficial = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaEnGacetaOficialPropertyName);
                }
            }
        }

        [LibCustomValidation("FechaDeInicioDeVigenciaValidating")]
        [LibGridColum("Fecha Inicio de Vigencia", eGridColumType.Date, Width = 200)]
        public DateTime FechaDeInicioDeVigencia{
            get{
                return Model.FechaDeInicioDeVigencia;
            }
            set{
                if(Model.FechaDeInicioDeVigencia!=value){
                    Model.FechaDeInicioDeVigencia = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaDeInicioDeVigenciaPropertyName);
                }
            }
        }

        [LibCustomValidation("MontoUnidadTributariaValidating")]
        [LibGridColum("Monto Unidad Tributaria", eGridColumType.Monetario, Width = 200, BindingStringFormat = "N4")]
        public decimal MontoUnidadTributaria{
            get{
                return Model.MontoUnidadTributaria;
            }
            set{
                if(Model.MontoUnidadTributaria!=value){
                    Model.MontoUnidadTributaria = value;
                    IsDirty = true;
                    RaisePropertyChanged(MontoUnidadTributariaPropertyName);
                }
            }
        }

        public string CodigoMoneda{
            get{
                return Model.CodigoMoneda;
            }
            set{
                if(Model.CodigoMoneda!=value){
                    Model.CodigoMoneda = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoMonedaPropertyName);
                    // Clearing the code also drops the connection, and the two setters settle.
                    // Tracing CodigoMoneda = null with a connection set: the connection becomes
                    // null, its setter assigns string.Empty, and this setter runs again because
                    // null differs from "". The next pass sets the connection to null, which is a
                    // no-op, and assigns "" again, which now matches, so it stops.
                    if (LibString.IsNullOrEmpty(CodigoMoneda, true)){
                        ConexionCodigoMoneda = null;
                    }
                }
            }
        }

        public string NombreOperador{
            get{
                return Model.NombreOperador;
            }
            set{
                if(Model.NombreOperador!=value){
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public DateTime FechaUltimaModificacion{
            get{
                return Model.FechaUltimaModificacion;
            }
            set{
                if(Model.FechaUltimaModificacion!=value){
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        public Cyretra.Comun.Uil.TablasGen.ViewModel.FkMonedaViewModel ConexionCodigoMoneda{
            get{
                return _ConexionCodigoMoneda;
            }
            set{
                if(_ConexionCodigoMoneda!=value){
                    _ConexionCodigoMoneda = value;
                    // This raises the CodigoMoneda name, not a connection name, so controls bound
                    // to the code refresh when the linked record changes.
                    RaisePropertyChanged(CodigoMonedaPropertyName);
                }
                // This check sits outside the change test, so assigning null always forces
                // CodigoMoneda to empty, even when the connection was already null.
                if(_ConexionCodigoMoneda==null){
                    CodigoMoneda = string.Empty;
                }
            }
        }

        /// <summary>
        /// Its parameter is the text typed in the currency field. It is created in
        /// InitializeCommands, which is why the setter is private.
        /// </summary>
        public RelayCommand<string> ChooseCodigoMonedaCommand
        {
            get;
            private set;
        }

        #endregion //Propiedades
        #region Constructores
        /// <summary>
        /// Starts on a new, empty ValorUT in NAVEGAR mode.
        /// </summary>
        public ValorUTViewModel()
                : this(new ValorUT(), eAccionSR.NAVEGAR) {
        }
        public ValorUTViewModel(ValorUT initModel, eAccionSR initAction)
                : base(initModel, initAction) {
            // InitializeLookAndFeel moves focus to this property after setting the default
            // currency.
            DefaultFocusedPropertyName = FechaEnGacetaOficialPropertyName;
        }
        #endregion //Constructores
        #region Metodos Generados

        protected override void InitializeLookAndFeel(ValorUT valModel){
            base.InitializeLookAndFeel(valModel);
            // A record without a currency code starts with this one, before focus moves to the first field.
            if (LibString.IsNullOrEmpty(CodigoMoneda, true)) {
                CodigoMoneda = "VEF";
            }
            RaiseMoveFocus(DefaultFocusedPropertyName);
        }
        /// <summary>
        /// Reloads the record using only FechaEnGacetaOficial as the key. When no row is returned
        /// the result is null, and a null model returns null without calling the business
        /// component.
        /// </summary>
        protected override ValorUT FindCurrentRecord(ValorUT valModel){
            if (valModel==null){
                return null;
            } else {
               LibGpParams paramRecordInfo = new LibGpParams();
               paramRecordInfo.AddInDateTime(ValorUTViewModel.FechaEnGacetaOficialPropertyName, valModel.FechaEnGacetaOficial);
               return BusinessComponent.GetData(eProcessMessageType.SpName, "ValorUTGET", paramRecordInfo.Get()).FirstOrDefault();
            }
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<ValorUT>, System.Collections.Generic.IList<ValorUT>> GetBusinessComponent() {
            return new clsValorUTNav();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ChooseCodigoMonedaCommand = new RelayCommand<string>(ExecuteChooseCodigoMonedaCommand);
        }

        /// <summary>
        /// If the "Moneda" lookup for the current code yields null, the ConexionCodigoMoneda setter
        /// empties CodigoMoneda.
        /// </summary>
        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            ConexionCodigoMoneda = this.FirstConnectionRecordOrDefault<Cyretra.Comun.Uil.TablasGen.ViewModel.FkMonedaViewModel>("Moneda", LibSearchCriteria.CreateCriteria("Codigo", CodigoMoneda));
        }

        /// <summary>
        /// A null text becomes empty before the criteria are built. The search is limited to
        /// currencies with Activa true. A chosen record copies its Codigo into CodigoMoneda, and a
        /// null result empties the code.
        /// </summary>
        private void ExecuteChooseCodigoMonedaCommand(string valCodigo) {
            try {
               if (valCodigo==null) {
                   valCodigo = string.Empty;
               }
               LibSearchCriteria paramFieldsCodigoAndDescripcion = LibSearchCriteria.CreateCriteriaFromText("Codigo", valCodigo);
               LibSearchCriteria paramExtraFilters = LibSearchCriteria.CreateCriteria("Activa", true); 
               ConexionCodigoMoneda = this.ChooseRecord<Cyretra.Comun.Uil.TablasGen.ViewModel.FkMonedaViewModel>("Moneda", paramFieldsCodigoAndDescripcion, paramExtraFilters, string.Empty);
               if (ConexionCodigoMoneda != null) {
                   CodigoMoneda = ConexionCodigoMoneda.Codigo;
               } else {
                   CodigoMoneda = string.Empty;
               }
            } catch (AccessViolationException) {
               throw;
            } catch (Exception exception) {
               LibMessages.RaiseError.ShowError(exception, ModuleName);
            }
        }


        #endregion //Metodos Generados

        #region Miembros de IDataErrorInfo

        /// <summary>
        /// While inserting or duplicating, the date-limit check is skipped; in every other action
        /// the date is compared with LibDefGen's limit for entering data.
        /// </summary>
        private ValidationResult FechaEnGacetaOficialValidating() {
            var result = ValidationResult.Success;
            if (Action==eAccionSR.INSERTAR||Action==eAccionSR.DUPLICAR) {
                return ValidationResult.Success;
            }
            if(LibDefGen.DateIsGreaterThanDateLimitForEnterData(FechaEnGacetaOficial, false, Action)){
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha en Gaceta Oficial"));
            }
            return result;
        }

        private ValidationResult FechaDeInicioDeVigenciaValidating() {
            var result = ValidationResult.Success;
            // The order check runs only when the date-limit test does not fail, so at most one
            // message is shown. For example, a start of vigencia on 1 March and a gazette date of
            // 15 March gives the order error, while equal dates pass.
            if(Action!=eAccionSR.INSERTAR&&Action!=eAccionSR.DUPLICAR&&LibDefGen.DateIsGreaterThanDateLimitForEnterData(FechaDeInicioDeVigencia, false, Action)){
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha Inicio de Vigencia"));
            } else {
               if (FechaDeInicioDeVigencia<FechaEnGacetaOficial) {
                  result = new ValidationResult("Fecha de Inicio de Vigencia no puede ser menor que la Fecha Gaceta Oficial");
               }
            }
            return result;
        }

        private ValidationResult MontoUnidadTributariaValidating() {
            var result = ValidationResult.Success;
            // Zero and negative amounts fail. The smallest value the N4 grid format shows, 0.0001,
            // passes.
            if (MontoUnidadTributaria <= 0) {
              result = new ValidationResult("El Monto debe ser mayor a cero (0)");
            }
            return result;
        }
        #endregion //Miembros de IDataErrorInfo
    }
}
