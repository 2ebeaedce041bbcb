/*
 * Opens the Centro De Costos search window through the single-file ILibMenu contract and offers a
 * static picker for interop callers. The view model's search and look-and-feel setup runs before
 * the LibSearchView is built from it.
 */
using System.Xml;
using LibCyretra.Aos.Base;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace Cyretra.Contab.Uil.WinCont {
    public class clsCentroDeCostosMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            CentroDeCostosMngViewModel usc = new CentroDeCostosMngViewModel();
            usc.ExecuteSearchAndInitLookAndFeel();
            LibSearchView frmSBC = new LibSearchView(usc);
            // A value of zero gives a modeless window owned by the main application window. Any
            // other value gives a modal dialog.
            if (valUseInterop == 0) {
                frmSBC.Owner = System.Windows.Application.Current.MainWindow;
                frmSBC.Show();
            } else {
                frmSBC.ShowDialog();
            }
        }

        /// <summary>
        /// Delegates to the generic picker with FkCentroDeCostosViewModel and a new navigator. The
        /// chosen record comes back through refXmlDocument, and the result is whatever ChooseRecord
        /// returns.
        /// </summary>
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, System.Collections.Generic.List<LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkCentroDeCostosViewModel>("Centro De Costos", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsCentroDeCostosNav(),"Codigo");
        }

    } //class clsCentroDeCostosMenu : LibCyretra.Aos.Base.ILibMenu {
} //namespace Cyretra.Contab.Uil.WinCont
