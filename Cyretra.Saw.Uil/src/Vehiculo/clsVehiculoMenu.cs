/*
 * Opens the vehicle search window from a menu action, and offers vehicle selection through
 * interop. Ejecuta fills the view model by searching before the window is built. valAction is not
 * consulted. How the window is shown depends on valUseInterop, which here has three cases instead
 * of two. ChooseFromInterop uses the shared lookup helper with FkVehiculoViewModel rows and
 * clsVehiculoNav.
 */
using System.Windows;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using Cyretra.Saw.Ccl.Vehiculo;
using Cyretra.Saw.Uil.Vehiculo.ViewModel;
using LibCyretra.Aos.Interop;
using Cyretra.Saw.Uil.Vehiculo.Reportes;
using System.Collections.Generic;
namespace Cyretra.Saw.Uil.Vehiculo {
    public class clsVehiculoMenu:LibCyretra.Aos.Base.ILibMenu {
        void LibCyretra.Aos.Base.ILibMenu.Ejecuta(LibCyretra.Aos.Base.eAccionSR valAction, int valUseInterop) {
            VehiculoMngViewModel ObjVehiculoViewModel = new VehiculoMngViewModel();
            ObjVehiculoViewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView frmVehiculoView = new LibSearchView(ObjVehiculoViewModel);
            // 0 gives a modeless window owned by the main window, 1 a modeless window with no
            // owner, and any other value, such as 2, a modal dialog.
            if (valUseInterop == 0) {
                frmVehiculoView.Owner = System.Windows.Application.Current.MainWindow;
                frmVehiculoView.Show();
            } else if (valUseInterop == 1) {
                frmVehiculoView.Show();
            } else {
                frmVehiculoView.ShowDialog();
            }
        }
        public static bool ChooseFromInterop(ref System.Xml.XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            // The caller's XML document is passed by reference, so the helper may replace it.
            return LibFKRetrievalHelper.ChooseRecord<FkVehiculoViewModel>("Vehículo", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Saw.Brl.Vehiculo.clsVehiculoNav());
        }
    }
}
