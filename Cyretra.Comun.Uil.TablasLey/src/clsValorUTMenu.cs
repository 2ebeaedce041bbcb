/*
 * Gives the menu entry point for Unidad Tributaria: insert and reinstall actions load ValorUT.txt
 * through ValorUTMngViewModel without opening a window, and any other action opens the search
 * view. ChooseFromInterop lets outside callers pick a ValorUT record by passing an XML document
 * through the foreign-key helper.
 */
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catalog;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.Uil.SettingsBase;
using Cyretra.Comun.Uil.TablasLey.ViewModel;
using Cyretra.Comun.Ccl.TablasLey;
using System.Xml;
using Cyretra.Comun.Brl.TablasLey;

namespace Cyretra.Comun.Uil.TablasLey {
    public class clsValorUTMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            // Both Insertar and ReInstalar go straight to the file load, which picks InstallData
            // or ReInstallData from the action. The result is not checked.
            if ((valAction == eAccionSR.Insertar) || (valAction == eAccionSR.ReInstalar)) {
                new ValorUTMngViewModel().InstallOrReInstallDataFromFile(valAction);
            } else {
            ValorUTMngViewModel xMngViewModel = new ValorUTMngViewModel();
            // The search and look and feel are set up before the view is built around this view
            // model.
            xMngViewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView xView = new LibSearchView(xMngViewModel);
                // A valUseInterop of 0 opens a non-modal window owned by the main window. Any
                // other value opens a modal dialog that blocks until it closes.
                if (valUseInterop == 0) {
                    xView.Owner = System.Windows.Application.Current.MainWindow;
                    xView.Show();
                } else {
                    xView.ShowDialog();
                }
            }
        }

        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            // The search uses FkValorUTViewModel and clsValorUTNav. refXmlDocument is passed by
            // reference, so the helper can replace the caller's document, and its bool result is
            // returned.
            return LibFKRetrievalHelper.ChooseRecord<Cyretra.Comun.Uil.TablasLey.ViewModel.FkValorUTViewModel>("Unidad Tributaria", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsValorUTNav());
        }
    }
}
