/*
 * Shows the CambioMngViewModel search screen as a host component. The first InitializeIfNecessary
 * constructs the view model and also calls its InitializeViewModel, which happens only on that
 * first pass. Reload initializes if needed and then reruns the search. View and RibbonTabData
 * share the same view model. Exceptions other than AccessViolationException are reported through
 * LibMessages and not rethrown.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenCambio), "Comun")]
    public class UIMefTablasGenCambio : ILibMefUilComponent {
        /// <summary>
        /// Null before the first initialization, or if the constructor failed. RibbonTabData
        /// returns null in either case.
        /// </summary>
        private CambioMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "Cambio";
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
                // Built on first access and cached. The DataContext captured here does not follow
                // later assignments to _ViewModel, so initialization must come first.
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

        public UIMefTablasGenCambio() {
                }

        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // Set before any work. A failure in either the constructor or
                    // InitializeViewModel is therefore not retried by later calls.
                    IsInitialized = true;
                    _ViewModel = new CambioMngViewModel();
                    // If this throws, _ViewModel is already assigned and the flag is set. The
                    // error is shown, and Reload still runs the search on that same instance.
                    _ViewModel.InitializeViewModel();
                }
            }
            catch (AccessViolationException) {
                // Propagates unchanged with its stack intact, unlike the other exceptions.
                throw;
            }
            catch (Exception ex) {
                // Shows the error under the component name and returns normally to the host.
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        public void Reload() {
            try {
                InitializeIfNecessary();
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
            }
            catch (AccessViolationException) {
                throw;
            }
            catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

    }
}
