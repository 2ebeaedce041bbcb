/*
 * Edits one brand on the input screen. Nombre reads and writes the wrapped Marca directly. Only a
 * different value counts as a change, which then marks the view model dirty and notifies the
 * binding. FindCurrentRecord reloads the stored row by name through clsMarcaNav.
 */
using System.Collections.Generic;
using System.Linq;
using Cyretra.Saw.Brl.Vehiculo;
using Cyretra.Saw.Ccl.Vehiculo;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel {
    /// <summary>Entrada de una Marca; el nombre es la clave.</summary>
    public class MarcaViewModel : LibInputViewModel<Marca> {
        #region Constantes
        /// <summary>
        /// The same string names the property in change notices and the parameter sent in
        /// FindCurrentRecord.
        /// </summary>
        public const string NombrePropertyName = "Nombre";
        #endregion //Constantes

        #region Propiedades
        public override string ModuleName {
            get { return "Marca"; }
        }

        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre", Width = 300)]
        public string Nombre {
            get { return Model.Nombre; }
            set {
                // Assigning the same value again leaves IsDirty unchanged and raises no notice.
                if (Model.Nombre != value) {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombrePropertyName);
                }
            }
        }
        #endregion //Propiedades

        #region Constructores
        /// <summary>
        /// Without arguments, the view model starts on a new, cleared Marca in insert mode.
        /// </summary>
        public MarcaViewModel()
            : this(new Marca(), eAccionSR.Insertar) {
        }

        public MarcaViewModel(Marca initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }
        #endregion //Constructores

        #region Metodos Generados
        protected override Marca FindCurrentRecord(Marca valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams vParams = new LibGpParams();
            // The 20-character limit matches the Nombre column and clsMarcaNav's parameters.
            vParams.AddInString(NombrePropertyName, valModel.Nombre, 20);
            // FirstOrDefault gives null when MarcaGET returns no row, so a missing brand yields
            // null just as a null model does.
            return BusinessComponent.GetData(eProcessMessageType.SpName, "MarcaGET", vParams.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<Marca>, IList<Marca>> GetBusinessComponent() {
            return new clsMarcaNav();
        }
        #endregion //Metodos Generados
    } //End of class MarcaViewModel
} //End of namespace Cyretra.Saw.Uil.Vehiculo.ViewModel
