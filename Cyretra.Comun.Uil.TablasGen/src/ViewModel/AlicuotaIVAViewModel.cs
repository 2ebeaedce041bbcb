/*
 * Wraps one VAT rate record for editing, passing each property through to the model while marking
 * the form dirty and raising change notices. Attributes on each property name its validation
 * method and its grid column. The general rate and the air-fare percentage must lie in an
 * inclusive 1 to 100 range, while rates 2 and 3 may be 0 or lie in that range. Range checks are
 * skipped while only viewing, and the air-fare check is also skipped when that field is hidden.
 * Records are found by start-of-validity date through a stored procedure, and a create that hits a
 * duplicate key shows a specific alert and keeps the form open.
 */
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class AlicuotaIVAViewModel : LibInputViewModel<AlicuotaIVA> {
        #region Constantes
        /// <summary>
        /// These names are passed to RaisePropertyChanged, and the manager uses one of them for
        /// ordering, so they must match the property names exactly.
        /// </summary>
        public const string FechaDeInicioDeVigenciaPropertyName = "FechaDeInicioDeVigencia";
        public const string MontoAlicuotaGeneralPropertyName = "MontoAlicuotaGeneral";
        public const string MontoAlicuota2PropertyName = "MontoAlicuota2";
        public const string MontoAlicuota3PropertyName = "MontoAlicuota3";
        public const string PorcentajePasajeAereoPropertyName = "PorcentajePasajeAereo";
        #endregion //Constantes

        #region Propiedades

        #region Programmer

        public override string ModuleName {
            get { return "Alícuota IVA"; }
        }

        [LibCustomValidation(nameof(FechaDeInicioDeVigenciaValidating))]
        [LibGridColum("Inicio vigencia", eGridColumType.TwoMonthsLeadingDash, WidthForPrinting = 16)]
        public DateTime FechaDeInicioDeVigencia {
            get { return Model.FechaDeInicioDeVigencia; }
            set {
                // Assigning an unchanged value does nothing, so it neither marks the record dirty
                // nor raises a change notice.
                if (Model.FechaDeInicioDeVigencia != value) {
                    Model.FechaDeInicioDeVigencia = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaDeInicioDeVigenciaPropertyName);
                }
            }
        }

        [LibCustomValidation(nameof(IsValidPorcentajeAlicuotaGeneral))]
        [LibGridColum("Alíc. General", eGridColumType.Money, Alignment = eTextAlignment.Center, WidthForPrinting = 13)] 
        public decimal MontoAlicuotaGeneral {
            get { return Model.MontoAlicuotaGeneral; }
            set {
                if (Model.MontoAlicuotaGeneral != value) {
                    Model.MontoAlicuotaGeneral = value;
                    IsDirty = true;
                    RaisePropertyChanged(MontoAlicuotaGeneralPropertyName);
                }
            }
        }

        [LibCustomValidation(nameof(IsValidPorcentajeAlicuota2))]
        [LibGridColum("Alíc. No. 2", eGridColumType.Money, Alignment = eTextAlignment.Center, WidthForPrinting = 11)]
        public decimal MontoAlicuota2 {
            get { return Model.MontoAlicuota2; }
            set {
                if (Model.MontoAlicuota2 != value) {
                    Model.MontoAlicuota2 = value;
                    IsDirty = true;
                    RaisePropertyChanged(MontoAlicuota2PropertyName);
                }
            }
        }

        [LibCustomValidation(nameof(IsValidPorcentajeAlicuotaTres))]
        [LibGridColum("Alíc. No. 3", eGridColumType.Money, Alignment = eTextAlignment.Center, WidthForPrinting = 11)]
        public decimal MontoAlicuota3 {
            get { return Model.MontoAlicuota3; }
            set {
                if (Model.MontoAlicuota3 != value) {
                    Model.MontoAlicuota3 = value;
                    IsDirty = true;
                    RaisePropertyChanged(MontoAlicuota3PropertyName);
                }
            }
        }        

        /// <summary>
        /// The manager removes this column by its display member path when the product flag is set,
        /// and in that case the validator skips the value.
        /// </summary>
        [LibCustomValidation(nameof(IsValidPorcentajePasajeAereo))]
        [LibGridColum("Pasaje Aéreo  ", eGridColumType.Money, Alignment = eTextAlignment.Center, WidthForPrinting = 14)]
        public decimal PorcentajePasajeAereo {
            get { return Model.PorcentajePasajeAereo; }
            set {
                if (Model.PorcentajePasajeAereo != value) {
                    Model.PorcentajePasajeAereo = value;
                    IsDirty = true;
                    RaisePropertyChanged(PorcentajePasajeAereoPropertyName);
                }
            }
        }        

        #endregion //Programmer

        #endregion //Propiedades
        /// <summary>
        /// This is the same product check as the manager's; each view model computes its own copy
        /// when it is constructed.
        /// </summary>
        private bool vIsSaw = LibCyretra.Aos.DefGen.LibDefGen.IsProduct(LibCyretra.Aos.DefGen.LibProduct.GetInitialsSaw());
        /// <summary>
        /// With no arguments the view model opens an empty record in Consultar mode, in which the
        /// range validators pass any value.
        /// </summary>
        public AlicuotaIVAViewModel()
            : this(new AlicuotaIVA(), eAccionSR.Consultar) {
        }
        public AlicuotaIVAViewModel(AlicuotaIVA initModel, eAccionSR initAction) : base(initModel, initAction) {
         DefaultFocusedPropertyName = FechaDeInicioDeVigenciaPropertyName;
        }
        /// <summary>
        /// Visible exactly when the product flag is clear; the air-fare validator reads this to
        /// decide whether to check the value.
        /// </summary>
        public bool IsVisiblePorcentajePasajeAereo {
            get {
                if (!vIsSaw) {
                    return true;
                } else {
                    return false;
                }
            }
        }
        protected override void InitializeLookAndFeel(Cyretra.Comun.Ccl.TablasGen.AlicuotaIVA valModel) {
            base.InitializeLookAndFeel(valModel);
        }
        /// <summary>
        /// Rereads the record by start date alone: the date is sent as the single parameter of the
        /// AlicuotaIVAGET procedure and the first row returned is used, or null when none comes
        /// back. A null model returns null without querying.
        /// </summary>
        protected override AlicuotaIVA FindCurrentRecord(AlicuotaIVA valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams gp = new LibGpParams();            
            gp.AddInDateTime(FechaDeInicioDeVigenciaPropertyName, valModel.FechaDeInicioDeVigencia);
            return this.BusinessComponent.GetData(eProcessMessageType.SpName, "AlicuotaIVAGET", gp.Get()).FirstOrDefault();
        }

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<System.Collections.Generic.IList<AlicuotaIVA>, System.Collections.Generic.IList<AlicuotaIVA>> GetBusinessComponent() {
            return new clsAlicuotaIVANav();
        }        

        /// <summary>
        /// Update and delete skip the date check entirely. For other actions the library decides
        /// whether the date is past the allowed entry limit and, if so, builds the message from the
        /// field name.
        /// </summary>
        private ValidationResult FechaDeInicioDeVigenciaValidating() {
            ValidationResult result = ValidationResult.Success;
            if (Action == eAccionSR.Actualizar || Action == eAccionSR.Eliminar) {
                return ValidationResult.Success;
            }
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(FechaDeInicioDeVigencia, false, Action)) {
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha De Inicio De Vigencia"));
            }
            return result;
        }

        private ValidationResult IsValidPorcentajeAlicuotaGeneral() {
            ValidationResult result = ValidationResult.Success;
            // The range is checked on the actions that save, not while only viewing. Both bounds
            // are inclusive: 1 and 100 pass and 0.5 fails, even though the message says "greater
            // than 1".
            if (Action != eAccionSR.Consultar) {
                if (MontoAlicuotaGeneral < 1 || MontoAlicuotaGeneral > 100) {
                    result = new ValidationResult(" El monto de la alícuota general debe ser mayor a 1 y menor a 100. ");
                }
            }
            return result;
        }

        private ValidationResult IsValidPorcentajePasajeAereo() {
            ValidationResult result = ValidationResult.Success;
            // Both conditions must hold for the check to run: the action is not Consultar and the
            // field is visible.
            if (Action != eAccionSR.Consultar) {
                if (IsVisiblePorcentajePasajeAereo) {
                    // With the product flag set this check never runs, so any value passes, 0
                    // included.
                    if (PorcentajePasajeAereo < 1 || PorcentajePasajeAereo > 100) {
                        result = new ValidationResult(" El monto del porcentaje pasaje aéreo debe ser mayor a 1 y menor a 100. ");
                    }
                }
            }
            return result;
        }

        private ValidationResult IsValidPorcentajeAlicuotaTres() {
            ValidationResult result = ValidationResult.Success;
            if (Action != eAccionSR.Consultar) {
                // Zero is accepted as is; any other value must lie in 1 to 100 inclusive. For
                // example 0 and 100 pass, while 0.5 and 100.01 fail.
                if (MontoAlicuota3 != 0) {
                    if (MontoAlicuota3 < 1 || MontoAlicuota3 > 100) {
                        result = new ValidationResult(" El monto de la alícuota 3 debe ser 0 ó mayor a 1 y menor a 100. ");
                    }
                }
            }
            return result;
        }

        private ValidationResult IsValidPorcentajeAlicuota2() {
            ValidationResult result = ValidationResult.Success;
            if (Action != eAccionSR.Consultar) {
                // Same rule as rate 3: 0 passes, and a nonzero value such as 0.99 fails while 1
                // passes.
                if (MontoAlicuota2 != 0) {
                    if (MontoAlicuota2 < 1 || MontoAlicuota2 > 100) {
                        result = new ValidationResult(" El monto de la alícuota 2 debe ser 0 ó mayor a 1 y menor a 100. ");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Wraps the base save so that failures become messages instead of propagating, apart from
        /// AccessViolationException, which is rethrown untouched. result stays false whenever an
        /// exception is caught.
        /// </summary>
        protected override bool CreateRecord() {
            bool result = false;
            try {
                result = base.CreateRecord();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exception) when (LibString.S1IsEqualToS2(exception.Message, "Ya existe la clave primaria.")) {
                LibMessages.RaiseError.ShowError(new CyretraAlertException("Esta Fecha de Inicio de Vigencia de Alícuota IVA ya existe"), this.ModuleName);
                // StopClosing keeps the form open, so the user can change the date and save again.
                StopClosing = true;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
                // Any other failure shows its own message, and the form likewise stays open.
                StopClosing = true;
            }
            return result;
        }        
    }
}
