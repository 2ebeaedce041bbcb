/*
 * Wraps one Pais record for binding and grid display, exposing its fields as properties backed
 * directly by the model. Each setter changes the model only when the new value differs, then sets
 * IsDirty and raises PropertyChanged under the property's name constant. Reloading the current
 * record queries "PaisGET" by Codigo through the navigation business component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.DefGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class PaisViewModel : LibInputViewModel<Pais> {
        #region Constructores

        /// <summary>
        /// The default constructor starts a new empty country in Insertar mode.
        /// </summary>
        public PaisViewModel()
            : this(new Pais(), eAccionSR.Insertar) {
        }
        public PaisViewModel(Pais initModel, eAccionSR initAction)
            : base(initModel, initAction) {
            // Input focus starts on the Codigo field.
            DefaultFocusedPropertyName = CodigoPropertyName;
        }

        #endregion //Constructores

        #region Propiedades

        public override string ModuleName { get { return "País"; } }
        public const string CodigoPropertyName = "Codigo";
        /// <summary>
        /// Unlike Nombre, Codigo carries no LibRequired attribute, so required-field validation
        /// does not cover it.
        /// </summary>
        [LibGridColum("Código", Width = 100)]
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
        public const string NombrePropertyName = "Nombre";
        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre", Width = 250, WidthForPrinting = 50)]
        public String Nombre {
            get { return Model.Nombre; }
            set {
                if (Model.Nombre != value) {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombrePropertyName);
                }
            }
        }
        public const string NombreOperadorPropertyName = "NombreOperador";
        /// <summary>
        /// A setter assigning the same value leaves IsDirty unchanged and raises no notification.
        /// </summary>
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
        public eInsertSource[] ArrayInsertSource {
            get {
                // Each read builds a new array of all eInsertSource values.
                return LibEnumHelper<eInsertSource>.GetValuesInArray();
            }
        }
        #endregion //Propiedades

        #region Metodos Generados
        protected override void InitializeLookAndFeel(Pais valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// A null model returns null. Otherwise Codigo is sent as a 4-character string parameter to
        /// "PaisGET", and the first row is returned, or null if nothing matches.
        /// </summary>
        protected override Pais FindCurrentRecord(Pais valModel) {
            if (valModel == null) {
                return null;
            } else {
                LibGpParams filter = new LibGpParams();
                filter.AddInString(CodigoPropertyName, valModel.Codigo, 4);
                return BusinessComponent.GetData(eProcessMessageType.QuestionForReport, "PaisGET", filter.Get()).FirstOrDefault();

            }
        }

        /// <summary>
        /// This navigation component also backs the management screen's list.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<Pais>, System.Collections.Generic.IList<Pais>> GetBusinessComponent() {
            return new clsPaisNav();
        }

        #endregion ///Metodos Generados
        #region Metodos
        #endregion //Metodos
    } //End of class PaisViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
