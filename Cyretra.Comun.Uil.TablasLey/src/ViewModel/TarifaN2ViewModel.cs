/*
 * Edits one bracket of Tarifa N° 2, identified by the integer Consecutivo. The constants name the
 * properties for change notifications, the default focus and the lookup parameter. Editing starts
 * with the focus on UTDesde rather than on the key. FindCurrentRecord reads the bracket back by
 * Consecutivo through TarifaN2GET and the clsTarifaN2Nav component from GetBusinessComponent.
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
    /// Un tramo de la Tarifa N° 2 (vista GSTarifaN2View). Cada propiedad escribe en el modelo, marca el
    /// registro como modificado y avisa el cambio sólo cuando el valor es otro.
    /// </summary>
    public class TarifaN2ViewModel:LibInputViewModel<TarifaN2>{
        #region Constantes
        /// <summary>
        /// ConsecutivoPropertyName is also the name of the integer parameter sent to TarifaN2GET,
        /// so its text must stay as the stored procedure expects.
        /// </summary>
        public const string ConsecutivoPropertyName = "Consecutivo";
        public const string UTDesdePropertyName = "UTDesde";
        public const string UTHastaPropertyName = "UTHasta";
        public const string PorcentajePropertyName = "Porcentaje";
        public const string SustraendoPropertyName = "Sustraendo";
        #endregion //Constantes
        #region Propiedades
        public override string ModuleName{
            get{
                return "TarifaN2";
            }
        }

        /// <summary>
        /// This is the key used by FindCurrentRecord. Unlike the four amounts, it carries no
        /// grid-column attribute.
        /// </summary>
        public int Consecutivo{
            get{
                return Model.Consecutivo;
            }
            set{
                if(Model.Consecutivo!=value){
                    Model.Consecutivo = value;
                    IsDirty = true;
                    RaisePropertyChanged(ConsecutivoPropertyName);
                }
            }
        }

        /// <summary>
        /// UTDesde and UTHasta are set independently. Nothing here checks that UTDesde is not above
        /// UTHasta, or that brackets do not overlap.
        /// </summary>
        [LibGridColum("U. T. Desde", eGridColumType.Decimal)]
        public decimal UTDesde{
            get{
                return Model.UTDesde;
            }
            set{
                if(Model.UTDesde!=value){
                    Model.UTDesde = value;
                    IsDirty = true;
                    RaisePropertyChanged(UTDesdePropertyName);
                }
            }
        }

        [LibGridColum("U. T. Hasta", eGridColumType.Decimal)]
        public decimal UTHasta{
            get{
                return Model.UTHasta;
            }
            set{
                if(Model.UTHasta!=value){
                    Model.UTHasta = value;
                    IsDirty = true;
                    RaisePropertyChanged(UTHastaPropertyName);
                }
            }
        }

        /// <summary>
        /// Porcentaje and Sustraendo accept any decimal here, with no range check.
        /// </summary>
        [LibGridColum("Porcentaje", eGridColumType.Decimal)]
        public decimal Porcentaje{
            get{
                return Model.Porcentaje;
            }
            set{
                if(Model.Porcentaje!=value){
                    Model.Porcentaje = value;
                    IsDirty = true;
                    RaisePropertyChanged(PorcentajePropertyName);
                }
            }
        }

        [LibGridColum("Sustraendo", eGridColumType.Decimal)]
        public decimal Sustraendo{
            get{
                return Model.Sustraendo;
            }
            set{
                if(Model.Sustraendo!=value){
                    Model.Sustraendo = value;
                    IsDirty = true;
                    RaisePropertyChanged(SustraendoPropertyName);
                }
            }
        }
        #endregion //Propiedades
        #region Constructores
        /// <summary>
        /// Starts from a new empty TarifaN2 in NAVEGAR mode through the two-argument constructor.
        /// </summary>
        public TarifaN2ViewModel()
                : this(new TarifaN2(), eAccionSR.NAVEGAR) {
        }
        public TarifaN2ViewModel(TarifaN2 initModel, eAccionSR initAction)
                : base(initModel, initAction) {
            // The focus goes to the first amount, not to Consecutivo.
            DefaultFocusedPropertyName = UTDesdePropertyName;
        }
        #endregion //Constructores
        #region Metodos Generados
        protected override void InitializeLookAndFeel(TarifaN2 valModel){
            base.InitializeLookAndFeel(valModel);
            // Moves the focus only after the base setup has run.
            RaiseMoveFocus(DefaultFocusedPropertyName);
        }

        protected override TarifaN2 FindCurrentRecord(TarifaN2 valModel){
            if (valModel==null){
                return null;
            } else {
               // Consecutivo is sent as an integer parameter. A null model returns null without a
               // query, and a missing row returns null through FirstOrDefault.
               LibGpParams paramRecordInfo = new LibGpParams();
               paramRecordInfo.AddInInteger(ConsecutivoPropertyName, valModel.Consecutivo);
               return BusinessComponent.GetData(eProcessMessageType.SpName, "TarifaN2GET", paramRecordInfo.Get()).FirstOrDefault();
            }
        }

        /// <summary>
        /// Each call creates a new navigator.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<TarifaN2>, System.Collections.Generic.IList<TarifaN2>> GetBusinessComponent() {
            return new clsTarifaN2Nav();
        }
        #endregion //Metodos Generados
    }
}
