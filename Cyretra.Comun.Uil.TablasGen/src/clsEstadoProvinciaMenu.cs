/*
 * Menu action for EstadoProvinciaMngViewModel. Install and ReInstall only load data from file and
 * open no window. Any other action runs a search and then opens a search window over the result.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using System.Windows;

namespace Cyretra.Comun.Uil.TablasGen {
    public class clsEstadoProvinciaMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Install || valAction == eAccionSR.ReInstall) {
            new EstadoProvinciaMngViewModel().InstallOrReInstallDataFromFile(valAction);
                return;
            }
            EstadoProvinciaMngViewModel viewModel = new EstadoProvinciaMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView viewMenuItem = new LibSearchView(viewModel);
            // With interop 0, the window is owned by the main window and shown modelessly, so
            // Ejecuta returns at once. Any other value makes ShowDialog block until the window
            // closes.
            if (valUseInterop == 0) {
                viewMenuItem.Owner = Application.Current.MainWindow;
                viewMenuItem.Show();
            }
            else {
                viewMenuItem.ShowDialog();
            }
        }
    }
}
