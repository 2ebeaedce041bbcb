/*
 * Opens the vehicle model search window from a menu action, and offers model selection through
 * interop. Ejecuta creates the view model, runs its search first, and only then wraps it in a
 * LibSearchView. valAction is ignored, so every action behaves the same. ChooseFromInterop
 * delegates to LibFKRetrievalHelper, using FkModeloViewModel as the row type and clsModeloNav for
 * navigation.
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
    public class clsModeloMenu:LibCyretra.Aos.Base.ILibMenu {
        void LibCyretra.Aos.Base.ILibMenu.Ejecuta(LibCyretra.Aos.Base.eAccionSR valAction, int valUseInterop) {
            ModeloMngViewModel ObjModeloViewModel = new ModeloMngViewModel();
            ObjModeloViewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView frmModeloView = new LibSearchView(ObjModeloViewModel);
            // valUseInterop 0 gives a modeless window parented to the main window. Every other
            // value gives a blocking ShowDialog.
            if (valUseInterop == 0) {
                frmModeloView.Owner = System.Windows.Application.Current.MainWindow;
                frmModeloView.Show();
            } else {
                frmModeloView.ShowDialog();
            }
        }
        public static bool ChooseFromInterop(ref System.Xml.XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
            // The XML document goes through by reference, so whatever the helper assigns is
            // visible to the caller.
            return LibFKRetrievalHelper.ChooseRecord<FkModeloViewModel>("Modelo", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new Cyretra.Saw.Brl.Vehiculo.clsModeloNav());
        }
    }
}
