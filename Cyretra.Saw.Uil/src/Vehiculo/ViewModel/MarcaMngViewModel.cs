/*
 * Runs the brand search screen. It sets the module name, orders results by Nombre, and supplies
 * the parts each role needs: MarcaViewModel for a row, clsMarcaNav for data, and clsMarcaRpt with
 * LibGenericList for the printed list.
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
    /// <summary>Búsqueda de Marca.</summary>
    public class MarcaMngViewModel : LibMngViewModel<MarcaViewModel, Marca> {
        public override string ModuleName {
            get { return "Marca"; }
        }

        public MarcaMngViewModel()
            : base() {
            // The title reads "Buscar Marca".
            Title = "Buscar " + ModuleName;
            OrderByMember = "Nombre";
        }

        protected override MarcaViewModel CreateNewElement(Marca valModel, eAccionSR valAction) {
            // A null model becomes a fresh Marca, so the input view model always wraps a record.
            return new MarcaViewModel(valModel ?? new Marca(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Marca>, IList<Marca>> GetBusinessComponent() {
            return new clsMarcaNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsMarcaRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
    }
}
