/*
 * Wraps a Modelo record for editing. Each property reads and writes the wrapped Model, and a
 * change counts only when the new value differs: it then sets IsDirty and raises the change
 * notice. The record is found again by its Nombre through the "ModeloGET" procedure of
 * clsModeloNav. The brand is held in two forms: as the text NombreMarca stored in the record, and
 * as the FkMarcaViewModel connection. ReloadRelatedConnections rebuilds the connection from the
 * text, and the choose command fills the connection from a search and copies its Nombre back into
 * the text.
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
    /// <summary>Entrada de un Modelo; el nombre es la clave y la marca se escoge entre las registradas.</summary>
    public class ModeloViewModel : LibInputViewModel<Modelo> {
        #region Constantes
        /// <summary>
        /// Names passed to RaisePropertyChanged; NombrePropertyName also names the input parameter
        /// sent to the "ModeloGET" lookup.
        /// </summary>
        public const string NombrePropertyName = "Nombre";
        public const string NombreMarcaPropertyName = "NombreMarca";
        #endregion //Constantes

        #region Variables
        /// <summary>
        /// Selected brand record; it stays null until ReloadRelatedConnections or the choose
        /// command assigns it.
        /// </summary>
        private FkMarcaViewModel _ConexionNombreMarca = null;
        #endregion //Variables

        #region Propiedades
        public override string ModuleName {
            get { return "Modelo"; }
        }

        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre", Width = 200)]
        public string Nombre {
            get { return Model.Nombre; }
            set {
                // Equal values skip the body, so writing the same name again neither marks the
                // entry dirty nor notifies bindings.
                if (Model.Nombre != value) {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombrePropertyName);
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Marca es requerido.")]
        [LibGridColum("Marca", Width = 200)]
        public string NombreMarca {
            get { return Model.NombreMarca; }
            set {
                if (Model.NombreMarca != value) {
                    Model.NombreMarca = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreMarcaPropertyName);
                }
            }
        }

        /// <summary>
        /// Setting the connection leaves NombreMarca untouched and only raises the NombreMarca
        /// notice, so the code that changes it must copy the name itself, as
        /// ExecuteChooseNombreMarcaCommand does.
        /// </summary>
        public FkMarcaViewModel ConexionNombreMarca {
            get { return _ConexionNombreMarca; }
            set {
                if (_ConexionNombreMarca != value) {
                    _ConexionNombreMarca = value;
                    RaisePropertyChanged(NombreMarcaPropertyName);
                }
            }
        }
        #endregion //Propiedades

        #region Comandos
        public RelayCommand<string> ChooseNombreMarcaCommand {
            get;
            private set;
        }
        #endregion //Comandos

        #region Constructores
        /// <summary>
        /// A fresh Modelo opened in insert mode.
        /// </summary>
        public ModeloViewModel()
            : this(new Modelo(), eAccionSR.Insertar) {
        }

        public ModeloViewModel(Modelo initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }
        #endregion //Constructores

        #region Metodos Generados
        /// <summary>
        /// A null model returns null without calling the business component.
        /// </summary>
        protected override Modelo FindCurrentRecord(Modelo valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams vParams = new LibGpParams();
            // The name goes as an input string parameter with a length of 20.
            vParams.AddInString(NombrePropertyName, valModel.Nombre, 20);
            // FirstOrDefault yields null when the procedure returns no row.
            return BusinessComponent.GetData(eProcessMessageType.SpName, "ModeloGET", vParams.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<Modelo>, IList<Modelo>> GetBusinessComponent() {
            return new clsModeloNav();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The base commands are built first; until this runs ChooseNombreMarcaCommand is null.
            ChooseNombreMarcaCommand = new RelayCommand<string>(ExecuteChooseNombreMarcaCommand);
        }

        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            // After the base reload, the connection becomes the first "Marca" record whose Nombre
            // matches the stored NombreMarca text.
            ConexionNombreMarca = FirstConnectionRecordOrDefault<FkMarcaViewModel>("Marca", LibSearchCriteria.CreateCriteria("Nombre", NombreMarca));
        }

        /// <summary>Escoge la marca entre las que empiezan con el texto escrito; si no se escoge ninguna, el campo queda vacío.</summary>
        private void ExecuteChooseNombreMarcaCommand(string valNombre) {
            try {
                // A null argument becomes an empty string so the criteria is always built from a
                // string.
                if (valNombre == null) {
                    valNombre = string.Empty;
                }
                LibSearchCriteria vCriteria = LibSearchCriteria.CreateCriteriaFromText("Nombre", valNombre);
                // The chosen record, or null when none is chosen, replaces the connection before
                // the text is updated from it.
                ConexionNombreMarca = ChooseRecord<FkMarcaViewModel>("Marca", vCriteria, null, string.Empty);
                if (ConexionNombreMarca != null) {
                    // Example: choosing a brand named "Toyota" sets NombreMarca to "Toyota", marks
                    // the entry dirty and notifies bindings.
                    NombreMarca = ConexionNombreMarca.Nombre;
                } else {
                    // Choosing nothing clears a NombreMarca that already held a value; that value
                    // then fails the LibRequired rule.
                    NombreMarca = string.Empty;
                }
            } catch (AccessViolationException) {
                // This catch sits before the general one, which would otherwise swallow the
                // exception; it is rethrown as is.
                throw;
            } catch (Exception vEx) {
                // Any other error is shown titled with ModuleName "Modelo", and the command
                // returns normally.
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }
        #endregion //Metodos Generados
    } //End of class ModeloViewModel
} //End of namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
