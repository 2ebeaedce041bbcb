/*
 * Menu entry for the city table: install and restart-consecutive actions reinstall its data from
 * file, any other action opens a search window, and a static helper lets a caller choose one city
 * record.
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
    public class clsCiudadMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.InstallDefaultData || valAction == eAccionSR.RestartRecordConsecutive) {
                CiudadMngViewModel mngViewModel = new CiudadMngViewModel();
                // Unlike the one-argument calls in the country and department menus, this one
                // passes true as a second argument.
                mngViewModel.InstallOrReInstallDataFromFile(valAction, true);
            } else {
                CiudadMngViewModel mngViewModel = new CiudadMngViewModel();
                mngViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView LibMngView = new LibSearchView(mngViewModel);
                // A value of 0 opens a modeless window owned by the main window; any other value
                // blocks in ShowDialog until it closes.
                if (valUseInterop == 0) {
                    LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                    LibMngView.Show();
                } else {
                    LibMngView.ShowDialog();
                }
            }
        }

        public static bool ChooseCiudadFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkCiudadViewModel>("Ciudad", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCiudadNav());
        }


    }
}
