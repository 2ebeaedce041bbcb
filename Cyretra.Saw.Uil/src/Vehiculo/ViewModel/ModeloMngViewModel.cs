/*
 * Runs the model search screen the same way as MarcaMngViewModel. It uses ModeloViewModel for each
 * row, clsModeloNav for data and clsModeloRpt with LibGenericList for printing, with results
 * ordered by Nombre.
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
    /// <summary>Búsqueda de Modelo.</summary>
    public class ModeloMngViewModel : LibMngViewModel<ModeloViewModel, Modelo> {
        public override string ModuleName {
            get { return "Modelo"; }
        }

        public ModeloMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
            OrderByMember = "Nombre";
        }

        protected override ModeloViewModel CreateNewElement(Modelo valModel, eAccionSR valAction) {
            // A null model becomes a fresh Modelo, so the row view model never wraps null.
            return new ModeloViewModel(valModel ?? new Modelo(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Modelo>, IList<Modelo>> GetBusinessComponent() {
            return new clsModeloNav();
        }

        /// <summary>
        /// clsModeloRpt reads its rows through its own clsModeloNav under the module name "Modelo".
        /// </summary>
        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsModeloRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            // The report receives the module name, the data source, the grid column formats and
            // the search parameters as given.
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
    }
}
