/*
 * Wraps a Vehiculo record for editing. Every property reads and writes the wrapped Model, and only
 * a differing value sets IsDirty and raises the change notice. The key is the integer Consecutivo,
 * which FindCurrentRecord sends to the "VehiculoGET" procedure of clsVehiculoNav. The model is
 * held both as the text NombreModelo and as the FkModeloViewModel connection.
 * ReloadRelatedConnections derives the connection from the text, and the choose command sets the
 * connection from a search and then copies its Nombre into the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Saw.Brl.Vehiculo;
using Cyretra.Saw.Ccl.Vehiculo;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel {
    /// <summary>Entrada de un Vehículo; el consecutivo es la clave y lo da el programa al insertar; el modelo se escoge entre los registrados.</summary>
    public class VehiculoViewModel : LibInputViewModel<Cyretra.Saw.Ccl.Vehiculo.Vehiculo> {
        #region Constantes
        /// <summary>
        /// Names passed to RaisePropertyChanged; ConsecutivoPropertyName also names the integer
        /// parameter of the "VehiculoGET" lookup.
        /// </summary>
        public const string ConsecutivoPropertyName = "Consecutivo";
        public const string PlacaPropertyName = "Placa";
        public const string SerialVINPropertyName = "SerialVIN";
        public const string NombreModeloPropertyName = "NombreModelo";
        public const string AnoPropertyName = "Ano";
        public const string CodigoClientePropertyName = "CodigoCliente";
        public const string NombreClientePropertyName = "NombreCliente";
        public const string NumeroPolizaPropertyName = "NumeroPoliza";
        public const string SerialMotorPropertyName = "SerialMotor";
        #endregion //Constantes

        #region Variables
        /// <summary>
        /// Selected model record; it stays null until ReloadRelatedConnections or the choose
        /// command assigns it.
        /// </summary>
        private FkModeloViewModel _ConexionNombreModelo = null;
        #endregion //Variables

        #region Propiedades
        public override string ModuleName {
            get { return "Vehículo"; }
        }

        /// <summary>
        /// Carries no LibRequired rule, unlike Placa and NombreModelo; as an int it starts at 0 in
        /// a new Vehiculo.
        /// </summary>
        [LibGridColum("Consecutivo", Width = 100)]
        public int Consecutivo {
            get { return Model.Consecutivo; }
            set {
                // Equal values skip the body, so reassigning the current number neither dirties
                // the entry nor notifies bindings.
                if (Model.Consecutivo != value) {
                    Model.Consecutivo = value;
                    IsDirty = true;
                    RaisePropertyChanged(ConsecutivoPropertyName);
                }
            }
        }

        /// <summary>
        /// Placa is required and shown in a grid column 100 wide.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Placa es requerido.")]
        [LibGridColum("Placa", Width = 100)]
        public string Placa {
            get { return Model.Placa; }
            set {
                if (Model.Placa != value) {
                    Model.Placa = value;
                    IsDirty = true;
                    RaisePropertyChanged(PlacaPropertyName);
                }
            }
        }

        /// <summary>
        /// SerialVIN, CodigoCliente, NumeroPoliza and SerialMotor carry no LibRequired or
        /// LibGridColum attribute; they follow the same compare, dirty and notify pattern.
        /// </summary>
        public string SerialVIN {
            get { return Model.SerialVIN; }
            set {
                if (Model.SerialVIN != value) {
                    Model.SerialVIN = value;
                    IsDirty = true;
                    RaisePropertyChanged(SerialVINPropertyName);
                }
            }
        }

        /// <summary>
        /// Required; the choose command writes it, and ReloadRelatedConnections reads it to rebuild
        /// ConexionNombreModelo.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Modelo es requerido.")]
        [LibGridColum("Modelo", Width = 200)]
        public string NombreModelo {
            get { return Model.NombreModelo; }
            set {
                if (Model.NombreModelo != value) {
                    Model.NombreModelo = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreModeloPropertyName);
                }
            }
        }

        [LibGridColum("Año", Width = 60)]
        public int Ano {
            get { return Model.Ano; }
            set {
                if (Model.Ano != value) {
                    Model.Ano = value;
                    IsDirty = true;
                    RaisePropertyChanged(AnoPropertyName);
                }
            }
        }

        public string CodigoCliente {
            get { return Model.CodigoCliente; }
            set {
                if (Model.CodigoCliente != value) {
                    Model.CodigoCliente = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoClientePropertyName);
                }
            }
        }

        /// <summary>
        /// NombreCliente has a grid column 300 wide, while CodigoCliente beside it has none.
        /// </summary>
        [LibGridColum("Nombre Cliente", Width = 300)]
        public string NombreCliente {
            get { return Model.NombreCliente; }
            set {
                if (Model.NombreCliente != value) {
                    Model.NombreCliente = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreClientePropertyName);
                }
            }
        }

        public string NumeroPoliza {
            get { return Model.NumeroPoliza; }
            set {
                if (Model.NumeroPoliza != value) {
                    Model.NumeroPoliza = value;
                    IsDirty = true;
                    RaisePropertyChanged(NumeroPolizaPropertyName);
                }
            }
        }

        public string SerialMotor {
            get { return Model.SerialMotor; }
            set {
                if (Model.SerialMotor != value) {
                    Model.SerialMotor = value;
                    IsDirty = true;
                    RaisePropertyChanged(SerialMotorPropertyName);
                }
            }
        }

        /// <summary>
        /// Assigning the connection raises only the NombreModelo notice and leaves the NombreModelo
        /// text as it was; the caller copies the name.
        /// </summary>
        public FkModeloViewModel ConexionNombreModelo {
            get { return _ConexionNombreModelo; }
            set {
                if (_ConexionNombreModelo != value) {
                    _ConexionNombreModelo = value;
                    RaisePropertyChanged(NombreModeloPropertyName);
                }
            }
        }
        #endregion //Propiedades

        #region Comandos
        /// <summary>
        /// Bound to the view; the private setter is used only in InitializeCommands.
        /// </summary>
        public RelayCommand<string> ChooseNombreModeloCommand {
            get;
            private set;
        }
        #endregion //Comandos

        #region Constructores
        /// <summary>
        /// A fresh Vehiculo opened in insert mode.
        /// </summary>
        public VehiculoViewModel()
            : this(new Cyretra.Saw.Ccl.Vehiculo.Vehiculo(), eAccionSR.Insertar) {
        }

        public VehiculoViewModel(Cyretra.Saw.Ccl.Vehiculo.Vehiculo initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// A null model returns null without a query.
        /// </summary>
        protected override Cyretra.Saw.Ccl.Vehiculo.Vehiculo FindCurrentRecord(Cyretra.Saw.Ccl.Vehiculo.Vehiculo valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams vParams = new LibGpParams();
            // Sends the record's Consecutivo as an integer parameter named "Consecutivo".
            vParams.AddInInteger(ConsecutivoPropertyName, valModel.Consecutivo);
            // FirstOrDefault yields null when "VehiculoGET" returns no row.
            return BusinessComponent.GetData(eProcessMessageType.SpName, "VehiculoGET", vParams.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<Cyretra.Saw.Ccl.Vehiculo.Vehiculo>, IList<Cyretra.Saw.Ccl.Vehiculo.Vehiculo>> GetBusinessComponent() {
            return new clsVehiculoNav();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // Created after the base commands; until then the command property is null.
            ChooseNombreModeloCommand = new RelayCommand<string>(ExecuteChooseNombreModeloCommand);
        }

        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            // After the base reload, takes the first "Modelo" record whose Nombre matches the
            // stored NombreModelo text.
            ConexionNombreModelo = FirstConnectionRecordOrDefault<FkModeloViewModel>("Modelo", LibSearchCriteria.CreateCriteria("Nombre", NombreModelo));
        }

        /// <summary>Escoge el modelo entre los que empiezan con el texto escrito; si no se escoge ninguno, el campo queda vacío.</summary>
        private void ExecuteChooseNombreModeloCommand(string valNombre) {
            try {
                // A null argument becomes an empty string before the criteria is built.
                if (valNombre == null) {
                    valNombre = string.Empty;
                }
                LibSearchCriteria vCriteria = LibSearchCriteria.CreateCriteriaFromText("Nombre", valNombre);
                // The chosen record, or null when nothing is chosen, replaces the connection
                // first; the text is then set from it.
                ConexionNombreModelo = ChooseRecord<FkModeloViewModel>("Modelo", vCriteria, null, string.Empty);
                if (ConexionNombreModelo != null) {
                    // Example: choosing a model named "Corolla" sets NombreModelo to "Corolla" and
                    // marks the entry dirty.
                    NombreModelo = ConexionNombreModelo.Nombre;
                } else {
                    // Choosing nothing clears any earlier NombreModelo, which then fails its
                    // LibRequired rule.
                    NombreModelo = string.Empty;
                }
            } catch (AccessViolationException) {
                // Placed before the general catch so that this exception is rethrown instead of
                // shown.
                throw;
            } catch (Exception vEx) {
                // Other errors are shown titled "Vehículo" and the command returns normally.
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }
        #endregion //Metodos Generados
    } //End of class VehiculoViewModel
} //End of namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
