/*
 * Menu entry for the Moneda table, with the same flow as the Banco menu. Install and reinstall go
 * to MonedaMngViewModel; other actions open a search window. A static method lets interop callers
 * choose a Moneda record.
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
    public class clsMonedaMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Instalar || valAction == eAccionSR.ReInstalar) {
                MonedaMngViewModel localOneInstance = new MonedaMngViewModel();
                // Unlike the Banco menu, this call passes true as a second argument.
                localOneInstance.InstallOrReInstallDataFromFile(valAction, true);
                return ;
            }
            MonedaMngViewModel viewModel = new MonedaMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView view = new LibSearchView(viewModel);
            // With zero, Show returns at once and the window stays tied to the main window;
            // otherwise ShowDialog blocks the caller.
            if (valUseInterop == 0) {
                view.Owner = Application.Current.MainWindow;
                view.Show();
            }
            else {
                view.ShowDialog();
            }
        }
        public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valSearchCriteria, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valFixedCriteria) {
            // The "Moneda" label and a new clsMonedaNav are passed with both criteria lists.
            return LibFKRetrievalHelper.ChooseRecord<FkMonedaViewModel>("Moneda", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsMonedaNav());
        }
    }
}
