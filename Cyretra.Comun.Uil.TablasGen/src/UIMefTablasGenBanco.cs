/*
 * Shows the BancoMngViewModel search screen as a host component. InitializeIfNecessary or Reload
 * creates the view model once. After that, View and RibbonTabData both draw on it, and each Reload
 * reruns its search. Nothing is caught here, so a failure in construction or search reaches the
 * caller.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenBanco), "Comun")]
    public class UIMefTablasGenBanco : ILibMefUilComponent {
        /// <summary>
        /// Null until the first InitializeIfNecessary call. Until then, RibbonTabData returns null.
        /// </summary>
        private BancoMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "Banco";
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
                // Cached after the first read, and DataContext keeps the view model that exists at
                // that moment. InitializeIfNecessary must therefore run first for the view to be
                // bound.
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

        public UIMefTablasGenBanco() {
                }

        public void InitializeIfNecessary() {
                if (!IsInitialized) {
                    // Set before construction. If the constructor throws, the exception
                    // propagates, the flag stays true and the view model stays null, so no later
                    // call retries.
                    IsInitialized = true;
                    _ViewModel = new BancoMngViewModel();
                }
        }

        public void Reload() {
                InitializeIfNecessary();
                // Covers the case where initialization was marked done but no view model exists.
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
        }

    }
}
