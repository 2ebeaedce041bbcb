/*
 * Shows the DepartamentoMngViewModel search screen as a host component. InitializeIfNecessary or
 * Reload builds the view model once. View and RibbonTabData then share it, and every Reload runs
 * the search again. Any exception except AccessViolationException is shown through LibMessages and
 * swallowed, so the host does not see initialization or search failures.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenDepartamento), "Comun")]
    public class UIMefTablasGenDepartamento : ILibMefUilComponent {
        /// <summary>
        /// Null before the first successful initialization. RibbonTabData returns null while it is
        /// null.
        /// </summary>
        private DepartamentoMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "Departamento";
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
                // Built once. The DataContext is the view model present at the first read and is
                // not updated afterwards, so initialize before reading View.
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

        public UIMefTablasGenDepartamento() {
                }

        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // Flag set ahead of construction. If the constructor throws, the error is
                    // shown, the view model stays null and no later call retries.
                    IsInitialized = true;
                    _ViewModel = new DepartamentoMngViewModel();
                }
            }
            catch (AccessViolationException) {
                // Passed through with its original stack rather than being shown like other
                // errors.
                throw;
            }
            catch (Exception ex) {
                // Displays the error with the component name as context and returns normally.
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        public void Reload() {
            try {
                // Initializes lazily, so Reload by itself makes the component ready.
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
