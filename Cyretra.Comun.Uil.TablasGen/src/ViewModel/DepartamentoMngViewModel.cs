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
    /// <summary>Búsqueda de Departamento.</summary>
    public class DepartamentoMngViewModel : LibMngViewModel<DepartamentoViewModel, Departamento> {
        public override string ModuleName {
            get { return "Departamento"; }
        }

        public DepartamentoMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
        }

        protected override DepartamentoViewModel CreateNewElement(Departamento valModel, eAccionSR valAction) {
            return new DepartamentoViewModel(valModel ?? new Departamento(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Departamento>, IList<Departamento>> GetBusinessComponent() {
            return new clsDepartamentoNav();
        }

        /// <summary>
        /// La tabla no trae archivo de instalación para ningún país ni clase de importación: no hay
        /// nada que instalar y se devuelve falso, como cuando falta el archivo.
        /// </summary>
        internal bool InstallOrReInstallDataFromFile(eAccionSR valAction) {
            return false;
        }
    }
}
