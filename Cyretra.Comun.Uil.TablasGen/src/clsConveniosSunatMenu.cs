/*
 * Menu entry for the Sunat agreements table: install and restart-consecutive actions reinstall its
 * data from file, any other action opens a search window over a fresh view model, and a static
 * helper lets a caller choose one record.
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
    public class clsConveniosSunatMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.InstallDefaultData || valAction == eAccionSR.RestartRecordConsecutive) {
                ConveniosSunatMngViewModel mngViewModel = new ConveniosSunatMngViewModel();
                mngViewModel.InstallOrReInstallDataFromFile(valAction);
            } else {
                ConveniosSunatMngViewModel mngViewModel = new ConveniosSunatMngViewModel();
                mngViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView LibMngView = new LibSearchView(mngViewModel);
                // A value of 0 shows the window modeless with the main window as owner, so the
                // call returns at once; any other value waits in ShowDialog until it closes.
                if (valUseInterop == 0) {
                    LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                    LibMngView.Show();
                } else {
                    LibMngView.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The bool result comes straight from the helper, which may also replace the caller's
        /// XmlDocument through the ref parameter.
        /// </summary>
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkConveniosSunatViewModel>("Convenios Sunat", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsConveniosSunatNav());
        }


    }
}
