/*
 * Search screen for MunicipioCiudad records. It builds one MunicipioCiudadViewModel per record to
 * edit, gets its data through clsMunicipioCiudadNav, and prints the list as a generic report fed
 * by clsMunicipioCiudadRpt. InstallOrReInstallDataFromFile always returns false.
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
    /// <summary>Búsqueda de MunicipioCiudad.</summary>
    public class MunicipioCiudadMngViewModel : LibMngViewModel<MunicipioCiudadViewModel, MunicipioCiudad> {
        public override string ModuleName {
            get { return "Municipio Ciudad"; }
        }

        public MunicipioCiudadMngViewModel()
            : base() {
            // The title is built from ModuleName, giving "Buscar Municipio Ciudad".
            Title = "Buscar " + ModuleName;
        }

        protected override MunicipioCiudadViewModel CreateNewElement(MunicipioCiudad valModel, eAccionSR valAction) {
            // A null model is replaced with a new MunicipioCiudad, so the input view model always
            // receives an instance.
            return new MunicipioCiudadViewModel(valModel ?? new MunicipioCiudad(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<MunicipioCiudad>, IList<MunicipioCiudad>> GetBusinessComponent() {
            return new clsMunicipioCiudadNav();
        }

        /// <summary>
        /// Supplies the report data source that GetReportForList receives as valReportInfo.
        /// </summary>
        protected override ILibReportInfo GetDataRetrievesInstance() {
            return new clsMunicipioCiudadRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
            // Builds the list report from the module name, that data source, the grid's column
            // formats and the search parameters.
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        /// <summary>
        /// La tabla no trae archivo de instalación para ningún país ni clase de importación: no hay
        /// nada que instalar y se devuelve falso, como cuando falta el archivo.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction, bool valVieneDeReestructurar) {
            // Returns false whatever the action or the valVieneDeReestructurar flag.
            return false;
        }
    }
}
