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
    /// <summary>Búsqueda de Provincia.</summary>
    public class ProvinciaMngViewModel : LibMngViewModel<ProvinciaViewModel, Provincia> {
        public override string ModuleName {
            get { return "Provincia"; }
        }

        public ProvinciaMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
        }

        protected override ProvinciaViewModel CreateNewElement(Provincia valModel, eAccionSR valAction) {
            return new ProvinciaViewModel(valModel ?? new Provincia(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Provincia>, IList<Provincia>> GetBusinessComponent() {
            return new clsProvinciaNav();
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
