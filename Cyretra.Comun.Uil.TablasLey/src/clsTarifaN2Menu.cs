/*
 * Serves as the menu entry for the TarifaN2 table. Insertar and ReInstalar load data from a file
 * without showing any window. Every other action runs the search and opens a search window, which
 * is modeless and owned by the main window when valUseInterop is 0, and modal otherwise.
 * ChooseFromInterop passes a lookup to a helper that uses FkTarifaN2ViewModel as the row type and
 * takes the XmlDocument by reference.
 */
using System;
using System.Collections.Generic;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Brl.Common;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using Cyretra.Comun.Uil.TablasLey.ViewModel;
using LibCyretra.Aos.Uil;
using System.Windows;
using Cyretra.Comun.Brl.TablasLey;
using LibCyretra.Aos.BusinessComponent.Wcf;
using LibCyretra.Aos.Client.Wcf;
using System.Xml;
using LibCyretra.Aos.Brl;
using System.ComponentModel.Composition;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Comun.Brl.TablasLey.Reportes;
using LibCyretra.Aos.Brl.BusinessComponent;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.Uil.Report;
using LibCyretra.Aos.Dal;

namespace Cyretra.Comun.Uil.TablasLey{
    public class clsTarifaN2Menu : ILibMenu{
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop){
            if(valAction==eAccionSR.Insertar || valAction == eAccionSR.ReInstalar){
                TarifaN2MngViewModel ViewModel = new TarifaN2MngViewModel();
                // The boolean result of the install is discarded.
                ViewModel.InstallOrReInstallDataFromFile(valAction);
            }else{
                TarifaN2MngViewModel mViewModel=new TarifaN2MngViewModel();
                // The search runs before the view is built, so the window opens with results
                // already loaded.
                mViewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView _view=new LibSearchView(mViewModel);
            // Only 0 gives a modeless window; any other value, such as 1, gives a modal dialog.
            if(valUseInterop==0){
                    _view.Owner = Application.Current.MainWindow;
                    _view.Show();
            }else{
                    _view.ShowDialog();                    
                }
            }
        }
        public static Boolean ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria){
            return LibFKRetrievalHelper.ChooseRecord<FkTarifaN2ViewModel>("TarifaN2",ref refXmlDocument,valSearchCriteria,valFixedCriteria,new clsTarifaN2Nav());
        }
    }
}
