/*
 * Backs the edit form for one parish record. Each public property reads and writes the wrapped
 * Parroquia model, marks the view model dirty and raises a change notice, while grid attributes
 * describe how the fields appear in lists. The parent state and municipality are picked through
 * two lookup commands, which copy the chosen record's code and name into the model and keep a
 * connection view model for each. Clearing the state code drops its connection and disables
 * municipality input, and municipality searches are narrowed to the current state.
 * FindCurrentRecord reloads a record by its three-part key, and ReloadRelatedConnections rebuilds
 * both connections from the stored codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Loading;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Dal;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Report;
using LibCyretra.Aos.UI.Mvvm.Command;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
   public class ParroquiaViewModel : LibInputViewModel<Parroquia> {
      #region Constants
       /// <summary>
       /// These strings serve both as change-notice names and as field names. FindCurrentRecord and
       /// the lookups pass them as filter and search keys, and CodigoPropertyName ("Codigo") is
       /// also the key field of the state and municipality lookups.
       /// </summary>
       public const string CodigoEstadoProvinciaPropertyName = "CodigoEstadoProvincia";
       public const string CodigoMunicipioCantonPropertyName = "CodigoMunicipioCanton";
       public const string CodigoPropertyName = "Codigo";
       public const string NombreEstadoProvinciaPropertyName = "NombreEstadoProvincia";
       public const string NombreMunicipioCantonPropertyName = "NombreMunicipioCanton";
       public const string NombrePropertyName = "Nombre";
       public const string NombreOperadorPropertyName = "NombreOperador";
       public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
       public const string IsEnabledMunicipioCantonPropertyName = "IsEnabledMunicipioCanton";
      #endregion
      #region Privates-Variables
		/// <summary>
		/// Holds the lookup record for the chosen state. It is null when nothing is chosen or when
		/// the state code has been cleared.
		/// </summary>
		private FkEstadoProvinciaViewModel _ConexionCodigoEstadoProvincia;
		private FkMunicipioCantonViewModel _ConexionCodigoMunicipioCanton;
		/// <summary>
		/// Within this class the flag is set only by the CodigoEstadoProvincia setter.
		/// </summary>
		private bool _IsEnabledMunicipioCanton;

      #endregion

       public override string ModuleName { get { return "Parroquia";} }
      #region Properties
		public bool IsEnabledMunicipioCanton {
			get { return _IsEnabledMunicipioCanton; }
			set {
				if(_IsEnabledMunicipioCanton != value) {
					_IsEnabledMunicipioCanton = value;
					RaisePropertyChanged(IsEnabledMunicipioCantonPropertyName);
				}
			}
		}

		/// <summary>
		/// The connection attribute refers to ConexionCodigoEstadoProvincia and
		/// ChooseCodigoEstadoProvinciaCommand by string, so those names must stay in step with the
		/// properties of this class.
		/// </summary>
		[LibGridColum("Código Estado", eGridColumType.ConectionKey, ConnectionDisplayMemberPath = "Comun.Gv_Parroquia_B1.CodigoEstadoProvincia", ConnectionModelPropertyName = "ConexionCodigoEstadoProvincia", ConnectionSearchCommandName = "ChooseCodigoEstadoProvinciaCommand", IsLocalizable=true, HeaderEc="Código Provincia",
			 Width=100, WidthForPrinting=19)]
		public string CodigoEstadoProvincia {
			get { return Model.CodigoEstadoProvincia; }
			set {
				if(Model.CodigoEstadoProvincia != value) {
					Model.CodigoEstadoProvincia = value;
					IsDirty = true;
					RaisePropertyChanged(CodigoEstadoProvinciaPropertyName);
					// An empty code drops the state connection and disables municipality input;
					// any non-empty code enables it. In both cases the municipality code and name
					// are left as they are.
					if (LibString.IsNullOrEmpty(Model.CodigoEstadoProvincia, true)) {
						ConexionCodigoEstadoProvincia = null;
						IsEnabledMunicipioCanton = false;
					} else {
						IsEnabledMunicipioCanton = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Required; the state lookup fills it together with the code.
		/// </summary>
		[LibRequired(ErrorMessage = "El campo Nombre EstadoProvincia es requerido.")]
		[LibGridColum("Nombre Estado", IsLocalizable=true, HeaderEc="Nombre Provincia",
			 Width=200, BindingStringFormat = "NombreEstadoProvincia")]
		public string NombreEstadoProvincia {
			get { return Model.NombreEstadoProvincia; }
			set {
				if(Model.NombreEstadoProvincia != value) {
					Model.NombreEstadoProvincia = value;
					IsDirty = true;
					RaisePropertyChanged(NombreEstadoProvinciaPropertyName);
				}
			}
		}
		
		/// <summary>
		/// Uses the same string-based link as the state column, here to the municipality connection
		/// and its command.
		/// </summary>
		[LibGridColum("Código Municipio", eGridColumType.ConectionKey, ConnectionDisplayMemberPath = "Comun.Gv_Parroquia_B1.CodigoMunicipioCanton", ConnectionModelPropertyName = "ConexionCodigoMunicipioCanton", ConnectionSearchCommandName = "ChooseCodigoMunicipioCantonCommand", IsLocalizable=true, HeaderEc="Código Cantón",
			 Width=100)]
		public string CodigoMunicipioCanton {
			get { return Model.CodigoMunicipioCanton; }
			set {
				if(Model.CodigoMunicipioCanton != value) {
					Model.CodigoMunicipioCanton = value;
					IsDirty = true;
					RaisePropertyChanged(CodigoMunicipioCantonPropertyName);
				}
			}
		}
		
		[LibGridColum("Nombre Municipio", IsLocalizable=true, HeaderEc="Nombre Cantón",
			 Width=200)]
		public string NombreMunicipioCanton {
			get { return Model.NombreMunicipioCanton; }
			set {
				if(Model.NombreMunicipioCanton != value) {
					Model.NombreMunicipioCanton = value;
					IsDirty = true;
					RaisePropertyChanged(NombreMunicipioCantonPropertyName);
				}
			}
		}

		/// <summary>
		/// This is the parish's own code, the third part of the key used in FindCurrentRecord.
		/// </summary>
		[LibRequired(ErrorMessage = "El campo Código es requerido.")]
		[LibGridColum("Código", DbMemberPath="Comun.Gv_Parroquia_B1.Codigo",
			 Width=100)]
		public string Codigo {
			get { return Model.Codigo; }
			set {
				if(Model.Codigo != value) {
					Model.Codigo = value;
					IsDirty = true;
					RaisePropertyChanged(CodigoPropertyName);
				}
			}
		}
		
		[LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
		[LibGridColum("Nombre", DbMemberPath="Comun.Gv_Parroquia_B1.Nombre",
			 Width=200, WidthForPrinting=30)]
		public string Nombre {
			get { return Model.Nombre; }
			set {
				if(Model.Nombre != value) {
					Model.Nombre = value;
					IsDirty = true;
					RaisePropertyChanged(NombrePropertyName);
				}
			}
		}
		public string NombreOperador {
			get { return Model.NombreOperador; }
			set {
				if(Model.NombreOperador != value) {
					Model.NombreOperador = value;
					IsDirty = true;
					RaisePropertyChanged(NombreOperadorPropertyName);
				}
			}
		}
		public DateTime FechaUltimaModificacion {
			get { return Model.FechaUltimaModificacion; }
			set {
				if(Model.FechaUltimaModificacion != value) {
					Model.FechaUltimaModificacion = value;
					IsDirty = true;
					RaisePropertyChanged(FechaUltimaModificacionPropertyName);
				}
			}
		}
      /// <summary>
      /// Builds a fresh array of every eInsertSource value on each read.
      /// </summary>
      public eInsertSource[] ArrayInsertSource { 
            get { return LibEnumHelper<eInsertSource>.GetValuesInArray(); }
      }
      /// <summary>
      /// The setter raises the notice for CodigoEstadoProvincia rather than for its own name, so
      /// bindings on the code column refresh when the connection changes.
      /// </summary>
      public FkEstadoProvinciaViewModel ConexionCodigoEstadoProvincia { 
            get { return _ConexionCodigoEstadoProvincia; } 
            set {
                  if (_ConexionCodigoEstadoProvincia != value) {
                        _ConexionCodigoEstadoProvincia = value;
                        RaisePropertyChanged(CodigoEstadoProvinciaPropertyName);
                  } 
             } 
      }
      public FkMunicipioCantonViewModel ConexionCodigoMunicipioCanton { 
            get { return _ConexionCodigoMunicipioCanton; } 
            set {
                  if (_ConexionCodigoMunicipioCanton != value) {
                        _ConexionCodigoMunicipioCanton = value;
                        RaisePropertyChanged(CodigoMunicipioCantonPropertyName);
                  } 
             } 
      }
      #endregion //Properties

      #region Commands
      public RelayCommand<string> ChooseCodigoEstadoProvinciaCommand { get; private set; }
      public RelayCommand<string> ChooseCodigoMunicipioCantonCommand { get; private set; } 
      #endregion //Commands

      #region Constructors
      public string PromptMunicipioCanton { get { return Cyretra.Comun.Ccl.TablasGen.clsLocalizacion.PromptMunicipioCanton; } }
      public string PromptEstadoProvincia { get { return Cyretra.Comun.Ccl.TablasGen.clsLocalizacion.PromptEstadoProvincia; } }

      /// <summary>
      /// A new view model starts from an empty Parroquia in Insertar mode.
      /// </summary>
      public ParroquiaViewModel()
			: this(new Parroquia(), eAccionSR.Insertar) {
		}

		public ParroquiaViewModel(Parroquia initModel, eAccionSR initAction)
			: base(initModel, initAction) {
      }
      #endregion //Constructors

      #region Overrides
      protected override void InitializeLookAndFeel(Parroquia valModel) {
         base.InitializeLookAndFeel(valModel);
      }

      /// <summary>
      /// Looks up the stored copy of valModel by state code, municipality code and parish code
      /// through the "ParroquiaGET" query with silent messages. It returns null when valModel is
      /// null or no row matches, and the first row when several do.
      /// </summary>
      protected override Parroquia FindCurrentRecord(Parroquia valModel)	{
        Parroquia TempParroquia = null;
        if (valModel != null) {
          LibGpParams filter = new LibGpParams();
          filter.AddInString(CodigoEstadoProvinciaPropertyName, valModel.CodigoEstadoProvincia, 2);
          filter.AddInString(CodigoMunicipioCantonPropertyName, valModel.CodigoMunicipioCanton, 2);
          filter.AddInString(CodigoPropertyName, valModel.Codigo, 2);
          TempParroquia = base.BusinessComponent.GetData(eProcessMessageType.SilentMsg, "ParroquiaGET", filter.Get()).FirstOrDefault();
			 }
          return TempParroquia;
			}

      protected override ILibBusinessComponentWithSearch<IList<Parroquia>, IList<Parroquia>> GetBusinessComponent() {
         return new clsParroquiaNav();
      }
      
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // Both lookups take the text typed in the code field as their argument.
            ChooseCodigoEstadoProvinciaCommand = new RelayCommand<string>(ExecuteChooseCodigoEstadoProvinciaCommand);
            ChooseCodigoMunicipioCantonCommand = new RelayCommand<string>(ExecuteChooseCodigoMunicipioCantonCommand);
        }
      protected override void ReloadRelatedConnections() {
         base.ReloadRelatedConnections();
			// Each connection is rebuilt by searching the lookup's Codigo field for the code
			// stored in the model, taking the first match or the default. The connection property
			// is set directly, so IsEnabledMunicipioCanton is not recalculated here.
			ConexionCodigoEstadoProvincia = FirstConnectionRecordOrDefault<FkEstadoProvinciaViewModel>(Cyretra.Comun.Ccl.TablasGen.clsLocalizacion.PromptEstadoProvincia, LibSearchCriteria.CreateCriteria(CodigoPropertyName, CodigoEstadoProvincia));
			ConexionCodigoMunicipioCanton = FirstConnectionRecordOrDefault<FkMunicipioCantonViewModel>(PromptMunicipioCanton, LibSearchCriteria.CreateCriteria(CodigoPropertyName, CodigoMunicipioCanton));
      } 
      #endregion //Overrides

      #region Commands Executions

      /// <summary>
      /// Opens the state lookup, filtered by the typed text (null counts as empty), with no extra
      /// menu criteria. A chosen record copies its code and name into the model; a cancelled or
      /// empty result writes empty strings. Because the code goes through its setter, choosing a
      /// state with code "01" enables municipality input, and a later cancel sets the code to ""
      /// and disables it again.
      /// </summary>
      private void ExecuteChooseCodigoEstadoProvinciaCommand(string valCodigo) {
         try {
            if (valCodigo == null) {
               valCodigo = string.Empty;
            }
            LibSearchCriteria mainSearchCriteria = LibSearchCriteria.CreateCriteriaFromText(CodigoPropertyName, valCodigo);
            LibSearchCriteria mnuSearchCriteria = null;
				ConexionCodigoEstadoProvincia = ChooseRecord<FkEstadoProvinciaViewModel>(PromptEstadoProvincia, mainSearchCriteria, mnuSearchCriteria, "");
				if (ConexionCodigoEstadoProvincia != null) {
					CodigoEstadoProvincia = ConexionCodigoEstadoProvincia.Codigo;
					NombreEstadoProvincia = ConexionCodigoEstadoProvincia.Nombre;
				} else {
					CodigoEstadoProvincia = "";
					NombreEstadoProvincia = "";
				}
         } catch (AccessViolationException) {
            throw;
         } catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }
      /// <summary>
      /// Same flow as the state chooser, for the municipality. The search is narrowed to the
      /// chosen state through mnuSearchCriteria.
      /// </summary>
      private void ExecuteChooseCodigoMunicipioCantonCommand(string valCodigo) {
         try {
            if (valCodigo == null) {
               valCodigo = string.Empty;
            }
            LibSearchCriteria mainSearchCriteria = LibSearchCriteria.CreateCriteriaFromText(CodigoPropertyName, valCodigo);
            // Restricts the municipality search to rows whose CodigoEstadoProvincia equals the
            // current state code.
            LibSearchCriteria mnuSearchCriteria = LibSearchCriteria.CreateCriteria(CodigoEstadoProvinciaPropertyName, CodigoEstadoProvincia);
				ConexionCodigoMunicipioCanton = ChooseRecord<FkMunicipioCantonViewModel>(PromptMunicipioCanton, mainSearchCriteria, mnuSearchCriteria, "");
				// Unlike the state code, writing the municipality code changes nothing beyond the
				// dirty flag and the change notice.
				if (ConexionCodigoMunicipioCanton != null) {
					CodigoMunicipioCanton = ConexionCodigoMunicipioCanton.Codigo;
					NombreMunicipioCanton = ConexionCodigoMunicipioCanton.Nombre;
				} else {
					CodigoMunicipioCanton = "";
					NombreMunicipioCanton = "";
				}
         } catch (AccessViolationException) {
            throw;
         } catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }
 
 
      #endregion //Commands Executions 
   } //End of class ParroquiaViewModel
} //End of namespace Cyretra.Comun.Uil.TablasGen.ViewModel
