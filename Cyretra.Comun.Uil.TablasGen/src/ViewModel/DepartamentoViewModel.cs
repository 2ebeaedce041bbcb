/*
 * Edits one Departamento record, with a code and a name. Each property reads and writes straight
 * through to Model, and a setter only sets IsDirty and raises its change notice when the value
 * really differs. FindCurrentRecord reloads the record by code through DepartamentoGET, using the
 * business component returned by GetBusinessComponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Brl.TablasGen.Reportes;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Helpers;
using LibCyretra.Aos.UI.Mvvm.Validation;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>Entrada de un registro de Departamento.</summary>
    public class DepartamentoViewModel : LibInputViewModel<Departamento> {
        #region Propiedades
        /// <summary>
        /// Fixed module name used by the base input view model.
        /// </summary>
        public override string ModuleName {
            get { return "Departamento"; }
        }

        /// <summary>
        /// Both Codigo and Nombre carry LibRequired, and each one is shown as a grid column.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Código es requerido.")]
        [LibGridColum("Código")]
        public string Codigo {
            get { return Model.Codigo; }
            set {
                // The comparison keeps a repeated assignment of the same value from marking the
                // record dirty or raising a notice.
                if (Model.Codigo != value) {
                    Model.Codigo = value;
                    IsDirty = true;
                    RaisePropertyChanged("Codigo");
                }
            }
        }
        [LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        [LibGridColum("Nombre")]
        public string Nombre {
            get { return Model.Nombre; }
            set {
                if (Model.Nombre != value) {
                    Model.Nombre = value;
                    IsDirty = true;
                    RaisePropertyChanged("Nombre");
                }
            }
        }
        #endregion //Propiedades

        public DepartamentoViewModel(Departamento initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        /// <summary>
        /// Returns null for a null model; otherwise it takes the first row DepartamentoGET returns
        /// for the code, or null if there is none.
        /// </summary>
        protected override Departamento FindCurrentRecord(Departamento valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams vParams = new LibGpParams();
            // Passes Codigo as a string parameter with a length of 100.
            vParams.AddInString("Codigo", valModel.Codigo, 100);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "DepartamentoGET", vParams.Get()).FirstOrDefault();
        }

        /// <summary>
        /// Creates a new clsDepartamentoNav on each call.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<Departamento>, IList<Departamento>> GetBusinessComponent() {
            return new clsDepartamentoNav();
        }
    }
}
