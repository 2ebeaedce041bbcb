/*
 * Menu action and lookup helper for Parroquia. Ejecuta has no install branch, so every action,
 * including Install and ReInstall, runs the search and opens a window. ChooseFromInterop hands
 * record selection to the shared FK helper.
 */
using System.Collections.Generic;
using System.Windows;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Xml;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsParroquiaMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            ParroquiaMngViewModel viewModel = new ParroquiaMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView viewMenuItem = new LibSearchView(viewModel);
            // Interop 0 gives a modeless window owned by the main window. Any other value opens a
            // modal dialog that blocks until it is closed.
            if (valUseInterop == 0) {
                viewMenuItem.Owner = Application.Current.MainWindow;
                viewMenuItem.Show();
            }
            else {
                viewMenuItem.ShowDialog();
            }
        }

        /// <summary>
        /// Passes its arguments to ChooseRecord with FkParroquiaViewModel and a new
        /// clsParroquiaNav, and returns the helper's result as is. The document may be replaced
        /// through the ref parameter.
        /// </summary>
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibCyretra.Aos.Uil.LibFKRetrievalHelper.ChooseRecord<FkParroquiaViewModel>("Parroquia", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Comun.Brl.TablasGen.clsParroquiaNav());
        }
    }
}
