/*
 * Opens the accounting parameters screen as a menu action: it builds a
 * ParametrosContabilidadMngViewModel, runs its search and look-and-feel setup, and wraps it in a
 * LibSearchView.
 */
using System.Collections.Generic;
using System.Xml;
using Cyretra.Contab.Uil.WinCont.ViewModel;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Uil;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using System.Windows;


namespace Cyretra.Contab.Uil.WinCont
{
    public class clsParametrosContablesMenu : ILibMenuMultiFile
    {

        #region ILibMenuMultiFile Members

        void ILibMenuMultiFile.Ejecuta(eAccionSR valAction, int valUseInterop, IDictionary<string, XmlDocument> refGlobalValues)
        {
            ParametrosContabilidadMngViewModel oVM = new ParametrosContabilidadMngViewModel();
            oVM.ExecuteSearchAndInitLookAndFeel();
            LibSearchView oView = new LibSearchView(oVM);
            // With valUseInterop 0 the window is modeless and owned by the application's main
            // window; any other value opens it modally, and the call blocks until the window
            // closes.
            if (valUseInterop == 0) 
            {
                oView.Owner = System.Windows.Application.Current.MainWindow;
                oView.Show();
            }
            else
            {
                oView.ShowDialog();
            }                     
        }
        #endregion
    }
}
