/*
 * Menu entry for the local currency table: install and restart-consecutive actions reinstall its
 * data from file, any other action opens a search window, and a static helper lets a caller choose
 * one currency record.
 */
using System.Windows;
using System.Xml;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System.Collections.Generic;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsMonedaLocalMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.InstallDefaultData || valAction == eAccionSR.RestartRecordConsecutive) {
                MonedaLocalMngViewModel mngViewModel = new MonedaLocalMngViewModel();
                // Passes true as a second argument, as the city and municipality menus do, unlike
                // the one-argument call in the country menu.
                mngViewModel.InstallOrReInstallDataFromFile(valAction, true);
            } else {
                MonedaLocalMngViewModel mngViewModel = new MonedaLocalMngViewModel();
                mngViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView LibMngView = new LibSearchView(mngViewModel);
                // A value of 0 opens a modeless owned window and returns at once; any other value
                // blocks in ShowDialog.
                if (valUseInterop == 0) {
                    LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                    LibMngView.Show();
                } else {
                    LibMngView.ShowDialog();
                }
            }
        }

        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkMonedaLocalViewModel>("Moneda Local", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsMonedaLocalNav());
        }


    }
}
