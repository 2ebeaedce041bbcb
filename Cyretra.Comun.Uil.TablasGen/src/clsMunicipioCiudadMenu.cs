/*
 * Menu entry for the MunicipioCiudad table, with the same flow as the Banco and Moneda menus.
 * Install and reinstall go to MunicipioCiudadMngViewModel; other actions search and show the
 * results in a LibSearchView. A static method serves interop record selection.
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
    public class clsMunicipioCiudadMenu : ILibMenu {
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
            if (valAction == eAccionSR.Instalar || valAction == eAccionSR.ReInstalar) {
                MunicipioCiudadMngViewModel localOneInstance = new MunicipioCiudadMngViewModel();
                // Passes true as the second argument, as the Moneda menu does.
                localOneInstance.InstallOrReInstallDataFromFile(valAction, true);
                return ;
            }
            MunicipioCiudadMngViewModel viewModel = new MunicipioCiudadMngViewModel();
            viewModel.ExecuteSearchAndInitLookAndFeel();
            LibSearchView view = new LibSearchView(viewModel);
            // Zero means a modeless window owned by the main window; any other value means a
            // blocking modal dialog.
            if (valUseInterop == 0) {
                view.Owner = Application.Current.MainWindow;
                view.Show();
            }
            else {
                view.ShowDialog();
            }
        }
        /// <summary>
        /// Its name differs from the ChooseFromInterop used by the other menus, so callers must use
        /// this exact name.
        /// </summary>
        public static bool ChooseMunicipioCiudadFromInterop(ref XmlDocument refXmlDocument, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valSearchCriteria, List<LibCyretra.Aos.Uil.LibSearchDefaultValues> valFixedCriteria) {
            // The label here contains a space, unlike the single-word labels of the other menus.
            return LibFKRetrievalHelper.ChooseRecord<FkMunicipioCiudadViewModel>("Municipio Ciudad", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new clsMunicipioCiudadNav());
        }
    }
}
