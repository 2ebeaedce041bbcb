/*
 * Shows the ConveniosSunatMngViewModel search screen as a host component. The host calls
 * InitializeIfNecessary or Reload, which creates the view model once per instance. View and
 * RibbonTabData are then both read from it, and each Reload reruns its search. Exceptions other
 * than AccessViolationException are displayed through LibMessages and swallowed, so callers return
 * normally after a failure.
 */
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;

namespace Cyretra.Comun.Uil.TablasGen {
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenConveniosSunat), "Comun")]
    public class UIMefTablasGenConveniosSunat : ILibMefUilComponent {
        /// <summary>
        /// Null until initialization succeeds. RibbonTabData returns null and Reload skips the
        /// search while it is.
        /// </summary>
        private ConveniosSunatMngViewModel _ViewModel;
        private ContentControl _View;
        public string Name {
            get {
                return "Convenios Sunat";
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
                // Created and cached on the first read. DataContext is whatever _ViewModel held
                // then, so reading View before initialization binds it to null permanently.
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

        public UIMefTablasGenConveniosSunat() {
                }

        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // Set before the constructor. A failed construction is shown, leaves
                    // _ViewModel null and is not retried.
                    IsInitialized = true;
                    _ViewModel = new ConveniosSunatMngViewModel();
                }
            }
            catch (AccessViolationException) {
                // Rethrown as is, keeping its stack, while every other exception is reported
                // instead.
                throw;
            }
            catch (Exception ex) {
                // Reports the failure using the component name and returns without rethrowing.
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        public void Reload() {
            try {
                // Creates the view model on the first call, so the host can call Reload without
                // calling InitializeIfNecessary first.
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
