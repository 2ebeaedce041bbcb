/*
 * Edits a single CIIU record by wrapping the model and exposing its fields as bindable properties.
 * Each setter writes through to the model only when the value differs, then sets IsDirty and
 * raises a change notification, so assigning an unchanged value leaves the record clean.
 * Attributes on the properties supply required-field checks, grid columns and the custom
 * table-type check. The stored record is refetched by table type and code, which are editable only
 * while inserting. The Modificar ribbon button is removed after base setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.Base.Exportacion;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Help;
using System.Windows;
using LibCyretra.Aos.UI.Mvvm.Search;
using LibCyretra.Aos.UI.Mvvm.Resources;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.Brl.Classes;


namespace Cyretra.Comun.Uil.TablasGen.ViewModel
{
    public class CIIUViewModel : LibInputViewModel<CIIU>
    {
        #region Constantes
        /// <summary>
        /// These names are raised in change notifications and also serve as parameter names in
        /// FindCurrentRecord. They must therefore match both the properties and the CIIUGET
        /// parameters.
        /// </summary>
        public const string TipoTablaPropertyName = "TipoTabla";
        public const string CodigoPropertyName = "Codigo";
        public const string DescripcionPropertyName = "Descripcion";
        public const string EsTituloPropertyName = "EsTitulo";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        #endregion //Constantes
        #region Propiedades

        public override string ModuleName
        {
            get { return "C.I.I.U."; }
        }


        /// <summary>
        /// Reads and writes the model through its enum view of the table type. The custom
        /// validation attribute points to TipoTablaValidating, which additionally rejects
        /// NoAsignado.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Tipo de Tabla es requerido.")]
        [LibGridColum("Tipo de Tabla", eGridColumType.Enum, PrintingMemberPath = "TipoTablaStr", Width = 180, WidthForPrinting = 20)]
        [LibCustomValidation("TipoTablaValidating")]
        public eTablaCiiu TipoTabla
        {
            get
            {
                return Model.TipoTablaAsEnum;
            }
            set
            {
                if (Model.TipoTablaAsEnum != value)
                {
                    Model.TipoTablaAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipoTablaPropertyName);                    
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código", Width = 50,WidthForPrinting = 10)]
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

        [LibRequired(ErrorMessage = "El campo Descripción es requerido.")]
        [LibGridColum("Descripción", Width = 900, WidthForPrinting = 30)]
        public string Descripcion
        {
            get
            {
                return Model.Descripcion;
            }
            set
            {
                if (Model.Descripcion != value)
                {
                    Model.Descripcion = value;
                    IsDirty = true;
                    RaisePropertyChanged(DescripcionPropertyName);
                }
            }
        }

        /// <summary>
        /// Exposed as a bool over the model's EsTituloAsBool and shown as a check-box column.
        /// </summary>
        [LibGridColum("Es título", eGridColumType.CheckBox, Width = 55, WidthForPrinting = 10)]
        public bool EsTitulo
        {
            get
            {
                return Model.EsTituloAsBool;
            }
            set
            {
                if (Model.EsTituloAsBool != value)
                {
                    Model.EsTituloAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(EsTituloPropertyName);
                }
            }
        }

        /// <summary>
        /// Unlike the fields above, no required or grid attributes apply to this property or to
        /// FechaUltimaModificacion.
        /// </summary>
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
        /// Holds the values LibEnumHelper returns for the enum and is rebuilt on each read.
        /// NoAsignado is refused later by TipoTablaValidating, not by this list.
        /// </summary>
        public eTablaCiiu[] ArrayTablaCiiu
        {
            get { return LibEnumHelper<eTablaCiiu>.GetValuesInArray(); }
        }
        public eInsertSource[] ArrayInsertSource
        {
            get { return LibEnumHelper<eInsertSource>.GetValuesInArray(); }
        }
        #endregion //Propiedades



        #region Constructores

        /// <summary>
        /// The parameterless form starts an empty record in Insertar mode, which unlocks the key
        /// fields.
        /// </summary>
        public CIIUViewModel() : this(new CIIU(), eAccionSR.Insertar)
        { }
        public CIIUViewModel(CIIU initModel, eAccionSR initAction) : base(initModel, initAction)
        { }
        #endregion //Constructores
        #region Metodos Generados
        protected override void InitializeLookAndFeel(CIIU valModel)
        {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// Looks up the stored copy by its key: TipoTabla converted to its database enum value, and
        /// Codigo. Both are sent to CIIUGET. Returns the first row, or null when no rows come back
        /// or no model is given.
        /// </summary>
        protected override CIIU FindCurrentRecord(CIIU valModel)
        {
            if (valModel != null)
            {
                LibGpParams param = new LibGpParams();
                param.AddInEnum(TipoTablaPropertyName, LibConvert.EnumToDbValue((int)valModel.TipoTablaAsEnum));
                param.AddInString(CodigoPropertyName, valModel.Codigo, 6);
                return BusinessComponent.GetData(eProcessMessageType.SpName, "CIIUGET", param.Get()).FirstOrDefault();
            }
            return null;
        }

        protected override ILibBusinessComponentWithSearch<IList<CIIU>, IList<CIIU>> GetBusinessComponent()
        {
            return new clsCIIUNav();
        }

        #endregion //Metodos Generados
        #region Funciones
        /// <summary>
        /// Example: a record left at NoAsignado fails with this message, while any other table type
        /// passes.
        /// </summary>
        private ValidationResult TipoTablaValidating()
        {
            ValidationResult validationResult = ValidationResult.Success;
            if (this.TipoTabla == eTablaCiiu.NoAsignado)
            {
                validationResult = new ValidationResult("El valor No Asignado no es válido para Tipo Tabla");
            }
            return validationResult;
        }

        #endregion //Funciones
        #region Propiedades de solo lectura
        /// <summary>
        /// Table type and code form the lookup key. Both are editable only when inserting and while
        /// the view is enabled, and stay locked on update or read.
        /// </summary>
        public bool IsEnabledTipoTabla
        {
            get { return IsEnabled && Action == eAccionSR.Insertar; }
        }
        public bool IsEnabledCodigo
        {
            get { return IsEnabled && Action == eAccionSR.Insertar; }
        }
        #endregion //Propiedades de solo lectura

        /// <summary>
        /// Unlike the other setters, this one neither sets IsDirty nor raises a change
        /// notification, so changing only this value does not mark the record modified.
        /// </summary>
        public eInsertSource fldOrigen
        {
            get
            {
                return Model.fldOrigenAsEnum;
            }
            set
            {
                if (Model.fldOrigenAsEnum != value)
                {
                    Model.fldOrigenAsEnum = value;
                }
            }
        }
        /// <summary>
        /// Metodo para remover botones predeterminados en el ribbon de la vista
        /// </summary>
        /// <param name="valAction">Accion que se ejecutará.</param>
        public override void InitializeViewModel(eAccionSR valAction)
        {
            // Must follow the base call, which builds the ribbon. It drops the Modificar control
            // from the Acciones group, so an open record offers no edit button.
            base.InitializeViewModel(valAction);
            RibbonData.RemoveRibbonControl("Acciones", "Modificar");
        }
    }
}
