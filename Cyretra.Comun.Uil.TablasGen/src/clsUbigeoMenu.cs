/*
 * Menu action and lookup helper for Ubigeo. For Install and ReInstall, Ejecuta only loads data
 * from file. For other actions it searches and opens a search window. ChooseFromInterop delegates
 * record selection for interop callers to the shared FK retrieval helper.
 */
using System.Collections.Generic;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Xml;
using System.Windows;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsUbigeoMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Install || valAction == eAccionSR.ReInstall) {
            new UbigeoMngViewModel().InstallOrReInstallDataFromFile(valAction);
                return;
            }
            UbigeoMngViewModel viewModel = new UbigeoMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView viewMenuItem = new LibSearchView(viewModel);
            // Interop 0 makes the window an owned, modeless child of the main window. Any other
            // value shows it modally and blocks here until it closes.
            if (valUseInterop == 0) {
                viewMenuItem.Owner = Application.Current.MainWindow;
                viewMenuItem.Show();
            }
            else {
                viewMenuItem.ShowDialog();
            }
        }
        
        /// <summary>
        /// Wraps ChooseRecord with FkUbigeoViewModel and a new clsUbigeoNav. The helper can replace
        /// the document through ref, and its bool is returned unchanged.
        /// </summary>
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibCyretra.Aos.Uil.LibFKRetrievalHelper.ChooseRecord<FkUbigeoViewModel>("Ubigeo", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Comun.Brl.TablasGen.clsUbigeoNav());
        }
    }
}
