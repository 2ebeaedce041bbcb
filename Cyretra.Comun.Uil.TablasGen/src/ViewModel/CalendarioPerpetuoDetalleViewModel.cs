/*
 * Edit logic for one detail row of a calendar record, which links the row to a state or province
 * and to a municipality or canton. The state command asks the master whether the row may be
 * attached and drops the link when it may not. The municipality command searches only inside the
 * linked state. Setting either Conexion property copies its name and code into the model; clearing
 * it blanks them, and clearing the state also clears the municipality. ReloadRelatedConnections
 * rebuilds both links from the stored codes.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
	public class CalendarioPerpetuoDetalleViewModel : LibInputDetailViewModel<CalendarioPerpetuoDetalle> {
		#region Propiedades
		public override string ModuleName{
			get {
				return "Calendario Perpetuo Detalle";
			}
		}

		/// <summary>
		/// Unlike the Nombre setters, this setter neither sets IsDirty nor raises a change
		/// notification.
		/// </summary>
		public string CodigoCalendarioPerpetuo {
			get { return Model.CodigoCalendarioPerpetuo; }
			set {
				if (Model.CodigoCalendarioPerpetuo!=value){
					Model.CodigoCalendarioPerpetuo = value;
				}
			}
		}

		public int Consecutivo {
			get { return Model.Consecutivo; }
			set {
				if (Model.Consecutivo!=value){
					Model.Consecutivo = value;
				}
			}
		}

		public string CodigoEstadoProvinciaMunicipioCanton {
			get { return Model.CodigoEstadoProvinciaMunicipioCanton; }
			set {
				if (Model.CodigoEstadoProvinciaMunicipioCanton!=value){
					Model.CodigoEstadoProvinciaMunicipioCanton = value;
				}
				// This notification is raised even when the value is unchanged, so the
				// municipality column's enabled state is re-read on every assignment.
				RaisePropertyChanged(IsEnabledMunicipioCantonPropertyName);
			}
		}

		public const string NombreEstadoProvinciaMunicipioCantonPropertyName = "NombreEstadoProvinciaMunicipioCanton";
		/// <summary>
		/// The grid shows this column as a dynamic lookup. Typing in it runs the command named in
		/// ConnectionSearchCommandName, and the chosen record's NombreEstadoProvincia fills the
		/// cell.
		/// </summary>
		[LibGridColum("Estado", eGridColumType.ConnectionDinamic, ConnectionSearchCommandName = "ChooseNombreEstadoProvinciaMunicipioCantonCommand", ConnectionDisplayMemberPath = "NombreEstadoProvincia", ConnectionModelPropertyName = "NombreEstadoProvinciaMunicipioCanton", IsLocalizable = true, HeaderEc = "Provincia", Width = 280)]
		public string NombreEstadoProvinciaMunicipioCanton {
			get { return Model.NombreEstadoProvinciaMunicipioCanton; }
			set {
				if (Model.NombreEstadoProvinciaMunicipioCanton!=value){
					Model.NombreEstadoProvinciaMunicipioCanton = value;
					IsDirty = true;
					RaisePropertyChanged(NombreEstadoProvinciaMunicipioCantonPropertyName);
					RaisePropertyChanged(IsEnabledMunicipioCantonPropertyName);
					// An emptied name drops the state link. The link's setter then blanks the code
					// and clears the municipality link as well.
					if (LibString.IsNullOrEmpty(NombreEstadoProvinciaMunicipioCanton, true)) {
						ConexionNombreEstadoProvinciaMunicipioCanton = null;
					}
				}
			}
		}
		public string CodigoMunicipioCanton {
			get { return Model.CodigoMunicipioCanton; }
			set {
				if (Model.CodigoMunicipioCanton!=value){
					Model.CodigoMunicipioCanton = value;
				}
			}
		}

		public const string NombreMunicipioCantonPropertyName = "NombreMunicipioCanton";
		[LibGridColum("Municipio", eGridColumType.ConnectionDinamic, ConnectionSearchCommandName = "ChooseNombreMunicipioCantonCommand", ConnectionDisplayMemberPath = "Nombre", ConnectionModelPropertyName = "NombreMunicipioCanton", IsLocalizable = true, HeaderEc = "Cantón", Width = 280)]
		public string NombreMunicipioCanton {
			get { return Model.NombreMunicipioCanton; }
			set {
				if (Model.NombreMunicipioCanton!=value){
					Model.NombreMunicipioCanton = value;
					IsDirty = true;
					RaisePropertyChanged(NombreMunicipioCantonPropertyName);
					// An emptied municipality name drops the municipality link in the same way,
					// which blanks its code.
					if (LibString.IsNullOrEmpty(NombreMunicipioCanton, true)) {
						ConexionNombreMunicipioCanton = null;
					}
				}
			}
		}
		#endregion //Propiedades
		#region Variables
		public CalendarioPerpetuoViewModel Master { get; set; }

        /// <summary>
        /// The selected state record; only its Nombre and Codigo are used.
        /// </summary>
        private FkEstadoProvinciaViewModel _ConexionNombreEstadoProvinciaMunicipioCanton;
        public FkEstadoProvinciaViewModel ConexionNombreEstadoProvinciaMunicipioCanton {
            get { return _ConexionNombreEstadoProvinciaMunicipioCanton; }
            set {
                if (_ConexionNombreEstadoProvinciaMunicipioCanton != value) {
                    _ConexionNombreEstadoProvinciaMunicipioCanton = value;
                    RaisePropertyChanged(NombreEstadoProvinciaMunicipioCantonPropertyName);
                    if (_ConexionNombreEstadoProvinciaMunicipioCanton != null) {
                        // The values go through the properties rather than the model, so the row
                        // is marked dirty and its name and enabled-state notifications fire.
                        this.NombreEstadoProvinciaMunicipioCanton = _ConexionNombreEstadoProvinciaMunicipioCanton.Nombre;
                        this.CodigoEstadoProvinciaMunicipioCanton = _ConexionNombreEstadoProvinciaMunicipioCanton.Codigo;
                    }
                }
                // This branch runs whether or not the value changed. Assigning null again still
                // blanks the name and code and clears the municipality link, so a row with no
                // state never keeps a municipality.
                if (_ConexionNombreEstadoProvinciaMunicipioCanton == null) {
                    this.NombreEstadoProvinciaMunicipioCanton = string.Empty;
                    this.CodigoEstadoProvinciaMunicipioCanton = string.Empty;
                    ConexionNombreMunicipioCanton = null;
                }
                // IsEnabledMunicipioCanton and IsValid both depend on this link, so they are
                // re-announced on every assignment.
                RaisePropertyChanged(IsEnabledMunicipioCantonPropertyName);
                RaisePropertyChanged("IsValid");
            }
        }

        private FkMunicipioCantonViewModel _ConexionNombreMunicipioCanton;
        public FkMunicipioCantonViewModel ConexionNombreMunicipioCanton {
            get { return _ConexionNombreMunicipioCanton; }
            set {
                if (_ConexionNombreMunicipioCanton != value) {
                    _ConexionNombreMunicipioCanton = value;
                    RaisePropertyChanged(NombreMunicipioCantonPropertyName);
                    if (_ConexionNombreMunicipioCanton != null) {
                        this.NombreMunicipioCanton = _ConexionNombreMunicipioCanton.Nombre;
                        this.CodigoMunicipioCanton = _ConexionNombreMunicipioCanton.Codigo;
                    }
                }
                // As with the state link, assigning null always blanks the municipality name and
                // code, even when the link was already null.
                if (_ConexionNombreMunicipioCanton == null) {
                    this.NombreMunicipioCanton = string.Empty;
                    this.CodigoMunicipioCanton = string.Empty;
                }
                RaisePropertyChanged("IsValid");
            }
        }
		#endregion //Variables
		#region Comandos
		public RelayCommand<string> ChooseNombreEstadoProvinciaMunicipioCantonCommand { get; private set; }
		public RelayCommand<string> ChooseNombreMunicipioCantonCommand { get; private set; }
		#endregion //Comandos
		#region Constructores
		/// <summary>
		/// Master is dereferenced without a check in the lookups and both commands, so it must be
		/// non-null before any of them run.
		/// </summary>
		public CalendarioPerpetuoDetalleViewModel(CalendarioPerpetuoViewModel initMaster, CalendarioPerpetuoDetalle initModel, eAccionSR initAction): base(initModel, initAction){ 
			Master = initMaster;
		}
		#endregion //Constructores
		#region Metodos Generados
		protected override ILibBusinessDetailComponent<IList<CalendarioPerpetuoDetalle>, IList<CalendarioPerpetuoDetalle>> GetBusinessComponent() {
			return new clsCalendarioPerpetuoDetalleNav();
		}

		/// <summary>
		/// These property names are the ConnectionSearchCommandName values in the column attributes
		/// above. Renaming a command means changing its attribute too.
		/// </summary>
		protected override void InitializeCommands() {
			base.InitializeCommands();
			ChooseNombreEstadoProvinciaMunicipioCantonCommand = new RelayCommand<string>(ExecuteChooseNombreEstadoProvinciaMunicipioCantonCommand);
			ChooseNombreMunicipioCantonCommand = new RelayCommand<string>(ExecuteChooseNombreMunicipioCantonCommand);
		}

		/// <summary>
		/// Rebuilds both links by looking up the stored codes, the municipality within its state. The
		/// state goes first, because assigning a null state would clear the municipality link.
		/// </summary>
		protected override void ReloadRelatedConnections() {
			base.ReloadRelatedConnections();
			ConexionNombreEstadoProvinciaMunicipioCanton = Master.FirstConnectionRecordOrDefault<FkEstadoProvinciaViewModel>(clsLocalizacion.PromptEstadoProvincia, LibSearchCriteria.CreateCriteria("Codigo", CodigoEstadoProvinciaMunicipioCanton));
			// The municipality lookup matches both its own code and the state code. A municipality
			// code such as "01" that also appears under another state therefore resolves to the
			// right record.
			LibSearchCriteria vCriteriaMunicipio = LibSearchCriteria.CreateCriteria("Codigo", CodigoMunicipioCanton);
			vCriteriaMunicipio.Add(LibSearchCriteria.CreateCriteria("CodigoEstadoProvincia", CodigoEstadoProvinciaMunicipioCanton), eLogicOperatorType.And);
			// If the lookup yields null, the setter blanks the municipality name and code.
			ConexionNombreMunicipioCanton = Master.FirstConnectionRecordOrDefault<FkMunicipioCantonViewModel>(clsLocalizacion.PromptMunicipioCanton, vCriteriaMunicipio);
		}
		#endregion //Metodos Generados

		#region Metodos Comandos
		/// <summary>
		/// Lets the user pick a state that matches the typed text, then asks the master whether the
		/// row may take it. A null text is searched as an empty string.
		/// </summary>
		private void ExecuteChooseNombreEstadoProvinciaMunicipioCantonCommand(string valNombreEstadoProvincia) {
			try {
				if (valNombreEstadoProvincia == null) {
					valNombreEstadoProvincia = string.Empty;
				}
				LibSearchCriteria tempSearchCriteria = LibSearchCriteria.CreateCriteriaFromText("Nombre", valNombreEstadoProvincia);
				LibSearchCriteria tempFixedCriteria = null;
				ConexionNombreEstadoProvinciaMunicipioCanton = Master.ChooseRecord<FkEstadoProvinciaViewModel>(clsLocalizacion.PromptEstadoProvincia,tempSearchCriteria, tempFixedCriteria, string.Empty);
                string tempMessage = string.Empty;
                // By this point the link's setter has already copied the new state's name. The
                // check therefore receives the new state code and name together with the row's
                // current municipality code. Passing the check keeps the link.
                if (ConexionNombreEstadoProvinciaMunicipioCanton != null && Master.PuedoAnexarDetalleAlRegistroEstadoMunicipio(out tempMessage, ConexionNombreEstadoProvinciaMunicipioCanton.Codigo, CodigoMunicipioCanton, NombreEstadoProvinciaMunicipioCanton)) {                    
                } else {
                    // A cancelled choice and a refused check both end here. The null assignment
                    // blanks the state name and code and also clears the municipality.
                    ConexionNombreEstadoProvinciaMunicipioCanton = null;
                    
                }
                // A message appears only when the check wrote one. If the choice was cancelled,
                // the check is skipped and the message stays empty.
                if (!LibString.IsNullOrEmpty(tempMessage)) {
                    LibMessages.MessageBox.ValidationError(this, tempMessage, this.ModuleName);
                } 

							} catch (AccessViolationException) {
				// AccessViolationException is rethrown; any other exception is shown as an error
				// and the command ends.
				throw;
			} catch (Exception tempException) {
				LibMessages.RaiseError.ShowError(tempException, this.ModuleName);
			} 
		}

		private void ExecuteChooseNombreMunicipioCantonCommand(string valNombre) {
			try {
				if (valNombre == null) {
					valNombre = string.Empty;
				}
				LibSearchCriteria tempSearchCriteria = LibSearchCriteria.CreateCriteriaFromText("Nombre", valNombre);
				// The fixed criteria keep the search inside the linked state. This line reads the
				// state link's code, so with no state linked it throws, and the exception is shown
				// by the handler below.
				LibSearchCriteria tempFixedCriteria = LibSearchCriteria.CreateCriteria("CodigoEstadoProvincia", ConexionNombreEstadoProvinciaMunicipioCanton.Codigo);
				ConexionNombreMunicipioCanton = Master.ChooseRecord<FkMunicipioCantonViewModel>(clsLocalizacion.PromptMunicipioCanton,tempSearchCriteria, tempFixedCriteria, string.Empty);
                string tempMessage = string.Empty;
                // The check receives the row's state code and name together with the chosen
                // municipality's code and name.
                if (ConexionNombreMunicipioCanton != null && Master.PuedoAnexarDetallesAlRegistroMunicipio(out tempMessage, this.CodigoEstadoProvinciaMunicipioCanton, ConexionNombreMunicipioCanton.Codigo, this.NombreEstadoProvinciaMunicipioCanton, ConexionNombreMunicipioCanton.Nombre)) {                    
                } else {
                    ConexionNombreMunicipioCanton = null;
                    
                }
                if (!LibString.IsNullOrEmpty(tempMessage)) {
                    // This message uses the master's module name as its title, while the state
                    // command uses the row's.
                    LibMessages.MessageBox.ValidationError(this, tempMessage, Master.ModuleName);
                } 

							} catch (AccessViolationException) {
				throw;
			} catch (Exception tempException) {
				LibMessages.RaiseError.ShowError(tempException, this.ModuleName);
			} 
		}
		#endregion //Metodos Comandos
		public string PromptMunicipioCanton {
			get {
				return clsLocalizacion.PromptMunicipioCanton;
			}
		}
		public string PromptEstadoProvincia {
			get {
				return clsLocalizacion.PromptEstadoProvincia;
			}
		}
		public const string IsEnabledMunicipioCantonPropertyName = "IsEnabledMunicipioCanton";
		/// <summary>
		/// True while the state name is not empty. The state name setter, the state code setter and
		/// the state link setter all raise this property's change.
		/// </summary>
		public bool IsEnabledMunicipioCanton {
			get { return !LibString.IsNullOrEmpty(NombreEstadoProvinciaMunicipioCanton, true); }
		}
	} //End of class CalendarioPerpetuoDetalleViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
