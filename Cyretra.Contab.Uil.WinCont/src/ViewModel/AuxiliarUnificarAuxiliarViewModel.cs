/*
 * Merges one auxiliary record into another within the current period. It wraps an Auxiliar model
 * and lets the user pick a replacement code through a lookup limited to the same period and type.
 * It checks that the two codes differ, and on the "Unificar Auxiliares" special action it calls
 * the business component's UnificarAuxiliar. The replacement code and its name live in private
 * fields rather than in the model, so they reach the business layer only through that call.
 * ConexionSustituirPor holds the looked-up record: ReloadRelatedConnections rebuilds it from
 * SustituirPor, and the choose command fills SustituirPor and NombreSustituirPor from it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AuxiliarUnificarAuxiliarViewModel: LibInputViewModelMfc<Auxiliar> {
        #region Constructores
        public AuxiliarUnificarAuxiliarViewModel()
            : this(new Auxiliar(), eAccionSR.Insertar) {
        }

        public AuxiliarUnificarAuxiliarViewModel(Auxiliar initModel, eAccionSR initAction)
            : base(initModel, initAction, LibGlobalValues.Instance.GetAppMemInfo(), LibGlobalValues.Instance.GetMfcInfo()) {
            // Overwrites any period carried by initModel with the "Periodo" value from Mfc, so
            // FindCurrentRecord and the merge both work on that period.
            Model.ConsecutivoPeriodo = Mfc.GetInt("Periodo");
        }
        #endregion //Constructores

        #region Propiedades

        public override string ModuleName {
            get { return "Auxiliar"; }
        }

        /// <summary>
        /// ConsecutivoPeriodo and Consecutivo write straight to the model without marking the view
        /// dirty or raising change notification; together they form the key FindCurrentRecord sends
        /// to AuxiliarGET.
        /// </summary>
        public int ConsecutivoPeriodo {
            get { return Model.ConsecutivoPeriodo; }
            set {
                if (Model.ConsecutivoPeriodo != value) {
                    Model.ConsecutivoPeriodo = value;
                }
            }
        }

        public int Consecutivo {
            get { return Model.Consecutivo; }
            set {
                if (Model.Consecutivo != value) {
                    Model.Consecutivo = value;
                }
            }
        }
        public const string TipodeAuxiliarPropertyName = "TipodeAuxiliar";
        public eGrupoAuxiliar TipodeAuxiliar {
            get { return Model.TipodeAuxiliarAsEnum; }
            set {
                if (Model.TipodeAuxiliarAsEnum != value) {
                    Model.TipodeAuxiliarAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipodeAuxiliarPropertyName);
                }
            }
        }

        public const string CodigoPropertyName = "Codigo";
        public string Codigo {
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

        public const string SustituirPorPropertyName = "SustituirPor";
        /// <summary>
        /// Holds the code of the auxiliary that takes this one's place; it is kept here and not in
        /// Model, so only UnificarAuxiliar passes it on.
        /// </summary>
        private string _CodigoSustituirPor;
        /// <summary>
        /// Two checks apply: the field must be filled, and SustituirPorValidating rejects a value
        /// equal to Codigo.
        /// </summary>
        [LibCustomValidation("SustituirPorValidating")]
        [LibRequired(ErrorMessage = "El campo Sustituir Por es requerido.")]
        public string SustituirPor {
            get { return _CodigoSustituirPor; }
            set {
                if (_CodigoSustituirPor != value) {
                    _CodigoSustituirPor = value;
                    IsDirty = true;
                    RaisePropertyChanged(SustituirPorPropertyName);
                    // Runs after the notification so that clearing the code also clears the
                    // displayed name; a non-empty code leaves the name to whoever set the code.
                    OnSustituidoPorChanged();
                }
            }
        }
        public const string NombreSustituirPorPropertyName = "NombreSustituirPor";
        private string _NombreSustituirPor;
        public string NombreSustituirPor {
            get { return _NombreSustituirPor; }
            set {
                if (_NombreSustituirPor != value) {
                    _NombreSustituirPor = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreSustituirPorPropertyName);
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
        #endregion //Propiedades

        #region Propiedades de Sólo Lectura
        public eGrupoAuxiliar[] ArrayGrupoAuxiliar {
            get { return LibEnumHelper<eGrupoAuxiliar>.GetValuesInArray(); ; }
        }

        /// <summary>
        /// Holds the record matched to SustituirPor, filled either by ReloadRelatedConnections or
        /// by the choose command.
        /// </summary>
        private FkAuxiliarViewModel _ConexionSustituirPor;
        public FkAuxiliarViewModel ConexionSustituirPor {
            get { return _ConexionSustituirPor; }
            set {
                if (_ConexionSustituirPor != value) {
                    _ConexionSustituirPor = value;
                    RaisePropertyChanged(SustituirPorPropertyName);
                }
            }
        }

        #endregion //Propiedades de Sólo Lectura

        #region Comandos
        public RelayCommand<string> ChooseSustituirPorCommand {
            get;
            private set;
        }
        #endregion //Comandos

        #region Métodos

        protected override void InitializeLookAndFeel(Auxiliar valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        protected override Auxiliar FindCurrentRecord(Auxiliar valModel) {
            // A null model yields null; otherwise AuxiliarGET is queried by period and
            // consecutive, and the first row is returned, or null if none comes back.
            if (valModel == null) {
                return null;
            }
            LibGpParams gPar = new LibGpParams();
            gPar.AddInInteger("ConsecutivoPeriodo", valModel.ConsecutivoPeriodo);
            gPar.AddInInteger("Consecutivo", valModel.Consecutivo);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "AuxiliarGET", gPar.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<Auxiliar>, System.Collections.Generic.IList<Auxiliar>> GetBusinessComponent() {
            return new clsAuxiliarNav();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ChooseSustituirPorCommand = new RelayCommand<string>(ExecuteChooseSustituirPorCommand);
        }

        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            // Rebuilds the connection by matching the Codigo column against SustituirPor, so after
            // a reload the lookup object reflects the stored replacement code.
            ConexionSustituirPor = FirstConnectionRecordOrDefault<FkAuxiliarViewModel>("Auxiliar", LibSearchCriteria.CreateCriteria(CodigoPropertyName, SustituirPor));
        }

        private void ExecuteChooseSustituirPorCommand(string valCodigo) {
            try {
                // A null argument becomes an empty string, so CreateCriteriaFromText always
                // receives text.
                if(valCodigo == null) {
                    valCodigo = string.Empty;
                }
                 LibSearchCriteria searchCriteria = LibSearchCriteria.CreateCriteriaFromText(AuxiliarViewModel.CodigoPropertyName, valCodigo);
                 // The extra criteria limit candidates to the current period AND the same type as
                 // this record (in its database form), so only auxiliaries of the same group can
                 // be chosen.
                 LibSearchCriteria extraCriteria = LibSearchCriteria.CreateCriteria("ConsecutivoPeriodo", Mfc.GetInt("Periodo"));
                extraCriteria.Add(LibSearchCriteria.CreateCriteria(AuxiliarViewModel.TipodeAuxiliarPropertyName, Model.TipodeAuxiliarAsDB), eLogicOperatorType.And);
                // Clearing first stops the setter's inequality check from skipping the
                // notification if the lookup returns the same object, and leaves the connection
                // null if ChooseRecord throws.
                ConexionSustituirPor = null;
                ConexionSustituirPor = ChooseRecord<FkAuxiliarViewModel>("Auxiliar",
                    searchCriteria, extraCriteria , string.Empty);
                if (ConexionSustituirPor != null) {
                    SustituirPor = ConexionSustituirPor.Codigo;
                    NombreSustituirPor = ConexionSustituirPor.Nombre;
                } else {
                    SustituirPor = string.Empty;
                    NombreSustituirPor = string.Empty;
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception e) {
                LibMessages.RaiseError.ShowError(e, ModuleName);
            }
        }

        private ValidationResult SustituirPorValidating() {
            ValidationResult vResult = ValidationResult.Success;
            // Fails with a message when S1IsEqualToS2 reports the record's own code and the
            // replacement code as equal, since a record cannot be merged into itself.
            if (LibString.S1IsEqualToS2(Codigo, SustituirPor)) {
                vResult = new ValidationResult("Los códigos deben ser distintos");
            }
            return vResult;
        }
        protected override bool ExecuteSpecialAction(string valCustomAction) {
            // The && short-circuits, so any other action name returns false without calling
            // UnificarAuxiliar.
            return LibString.S1IsEqualToS2(valCustomAction, "Unificar Auxiliares") && UnificarAuxiliar();
        }
        private bool UnificarAuxiliar() {
            IAuxiliarPdn businessComponent = new clsAuxiliarNav();
            System.Text.StringBuilder mens = new System.Text.StringBuilder();
            // Sends the period, the current code, the replacement code and the type in database
            // form. The boolean result becomes DialogResult and CloseOnActionComplete: true closes
            // the view and shows the notice below, false keeps it open with no message from here.
            DialogResult = businessComponent.UnificarAuxiliar(Model.ConsecutivoPeriodo, Codigo, SustituirPor, Model.TipodeAuxiliarAsDB);
            CloseOnActionComplete = DialogResult;
            if (CloseOnActionComplete) {
                LibMessages.MessageBox.Information(this, "El auxiliar " + Codigo + " ha sido eliminado del Período Actual", "");
            }           
            return DialogResult;
        }

        private void OnSustituidoPorChanged() {
            // Only the empty case is handled; the name is not looked up for a typed code.
            if (LibString.IsNullOrEmpty(SustituirPor)) {
                NombreSustituirPor = string.Empty;
            }
        }

        #endregion //Métodos
    } //End of class AuxiliarUnificarAuxiliarViewModel

} //End of namespace Cyretra.Contab.Uil.WinCont
