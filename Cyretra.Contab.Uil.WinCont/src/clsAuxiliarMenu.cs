/*
 * Opens the search window for Auxiliar records and offers a static picker for interop callers.
 * Ejecuta runs the view model's search and look-and-feel setup before a LibSearchView is built
 * from it. The window is then shown either modelessly or modally, depending on the interop flag.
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
    public class clsAuxiliarMenu : ILibMenuMultiFile {

        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int valUseInterop, System.Collections.Generic.IDictionary<string, XmlDocument> refGlobalValues) {
            AuxiliarMngViewModel usc = new AuxiliarMngViewModel();
            usc.ExecuteSearchAndInitLookAndFeel();
            LibSearchView frmSBC = new LibSearchView(usc);
            // A value of zero means no interop: the window is owned by the application's main
            // window and shown modelessly. Any other value shows it as a blocking dialog.
            if (valUseInterop == 0) {
                frmSBC.Owner = System.Windows.Application.Current.MainWindow;
                frmSBC.Show();
            } else {
                frmSBC.ShowDialog();
            }
        }
        public static bool ChooseAuxiliarFromInterop(ref XmlDocument refXmlDocument, System.Collections.Generic.List<LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibSearchDefaultValues> valFixedCriteria) {
            return LibFKRetrievalHelper.ChooseRecord<FkAuxiliarViewModel>("Auxiliar", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsAuxiliarNav());
        }
    } //class clsAuxiliarMenu : LibCyretra.Aos.Base.ILibMenuMultiFile {
} //namespace Cyretra.Contab.Uil.WinCont
