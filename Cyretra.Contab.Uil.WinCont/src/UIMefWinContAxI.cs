/*
 * Exposes a screen as a pluggable UI component. InitializeIfNecessary creates an AxIMngViewModel
 * once, and RibbonTabData returns that view model's ribbon tabs, or null before then. View is a
 * plain ContentControl created on first read whose DataContext is the view model present at that
 * moment, so initialization must come first or the cached control keeps a null DataContext.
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
    [LibMefUilComponentMetadata(typeof(UIMefWinContAxI), "Ajuste por Inflación")]
    public class UIMefWinContAxI : ILibMefUilComponent
    {
        #region Campos

        private ViewModel.AxIMngViewModel _ViewModel;
        private ContentControl _View;

        #endregion
        #region Propiedades

        public string Name
        {
            get { return "Ajuste por Inflación"; }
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
                // Built only once; later reads return this same control even if the view model was
                // created afterwards.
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
                // Set ahead of construction, so a throwing constructor leaves the component marked
                // initialized with no view model.
                IsInitialized = true;
                _ViewModel = new ViewModel.AxIMngViewModel();
            } 
        }

        public void Reload()
        {
        }
        #endregion
    }
}
