/*
 * Shows the CIIUMngViewModel search screen as a host component. The first InitializeIfNecessary or
 * Reload creates the view model. View and RibbonTabData are both derived from it, and every Reload
 * runs its search again. No exceptions are handled, so errors from construction or search
 * propagate to whoever called.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenCIIU), "TablasGen")]
    public class UIMefTablasGenCIIU : ILibMefUilComponent {
        /// <summary>
        /// Stays null until initialization. RibbonTabData yields null while it does.
        /// </summary>
        private CIIUMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "C.I.I.U.";
            }
        }

        public Uri Image {
            get {
                return null;
            }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData {
            get {
                if (_ViewModel != null) {
                    return _ViewModel.RibbonData.TabDataCollection;
                }
                else {
                    return null;
                }
            }
        }

        public ContentControl View {
            get {
                // The view is created once. Its DataContext is the view model present on that
                // first read and is never refreshed, so initialize before asking for View.
                if (_View == null) {
                    _View = new LibCyretra.Aos.UI.WpfControls.GSSearchView() { DataContext = _ViewModel };
                }
                return _View;
            }
        }

        public bool IsInitialized {
            get;
            private set;
        }
        
        public LibCyretra.Aos.Base.LibXmlMemInfo AppMemoryInfo {
            get;
            set;
        }

        public LibCyretra.Aos.Base.LibXmlMFC Mfc {
            get;
            set;
        }

        public UIMefTablasGenCIIU() {
                }

        public void InitializeIfNecessary() {
                if (!IsInitialized) {
                    // Marked initialized before the constructor runs. A throwing constructor
                    // leaves the flag true and the view model null, and InitializeIfNecessary will
                    // not try again.
                    IsInitialized = true;
                    _ViewModel = new CIIUMngViewModel();
                }
        }

        public void Reload() {
                InitializeIfNecessary();
                // Skips the search when an earlier construction failed and left no view model.
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
        }

    }  //End of class UIMefTablasGenCIIU

}  //End of namespace Cyretra.Comun.Uil.TablasGen
