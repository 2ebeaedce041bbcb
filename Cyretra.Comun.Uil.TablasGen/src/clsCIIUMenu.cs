/*
 * Menu entry for the CIIU table: the install and restart-consecutive actions reinstall its data
 * from file, any other action opens a search window over a fresh view model, and a static helper
 * lets a caller choose one record.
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
    public class clsCIIUMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.InstallDefaultData || valAction == eAccionSR.RestartRecordConsecutive) {
                CIIUMngViewModel mngViewModel = new CIIUMngViewModel();
                mngViewModel.InstallOrReInstallDataFromFile(valAction);
            } else {
                CIIUMngViewModel mngViewModel = new CIIUMngViewModel();
                mngViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView LibMngView = new LibSearchView(mngViewModel);
                // A value of 0 shows the window modeless, owned by the main window so it stays
                // above it; any other value blocks in ShowDialog until the user closes it.
                if (valUseInterop == 0) {
                    LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                    LibMngView.Show();
                } else {
                    LibMngView.ShowDialog();
                }
            }
        }

        public static bool ChooseCIIU(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkCIIUViewModel>("C.I.I.U.", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCIIUNav());
        }

    }
}
