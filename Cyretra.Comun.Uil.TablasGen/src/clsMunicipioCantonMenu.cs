/*
 * Menu entry for the municipality-canton table that opens its search window for every action:
 * valAction is not read, so install or restart actions also just open the window. A value of 0
 * shows it modeless under the main window; any other value shows it modally.
 */
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Uil.TablasGen.ViewModel;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsMunicipioCantonMenu : ILibMenu {

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            MunicipioCantonMngViewModel mngViewModel = new MunicipioCantonMngViewModel();
            mngViewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView LibMngView = new LibSearchView(mngViewModel);
            if (valUseInterop == 0) {
                LibMngView.Owner = System.Windows.Application.Current.MainWindow;
                LibMngView.Show();
            } else {
                LibMngView.ShowDialog();
            }
        }


    }
}
