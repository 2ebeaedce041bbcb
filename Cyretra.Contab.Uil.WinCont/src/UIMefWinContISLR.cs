/*
 * Makes a screen available to the host as a pluggable component. InitializeIfNecessary creates an
 * ISLRMngViewModel on its first call only, and RibbonTabData passes that view model's ribbon tabs
 * through, or null when none exists yet. View returns a ContentControl created on first access and
 * bound to the view model present at that moment.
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
    [LibMefUilComponentMetadata(typeof(UIMefWinContISLR), "I.S.L.R.")]
    public class UIMefWinContISLR : ILibMefUilComponent
    {
        #region Campos

        private ViewModel.ISLRMngViewModel _ViewModel;
        private ContentControl _View;

        #endregion
        #region Propiedades

        public string Name
        {
            get { return "I.S.L.R."; }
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
                // Cached after the first read, so reading View before InitializeIfNecessary leaves
                // the control permanently with a null DataContext.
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
                // The flag is raised before construction, so a failing constructor is not retried
                // by later calls.
                IsInitialized = true;
                _ViewModel = new ViewModel.ISLRMngViewModel();
            } 
        }

        public void Reload()
        {
        }
        #endregion
    }
}
