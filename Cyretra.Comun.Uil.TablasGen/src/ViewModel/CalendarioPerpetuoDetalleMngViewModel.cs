/*
 * Holds the detail-row view models for one calendar record. The full constructor wraps each model
 * from initDetail in a row view model tied to the same master and initializes it with the given
 * action. The short constructor starts from an empty collection in Insertar mode. CreateNewElement
 * builds the rows added later, always in Update mode, with a blank model when none is given.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.UI.Mvvm;
using System.Collections.ObjectModel;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Command;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
	public class CalendarioPerpetuoDetalleMngViewModel : LibMngDetailViewModel<CalendarioPerpetuoDetalleViewModel, CalendarioPerpetuoDetalle> {
		public override string ModuleName {
			get {
				return "Calendario Perpetuo Detalle";
			}
		}
        /// <summary>
        /// Every row receives this master, because the rows run their record lookups and attach
        /// checks through it.
        /// </summary>
        public CalendarioPerpetuoViewModel Master { get; set; }

		public CalendarioPerpetuoDetalleMngViewModel(CalendarioPerpetuoViewModel initMaster) : this(initMaster, new ObservableCollection<CalendarioPerpetuoDetalle>(), eAccionSR.Insertar) {
		}

		public CalendarioPerpetuoDetalleMngViewModel(CalendarioPerpetuoViewModel initMaster, ObservableCollection<CalendarioPerpetuoDetalle> initDetail, eAccionSR initAction) {
            Master = initMaster;
			Title = "Buscar " + this.ModuleName;
			foreach (CalendarioPerpetuoDetalle item in initDetail) {
				CalendarioPerpetuoDetalleViewModel tempDetailViewModel = new CalendarioPerpetuoDetalleViewModel(Master, item, initAction);
				tempDetailViewModel.InitializeViewModel(initAction);
				base.Add(tempDetailViewModel);
			}
		}

		protected override CalendarioPerpetuoDetalleViewModel CreateNewElement(CalendarioPerpetuoDetalle valModel) {
			if (valModel == null) {
				valModel = new CalendarioPerpetuoDetalle();
			}
			// New rows always get Update, whatever action the constructor was given. Unlike the
			// constructor's rows, they are not passed through InitializeViewModel here.
			CalendarioPerpetuoDetalleViewModel tempDetailViewModel = new CalendarioPerpetuoDetalleViewModel(Master,
			valModel, eAccionSR.Update);
			return tempDetailViewModel;
		}

	} //End of class CalendarioPerpetuoDetalleMngViewModel
} //End of namespace Cyretra.Comun.Uil.TablasGen
