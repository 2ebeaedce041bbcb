/*
 * Menu entry for the municipality table: install and restart-consecutive actions reinstall its
 * data from file with an extra true argument, any other action opens a search window, and a static
 * helper lets a caller choose one municipality.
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
    public class clsMunicipioMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.InstallDefaultData || valAction == eAccionSR.RestartRecordConsecutive) {
                MunicipioMngViewModel mngViewModel = new MunicipioMngViewModel();
                mngViewModel.InstallOrReInstallDataFromFile(valAction, true);
            } else {
                MunicipioMngViewModel mngViewModel = new MunicipioMngViewModel();
                mngViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView LibMngView = new LibSearchView(mngViewModel);
                // Set before either Show or ShowDialog, since a start location only applies when
                // the window is first shown; among these menus only this one centres its window on
                // the screen.
                LibMngView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // A value of 0 shows it modeless with the main window as owner; any other value
                // waits in ShowDialog.
                if (valUseInterop == 0) {
                    LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                    LibMngView.Show();
                } else {
                    LibMngView.ShowDialog();
                }
            }
        }

        public static bool ChooseMunicipioFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkMunicipioViewModel>("Municipio", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsMunicipioNav());
        }


    }
}
