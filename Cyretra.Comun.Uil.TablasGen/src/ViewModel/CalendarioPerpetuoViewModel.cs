/*
 * Edits one holiday of the perpetual calendar together with its list of regions. Each property
 * reads and writes straight through to Model, and a setter only marks IsDirty and raises its
 * change notice when the value really differs, so assigning the same value leaves the record
 * clean. InitializeViewModel builds the detail view model over the model's own detail collection,
 * so lines added there end up in Model. The two PuedoAnexar methods look at that same collection
 * to refuse a state, or a state and municipality, that appears on more than one line of the day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// Entrada de un día feriado del calendario perpetuo, con sus regiones (detalles) en
    /// CalendarioPerpetuoDetalleMngViewModel; el registro se graba con sus detalles.
    /// </summary>
    public class CalendarioPerpetuoViewModel : LibInputMasterViewModel<CalendarioPerpetuo> {
        #region Propiedades
        /// <summary>
        /// Fixed module name used by the base input view model.
        /// </summary>
        public override string ModuleName {
            get { return "Calendario Perpetuo"; }
        }

        /// <summary>
        /// Codigo and Descripcion carry LibRequired; Fecha and TipoDeFeriado do not.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código")]
        public string Codigo {
            get { return Model.Codigo; }
            set {
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged("Codigo");
                }
            }
        }

        [LibGridColum("Fecha", eGridColumType.Date)]
        public DateTime Fecha {
            get { return Model.Fecha; }
            set {
                if (Model.Fecha != value) {
                    Model.Fecha = value;
                    IsDirty = true;
                    RaisePropertyChanged("Fecha");
                }
            }
        }

        [LibRequired(ErrorMessage = "El campo Descripción es requerido.")]
        [LibGridColum("Descripción", Width = 300)]
        public string Descripcion {
            get { return Model.Descripcion; }
            set {
                if (Model.Descripcion != value) {
                    Model.Descripcion = value;
                    IsDirty = true;
                    RaisePropertyChanged("Descripcion");
                }
            }
        }

        /// <summary>
        /// Exposes the holiday type as the enum through Model.TipoDeFeriadoAsEnum, and raises the
        /// notice under the name TipoDeFeriado.
        /// </summary>
        public eTipoDeFeriado TipoDeFeriado {
            get { return Model.TipoDeFeriadoAsEnum; }
            set {
                if (Model.TipoDeFeriadoAsEnum != value) {
                    Model.TipoDeFeriadoAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged("TipoDeFeriado");
                }
            }
        }

        /// <summary>
        /// Builds a new array of every eTipoDeFeriado value on each read, as the choice list for
        /// TipoDeFeriado.
        /// </summary>
        public eTipoDeFeriado[] ArrayTipoDeFeriado {
            get { return LibEnumHelper<eTipoDeFeriado>.GetValuesInArray(); }
        }

        /// <summary>
        /// Null until InitializeViewModel runs; only that method assigns it.
        /// </summary>
        public CalendarioPerpetuoDetalleMngViewModel DetailCalendarioPerpetuoDetalle { get; private set; }
        #endregion //Propiedades

        public CalendarioPerpetuoViewModel(CalendarioPerpetuo initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        /// <summary>
        /// The base initialization runs first and the detail view model is created afterwards, from
        /// Model.DetailCalendarioPerpetuoDetalle. The same collection is passed to the constructor
        /// and also set as Detail.
        /// </summary>
        public override void InitializeViewModel(eAccionSR valAction) {
            base.InitializeViewModel(valAction);
            DetailCalendarioPerpetuoDetalle = new CalendarioPerpetuoDetalleMngViewModel(this, Model.DetailCalendarioPerpetuoDetalle, valAction) { Detail = Model.DetailCalendarioPerpetuoDetalle };
        }

        /// <summary>
        /// Returns null for a null model; otherwise it asks CalendarioPerpetuoGET for the row with
        /// that code and takes the first result, or null when none comes back.
        /// </summary>
        protected override CalendarioPerpetuo FindCurrentRecord(CalendarioPerpetuo valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams vParams = new LibGpParams();
            // Passes Codigo as a string parameter with a length of 10.
            vParams.AddInString("Codigo", valModel.Codigo, 10);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "CalendarioPerpetuoGET", vParams.Get(), true).FirstOrDefault();
        }

        protected override ILibBusinessMasterComponentWithSearch<IList<CalendarioPerpetuo>, IList<CalendarioPerpetuo>> GetBusinessComponent() {
            return new clsCalendarioPerpetuoNav();
        }

        /// <summary>El estado no puede estar ya en otra región del día (sin municipio, o con el mismo municipio).</summary>
        public bool PuedoAnexarDetalleAlRegistroEstadoMunicipio(out string outMessage, string valCodigoEstado, string valCodigoMunicipio, string valNombreEstado) {
            outMessage = string.Empty;
            // Counts the lines that have this state and a municipality code equal to the given
            // one, with a null municipality treated as an empty string. The threshold is more than
            // one because the line under edit is already in the collection: a single matching line
            // gives a count of 1 and passes, while a second line with the same state and no
            // municipality gives 2 and is refused.
            if (Model.DetailCalendarioPerpetuoDetalle.Count(vD => vD.CodigoEstadoProvinciaMunicipioCanton == valCodigoEstado && vD.CodigoMunicipioCanton == (valCodigoMunicipio ?? string.Empty)) > 1) {
                // The word for state comes from clsLocalizacion, so the message says Provincia in
                // Ecuador and Estado elsewhere.
                outMessage = "El " + clsLocalizacion.PromptEstadoProvincia + " " + valNombreEstado + " ya está en este día feriado.";
                return false;
            }
            return true;
        }

        /// <summary>El municipio del estado no puede estar ya en otra línea del día (la línea que se edita cuenta una vez).</summary>
        public bool PuedoAnexarDetallesAlRegistroMunicipio(out string outMessage, string valCodigoEstado, string valCodigoMunicipio, string valNombreEstado, string valNombreMunicipio) {
            outMessage = string.Empty;
            // Same count and threshold of more than one as the previous method, except that
            // valCodigoMunicipio is compared exactly as passed, with no null-to-empty mapping.
            if (Model.DetailCalendarioPerpetuoDetalle.Count(vD => vD.CodigoEstadoProvinciaMunicipioCanton == valCodigoEstado && vD.CodigoMunicipioCanton == valCodigoMunicipio) > 1) {
                // Names both places in the message, using the localized word for municipality
                // (Cantón in Ecuador, Municipio elsewhere).
                outMessage = "El " + clsLocalizacion.PromptMunicipioCanton + " " + valNombreMunicipio + " de " + valNombreEstado + " ya está en este día feriado.";
                return false;
            }
            return true;
        }
    }
}
