/*
 * Search list for vehicles, titled "Buscar Vehículo" and ordered by Consecutivo. Rows open in a
 * VehiculoViewModel, data comes from clsVehiculoNav, and the list report is a LibGenericList fed
 * by clsVehiculoRpt.
 */
using System.Collections.Generic;
using Cyretra.Saw.Brl.Vehiculo;
using Cyretra.Saw.Ccl.Vehiculo;
using Cyretra.Saw.Uil.Vehiculo.Reportes;
using LibCyretra.Aos.ARRpt.Reports;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.UI.Mvvm;

namespace Cyretra.Saw.Uil.Vehiculo.ViewModel {
    /// <summary>Búsqueda de Vehículo.</summary>
    public class VehiculoMngViewModel : LibMngViewModel<VehiculoViewModel, Cyretra.Saw.Ccl.Vehiculo.Vehiculo> {
        public override string ModuleName {
            get { return "Vehículo"; }
        }

        public VehiculoMngViewModel()
            : base() {
            // ModuleName is "Vehículo", so the title reads "Buscar Vehículo".
            Title = "Buscar " + ModuleName;
            // The list is sorted by the same key that VehiculoViewModel uses to find a record.
            OrderByMember = "Consecutivo";
        }

        protected override VehiculoViewModel CreateNewElement(Cyretra.Saw.Ccl.Vehiculo.Vehiculo valModel, eAccionSR valAction) {
            // A null model is replaced by an empty Vehiculo, so the entry view model always wraps
            // an object.
            return new VehiculoViewModel(valModel ?? new Cyretra.Saw.Ccl.Vehiculo.Vehiculo(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Cyretra.Saw.Ccl.Vehiculo.Vehiculo>, IList<Cyretra.Saw.Ccl.Vehiculo.Vehiculo>> GetBusinessComponent() {
            return new clsVehiculoNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsVehiculoRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            // Module name, report info, grid field formats and parameters pass unchanged to the
            // generic list report.
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
    }
}
