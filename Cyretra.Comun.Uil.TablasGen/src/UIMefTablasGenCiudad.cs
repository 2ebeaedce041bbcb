/*
 * Shows the CiudadMngViewModel search screen as a host component. InitializeIfNecessary or Reload
 * creates the view model once. View and RibbonTabData both use it, and each Reload repeats the
 * search. There is no exception handling, so a failure in construction or search reaches the
 * caller directly.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenCiudad), "Tablas Generales")]
    public class UIMefTablasGenCiudad : ILibMefUilComponent {
        /// <summary>
        /// Stays null until InitializeIfNecessary runs. RibbonTabData returns null until then.
        /// </summary>
        private CiudadMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "Ciudad";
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
                // The first read fixes the DataContext to the view model that exists then. The
                // view is reused afterwards, so InitializeIfNecessary has to precede it.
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

        public UIMefTablasGenCiudad() {
                }

        public void InitializeIfNecessary() {
                if (!IsInitialized) {
                    // The flag flips before construction. If the constructor throws, the flag
                    // remains true with no view model, and later calls never retry.
                    IsInitialized = true;
                    _ViewModel = new CiudadMngViewModel();
                }
        }

        public void Reload() {
                InitializeIfNecessary();
                // Handles the case of a failed construction, where the flag is set but no view
                // model exists.
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
        }

    }
}
