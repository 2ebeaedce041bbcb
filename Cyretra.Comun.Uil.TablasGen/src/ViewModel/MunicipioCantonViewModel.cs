/*
 * Edits one MunicipioCanton record tied to a parent EstadoProvincia. Besides its own code and
 * name, it holds the parent's code and name, kept in step with ConexionCodigoEstadoProvincia.
 * Choosing a parent through ChooseCodigoEstadoProvinciaCommand sets the connection, which copies
 * the parent's Codigo and Nombre in. Blanking either parent field, or setting the connection to
 * null, blanks both. ReloadRelatedConnections rebuilds the connection from the stored parent code,
 * and FindCurrentRecord refetches the record by parent code plus its own code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Base;
using System.Windows;
using LibCyretra.Aos.UI.Mvvm.Help;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base.Exportacion;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Brl.Contracts;
using LibCyretra.Aos.UI.Mvvm.Resources;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Search;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using System.ComponentModel.DataAnnotations;
namespace Cyretra.Comun.Uil.TablasGen.ViewModel
{
    public class MunicipioCantonViewModel : LibInputViewModel<MunicipioCanton>
    {
        #region Constantes
        /// <summary>
        /// Raised in change notifications and used as parameter names in FindCurrentRecord.
        /// CodigoPropertyName also names the field matched on the parent in
        /// ReloadRelatedConnections.
        /// </summary>
        public const string CodigoEstadoProvinciaPropertyName = "CodigoEstadoProvincia";
        public const string NombreEstadoProvinciaPropertyName = "NombreEstadoProvincia";
        public const string CodigoPropertyName = "Codigo";
        public const string NombrePropertyName = "Nombre";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        #endregion //Constantes
        #region Propiedades

        /// <summary>
        /// Taken from clsLocalizacion rather than a literal. It is also the caption for errors
        /// shown by the parent search command.
        /// </summary>
        public override string ModuleName
        {
            get { return clsLocalizacion.PromptMunicipioCanton; }
        }

        /// <summary>
        /// The column refers to the connection property and the search command through nameof, so
        /// renaming either one updates the attribute with it. HeaderEc supplies an alternate header
        /// text.
        /// </summary>
        [LibGridColum("Código Estado", eGridColumType.Connection, Width = 100, WidthForPrinting = 19, ConnectionDisplayMemberPath = "Comun.Gv_MunicipioCanton_B1.CodigoEstadoProvincia", ConnectionModelPropertyName = nameof(ConexionCodigoEstadoProvincia), ConnectionSearchCommandName = nameof(ChooseCodigoEstadoProvinciaCommand), IsLocalizable = true, HeaderEc = "Código Provincia")]
        public string CodigoEstadoProvincia
        {
            get
            {
                return Model.CodigoEstadoProvincia;
            }
            set
            {
                if (Model.CodigoEstadoProvincia != value)
                {
                    Model.CodigoEstadoProvincia = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoEstadoProvinciaPropertyName);
                    // Clearing the code drops the connection, whose setter then writes empty
                    // strings to both parent fields. The chain stops because every setter returns
                    // early once the model already holds the value. Example: setting "01" to empty
                    // stores it, nulls the connection, and the second empty assignment to the code
                    // changes nothing.
                    if (LibString.IsNullOrEmpty(Model.CodigoEstadoProvincia, true))
                    {
                        ConexionCodigoEstadoProvincia = null;
                    }
                }
            }
        }

        [LibGridColum("Nombre Estado", eGridColumType.Connection, Width = 200, WidthForPrinting = 19, ConnectionDisplayMemberPath = "Comun.Gv_MunicipioCanton_B1.NombreEstadoProvincia", ConnectionModelPropertyName = nameof(ConexionCodigoEstadoProvincia), ConnectionSearchCommandName = nameof(ChooseCodigoEstadoProvinciaCommand), IsLocalizable = true, HeaderEc = "Nombre Provincia")]
        public string NombreEstadoProvincia
        {
            get
            {
                return Model.NombreEstadoProvincia;
            }
            set
            {
                if (Model.NombreEstadoProvincia != value)
                {
                    Model.NombreEstadoProvincia = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreEstadoProvinciaPropertyName);
                    // Same rule as the code: a blank name clears the connection, and with it the
                    // parent code too.
                    if (LibString.IsNullOrEmpty(NombreEstadoProvincia, true))
                    {
                        ConexionCodigoEstadoProvincia = null;
                    }
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código", Width = 100, DbMemberPath = "Comun.Gv_MunicipioCanton_B1.Codigo")]
        public string Codigo
        {
            get
            {
                return Model.Codigo;
            }
            set
            {
                if (Model.Codigo != value)
                {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre", Width = 200, WidthForPrinting = 30, DbMemberPath = "Comun.Gv_MunicipioCanton_B1.Nombre")]
        public string Nombre
        {
            get
            {
                return Model.Nombre;
            }
            set
            {
                if (Model.Nombre != value)
                {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombrePropertyName);
                }
            }
        }


        public string NombreOperador
        {
            get
            {
                return Model.NombreOperador;
            }
            set
            {
                if (Model.NombreOperador != value)
                {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }
        public DateTime FechaUltimaModificacion
        {
            get
            {
                return Model.FechaUltimaModificacion;
            }
            set
            {
                if (Model.FechaUltimaModificacion != value)
                {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }
        /// <summary>
        /// Holds the values LibEnumHelper returns for eInsertSource and is rebuilt on every read.
        /// </summary>
        public eInsertSource[] ArrayInsertSource
        {
            get { return LibEnumHelper<eInsertSource>.GetValuesInArray(); }
        }
        #endregion //Propiedades
        #region Variables_Locales
        /// <summary>
        /// Propiedad detrás de ConexionCodigoEstadoProvincia.
        /// </summary>
        private FkEstadoProvinciaViewModel _ConexionCodigoEstadoProvincia;
        #endregion //Variables_Locales
        #region Rerefencias

        /// <summary>
        /// Conexión con FkEstadoProvinciaViewModel, por CodigoEstado
        /// </summary>
        public FkEstadoProvinciaViewModel ConexionCodigoEstadoProvincia
        {
            get
            {
                return _ConexionCodigoEstadoProvincia;
            }
            // Only a new, different connection is stored, and its Codigo and Nombre then overwrite
            // the parent fields. The null check sits outside that block, so assigning null blanks
            // both fields even when the connection was already null, such as after a lookup that
            // finds no parent.
            set
            {
                if (_ConexionCodigoEstadoProvincia != value)
                {
                    _ConexionCodigoEstadoProvincia = value;
                    RaisePropertyChanged(CodigoEstadoProvinciaPropertyName);
                    if (ConexionCodigoEstadoProvincia != null)
                    {
                        CodigoEstadoProvincia = ConexionCodigoEstadoProvincia.Codigo;
                        NombreEstadoProvincia = ConexionCodigoEstadoProvincia.Nombre;
                    }
                }
                if (ConexionCodigoEstadoProvincia == null)
                {
                    CodigoEstadoProvincia = string.Empty;
                    NombreEstadoProvincia = string.Empty;
                }
            }
        }
        #endregion //Rerefencias
        #region Command property

        /// <summary>
        /// Comando que captura evento de búsqueda en tarjeta
        /// de la conexión ConexionCodigoEstadoProvincia
        /// </summary>
        public RelayCommand<string> ChooseCodigoEstadoProvinciaCommand { get; private set; }

        /// <summary>
        /// Same localized text that the connection lookups below pass as their search title.
        /// </summary>
        public string PromptEstadoProvincia
        {
            get { return clsLocalizacion.PromptEstadoProvincia; }
        }

        #endregion //Command property
        #region Constructor
        /// <summary>
        /// Starts an empty record in Insertar mode.
        /// </summary>
        public MunicipioCantonViewModel() : this(new MunicipioCanton(), eAccionSR.Insertar)
        { }

        public MunicipioCantonViewModel(MunicipioCanton initModel, eAccionSR initAction) : base(initModel, initAction)
        { }
        #endregion //Constructor
        #region Metodos Generados
        protected override void InitializeLookAndFeel(MunicipioCanton valModel)
        {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// Sends the parent code and this record's code to MunicipioCantonGET, each with 2 as the
        /// last argument. Returns the first row, or null when nothing matches or no model is given.
        /// </summary>
        protected override MunicipioCanton FindCurrentRecord(MunicipioCanton valModel)
        {
            if (valModel != null)
            {
                LibGpParams param = new LibGpParams();
                param.AddInString(CodigoEstadoProvinciaPropertyName, valModel.CodigoEstadoProvincia, 2);
                param.AddInString(CodigoPropertyName, valModel.Codigo, 2);
                return BusinessComponent.GetData(eProcessMessageType.SpName, "MunicipioCantonGET", param.Get()).FirstOrDefault();
            }
            return null;
        }

        protected override ILibBusinessComponentWithSearch<IList<MunicipioCanton>, IList<MunicipioCanton>> GetBusinessComponent()
        {
            return new clsMunicipioCantonNav();
        }
        #endregion //Metodos Generados

        /// <summary>
        /// Asigna en éste método los comandos.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            // The command receives the typed search text as its parameter, and no can-execute
            // predicate is passed.
            ChooseCodigoEstadoProvinciaCommand = new RelayCommand<string>(ExecuteChooseCodigoEstadoProvinciaCommand);
        }

        /// <summary>
        /// Carga las conexiones
        /// </summary>
        protected override void ReloadRelatedConnections()
        {
            // Runs after the base reload. The parent is sought by matching its Codigo to this
            // record's CodigoEstadoProvincia, and the result goes through the connection setter: a
            // found parent refreshes both parent fields, and a null result blanks them.
            base.ReloadRelatedConnections();
            ConexionCodigoEstadoProvincia = FirstConnectionRecordOrDefault<FkEstadoProvinciaViewModel>(clsLocalizacion.PromptEstadoProvincia, LibSearchCriteria.CreateCriteria(CodigoPropertyName, CodigoEstadoProvincia));
        }

        /// <summary>
        /// Null text becomes empty so the criterion can still be built. The text is matched against
        /// Comun.Gv_EstadoProvincia_B1.Codigo with no extra filters. The chosen record, or null,
        /// goes through the connection setter. AccessViolationException propagates; other errors
        /// are shown under this module's name.
        /// </summary>
        private void ExecuteChooseCodigoEstadoProvinciaCommand(string valCodigo)
        {
            try
            {
                if (valCodigo == null)
                {
                    valCodigo = string.Empty;
                }
                LibSearchCriteria criteria = LibSearchCriteria.CreateCriteriaFromText("Comun.Gv_EstadoProvincia_B1.Codigo", valCodigo);
                LibSearchCriteria filters = null;
                ConexionCodigoEstadoProvincia = ChooseRecord<FkEstadoProvinciaViewModel>(clsLocalizacion.PromptEstadoProvincia, criteria, filters, "");
            }
            catch (System.AccessViolationException) { throw; }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }
    }
}
