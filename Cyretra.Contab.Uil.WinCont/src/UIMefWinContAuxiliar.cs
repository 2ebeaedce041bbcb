/*
 * Hosts one screen as a pluggable UI component. InitializeIfNecessary builds the
 * AuxiliarMngViewModel once, RibbonTabData exposes that view model's ribbon tabs, and View wraps
 * it in a GSSearchView created on first read. Reload initializes if needed and then asks the view
 * model to run its search and set up its look and feel. InitializeIfNecessary has to run before
 * View is first read, because the control is cached with whatever view model existed at that
 * moment.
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
    [LibMefUilComponentMetadata(typeof(UIMefWinContAuxiliar), "Tipo de Comprobante / Auxiliares / Centro de Costos")]
    public class UIMefWinContAuxiliar : ILibMefUilComponent
    {
        #region Campos

        private ViewModel.AuxiliarMngViewModel _ViewModel;
        private ContentControl _View;

        #endregion
        #region Propiedades

        public string Name
        {
            get { return "Auxiliar"; }
        }

        public System.Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get
            {
                // Null until InitializeIfNecessary has created the view model.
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
                // The flag is set before the view model is built, so if that constructor throws,
                // later calls do not retry and _ViewModel stays null.
                IsInitialized = true;
                _ViewModel = new ViewModel.AuxiliarMngViewModel();
            } 
        }

        public void Reload()
        {
            InitializeIfNecessary();
            // Guards the case where initialization left no view model; the search is then skipped.
            if (_ViewModel != null)
            {                
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }
}
