/*
 * Menu entry for the VAT rate table: InstallDefaultData reinstalls its default data from file, any
 * other action opens a search window, and a static helper lets a caller pick one record. Each call
 * builds its own view model, so nothing is kept between calls.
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
    public class clsAlicuotaIVAMenu : ILibMenu {

        /// <summary>
        /// Unlike most sibling menus, RestartRecordConsecutive is not routed to the install path
        /// here, so it opens the search window like any ordinary action.
        /// </summary>
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.InstallDefaultData) {
                AlicuotaIVAMngViewModel mngViewModel = new AlicuotaIVAMngViewModel();
                mngViewModel.InstallOrReInstallDataFromFile(valAction);
            } else {
                AlicuotaIVAMngViewModel mngViewModel = new AlicuotaIVAMngViewModel();
                mngViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView LibMngView = new LibSearchView(mngViewModel);
                // A value of 0 shows the window modeless, owned by the main window; any other
                // value blocks in ShowDialog until the user closes it.
                if (valUseInterop == 0) {
                    LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                    LibMngView.Show();
                } else {
                    LibMngView.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Returns the helper's bool; the ref parameter lets the helper replace the caller's
        /// XmlDocument, and a new navigation object is made per call.
        /// </summary>
        public static bool ChooseAlicuotaIVA(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<IFkAlicuotaIVAViewModel>("Alícuota IVA", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsAlicuotaIVANav());
        }


    }
}
