/*
 * Menu entry for the Banco table. An install or reinstall action goes to a new BancoMngViewModel;
 * any other action runs a search on a fresh view model and shows it in a LibSearchView. A static
 * method lets interop callers pick a Banco record.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Windows;
using System.Xml;
using System.Collections.Generic;
using LibCyretra.Aos.Uil;
namespace Cyretra.Comun.Uil.TablasGen {
    public class clsBancoMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Instalar || valAction == eAccionSR.ReInstalar) {
                BancoMngViewModel localOneInstance = new BancoMngViewModel();
                localOneInstance.InstallOrReInstallDataFromFile(valAction);
                // Returns early, so no search window opens during install.
                return ;
            }
            BancoMngViewModel viewModel = new BancoMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView view = new LibSearchView(viewModel);
            // A zero flag opens a modeless window owned by the main window; any other value opens
            // a blocking modal dialog.
            if (valUseInterop == 0) {
                view.Owner = Application.Current.MainWindow;
                view.Show();
            }
            else {
                view.ShowDialog();
            }
        }
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valSearchCriteria, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valFixedCriteria) {
            // The document goes by ref so the helper can replace it; its bool result is returned
            // unchanged.
            return LibFKRetrievalHelper.ChooseRecord<FkBancoViewModel>("Banco", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsBancoNav());
        }
    }
}
