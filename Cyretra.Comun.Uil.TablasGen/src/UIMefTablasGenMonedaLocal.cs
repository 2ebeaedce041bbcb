/*
 * Twelve UI components, one per reference table, each expose a display name, ribbon tab data and a
 * view through ILibMefUilComponent. Every class follows the same pattern. An empty constructor
 * does nothing, InitializeIfNecessary creates the table's management view model once, and Reload
 * calls it and then runs ExecuteSearchAndInitLookAndFeel on that view model. The View getter
 * builds a GSSearchView lazily with the view model as its DataContext. The view model is the state
 * that RibbonTabData, View and Reload share, so all three depend on initialization having run
 * first. The PaisSunat, Provincia and Ubigeo components also catch errors: they rethrow
 * AccessViolationException and pass any other exception to ShowError together with the component's
 * Name.
 */
using System;
using System.Windows.Controls;
using LibCyretra.Aos.Uil;
using System.ComponentModel.Composition;
using LibCyretra.Aos.UI.Contracts;
using LibCyretra.Aos.UI.Mvvm.View;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using LibCyretra.Aos.Brl;
using Cyretra.Comun.Uil.TablasGen.ViewModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.WpfControls;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Comun.Ccl.TablasGen;
using System.Media;

namespace Cyretra.Comun.Uil.TablasGen {
    /// <summary>
    /// The metadata attribute pairs the component's own type with a group string, here "Tablas
    /// Generales". Other classes in this namespace use "Comun" or "TablasGen", so choose the string
    /// deliberately when adding a table.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenMonedaLocal),"Tablas Generales")]
    public class UIMefTablasGenMonedaLocal : ILibMefUilComponent{
        #region Variables
        /// <summary>
        /// Assigned only by InitializeIfNecessary and never replaced. It stays null until that
        /// call, and stays null for good if the constructor throws after IsInitialized was set.
        /// </summary>
        private MonedaLocalMngViewModel _ViewModel;
        /// <summary>
        /// Built on the first read of View and returned unchanged on every later read, so its
        /// DataContext is whatever _ViewModel held at that first read.
        /// </summary>
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text; some other components read theirs from clsLocalizacion instead.
            get { return "Moneda Local"; }
        }

        

        /// <summary>
        /// No image is supplied; the getter returns null on every call.
        /// </summary>
        public Uri Image
        {
            get { return null; }
        }

        /// <summary>
        /// Returns null until InitializeIfNecessary has created the view model, so callers must
        /// check the result. After that it forwards the view model's RibbonData.TabDataCollection.
        /// </summary>
        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        /// <summary>
        /// DataContext is assigned only when the view is first created. If View is read before
        /// InitializeIfNecessary or Reload, the cached view keeps a null DataContext that later
        /// initialization does not update, so initialize first.
        /// </summary>
        public ContentControl View {
            get {
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        /// <summary>
        /// Set only inside InitializeIfNecessary, and set before the view model is constructed.
        /// </summary>
        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        /// <summary>
        /// Does no work; all state is created on demand by InitializeIfNecessary and the View
        /// getter.
        /// </summary>
        public UIMefTablasGenMonedaLocal() {
        }

        /// <summary>
        /// The first call sets the flag and creates the view model; later calls do nothing. Because
        /// the flag is set before the constructor runs, a throwing MonedaLocalMngViewModel
        /// constructor propagates to the caller. Later calls will not retry it, so _ViewModel stays
        /// null.
        /// </summary>
        public void InitializeIfNecessary(){
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new MonedaLocalMngViewModel(); 
            }
        }

        /// <summary>
        /// Every call first ensures initialization and then runs ExecuteSearchAndInitLookAndFeel,
        /// so only the first call creates the view model while each call repeats the search.
        /// </summary>
        public void Reload(){
            InitializeIfNecessary();

            // This check matters only after an earlier initialization failed. In that case the
            // search is skipped instead of raising NullReferenceException.
            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern as the Moneda Local component, bound to MunicipioCantonMngViewModel under
    /// "Tablas Generales".
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenMunicipioCanton),"Tablas Generales")]
    public class UIMefTablasGenMunicipioCanton : ILibMefUilComponent{
        #region Variables
        /// <summary>
        /// Null until InitializeIfNecessary runs; RibbonTabData, View and Reload all read it.
        /// </summary>
        private MunicipioCantonMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // The display text comes from clsLocalizacion.PromptMunicipioCanton rather than a
            // literal, so it follows whatever that property returns.
            get { return clsLocalizacion.PromptMunicipioCanton; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            // Null before initialization; callers must handle that case.
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // Reading View before initialization caches a view whose DataContext stays null.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenMunicipioCanton() {
        }

        public void InitializeIfNecessary(){
            // The flag is set before construction. If MunicipioCantonMngViewModel throws, the
            // component stays marked initialized with no view model, and the exception reaches the
            // caller.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new MunicipioCantonMngViewModel(); 
            }
        }

        public void Reload(){
            // Initialization exceptions escape from here on the first call only; later calls find
            // the flag set and skip straight to the null check.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Registered under the group "Comun" rather than "Tablas Generales".
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenPaisSunat),"Comun")]
    public class UIMefTablasGenPaisSunat : ILibMefUilComponent{
        #region Variables
        private PaisSunatMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text; it is also the context passed to ShowError in both handlers
            // below.
            get { return "País Sunat"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                if (_View == null) {
                    // As in the other components, the view must not be read before initialization
                    // or its DataContext remains null.
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenPaisSunat() {
        }

        /// <summary>
        /// Unlike most components here, a failure while constructing PaisSunatMngViewModel does not
        /// escape. AccessViolationException is rethrown with a bare throw, which keeps its original
        /// stack. Every other exception goes to ShowError with Name. Either way IsInitialized is
        /// already true, so later calls neither retry nor report again.
        /// </summary>
        public void InitializeIfNecessary(){
            try{
                if (!IsInitialized){
                    IsInitialized = true;
                    _ViewModel = new PaisSunatMngViewModel(); 
                }
            }catch (AccessViolationException){
                throw;
            }catch (Exception ex){
                LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        /// <summary>
        /// Failures during initialization are handled inside InitializeIfNecessary. This outer try
        /// therefore mostly covers ExecuteSearchAndInitLookAndFeel, whose exceptions are reported
        /// the same way and not returned to the caller. AccessViolationException still propagates.
        /// </summary>
        public void Reload(){
            try{
                InitializeIfNecessary();

                // After a failed construction the view model is null, and this check turns Reload
                // into a no-op rather than an error.
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
            }catch (AccessViolationException){
                throw;
            }catch (Exception ex){
                LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, Name);
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern, bound to ParroquiaMngViewModel under "Tablas Generales", with no error
    /// handling of its own.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenParroquia),"Tablas Generales")]
    public class UIMefTablasGenParroquia : ILibMefUilComponent{
        #region Variables
        private ParroquiaMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text.
            get { return "Parroquia"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            // Null until initialized.
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // The DataContext is assigned once here; initialize before the first read.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenParroquia() {
        }

        public void InitializeIfNecessary(){
            // Sets the flag before construction, so a failed ParroquiaMngViewModel constructor is
            // not retried.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new ParroquiaMngViewModel(); 
            }
        }

        public void Reload(){
            // Exceptions from initialization or from the search reach the caller unchanged.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern, bound to EstadoProvinciaMngViewModel under "Tablas Generales".
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenEstadoProvincia),"Tablas Generales")]
    public class UIMefTablasGenEstadoProvincia : ILibMefUilComponent{
        #region Variables
        private EstadoProvinciaMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Display text comes from clsLocalizacion.PromptEstadoProvincia.
            get { return clsLocalizacion.PromptEstadoProvincia; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // Initialize before the first read, or the cached view keeps a null DataContext.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenEstadoProvincia() {
        }

        public void InitializeIfNecessary(){
            // Runs at most once per instance; a throwing constructor leaves IsInitialized true and
            // _ViewModel null.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new EstadoProvinciaMngViewModel(); 
            }
        }

        public void Reload(){
            // The null check below skips the search if an earlier initialization left no view
            // model.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Registered under "TablasGen", a group string different from the one the Moneda Local
    /// component uses.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenMoneda),"TablasGen")]
    public class UIMefTablasGenMoneda : ILibMefUilComponent{
        #region Variables
        private MonedaMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text.
            get { return "Moneda"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // Like the others, this view's DataContext is fixed at first read.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenMoneda() {
        }

        public void InitializeIfNecessary(){
            // The flag precedes construction; MonedaMngViewModel is not re-created after a
            // failure.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new MonedaMngViewModel(); 
            }
        }

        public void Reload(){
            // Exceptions from the search propagate to the caller.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }


    /// <summary>
    /// Same pattern, bound to MunicipioMngViewModel under "Tablas Generales".
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenMunicipio),"Tablas Generales")]
    public class UIMefTablasGenMunicipio : ILibMefUilComponent{
        #region Variables
        private MunicipioMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text, unlike the localized text of the MunicipioCanton component.
            get { return "Municipio"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // Built once; initialize before reading.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenMunicipio() {
        }

        public void InitializeIfNecessary(){
            // A failing MunicipioMngViewModel constructor leaves the component marked initialized
            // without a view model.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new MunicipioMngViewModel(); 
            }
        }

        public void Reload(){
            // Each call reruns ExecuteSearchAndInitLookAndFeel on the same view model instance.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern, bound to MunicipioCiudadMngViewModel under "Tablas Generales".
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenMunicipioCiudad),"Tablas Generales")]
    public class UIMefTablasGenMunicipioCiudad : ILibMefUilComponent{
        #region Variables
        private MunicipioCiudadMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text.
            get { return "Municipio Ciudad"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // DataContext is taken from _ViewModel at first read only.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenMunicipioCiudad() {
        }

        public void InitializeIfNecessary(){
            // Runs once; errors propagate and are not retried.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new MunicipioCiudadMngViewModel(); 
            }
        }

        public void Reload(){
            // The null check below covers a view model left null by an earlier failed
            // initialization.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern, bound to PaisMngViewModel under "Tablas Generales"; the PaisSunat component
    /// uses a separate view model and group.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenPais),"Tablas Generales")]
    public class UIMefTablasGenPais : ILibMefUilComponent{
        #region Variables
        private PaisMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text.
            get { return "País"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // Initialize before the first read.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenPais() {
        }

        public void InitializeIfNecessary(){
            // The flag is set before the constructor runs, so PaisMngViewModel is attempted only
            // once.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new PaisMngViewModel(); 
            }
        }

        public void Reload(){
            // Exceptions from either step reach the caller.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Registered under "Comun" and, like PaisSunat and Ubigeo, handles its own errors.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenProvincia),"Comun")]
    public class UIMefTablasGenProvincia : ILibMefUilComponent{
        #region Variables
        private ProvinciaMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text, also passed to ShowError when an error is reported.
            get { return "Provincia"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // Reading View before initialization leaves a null DataContext here too.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenProvincia() {
        }

        /// <summary>
        /// AccessViolationException is rethrown; any other construction failure is shown through
        /// ShowError. The flag stays set, so no later retry or second report occurs.
        /// </summary>
        public void InitializeIfNecessary(){
            try{
                if (!IsInitialized){
                    IsInitialized = true;
                    _ViewModel = new ProvinciaMngViewModel(); 
                }
            }catch (AccessViolationException){
                throw;
            }catch (Exception ex){
                LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        /// <summary>
        /// Search failures are reported through ShowError rather than thrown. Only
        /// AccessViolationException leaves this method.
        /// </summary>
        public void Reload(){
            try{
                InitializeIfNecessary();

                // Skips the search when construction failed earlier.
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
            }catch (AccessViolationException){
                throw;
            }catch (Exception ex){
                LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, Name);
            }
        }
        #endregion
    }

    /// <summary>
    /// Same pattern, bound to SectorDeNegocioMngViewModel under "Tablas Generales", without error
    /// handling.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenSectorDeNegocio),"Tablas Generales")]
    public class UIMefTablasGenSectorDeNegocio : ILibMefUilComponent{
        #region Variables
        private SectorDeNegocioMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text.
            get { return "Sector de Negocio"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // DataContext is fixed at first read; initialize first.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenSectorDeNegocio() {
        }

        public void InitializeIfNecessary(){
            // The flag is set before construction, so a failure is not retried.
            if (!IsInitialized){
                IsInitialized = true;
                _ViewModel = new SectorDeNegocioMngViewModel(); 
            }
        }

        public void Reload(){
            // Exceptions from initialization or the search propagate to the caller.
            InitializeIfNecessary();

            if (_ViewModel != null) {
                _ViewModel.ExecuteSearchAndInitLookAndFeel();
            }
        }
        #endregion
    }

    /// <summary>
    /// Registered under "Comun", with the same error handling as PaisSunat and Provincia.
    /// </summary>
    [LibMefUilComponentMetadataAttribute(typeof(UIMefTablasGenUbigeo),"Comun")]
    public class UIMefTablasGenUbigeo : ILibMefUilComponent{
        #region Variables
        private UbigeoMngViewModel _ViewModel;
        private ContentControl _View;
        #endregion //Variables

        #region Get&Set

        public string Name
        {
            // Fixed display text; it is also the context argument to ShowError below.
            get { return "Ubigeo"; }
        }

        

        public Uri Image
        {
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { if(_ViewModel!=null){
                    return _ViewModel.RibbonData.TabDataCollection;
                }else{
                    return null;
                } }
        }

        public ContentControl View {
            get {
                // As elsewhere, the view is created once and keeps the DataContext it received
                // then.
                if (_View == null) {
                    _View = new GSSearchView {DataContext = _ViewModel};
                }
                return _View;
            }
        }

        public Boolean IsInitialized { get; private set; }
        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc {get; set;} 

        #endregion

        #region Funciones
        public UIMefTablasGenUbigeo() {
        }

        /// <summary>
        /// Construction errors other than AccessViolationException are reported and swallowed.
        /// IsInitialized remains true with _ViewModel null, so later calls do nothing.
        /// </summary>
        public void InitializeIfNecessary(){
            try{
                if (!IsInitialized){
                    IsInitialized = true;
                    _ViewModel = new UbigeoMngViewModel(); 
                }
            }catch (AccessViolationException){
                throw;
            }catch (Exception ex){
                LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, Name);
            }
        }

        /// <summary>
        /// Wraps both initialization and the search. AccessViolationException is the only exception
        /// that propagates out of this method.
        /// </summary>
        public void Reload(){
            try{
                InitializeIfNecessary();

                // Without a view model, Reload returns quietly after any reported error.
                if (_ViewModel != null) {
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();
                }
            }catch (AccessViolationException){
                throw;
            }catch (Exception ex){
                LibCyretra.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, Name);
            }
        }
        #endregion
    }

    
}
