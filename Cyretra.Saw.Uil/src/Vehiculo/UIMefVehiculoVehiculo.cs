/*
 * Makes the vehicle ("Vehículo") management screen available as a pluggable UI component in the
 * group of the same name. InitializeIfNecessary creates one VehiculoMngViewModel. Reload
 * guarantees that step and then runs the view model's search. The View getter creates a
 * GSSearchView once and binds it to the current view model, so reading View before
 * InitializeIfNecessary leaves the cached view with a null DataContext. RibbonTabData yields null
 * until the view model has been created.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.WpfControls;
using Cyretra.Saw.Uil.Vehiculo.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Cyretra.Saw.Uil.Vehiculo
{
    [LibMefUilComponentMetadataAttribute(typeof(UIMefVehiculoVehiculo), "Vehículo")]
    public class UIMefVehiculoVehiculo : ILibMefUilComponent
    {
        private VehiculoMngViewModel _ViewModel;
        private ContentControl _View;

        public string Name
        {
            get { return "Vehículo"; }
        }

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get
            {
                // Null until the view model exists; callers must handle a missing ribbon.
                if (_ViewModel != null)
                {
                    return _ViewModel.RibbonData.TabDataCollection;
                }
                return null;
            }
        }

        public ContentControl View
        {
            get
            {
                // The DataContext is captured only at first creation and is never refreshed.
                if (_View == null)
                {
                    _View = new GSSearchView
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

        public void InitializeIfNecessary()
        {
            if (!IsInitialized)
            {
                // The flag is set first, so a throwing constructor leaves IsInitialized true and
                // _ViewModel null.
                IsInitialized = true;
                _ViewModel = new VehiculoMngViewModel();
            }
        }

        public void Reload()
        {
            InitializeIfNecessary();
            // Protects against that null view model; the search simply does not run.
            if (_ViewModel != null)
            {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
    }
}
