/*
 * Presents one Ubigeo record on an input form. Each property reads and writes straight through to
 * the model and changes it only when the new value differs. Codigo and Nombre are required and
 * appear as grid columns. The stored record is looked up again by its code through the UbigeoGET
 * stored procedure. The view model also exposes a maximum code length that depends on the country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.ActionsSecurity;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// Representa una presentación de nivel superior para la entidad 'Ubigeo'
    /// </summary>
    /// <remarks>
    /// Contiene todas las propiedades y métodos necesarios para aceptar y
    /// presentar datos arbitrarios.
    /// Utiliza principalmente el componente de negocio <see cref = "clsUbigeoNav" />
    /// </remarks>
    /// <seealso cref= "Cyretra.Comun.Brl.TablasGen.clsUbigeoNav" />
    /// <seealso cref = "Cyretra.Comun.Ccl.TablasGen.Ubigeo" />
    /// <seealso cref= "LibInputViewModel" />
    public class UbigeoViewModel : LibInputViewModel<Ubigeo> {
        #region Constructores

        /// <summary>
        /// With no arguments, the view model starts on a new empty Ubigeo in insert mode.
        /// </summary>
        public UbigeoViewModel()
            : this(new Ubigeo(), eAccionSR.Insertar) {
        }

        public UbigeoViewModel(Ubigeo initModel, eAccionSR initAction)
            : base(initModel, initAction) {
            // Input focus starts on the Codigo field.
            DefaultFocusedPropertyName = CodigoPropertyName;
        }

        #endregion Constructores

        #region Propiedades

        public override string ModuleName {
            get { return "Ubigeo"; }
        }

        public const string CodigoPropertyName = "Codigo";
        /// <summary>
        /// The grid column allows up to 10 characters, which matches the length of the lookup
        /// parameter in FindCurrentRecord.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código", MaxLength = 10)]
        public string Codigo {
            get { return Model.Codigo; }
            set {
                // Assigning an equal value does nothing. A real change marks the view model dirty
                // and raises the change notification.
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        public const string NombrePropertyName = "Nombre";
        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre", MaxLength = 40)]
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

        public const string StatusPropertyName = "Status";
        /// <summary>
        /// Unlike Codigo and Nombre, a change here raises the notification but does not set
        /// IsDirty.
        /// </summary>
        public eStatus Status {
            get { return Model.StatusAsEnum; }
            set {
                if (Model.StatusAsEnum != value) {
                    Model.StatusAsEnum = value;
                    RaisePropertyChanged(StatusPropertyName);
                }
            }
        }

        

        /// <summary>
        /// A change here updates only the model: it raises no notification and does not touch
        /// IsDirty.
        /// </summary>
        public eInsertSource fldOrigen {
            get { return Model.fldOrigenAsEnum; }
            set {
                if (Model.fldOrigenAsEnum != value) {
                    Model.fldOrigenAsEnum = value;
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

        #region Arrays
        /// <summary>
        /// Each read builds a new array of all eStatus values to serve as a list source.
        /// </summary>
        public eStatus[] ArrayStatus {
            get { return LibEnumHelper<eStatus>.GetValuesInArray(); }
        }

        public eInsertSource[] ArrayInsertSource {
            get { return LibEnumHelper<eInsertSource>.GetValuesInArray(); }
        }
        #endregion //Arrays

        #endregion Propiedades
        #region Metodos Generados
        protected override void InitializeLookAndFeel(Ubigeo valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// A null model gives null. Otherwise the code is passed as a 10-character string parameter
        /// to UbigeoGET, and the first matching row is returned, or null when no row matches.
        /// </summary>
        protected override Ubigeo FindCurrentRecord(Ubigeo valModel) {
            if (valModel == null) return null;
            LibGpParams filter = new LibGpParams();
            filter.AddInString(CodigoPropertyName, valModel.Codigo, 10);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "UbigeoGET", filter.Get()).FirstOrDefault();
        }

        /// <summary>
        /// Each call returns a new navigation component instead of reusing one.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<Ubigeo>, IList<Ubigeo>> GetBusinessComponent() {
            return new clsUbigeoNav();
        }

        #endregion Metodos Generados

        #region Codigo Programador

        /// <summary>
        /// The limit is 10 characters, or 6 when the program runs for Peru.
        /// </summary>
        public int MaxLenthForCountry {
            get {
                int returnedValue = 10;
                if (LibDefGen.ProgramInfo.IsCountryPeru()) {
                    returnedValue = 6;
                }
                return returnedValue;
            }
        }

        #endregion Codigo Programador
    }
}
