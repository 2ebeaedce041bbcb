/*
 * Search screen for Parroquia records. It creates a ParroquiaViewModel for each record opened and
 * gets its data through clsParroquiaNav.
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
    /// <summary>Búsqueda de Parroquia.</summary>
    public class ParroquiaMngViewModel : LibMngViewModel<ParroquiaViewModel, Parroquia> {
        public override string ModuleName {
            get { return "Parroquia"; }
        }

        public ParroquiaMngViewModel()
            : base() {
            // The title is built from ModuleName, giving "Buscar Parroquia".
            Title = "Buscar " + ModuleName;
        }

        protected override ParroquiaViewModel CreateNewElement(Parroquia valModel, eAccionSR valAction) {
            // A null model is replaced with a new Parroquia, so the input view model always
            // receives an instance.
            return new ParroquiaViewModel(valModel ?? new Parroquia(), valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<Parroquia>, IList<Parroquia>> GetBusinessComponent() {
            // Creates a new clsParroquiaNav on each call.
            return new clsParroquiaNav();
        }
    }
}
