/*
 * Edits a SectorDeNegocio record whose only editable field, Descripcion, is also the key by which
 * the current record is read back. FindCurrentRecord passes it to the stored procedure
 * SectorDeNegocioGET through the clsSectorDeNegocioNav component that GetBusinessComponent
 * creates.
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
    /// <summary>Entrada de un registro de SectorDeNegocio.</summary>
    public class SectorDeNegocioViewModel : LibInputViewModel<SectorDeNegocio> {
        #region Propiedades
        public override string ModuleName {
            get { return "Sector de Negocio"; }
        }

        [LibRequired(ErrorMessage = "El campo Descripción es requerido.")]
        [LibGridColum("Descripción")]
        public string Descripcion {
            get { return Model.Descripcion; }
            // Writing the same value does nothing, so IsDirty and the notification follow only a
            // real change. The name passed to RaisePropertyChanged must match the property name
            // for bindings to refresh.
            set {
                if (Model.Descripcion != value) {
                    Model.Descripcion = value;
                    IsDirty = true;
                    RaisePropertyChanged("Descripcion");
                }
            }
        }
        #endregion //Propiedades

        public SectorDeNegocioViewModel(SectorDeNegocio initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        protected override SectorDeNegocio FindCurrentRecord(SectorDeNegocio valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams vParams = new LibGpParams();
            // The description is sent as a string parameter of up to 100 characters. A null model
            // returns null without a query, and a missing row also gives null through
            // FirstOrDefault.
            vParams.AddInString("Descripcion", valModel.Descripcion, 100);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "SectorDeNegocioGET", vParams.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>> GetBusinessComponent() {
            return new clsSectorDeNegocioNav();
        }
    }
}
