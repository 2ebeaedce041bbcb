/*
 * Opens the brand search window from a menu action, and offers brand selection to callers through
 * interop. Ejecuta builds the view model and runs its search before the window is constructed, so
 * the window opens already filled. valAction is not read, so every action opens the same window.
 * ChooseFromInterop passes the choice to LibFKRetrievalHelper with the brand row type and the
 * brand navigation object.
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
    public class clsMarcaMenu:LibCyretra.Aos.Base.ILibMenu {
        void LibCyretra.Aos.Base.ILibMenu.Ejecuta(LibCyretra.Aos.Base.eAccionSR valAction, int valUseInterop) {
            MarcaMngViewModel ObjMarcaViewModel = new MarcaMngViewModel();
            ObjMarcaViewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView frmMarcaView = new LibSearchView(ObjMarcaViewModel);
            // Only 0 opens a non-modal window owned by the main window. Any other value, such as
            // 1, shows a modal dialog that blocks until closed.
            if (valUseInterop == 0) {
                frmMarcaView.Owner = System.Windows.Application.Current.MainWindow;
                frmMarcaView.Show();
            } else {
                frmMarcaView.ShowDialog();
            }
        }
        public static bool ChooseFromInterop(ref System.Xml.XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            // refXmlDocument is passed on by reference, so the helper can replace the caller's
            // document.
            return LibFKRetrievalHelper.ChooseRecord<FkMarcaViewModel>("Marca", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Saw.Brl.Vehiculo.clsMarcaNav());
        }
    }
}
