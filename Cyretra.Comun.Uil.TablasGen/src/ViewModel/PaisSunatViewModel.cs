/*
 * Wraps one PaisSunat record for binding and grid display, exposing its fields as properties
 * backed directly by the model. Each setter writes through to the model only when the value
 * differs, then sets IsDirty and raises PropertyChanged under the matching name constant. The
 * current record is reloaded by querying "PaisSunatGET" on the navigation business component,
 * filtered by Codigo.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    public class PaisSunatViewModel : LibInputViewModel<PaisSunat> {
        #region Constructores

        /// <summary>
        /// With no arguments, the view model starts a new empty record in Insertar mode.
        /// </summary>
        public  PaisSunatViewModel() : this (new PaisSunat(),eAccionSR.Insertar) {
        }
        public PaisSunatViewModel(PaisSunat initModel, eAccionSR initAction)
            : base(initModel, initAction) {
            // The Codigo field gets the initial input focus.
            DefaultFocusedPropertyName = CodigoPropertyName;
        }

        #endregion //Constructores

        #region Propiedades
        
        public override string ModuleName { get { return "País Sunat"; } } 
        public const string CodigoPropertyName = "Codigo";
        /// <summary>
        /// The required code is shown as the first grid column. Its MaxLength of 4 matches the
        /// 4-character filter length used in FindCurrentRecord.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código", ColumnOrder = 0, MaxLength=4)]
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
        public const string NombrePropertyName = "Nombre";
        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre", ColumnOrder = 1, MaxLength=120, Width = 450)]
        public String Nombre {
            get { return Model.Nombre; }
            set {
                if (Model.Nombre != value) {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombrePropertyName);
                }
            }
        }
        //Source
        public eInsertSource fldOrigen { 
            get { return Model.fldOrigenAsEnum; }
            // Unlike the other properties, changing the source neither sets IsDirty nor raises
            // PropertyChanged.
            set {
                if (Model.fldOrigenAsEnum != value) {
                    Model.fldOrigenAsEnum = value;
                }
            }
        }
        public const string NombreOperadorPropertyName = "NombreOperador";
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
        /// <summary>
        /// Every eInsertSource value is returned as a new array each time the property is read.
        /// </summary>
        public eInsertSource[] ArrayInsertSource { 
            get { 
                return (eInsertSource[])LibEnumHelper<eInsertSource>.GetValuesInArray(); 
            } 
        }
        #endregion //Propiedades       

        #region Metodos Generados
        protected override void InitializeLookAndFeel(PaisSunat valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// A null model yields null without querying. Otherwise the code goes in as a 4-character
        /// string parameter, and the first returned row is used. The result is null when no row
        /// matches.
        /// </summary>
        protected override PaisSunat FindCurrentRecord(PaisSunat valModel) {
            if (valModel == null) {
                return null;
            } else {
                LibGpParams filter = new LibGpParams();
                filter.AddInString(CodigoPropertyName, valModel.Codigo, 4);
                return BusinessComponent.GetData(eProcessMessageType.QuestionForReport, "PaisSunatGET", filter.Get()).FirstOrDefault();    
            }
        }

        /// <summary>
        /// This is the same navigation component the management screen uses, so lookups and lists
        /// share one data source.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<System.Collections.Generic.IList<PaisSunat>, System.Collections.Generic.IList<PaisSunat>> GetBusinessComponent() {
            return new clsPaisSunatNav();
        }

        #endregion ///Metodos Generados
        #region Metodos
        #endregion //Metodos
    } //End of class PaisSunatViewModel

} //End of namespace Cyretra.Comun.Uil.TablasGen
