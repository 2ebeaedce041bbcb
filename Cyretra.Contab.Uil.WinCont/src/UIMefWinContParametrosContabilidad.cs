/*
 * Registers a component whose InitializeIfNecessary creates a ParametrosContabilidadMngViewModel
 * once, and whose RibbonTabData hands that view model's ribbon tabs to the host. The view model is
 * kept for the life of the component.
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
    [LibMefUilComponentMetadata(typeof(UIMefWinContParametrosContabilidad), "Parámetros Contabilidad")]
    public class UIMefWinContParametrosContabilidad : ILibMefUilComponent
    {
        #region Campos

        private ViewModel.ParametrosContabilidadMngViewModel _ViewModel;
        private ContentControl _View;

        #endregion
        #region Propiedades

        public string Name
        {
            get { return "Parámetros de Contabilidad"; }
        }

        public System.Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get
            {
                // Null until InitializeIfNecessary has run.
                return _ViewModel != null ? _ViewModel.RibbonData.TabDataCollection : null;
            }
        }
        
        public ContentControl View
        {
            get
            {
                return null;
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
                // The flag goes up before the constructor runs, so a throwing constructor leaves
                // IsInitialized true with no view model, and RibbonTabData stays null.
                IsInitialized = true;
                _ViewModel = new ViewModel.ParametrosContabilidadMngViewModel();
            } 
        }

        public void Reload()
        {
        }
        #endregion
    }
}
