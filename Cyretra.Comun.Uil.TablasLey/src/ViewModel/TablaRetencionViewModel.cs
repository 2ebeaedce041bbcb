/*
 * Edits one concept of the withholding table, keyed by Codigo. The property-name constants feed
 * the change notifications, the default focus and the lookup parameter, so each constant must keep
 * the same text as its property. On setup the focus moves to Codigo. FindCurrentRecord reads the
 * record back by that code through the stored procedure TablaRetencionGET, using the
 * clsTablaRetencionNav component from GetBusinessComponent.
 */
using System;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using Cyretra.Comun.Ccl.TablasLey;
using Cyretra.Comun.Brl.TablasLey;

namespace Cyretra.Comun.Uil.TablasLey.ViewModel{
    /// <summary>
    /// Un concepto de la tabla de retenciones del impuesto sobre la renta. Cada propiedad escribe en el
    /// modelo, marca el registro como modificado y avisa el cambio sólo cuando el valor es otro.
    /// </summary>
    public class TablaRetencionViewModel:LibInputViewModel<TablaRetencion>{
        #region Constantes
        /// <summary>
        /// CodigoPropertyName is also the name of the parameter sent to TablaRetencionGET, so
        /// changing its text changes the parameter name the stored procedure receives.
        /// </summary>
        public const string CodigoPropertyName = "Codigo";
        public const string ConceptoPropertyName = "Concepto";
        public const string TipoDePersonaPropertyName = "TipoDePersona";
        public const string PorcentajeBaseImponiblePropertyName = "PorcentajeBaseImponible";
        public const string PorcentajeRetencionPropertyName = "PorcentajeRetencion";
        public const string UsaTarifaN2PropertyName = "UsaTarifaN2";
        #endregion //Constantes
        #region Propiedades
        public override string ModuleName{
            get{
                return "Tabla Retención";
            }
        }

        /// <summary>
        /// Only the code and concept columns set a width. The other columns give just a caption
        /// and, for some, a column type.
        /// </summary>
        [LibGridColum("Código", Width = 60)]
        public string Codigo{
            get{
                return Model.Codigo;
            }
            set{
                if(Model.Codigo!=value){
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        [LibGridColum("Concepto", Width = 300)]
        public string Concepto{
            get{
                return Model.Concepto;
            }
            set{
                if(Model.Concepto!=value){
                    Model.Concepto = value;
                    IsDirty = true;
                    RaisePropertyChanged(ConceptoPropertyName);
                }
            }
        }

        [LibGridColum("Tipo de Persona")]
        public string TipoDePersona{
            get{
                return Model.TipoDePersona;
            }
            set{
                if(Model.TipoDePersona!=value){
                    Model.TipoDePersona = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipoDePersonaPropertyName);
                }
            }
        }

        /// <summary>
        /// Both percentages accept any decimal in this class, including negative values or values
        /// above 100.
        /// </summary>
        [LibGridColum("% Base Imponible", eGridColumType.Decimal)]
        public decimal PorcentajeBaseImponible{
            get{
                return Model.PorcentajeBaseImponible;
            }
            set{
                if(Model.PorcentajeBaseImponible!=value){
                    Model.PorcentajeBaseImponible = value;
                    IsDirty = true;
                    RaisePropertyChanged(PorcentajeBaseImponiblePropertyName);
                }
            }
        }

        [LibGridColum("% Retención", eGridColumType.Decimal)]
        public decimal PorcentajeRetencion{
            get{
                return Model.PorcentajeRetencion;
            }
            set{
                if(Model.PorcentajeRetencion!=value){
                    Model.PorcentajeRetencion = value;
                    IsDirty = true;
                    RaisePropertyChanged(PorcentajeRetencionPropertyName);
                }
            }
        }

        /// <summary>
        /// Shown as a check box column. This class only stores the flag; nothing here links it to
        /// TarifaN2 records.
        /// </summary>
        [LibGridColum("Usa Tarifa N° 2", eGridColumType.CheckBox)]
        public bool UsaTarifaN2{
            get{
                return Model.UsaTarifaN2;
            }
            set{
                if(Model.UsaTarifaN2!=value){
                    Model.UsaTarifaN2 = value;
                    IsDirty = true;
                    RaisePropertyChanged(UsaTarifaN2PropertyName);
                }
            }
        }
        #endregion //Propiedades
        #region Constructores
        /// <summary>
        /// Starts a new empty TablaRetencion in NAVEGAR mode, so the default constructor goes
        /// through the same setup as the two-argument one.
        /// </summary>
        public TablaRetencionViewModel()
                : this(new TablaRetencion(), eAccionSR.NAVEGAR) {
        }
        public TablaRetencionViewModel(TablaRetencion initModel, eAccionSR initAction)
                : base(initModel, initAction) {
            // Set after the base constructor has run; InitializeLookAndFeel reads it to move the
            // focus.
            DefaultFocusedPropertyName = CodigoPropertyName;
        }
        #endregion //Constructores
        #region Metodos Generados
        protected override void InitializeLookAndFeel(TablaRetencion valModel){
            // The base setup runs first, and only then is the focus moved to the default field.
            base.InitializeLookAndFeel(valModel);
            RaiseMoveFocus(DefaultFocusedPropertyName);
        }

        protected override TablaRetencion FindCurrentRecord(TablaRetencion valModel){
            if (valModel==null){
                return null;
            } else {
               // Only the code is sent, as a string of up to 6 characters. A null model returns
               // null without a query, and no matching row gives null through FirstOrDefault.
               LibGpParams paramRecordInfo = new LibGpParams();
               paramRecordInfo.AddInString(CodigoPropertyName, valModel.Codigo, 6);
               return BusinessComponent.GetData(eProcessMessageType.SpName, "TablaRetencionGET", paramRecordInfo.Get()).FirstOrDefault();
            }
        }

        /// <summary>
        /// A new navigator is created on each call.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<TablaRetencion>, System.Collections.Generic.IList<TablaRetencion>> GetBusinessComponent() {
            return new clsTablaRetencionNav();
        }
        #endregion //Metodos Generados
    }
}
