/*
 * Menu action and lookup helper for PaisSunat. Ejecuta loads data from file for Install and
 * ReInstall. For any other action it opens a search window on a freshly searched view model.
 * ChooseFromInterop offers record selection to interop callers through the shared FK retrieval
 * helper.
 */
using System.Collections.Generic;
using System.Windows;
using LibCyretra.Aos.Uil;
using System.Xml;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Uil.TablasGen.ViewModel;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsPaisSunatMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Install || valAction == eAccionSR.ReInstall) {
                new PaisSunatMngViewModel().InstallOrReInstallDataFromFile(valAction);
                return;
            }
            PaisSunatMngViewModel viewModel = new PaisSunatMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView viewMenuItem = new LibSearchView(viewModel);
            // When interop is 0, the main window owns this window and Show returns immediately.
            // Otherwise ShowDialog blocks until the user closes the window.
            if (valUseInterop == 0) {
                viewMenuItem.Owner = Application.Current.MainWindow;
                viewMenuItem.Show();
            }
            else {
                viewMenuItem.ShowDialog();
            }
        }

        /// <summary>
        /// Delegates entirely to ChooseRecord, using FkPaisSunatViewModel and a new
        /// clsPaisSunatNav. The document is passed by ref so the helper can replace it, and the
        /// helper's bool is returned unchanged.
        /// </summary>
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibCyretra.Aos.Uil.LibFKRetrievalHelper.ChooseRecord<FkPaisSunatViewModel>("País Sunat", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Comun.Brl.TablasGen.clsPaisSunatNav());
        }
    }
}
