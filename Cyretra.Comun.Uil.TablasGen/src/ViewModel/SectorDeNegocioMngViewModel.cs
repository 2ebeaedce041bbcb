/*
 * Search screen for SectorDeNegocio records. It creates a SectorDeNegocioViewModel for each record
 * opened, gets its data through clsSectorDeNegocioNav, and prints the list as a generic report fed
 * by clsSectorDeNegocioRpt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.DefGen;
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
    /// <summary>Búsqueda de SectorDeNegocio.</summary>
    public class SectorDeNegocioMngViewModel : LibMngViewModel<SectorDeNegocioViewModel, SectorDeNegocio> {
        public override string ModuleName {
            get { return "Sector de Negocio"; }
        }

        public SectorDeNegocioMngViewModel()
            : base() {
            // The title is built from ModuleName, giving "Buscar Sector de Negocio".
            Title = "Buscar " + ModuleName;
        }

        protected override SectorDeNegocioViewModel CreateNewElement(SectorDeNegocio valModel, eAccionSR valAction) {
            // A null model is replaced with a new SectorDeNegocio, so the input view model always
            // receives an instance.
            return new SectorDeNegocioViewModel(valModel ?? new SectorDeNegocio(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<SectorDeNegocio>, IList<SectorDeNegocio>> GetBusinessComponent() {
            return new clsSectorDeNegocioNav();
        }

        /// <summary>
        /// Supplies the report data source that GetReportForList receives as valReportInfo.
        /// </summary>
        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsSectorDeNegocioRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            // Builds the list report from the module name, that data source, the grid's column
            // formats and the search parameters.
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
    }
}
