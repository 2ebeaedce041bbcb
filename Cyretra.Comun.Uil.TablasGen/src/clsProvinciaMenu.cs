/*
 * Menu action and lookup helper for Provincia. Ejecuta loads data from file for Install and
 * ReInstall and returns without any window. Every other action searches and then shows a search
 * window. ChooseFromInterop lets interop callers pick a record through the shared FK retrieval
 * helper.
 */
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using System.Windows;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Xml;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsProvinciaMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Install || valAction == eAccionSR.ReInstall) {
            new ProvinciaMngViewModel().InstallOrReInstallDataFromFile(valAction);
                return;
            }
            ProvinciaMngViewModel viewModel = new ProvinciaMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView viewMenuItem = new LibSearchView(viewModel);
            // A value of 0 attaches the window to the main window and shows it without blocking.
            // Any other value uses ShowDialog, which waits until the window closes.
            if (valUseInterop == 0) {
                viewMenuItem.Owner = Application.Current.MainWindow;
                viewMenuItem.Show();
            }
            else {
                viewMenuItem.ShowDialog();
            }
        }

       /// <summary>
       /// Forwards to ChooseRecord with FkProvinciaViewModel and a new clsProvinciaNav. The ref
       /// document may be replaced by the helper, whose bool result is returned unchanged.
       /// </summary>
       public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibCyretra.Aos.Uil.LibFKRetrievalHelper.ChooseRecord<FkProvinciaViewModel>("Provincia", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Comun.Brl.TablasGen.clsProvinciaNav());
        }
    }
}
