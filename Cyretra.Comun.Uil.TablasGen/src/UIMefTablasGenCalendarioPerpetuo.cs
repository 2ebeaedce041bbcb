/*
 * Hooks the calendar screen into the host through the MEF component contract.
 * InitializeIfNecessary creates the master list view model once, and Reload calls it and then runs
 * the search and look-and-feel setup. View wraps the view model in a GSSearchView the first time
 * it is read. RibbonTabData returns the view model's ribbon tabs, or null before initialization.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.WpfControls;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using Cyretra.Comun.Brl.TablasGen;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Comun.Ccl.TablasGen;

namespace Cyretra.Comun.Uil.TablasGen {
	[LibMefUilComponentMetadata(typeof(UIMefTablasGenCalendarioPerpetuo), "Tablas del Sistema")]
	public class UIMefTablasGenCalendarioPerpetuo: ILibMefUilComponent {
		private CalendarioPerpetuoMngViewModel _ViewModel;
		private ContentControl _View;

		#region ILibMefComponent
		public string Name {
			get {
				return "Calendario Perpetuo";
			}
		}
		#endregion //ILibMefComponent

		#region ILibMefUilComponent
		public Uri Image {
			get {
				return null;
			}
		}

		public ObservableCollection<LibRibbonTabData> RibbonTabData {
			get {
				if (_ViewModel != null) {
					return _ViewModel.RibbonData.TabDataCollection;
				} else {
					return null;
				}
			}
		}

		public ContentControl View {
			get {
				if (_View == null) {
					// The view is built once and then kept, with the view model that exists at
					// that moment as its DataContext. If View is read before
					// InitializeIfNecessary, the DataContext stays null even after the view model
					// is created, so initialization has to come first.
					_View = new GSSearchView() { DataContext = _ViewModel };
				}
				return _View;
			}
		}

		public bool IsInitialized {
			get;
			private set;
		}

		public LibXmlMemInfo AppMemoryInfo {
			get;
			set;
		}

		public LibXmlMFC Mfc {
			get;
			set;
		}

		public UIMefTablasGenCalendarioPerpetuo() {
		}

		public void InitializeIfNecessary() {
			if (!IsInitialized) {
				// The flag is set before the view model is constructed, so later calls return at
				// once.
				IsInitialized = true;
				_ViewModel = new CalendarioPerpetuoMngViewModel();
			}
		}

		public void Reload() {
			InitializeIfNecessary();
			// A second Reload does not build a new view model; it only runs the search again on
			// the existing one.
			if (_ViewModel != null) {
				_ViewModel.ExecuteSearchAndInitLookAndFeel();
			}
		}
		#endregion //ILibMefUilComponent
	} //End of class UIMefTablasGenCalendarioPerpetuo
} //End of namespace Cyretra.Comun.Uil.TablasGen
