/*
 * Defines the editing view model for a single bank record, exposing the Banco model's fields as
 * bindable properties that mark the view model dirty and raise change notifications when a value
 * actually changes. Business access goes through clsBancoNav. FindCurrentRecord reloads a record
 * by its Consecutivo through the "BancoGET" procedure. During look-and-feel initialization a blank
 * Codigo is filled with the next code reported by the business component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class BancoViewModel : LibInputViewModel<Banco> {
		#region Constantes

		public const string CodigoPropertyName = "Codigo";
		public const string NombrePropertyName = "Nombre";
		public const string StatusPropertyName = "Status";
		public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
		#endregion //Constantes
		#region Propiedades

        public override string ModuleName {
			get{return "Banco";}
		}

		/// <summary>
		/// Key used by FindCurrentRecord to reload the record; unlike the editable fields, changing
		/// it neither sets IsDirty nor raises a change notification.
		/// </summary>
		public int Consecutivo { 
			get{return Model.Consecutivo;}
			set{
				if(Model.Consecutivo!=value){
					Model.Consecutivo=value;
				}
			}
		}

		[LibRequired(ErrorMessage = "El campo Código es requerido.")]
		[LibGridColum("Código")]
		public string Codigo { 
			get{return Model.Codigo;}
			set{
				if(Model.Codigo!=value){
					Model.Codigo=value;
					IsDirty=true;
					RaisePropertyChanged(CodigoPropertyName);
				}
			}
		}

		[LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
		[LibGridColum("Nombre", Width = 300)]
		public string Nombre { 
			get{return Model.Nombre;}
			set{
				if(Model.Nombre!=value){
					Model.Nombre=value;
					IsDirty=true;
					RaisePropertyChanged(NombrePropertyName);
				}
			}
		}

		/// <summary>
		/// Works through the model's enum-typed StatusAsEnum accessor rather than the stored value.
		/// </summary>
		public eStatusBanco Status { 
			get {return Model.StatusAsEnum; }
			set{
				if(Model.StatusAsEnum!=value){
					Model.StatusAsEnum = value;
					IsDirty=true;
					RaisePropertyChanged(StatusPropertyName);
				}
			}
		}

		/// <summary>
		/// Like Consecutivo, a change here does not mark the record dirty or notify bindings.
		/// </summary>
		public eInsertSource fldOrigen { 
			get {return Model.fldOrigenAsEnum; }
			set{
				if(Model.fldOrigenAsEnum!=value){
					Model.fldOrigenAsEnum = value;
				}
			}
		}

		public string NombreOperador { 
			get{return Model.NombreOperador;}
			set{
				if(Model.NombreOperador!=value){
					Model.NombreOperador=value;
					IsDirty=true;
					RaisePropertyChanged(NombreOperadorPropertyName);
				}
			}
		}

        public DateTime FechaUltimaModificacion { 
			get{return Model.FechaUltimaModificacion;}
			set{
				if(Model.FechaUltimaModificacion!=value){
					Model.FechaUltimaModificacion=value;
					IsDirty=true;
					RaisePropertyChanged(FechaUltimaModificacionPropertyName);
				}
			}
		}

		/// <summary>
		/// Every eStatusBanco value, supplied for list controls bound to Status.
		/// </summary>
		public eStatusBanco[] ArrayStatusBanco{ 
			get { return LibEnumHelper<eStatusBanco>.GetValuesInArray();}
		}

		public eInsertSource[] ArrayInsertSource{ 
			get { return LibEnumHelper<eInsertSource>.GetValuesInArray();}
		}

        /// <summary>
        /// True only when the running program is configured for Ecuador.
        /// </summary>
        public bool IsVisibleCodigo{
            get{
                return LibDefGen.ProgramInfo.IsCountryEcuador();}
        }
		#endregion //Propiedades
		/// <summary>
		/// Runs the "ProximoCodigo" query on a new business component and reads the Codigo property
		/// out of the XML it returns.
		/// </summary>
		private string GenerarProximoCodigo() {
            return LibXml.GetPropertyString(GetBusinessComponent().QueryInfo(eProcessMessageType.Message, "ProximoCodigo", null), CodigoPropertyName);
        }

        /// <summary>
        /// Starts from an empty Banco in insert mode.
        /// </summary>
        public BancoViewModel()
            : this(new Banco(), eAccionSR.Insertar) {
        }

        public BancoViewModel(Banco initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        protected override void InitializeLookAndFeel(Banco valModel) {
            base.InitializeLookAndFeel(valModel);
            // Only a blank code is replaced, so an existing record keeps its code; the assignment
            // goes through the property and therefore marks the record dirty.
            if (LibString.IsNullOrEmpty(Codigo, true)) {
                Codigo = GenerarProximoCodigo();
            }
        }

        protected override Banco FindCurrentRecord(Banco valModel) {
            // A null model has nothing to look up, so the reload returns null.
            if (valModel == null) {
                return null;
            }
            LibGpParams param = new LibGpParams();
            param.AddInInteger("Consecutivo", valModel.Consecutivo);
            // Returns the first matching row, or null when the procedure returns no rows.
            return BusinessComponent.GetData(eProcessMessageType.SpName, "BancoGET", param.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<Banco>, IList<Banco>> GetBusinessComponent() {
            return new clsBancoNav();
        }

        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            // Runs after the base call has built the ribbon, then removes the "Modificar" control
            // from the "Acciones" group.
            RibbonData.RemoveRibbonControl("Acciones", "Modificar");
        }
    }
}
