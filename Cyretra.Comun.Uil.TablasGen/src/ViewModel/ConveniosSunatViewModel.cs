/*
 * Edits a single "Convenios Sunat" record by wrapping its model. Each bound property reads from
 * and writes to the model; most setters mark the record dirty and raise change notification only
 * when the value really changes. Required and grid-column attributes drive validation and list
 * layout. FindCurrentRecord reloads the stored record by its code through the same navigation
 * business component that the list screen uses.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;



namespace Cyretra.Comun.Uil.TablasGen.ViewModel {   
public class ConveniosSunatViewModel :LibInputViewModel<Cyretra.Comun.Ccl.TablasGen.ConveniosSunat> {
        #region Constantes

        public const String CodigoPropertyName = "Codigo";
        public const String PaisPropertyName = "Pais";
        public const String NombreOperadorPropertyName = "NombreOperador";
        public const String FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        #endregion Constantes

        #region Propiedades



		/// <summary>
		/// Code is capped at 4 characters in the grid, matching the 4-character length used for the
		/// lookup parameter in FindCurrentRecord.
		/// </summary>
		[LibRequired(ErrorMessage="El campo Código es requerido.")]
		[LibGridColum("Código", ColumnOrder = 0, MaxLength = 4)]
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

		[LibRequired(ErrorMessage="El campo País es requerido.")]
		[LibGridColum("País", ColumnOrder = 1, MaxLength = 120, Width = 450)]
        public String Pais {
            get { return Model.Pais; }
            set {
                if (Model.Pais != value) {
                    Model.Pais = value;
                    IsDirty = true;
                    RaisePropertyChanged(PaisPropertyName);
                }
            }
        }

		/// <summary>
		/// Unlike the other setters, changing the origin neither sets IsDirty nor raises
		/// PropertyChanged, so a bound view will not refresh from this change alone.
		/// </summary>
		public LibCyretra.Aos.Base.eInsertSource fldOrigen {
            get { return Model.fldOrigenAsEnum; }
            set {
                if (Model.fldOrigenAsEnum != value) {
                    Model.fldOrigenAsEnum = value;
                }
            }
        }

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

		public System.DateTime FechaUltimaModificacion {
            get { return Model.FechaUltimaModificacion; }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

		/// <summary>
		/// Supplies every value of eInsertSource, built on each read, for controls that bind to the
		/// origin field.
		/// </summary>
		public LibCyretra.Aos.Base.eInsertSource[] ArrayInsertSource {
            get { return LibEnumHelper<LibCyretra.Aos.Base.eInsertSource>.GetValuesInArray(); }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// A parameterless construction starts a blank record in Insertar mode.
        /// </summary>
        public ConveniosSunatViewModel(): this(new Cyretra.Comun.Ccl.TablasGen.ConveniosSunat(), eAccionSR.Insertar) { 
        }

        public ConveniosSunatViewModel(Cyretra.Comun.Ccl.TablasGen.ConveniosSunat initModel, eAccionSR initAction): base(initModel, initAction) {
            // Codigo receives focus first when the form opens.
            DefaultFocusedPropertyName = CodigoPropertyName;
        }
        #endregion
        #region Métodos Generados
        public override String ModuleName { get { return "Convenios Sunat"; } }

        protected override void InitializeLookAndFeel(Cyretra.Comun.Ccl.TablasGen.ConveniosSunat valModel) {
            base.InitializeLookAndFeel(valModel); 
        }

        /// <summary>
        /// A null model gives null without querying; otherwise the stored procedure is filtered by
        /// code only, and the first row returned, or null when none match, becomes the current
        /// record.
        /// </summary>
        protected override Cyretra.Comun.Ccl.TablasGen.ConveniosSunat FindCurrentRecord(Cyretra.Comun.Ccl.TablasGen.ConveniosSunat valModel){
            if (valModel == null) {
                return null;
            } else {
                LibGpParams filterToFind = new LibGpParams();
                filterToFind.AddInString(CodigoPropertyName, valModel.Codigo, 4);
                return BusinessComponent.GetData(eProcessMessageType.SpName, "ConveniosSunatGET", filterToFind.Get()).FirstOrDefault();
            }
        } //fin FindCurrentRecord

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<Cyretra.Comun.Ccl.TablasGen.ConveniosSunat>, IList<Cyretra.Comun.Ccl.TablasGen.ConveniosSunat>> GetBusinessComponent(){
            return new Cyretra.Comun.Brl.TablasGen.clsConveniosSunatNav();
        }
        #endregion //Metodos Generados
}//fin clase ConveniosSunatViewModel
} //fin namespace Cyretra.Comun.Uil.TablasGen.ViewModel
