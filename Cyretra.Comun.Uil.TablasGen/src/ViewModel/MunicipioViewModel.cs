/*
 * Edits one Municipio record, whose fields are a code, the municipality name, two further names
 * and the operator and last-change stamp. Each setter writes to Model only on a real change, then
 * marks the record dirty and raises the change under the field's constant name. The record is
 * reread through the MunicipioGET stored procedure, keyed by Codigo. The code may be edited only
 * while inserting, and the ribbon drops its modify button after initialization.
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
    public class MunicipioViewModel : LibInputViewModel<Municipio> {
        #region Constantes
        public const string CodigoPropertyName = "Codigo";
        public const string NombreMunicipioPropertyName = "NombreMunicipio";
        public const string NombreRpxPropertyName = "NombreRpx";
        public const string NombreTxtPropertyName = "NombreTxt";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes
        #region Variables
        #endregion //Variables
        #region Propiedades

        public override string ModuleName {
            get {
                return "Municipio";
            }
        } //ModuleName
        /// <summary>
        /// Required, and the key FindCurrentRecord sends; MunicipioCiudadViewModel matches its
        /// CodigoMunicipio against this field.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Código es requerido." )]
        [LibGridColum("Código",Width=80,WidthForPrinting= 40)]
        public string Codigo {
            get { return Model.Codigo; }
            set {
                // The guard keeps same-value assignments from dirtying the record or notifying
                // bindings.
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        } //Codigo
        [LibRequired(ErrorMessage = "El campo Nombre Municipio es requerido." )]
        [LibGridColum("Nombre Municipio",Width=250,WidthForPrinting= 60)]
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
        /// Not required; like NombreTxt it sets a separate print width besides its screen width.
        /// </summary>
        [LibGridColum("Nombre Rpx",Width=100,WidthForPrinting= 30)]
        public string NombreRpx {
            get { return Model.NombreRpx; }
            set {
                if (Model.NombreRpx != value) {
                    Model.NombreRpx = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreRpxPropertyName);
                }
            }
        } //NombreRpx
        [LibGridColum("Nombre Txt",Width=100,WidthForPrinting= 30)]
        public string NombreTxt {
            get { return Model.NombreTxt; }
            set {
                if (Model.NombreTxt != value) {
                    Model.NombreTxt = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreTxtPropertyName);
                }
            }
        } //NombreTxt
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
        /// Builds a new array of every eInsertSource value on each read.
        /// </summary>
        public eInsertSource[] ArrayInsertSource {
            get { return LibEnumHelper<eInsertSource>.GetValuesInArray(); }
        } //ArrayInsertSource

        /// <summary>
        /// True only for the Insertar action, so an existing record's code is shown read-only.
        /// </summary>
        public bool IsEnableCodigo {
            get { return (this.Action == eAccionSR.Insertar); }
        } //IsEnable_Codigo

        #endregion  //Propiedades
        #region Comandos
        #endregion //Comandos
        #region Constructores
        public MunicipioViewModel()
            : this(new Municipio(),eAccionSR.Insertar) {
        }

        public MunicipioViewModel(Municipio initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }
        #endregion Constructores
        #region Metodos Generados

        protected override void InitializeLookAndFeel(Municipio valModel) {
            base.InitializeLookAndFeel(valModel);
        } //InitializeLookAndFeel

        protected override Municipio FindCurrentRecord(Municipio valModel) {
            // A null model returns null without querying.
            if (valModel == null) {
                return null;
            }
            LibGpParams param = new LibGpParams();
            // Codigo is sent as a string parameter with length 10. For example, code "001" goes
            // out as a parameter named Codigo, and FirstOrDefault yields null when the procedure
            // returns no row.
            param.AddInString(CodigoPropertyName, valModel.Codigo,10);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "MunicipioGET", param.Get()).FirstOrDefault();
        } //FindCurrentRecord

        protected override LibCyretra.Aos.Base.ILibBusinessComponentWithSearch<IList<Municipio>, IList<Municipio>> GetBusinessComponent() {
            return new clsMunicipioNav();
        }

        /// <summary>
        /// Differs from IsEnableCodigo by also requiring IsEnabled, so a disabled form locks the
        /// code even during insert.
        /// </summary>
        public bool IsEnabledCodigo {
            get {
                return this.IsEnabled && (this.Action == eAccionSR.Insertar);
            }
        } //IsEnabled
        /// <summary>
        /// Writes the enum straight to the model, without the guard, IsDirty or a change
        /// notification.
        /// </summary>
        public eInsertSource fldOrigen {
            get { return Model.fldOrigenAsEnum; }
            set { Model.fldOrigenAsEnum = value; }
        } //fldOrigen
        #endregion //Metodos Generados
        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            // Runs after the base initialization, so the Modificar control is removed from the
            // Acciones group of the ribbon that step built.
            this.RibbonData.RemoveRibbonControl("Acciones", "Modificar");
        }
    } //End of class MunicipioViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
