/*
 * Menu entry for the calendar module. For Insertar or ReInstalar, Ejecuta loads the data through
 * the list view model without opening a window. For any other action it runs the search and opens
 * the list, modeless over the main window when valUseInterop equals VENTANA and modal otherwise.
 * ChooseFromInterop runs a calendar record choice for an interop caller, passing the search and
 * fixed criteria and the XML document by reference.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefProg;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;

namespace Cyretra.Comun.Uil.TablasGen {
	public class clsCalendarioPerpetuoMenu : ILibMenu {
		void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
			if (valAction == eAccionSR.Insertar || valAction == eAccionSR.ReInstalar) {
				CalendarioPerpetuoMngViewModel tempViewModel = new CalendarioPerpetuoMngViewModel();
				tempViewModel.InstallOrReInstallDataFromFile(valAction);
			} else {
				CalendarioPerpetuoMngViewModel tempViewModel = new CalendarioPerpetuoMngViewModel();
				tempViewModel.ExecuteSearchAndInitLookAndFeel();
				LibSearchView tempView = new LibSearchView(tempViewModel);
				if (valUseInterop == (int)eInterOp.VENTANA) {
					tempView.Owner = Application.Current.MainWindow;
					tempView.Show();
				} else {
					tempView.ShowDialog();
				}
			}
		}

		public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
			return LibFKRetrievalHelper.ChooseRecord<FkCalendarioPerpetuoViewModel>("Calendario Perpetuo", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCalendarioPerpetuoNav());
		}
	}
}
