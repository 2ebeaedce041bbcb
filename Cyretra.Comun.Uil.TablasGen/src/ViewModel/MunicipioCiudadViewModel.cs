/*
 * Edits one record that pairs a city name with a municipality code, exposing the fields of a
 * MunicipioCiudad model as bindable properties. Each field setter writes to Model only when the
 * value differs, then marks the record dirty and raises the change under the field's name. The two
 * choose commands open a lookup, keep the picked row in a connection property and copy its key
 * back into the field. ReloadRelatedConnections rebuilds those connections from the current field
 * values. An existing record is reread through the MunicipioCiudadGET stored procedure, keyed by
 * Consecutivo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.UI.Mvvm.Helpers;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class MunicipioCiudadViewModel : LibInputViewModel<MunicipioCiudad> {
        #region Constantes
        public const string ConsecutivoPropertyName = "Consecutivo";
        public const string NombreCiudadPropertyName = "NombreCiudad";
        public const string CodigoMunicipioPropertyName = "CodigoMunicipio";
        public const string NombreMunicipioPropertyName = "NombreMunicipio";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes
        #region Variables
        /// <summary>
        /// Lookup rows last found by ReloadRelatedConnections or picked by a choose command; null
        /// until one runs, and null again when nothing matched or nothing was picked.
        /// </summary>
        private FkCiudadViewModel _ConexionNombreCiudad = null; //Propiedad de Conexión FkCiudadViewModel
        private FkMunicipioViewModel _ConexionCodigoMunicipio = null; //Propiedad de Conexión FkMunicipioViewModel
        #endregion //Variables
        #region Propiedades

        public override string ModuleName {
            get {
                return "Municipio Ciudad";
            }
        } //ModuleName

        /// <summary>
        /// Carries no required or grid-column attribute; it is the key FindCurrentRecord sends to
        /// the stored procedure.
        /// </summary>
        public Int32 Consecutivo {
            get { return Model.Consecutivo; }
            set {
                // The equality guard keeps an assignment of the same value from marking the record
                // dirty or raising a change notification.
                if (Model.Consecutivo != value) {
                    Model.Consecutivo = value;
                    IsDirty = true;
                    RaisePropertyChanged(ConsecutivoPropertyName);
                }
            }
        } //Consecutivo
        /// <summary>
        /// Required, and also the text used to match the Ciudad lookup in ReloadRelatedConnections
        /// and ExecuteChooseNombreCiudadCommand.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Nombre Ciudad es requerido." )]
        [LibGridColum("Nombre Ciudad",Width=250)]
        public string NombreCiudad {
            get { return Model.NombreCiudad; }
            set {
                if (Model.NombreCiudad != value) {
                    Model.NombreCiudad = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreCiudadPropertyName);
                }
            }
        } //NombreCiudad
        /// <summary>
        /// Required, and matched against the Codigo field of Municipio rows, not against a field
        /// named CodigoMunicipio.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Código Municipio es requerido." )]
        [LibGridColum("Codigo Municipio",Width=150)]
        public string CodigoMunicipio {
            get { return Model.CodigoMunicipio; }
            set {
                if (Model.CodigoMunicipio != value) {
                    Model.CodigoMunicipio = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoMunicipioPropertyName);
                }
            }
        } //CodigoMunicipio
        /// <summary>
        /// Not required; DbMemberPath names the Gv_Municipio_B1 member this grid column is bound
        /// to.
        /// </summary>
        [LibGridColum("Nombre Municipio",DbMemberPath = "Comun.Gv_Municipio_B1.NombreMunicipio",Width=250)]
        public string NombreMunicipio {
            get { return Model.NombreMunicipio; }
            set {
                if (Model.NombreMunicipio != value) {
                    Model.NombreMunicipio = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreMunicipioPropertyName);
                }
            }
        } //NombreMunicipio
        /// <summary>
        /// Writes the enum straight to the model without the change guard, IsDirty or a change
        /// notification that the other setters use.
        /// </summary>
        public eInsertSource fldOrigen {
            get { return Model.fldOrigenAsEnum; }
            set { Model.fldOrigenAsEnum = value; }
        } //fldOrigen
        public string NombreOperador {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        } //NombreOperador
        public DateTime FechaUltimaModificacion {
            get { return Model.FechaUltimaModificacion; }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        } //FechaUltimaModificacion

        /// <summary>
        /// Builds a new array of every eInsertSource value on each read, for binding a selector of
        /// insert sources.
        /// </summary>
        public eInsertSource[] ArrayInsertSource {
            get { return LibEnumHelper<eInsertSource>.GetValuesInArray(); }
        } //ArrayInsertSource

        /// <summary>
        /// Changing the connection raises the change under NombreCiudadPropertyName, not under its
        /// own name, so bindings on the city field refresh.
        /// </summary>
        public FkCiudadViewModel ConexionNombreCiudad {
            get {
                return _ConexionNombreCiudad;
            }
            set {
                if (_ConexionNombreCiudad != value) {
                    _ConexionNombreCiudad = value;
                    RaisePropertyChanged(NombreCiudadPropertyName);
                }
            }
        } // ConexionNombreCiudad
        /// <summary>
        /// Like ConexionNombreCiudad, it raises the change under the field it feeds,
        /// CodigoMunicipioPropertyName.
        /// </summary>
        public FkMunicipioViewModel ConexionCodigoMunicipio {
            get {
                return _ConexionCodigoMunicipio;
            }
            set {
                if (_ConexionCodigoMunicipio != value) {
                    _ConexionCodigoMunicipio = value;
                    RaisePropertyChanged(CodigoMunicipioPropertyName);
                }
            }
        } // ConexionCodigoMunicipio
        #endregion  //Propiedades
        #region Comandos
        /// <summary>
        /// Both commands take the text typed in the field as their parameter and use it as the
        /// starting search filter.
        /// </summary>
        public RelayCommand<string> ChooseNombreCiudadCommand {
            get;
            private set;
        }
        public RelayCommand<string> ChooseCodigoMunicipioCommand {
            get;
            private set;
        }
        #endregion //Comandos
        #region Constructores
        public MunicipioCiudadViewModel()
            : this(new MunicipioCiudad(),eAccionSR.Insertar) {
        }

        public MunicipioCiudadViewModel(MunicipioCiudad initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }
        #endregion Constructores
        #region Metodos Generados

        protected override void InitializeLookAndFeel(MunicipioCiudad valModel) {
            base.InitializeLookAndFeel(valModel);
        } //InitializeLookAndFeel

        /// <summary>
        /// A null model returns null without querying. Otherwise a record with Consecutivo 7 sends
        /// one integer parameter named Consecutivo with value 7, and FirstOrDefault yields null
        /// when the procedure returns no row.
        /// </summary>
        protected override MunicipioCiudad FindCurrentRecord(MunicipioCiudad valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams param = new LibGpParams();
            param.AddInInteger(ConsecutivoPropertyName, valModel.Consecutivo);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "MunicipioCiudadGET", param.Get()).FirstOrDefault();
        } //FindCurrentRecord

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>> GetBusinessComponent() {
            return new clsMunicipioCiudadNav();
        }

        protected override void InitializeCommands() {
            // The base setup runs first, and the two choose commands are created after it.
            base.InitializeCommands();
            ChooseNombreCiudadCommand = new RelayCommand<string>(ExecuteChooseNombreCiudadCommand);
            ChooseCodigoMunicipioCommand = new RelayCommand<string>(ExecuteChooseCodigoMunicipioCommand);
        }//InitializeCommands

        protected override void ReloadRelatedConnections() {
            base.ReloadRelatedConnections();
            // Finds the first Ciudad whose NombreCiudad equals the current field, or null when the
            // field matches no row.
            ConexionNombreCiudad = FirstConnectionRecordOrDefault<FkCiudadViewModel>("Ciudad", LibSearchCriteria.CreateCriteria(MunicipioCiudadViewModel.NombreCiudadPropertyName, NombreCiudad));
            // The criterion uses the literal "Codigo" because that is the key property of
            // Municipio (see MunicipioViewModel.CodigoPropertyName).
            ConexionCodigoMunicipio = FirstConnectionRecordOrDefault<FkMunicipioViewModel>("Municipio", LibSearchCriteria.CreateCriteria("Codigo", CodigoMunicipio));
        } // ReloadRelatedConnections

        private void ExecuteChooseNombreCiudadCommand(string valNombreCiudad) {
            try {
                // A null parameter becomes an empty string, so a filter is still built from text.
                if (valNombreCiudad == null) {
                    valNombreCiudad = string.Empty;
                }
                LibSearchCriteria filter;
                filter = LibSearchCriteria.CreateCriteriaFromText(MunicipioCiudadViewModel.NombreCiudadPropertyName, valNombreCiudad);
                LibSearchCriteria selectedCriteria = null;
                // No preselection criterion and an empty extra argument are passed, so the lookup
                // starts only from the typed filter.
                ConexionNombreCiudad = ChooseRecord<FkCiudadViewModel>("Ciudad", filter, selectedCriteria, "");
                // When ChooseRecord returns null the field is cleared. For example, typing "San"
                // filters cities by that text; picking "San Juan" writes "San Juan" back, while a
                // null result sets "".
                if (ConexionNombreCiudad != null) {
                    NombreCiudad = ConexionNombreCiudad.NombreCiudad;
                } else {
                    NombreCiudad = "";
                }
            }catch (AccessViolationException) {
                throw;
            }catch (Exception exception) {
                LibMessages.RaiseError.ShowError(exception, ModuleName);
            }
        } // ExecuteChooseNombreCiudadCommand
        /// <summary>
        /// Same flow as ExecuteChooseNombreCiudadCommand, but it filters Municipio rows by Codigo
        /// and copies back the chosen Codigo.
        /// </summary>
        private void ExecuteChooseCodigoMunicipioCommand(string valCodigo) {
            try {
                if (valCodigo == null) {
                    valCodigo = string.Empty;
                }
                LibSearchCriteria filter;
                filter = LibSearchCriteria.CreateCriteriaFromText("Codigo", valCodigo);
                LibSearchCriteria selectedCriteria = null;
                ConexionCodigoMunicipio = ChooseRecord<FkMunicipioViewModel>("Municipio", filter, selectedCriteria, "");
                if (ConexionCodigoMunicipio != null) {
                    CodigoMunicipio = ConexionCodigoMunicipio.Codigo;
                } else {
                    CodigoMunicipio = "";
                }
            }catch (AccessViolationException) {
                throw;
            }catch (Exception exception) {
                LibMessages.RaiseError.ShowError(exception, ModuleName);
            }
        } // ExecuteChooseCodigoMunicipioCommand
        #endregion //Metodos Generados
        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            // Runs after the base setup, so the Modificar control is removed from the Acciones
            // group of the ribbon that setup built.
            this.RibbonData.RemoveRibbonControl("Acciones", "Modificar");
        }
    } //End of class MunicipioCiudadViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
