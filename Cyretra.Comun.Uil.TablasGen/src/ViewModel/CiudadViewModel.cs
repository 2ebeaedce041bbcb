/*
 * Wraps one Ciudad model for editing. NombreCiudad is the required field and also the key that
 * FindCurrentRecord uses to reload the row through the "CiudadGET" stored procedure. fldOrigen
 * exposes the row's insert source, which the list view model checks before it allows updates or
 * deletes. Edits to NombreCiudad mark the view model dirty and raise change notification under
 * NombreCiudadPropertyName.
 */
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.ViewModel;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Wpf;
using System.ComponentModel.DataAnnotations;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class CiudadViewModel : LibInputViewModel<Ciudad> {

        #region Constantes

        public const string NombreCiudadPropertyName = "NombreCiudad";

        #endregion //Constantes

        #region Propiedades

        public override string ModuleName {
            get { return "Ciudad"; }
        }

        [LibRequired(ErrorMessage = "El campo Nombre Ciudad es requerido.")]
        [LibGridColum("Nombre Ciudad")]
        public string NombreCiudad {
            get {
                return Model.NombreCiudad;
            }
            set {
                // Only a real change, by string equality, sets IsDirty and notifies, so assigning
                // the same text leaves the record clean.
                if (Model.NombreCiudad != value) {
                    Model.NombreCiudad = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreCiudadPropertyName);
                }
            }
        }
        
        public eInsertSource fldOrigen { 
            get {
                return Model.fldOrigenAsEnum ;
            }
            // Unlike NombreCiudad, this setter neither sets IsDirty nor raises a change
            // notification.
            set {
                if (Model.fldOrigenAsEnum != value) {
                    Model.fldOrigenAsEnum = value;
                }
            }                
        }

        /// <summary>
        /// Builds the full set of eInsertSource values from the helper on each read.
        /// </summary>
        public eInsertSource[] ArrayInsertSource {
            get {
                return LibEnumHelper<eInsertSource>.GetValuesInArray();
            }
        }
        
        #endregion


        #region Constructores

        /// <summary>
        /// The parameterless form starts a new, empty city in insert mode.
        /// </summary>
        public CiudadViewModel()
            : this(new Ciudad(), eAccionSR.Insertar) { 
        }

        public CiudadViewModel(Ciudad initModel, eAccionSR initAction) : base(initModel, initAction) {}
        #endregion //Constructores

        #region Metodos Generados
        protected override void InitializeLookAndFeel(Ciudad valModel) {
            base.InitializeLookAndFeel(valModel);
            // This is set after the base call, so this value is the one left in place.
            IsVisibleLastModifiedRegion = false;
        }

        protected override Ciudad FindCurrentRecord(Ciudad valModel) {
            // A null model yields null without a query. Otherwise the name goes in as a string
            // parameter of length 100, and FirstOrDefault returns null when no row matches.
            if (valModel == null) {
                return null;
            }
            LibGpParams myParams = new LibGpParams();
            myParams.AddInString(NombreCiudadPropertyName, valModel.NombreCiudad, 100);
            return BusinessComponent.GetData(eProcessMessageType.SpName , "CiudadGET", myParams.Get()).FirstOrDefault();
        }
        #endregion //Metodos Generados

#region Codigo Libre

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<Ciudad>, IList<Ciudad>> GetBusinessComponent()
        {
            // This is the same navigation component the list view model uses.
            return new clsCiudadNav();
        }
        #endregion //Codigo Libre
    }
}
