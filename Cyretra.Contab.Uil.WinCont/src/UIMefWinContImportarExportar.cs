/*
 * Exposes a screen to the host as a pluggable UI component. InitializeIfNecessary builds an
 * ImportarExportarMngViewModel only on its first call, and RibbonTabData returns that view model's
 * ribbon tab collection, or null before initialization. View lazily creates a ContentControl bound
 * to the view model present when View is first read.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.Uil;
using System.Windows.Controls;

namespace Cyretra.Contab.Uil.WinCont
{
    [LibMefUilComponentMetadata(typeof(UIMefWinContImportarExportar), "Importar / Exportar Datos")]
    public class UIMefWinContImportarExportar : ILibMefUilComponent
    {
        #region Campos

        private ViewModel.ImportarExportarMngViewModel _ViewModel;
        private ContentControl _View;

        #endregion
        #region Propiedades

        public string Name
        {
            get { return "Importar / Exportar"; }
        }

        public System.Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get
            {
                return _ViewModel != null ? _ViewModel.RibbonData.TabDataCollection : null;
            }
        }
        
        public ContentControl View
        {
            get
            {
                // The control is created once; its DataContext is not refreshed, so
                // InitializeIfNecessary should run before the first read.
                if (_View == null)
                {
                    _View = new ContentControl()
                    {                        
                        DataContext = _ViewModel
                    };
                }
                return _View;
            }
        }

        public bool IsInitialized
        {
            get;
            private set;
        }

        public LibXmlMemInfo AppMemoryInfo { get; set; }

        public LibXmlMFC Mfc { get; set; }

        #endregion
        #region Metodos
        public void InitializeIfNecessary()
        {
            if (!IsInitialized)
            {
                // Set before the view model is built, so if construction throws the component
                // still reports itself initialized and never retries.
                IsInitialized = true;
                _ViewModel = new ViewModel.ImportarExportarMngViewModel();
            } 
        }

        public void Reload()
        {
        }
        #endregion
    }
}
