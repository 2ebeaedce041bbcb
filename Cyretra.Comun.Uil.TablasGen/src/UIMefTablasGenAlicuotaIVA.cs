/*
 * Shows the AlicuotaIVAMngViewModel search screen as a host component. The host calls
 * InitializeIfNecessary or Reload, which creates the view model only once per instance. View and
 * RibbonTabData then both draw on that one view model, and each Reload runs its search again. Any
 * exception other than AccessViolationException is shown through LibMessages and then swallowed,
 * so the caller never receives it.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenAlicuotaIVA), "Tablas Generales")]
    public class UIMefTablasGenAlicuotaIVA : ILibMefUilComponent {
        /// <summary>
        /// Null until InitializeIfNecessary first succeeds. While it is null, RibbonTabData returns
        /// null and Reload skips the search.
        /// </summary>
        private AlicuotaIVAMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "Alícuota IVA";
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
                // The view is built once and cached. DataContext takes whatever view model exists
                // at the first read, so reading View before initialization leaves the view bound
                // to null for the life of this instance.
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

        public UIMefTablasGenAlicuotaIVA() {
                }

        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // The flag is set before the constructor runs. If construction throws, the
                    // error is shown, _ViewModel stays null and later calls do not retry.
                    IsInitialized = true;
                    _ViewModel = new AlicuotaIVAMngViewModel();
                }
            }
            catch (AccessViolationException) {
                // Rethrown with its original stack instead of being reported like every other
                // exception type.
                throw;
            }
            catch (Exception ex) {
                // Reports the error with the component name as context and returns normally.
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        public void Reload() {
            try {
                // Creates the view model on the first call, so calling Reload alone is enough to
                // make the component usable.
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
