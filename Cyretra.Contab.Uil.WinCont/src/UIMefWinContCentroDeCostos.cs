/*
 * Presents one screen to the host as a pluggable component. The first InitializeIfNecessary call
 * creates a CentroDeCostosMngViewModel; RibbonTabData then returns its ribbon tabs, and View
 * returns a GSSearchView bound to it. Reload makes sure the view model exists and then runs its
 * search and look-and-feel setup. Read View only after initialization, since the control is built
 * once and keeps the DataContext it got then.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.WpfControls;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.Uil;
using System.Windows.Controls;

namespace Cyretra.Contab.Uil.WinCont
{
    [LibMefUilComponentMetadata(typeof(UIMefWinContCentroDeCostos), "Tipo de Comprobante / Auxiliares / Centro de Costos")]
    public class UIMefWinContCentroDeCostos : ILibMefUilComponent
    {
        #region Campos

        private ViewModel.CentroDeCostosMngViewModel _ViewModel;
        private ContentControl _View;

        #endregion
        #region Propiedades

        public string Name
        {
            get { return "Centro De Costos"; }
        }

        public System.Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get
            {
                // Returns null before initialization, so callers must handle a missing ribbon.
                return _ViewModel != null ? _ViewModel.RibbonData.TabDataCollection : null;
            }
        }
        
        public ContentControl View
        {
            get
            {
                if (_View == null)
                {
                    _View = new GSSearchView()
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
                // Marked before the constructor runs: if it throws, IsInitialized stays true,
                // _ViewModel stays null and no later call builds it again.
                IsInitialized = true;
                _ViewModel = new ViewModel.CentroDeCostosMngViewModel();
            } 
        }

        public void Reload()
        {
            InitializeIfNecessary();
            // Skips the search when initialization produced no view model.
            if (_ViewModel != null)
            {                
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }
}
