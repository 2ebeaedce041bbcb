/*
 * Exports accounting data for Axi to a file, running the export on a BackgroundWorker while a
 * progress panel shows its advance. The user picks separator, file path, which partida to export,
 * adjustment method and flags; the PartidaAExportar and ExportaAAxiDos setters recompute which
 * other options are enabled or visible and reset values that no longer apply. The ribbon "Guardar"
 * button fires CustomActionCommand, which refuses to start while a run is busy, when validation
 * fails, or when the period checks in SePuedeRealizarLaExportacion fail. Otherwise it starts a new
 * worker whose DoWork calls the business component. The LibProgressManager event feeds the
 * worker's progress, which updates the bound progress properties. On completion the user is
 * informed and the window is asked to close, and OnClosing returns early while the worker is busy.
 */
using LibCyretra.Aos.Base;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System.IO;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AxIExportarDatosViewModel : LibGenericViewModel
    {
        #region Constantes

        public const string TipoDeSeparacionPropertyName = "TipoDeSeparacion";
        public const string NombreDelArchivoPropertyName = "NombreDelArchivo";
        public const string PartidaAExportarPropertyName = "PartidaAExportar";
        public const string MetodoAjustePropertyName = "MetodoAjuste";
        public const string ExportaAAxiDosPropertyName = "ExportaAAxiDos";
        
        public const string IncluyeCuentasTituloPropertyName = "IncluyeCuentasTitulo";
        public const string SoloActivosFijosDelPeriodoPropertyName = "SoloActivosFijosDelPeriodo";
        #endregion //Constantes

        #region Variables

        private LibCyretra.Aos.Base.eExportDelimiterType _TipoDeSeparacion;
        private string _NombreDelArchivo;
        private Cyretra.Contab.Ccl.WinCont.ePartidaExportacionAxi _PartidaAExportar;
        private Cyretra.Contab.Ccl.WinCont.eDPC10MetodoAjuste _MetodoAjuste;
        private bool _ExportaAAxiDos;
        private bool _IncluyeCuentasTitulo;
        private bool _SoloActivosFijosDelPeriodo;

        /// <summary>
        /// Progress state bound to the panel; ProgressMaximum starts at 100 and ProgressValue
        /// accumulates the increments reported by the worker.
        /// </summary>
        string _ProgressPrimaryMessage;
        string _ProgressSecondaryMessage;
        decimal _ProgressValue;
        decimal _ProgressMaximum = 100;
        /// <summary>
        /// Null outside a run; a new instance is made per export, and it is cleared after a
        /// successful completion so the busy guards let a new run or close through.
        /// </summary>
        BackgroundWorker _BWorker;
        bool _IsVisibleProgressPanel;
        LibCyretra.Aos.Base.LibProgressManager _ProgressManager;
        #endregion //Variables
        #region Propiedades

        public override string ModuleName {
            get {
                return "Exportación de Datos para Axi";
            }
        }

        private bool IsDirty {
            get;
            set;
        }

        private string CustomAction {
            get;
            set;
        }

        public LibCyretra.Aos.Base.eExportDelimiterType TipoDeSeparacion {
            get {
                return _TipoDeSeparacion;
            }
            set {
                if (_TipoDeSeparacion != value) {
                    _TipoDeSeparacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipoDeSeparacionPropertyName);
                }
            }
        }

        [LibCustomValidationAttribute("NombreDelArchivoValidating")]
        public string NombreDelArchivo {
            get {
                return _NombreDelArchivo;
            }
            set {
                if (_NombreDelArchivo != value) {
                    _NombreDelArchivo = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreDelArchivoPropertyName);
                }
            }
        }

        /// <summary>
        /// Order matters here: InicializaMetodoAjuste resets the method before
        /// HabilitaODeshabilitaObjetos recomputes the flags. The two names raised at the end belong
        /// to auto-properties that raise no change of their own, so bound controls refresh only
        /// through these calls.
        /// </summary>
        public Cyretra.Contab.Ccl.WinCont.ePartidaExportacionAxi PartidaAExportar {
            get {
                return _PartidaAExportar;
            }
            set {
                if (_PartidaAExportar != value) {
                    _PartidaAExportar = value;
                    IsDirty = true;
                    RaisePropertyChanged(PartidaAExportarPropertyName);
                    InicializaMetodoAjuste();
                    HabilitaODeshabilitaObjetos();
                    RaisePropertyChanged("IsVisibleSoloActivosFijosDelPeriodo");
                    RaisePropertyChanged("MetodoAjusteIsEnabled");
                }
            }
        }

        public Cyretra.Contab.Ccl.WinCont.eDPC10MetodoAjuste MetodoAjuste {
            get {
                return _MetodoAjuste;
            }
            set {
                if (_MetodoAjuste != value) {
                    _MetodoAjuste = value;
                    IsDirty = true;
                    RaisePropertyChanged(MetodoAjustePropertyName);
                }
            }
        }

        /// <summary>
        /// Switching this off also clears IncluyeCuentasTitulo through HabilitaODeshabilitaObjetos,
        /// and IncluyeCuentasTituloIsEnabled is raised here because it raises no change itself.
        /// </summary>
        public bool ExportaAAxiDos {
            get {
                return _ExportaAAxiDos;
            }
            set {
                if (_ExportaAAxiDos != value) {
                    _ExportaAAxiDos = value;
                    IsDirty = true;
                    RaisePropertyChanged(ExportaAAxiDosPropertyName);
                    HabilitaODeshabilitaObjetos();
                    RaisePropertyChanged("IncluyeCuentasTituloIsEnabled");
                }
            }
        }

        public bool IncluyeCuentasTitulo {
            get {
                return _IncluyeCuentasTitulo;
            }
            set {
                if (_IncluyeCuentasTitulo != value) {
                    _IncluyeCuentasTitulo = value;
                    IsDirty = true;
                    RaisePropertyChanged(IncluyeCuentasTituloPropertyName);
                }
            }
        }

        public bool SoloActivosFijosDelPeriodo {
            get {
                return _SoloActivosFijosDelPeriodo;
            }
            set {
                if (_SoloActivosFijosDelPeriodo != value) {
                    _SoloActivosFijosDelPeriodo = value;
                    IsDirty = true;
                    RaisePropertyChanged(SoloActivosFijosDelPeriodoPropertyName);
                }
            }
        }

        public eExportDelimiterType[] ArrayExportDelimiterType {
            get { return LibEnumHelper<eExportDelimiterType>.GetValuesInArray(); }
        }

        public ePartidaExportacionAxi[] ArrayPartidaExportacionAxi {
            get { return LibEnumHelper<ePartidaExportacionAxi>.GetValuesInArray(); }
        }

        public eDPC10MetodoAjuste[] ArrayDPC10MetodoAjuste {
            get { return LibEnumHelper<eDPC10MetodoAjuste>.GetValuesInArray(); }
        }

        public LibCyretra.Aos.UI.Mvvm.Command.RelayCommand CustomActionCommand {
            get;
            private set;
        }

        /// <summary>
        /// Plain auto-properties set only by HabilitaODeshabilitaObjetos; the setters of
        /// PartidaAExportar and ExportaAAxiDos raise their change notifications.
        /// </summary>
        public bool IncluyeCuentasTituloIsEnabled { get; set; }

        public bool MetodoAjusteIsEnabled { get; set; }

        public bool IsVisibleSoloActivosFijosDelPeriodo { get; set; }

        /// <summary>
        /// True when LibDefGen reports cloud mode.
        /// </summary>
        public bool IsReadOnly {
            get {
                return LibDefGen.IsRunningCloudMode();
            }
        }

        #endregion Propiedades

        #region Metodos Generados

        /// <summary>
        /// The progress manager is created and subscribed before any run, and it is set
        /// indeterminate. The file name goes into the backing field, so it neither marks the form
        /// dirty nor raises a change. HabilitaODeshabilitaObjetos is called at the end because
        /// setting ExportaAAxiDos to its default false changes nothing, so its setter logic would
        /// not run.
        /// </summary>
        public AxIExportarDatosViewModel()
            : base() {
            this.IsDirty = false;
            this.Title = this.ModuleName;
            IsVisibleProgressPanel = false;
            _ProgressManager = new LibProgressManager(this);
            _ProgressManager.ReportProgressEvent += new DlgtReportProgressEventHandler(ProgressManager_ReportProgressEvent);
            _ProgressManager.IsIndeterminate = true;
            this._NombreDelArchivo = GenerarNombreArchivoDeExportacion();
            this.PartidaAExportar = ePartidaExportacionAxi.Todos;
            this.MetodoAjuste = eDPC10MetodoAjuste.ImporteAjustadoASaldosYMovimientos;
            this.ExportaAAxiDos = false;
            HabilitaODeshabilitaObjetos();
        }
        #region Ribbon
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            CreaTabDeProcesos();
        }
        /// <summary>
        /// Inserts a "Guardar" button at index 0 of the first group of the first ribbon tab, and
        /// only when RibbonData exists. The button keeps the CustomActionCommand reference it sees
        /// at this moment, so the command must already exist when the ribbon is built.
        /// </summary>
        private void CreaTabDeProcesos() {
            if (this.RibbonData != null) {
                ObservableCollection<LibRibbonControlData> myControlsDataCollection = this.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection;
                int myIndex = 0;

                LibRibbonButtonData myButtonSaveAndClose = new LibRibbonButtonData();
                myButtonSaveAndClose.Label = "Guardar";
                myButtonSaveAndClose.Command = this.CustomActionCommand;
                myButtonSaveAndClose.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative);
                myButtonSaveAndClose.ToolTipDescription = "Guardar";
                myButtonSaveAndClose.ToolTipTitle = "Guardar";
                myControlsDataCollection.Insert(myIndex++, myButtonSaveAndClose);
            }
        }
        private void ExecuteCustomActionCommand() {
            try {
                //Si está activo algún Thread del BWorker, no debe entrar en el método
                if (_BWorker != null && _BWorker.IsBusy) {
                    return;
                }
                // Error carries the validation messages, such as the path message from
                // NombreDelArchivoValidating.
                if (!IsValid) {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(Error), this.ModuleName, this.ModuleName);
                    return;
                }
                // SePuedeRealizarLaExportacion shows its own warning, so this branch just returns.
                if (!SePuedeRealizarLaExportacion()) {
                    return;
                }
                // Uses a fresh worker for each run. The progress value is reset and the panel
                // shown before RunWorkerAsync, and CancelCommand re-evaluates its availability now
                // that a run is starting.
                InitializeBackgroundWorker();
                ProgressValue = 0;
                IsVisibleProgressPanel = true;
                CancelCommand.RaiseCanExecuteChanged();
                _BWorker.RunWorkerAsync();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc, this.ModuleName);
                this.RaiseRequestCloseEvent();
            }
        }
        #endregion // Ribbon
        #region ProgressBar
        public string ProgressPrimaryMessage {
            get { return _ProgressPrimaryMessage; }
            set {
                if (_ProgressPrimaryMessage != value) {
                    _ProgressPrimaryMessage = value;
                    RaisePropertyChanged("ProgressPrimaryMessage");
                }
            }
        }
        public string ProgressSecondaryMessage {
            get { return _ProgressSecondaryMessage; }
            set {
                if (_ProgressSecondaryMessage != value) {
                    _ProgressSecondaryMessage = value;
                    RaisePropertyChanged("ProgressSecondaryMessage");
                }
            }
        }
        public decimal ProgressValue {
            get { return _ProgressValue; }
            set {
                if (_ProgressValue != value) {
                    _ProgressValue = value;
                    RaisePropertyChanged("ProgressValue");
                }
            }
        }
        public decimal ProgressMaximum {
            get { return _ProgressMaximum; }
            set {
                if (_ProgressMaximum != value) {
                    _ProgressMaximum = value;
                    RaisePropertyChanged("ProgressMaximum");
                }
            }

        }
        public bool IsVisibleProgressPanel {
            get { return _IsVisibleProgressPanel; }
            set {
                if (_IsVisibleProgressPanel != value) {
                    _IsVisibleProgressPanel = value;
                    RaisePropertyChanged("IsVisibleProgressPanel");
                }
            }
        }

        /// <summary>
        /// Progress reporting is on and cancellation is off; the three handlers are attached once
        /// per worker instance.
        /// </summary>
        private void InitializeBackgroundWorker() {
            _BWorker = new BackgroundWorker();
            _BWorker.WorkerReportsProgress = true;
            _BWorker.WorkerSupportsCancellation = false;
            _BWorker.DoWork += new DoWorkEventHandler(BWorker_DoWork);
            _BWorker.ProgressChanged += new ProgressChangedEventHandler(BWorker_ProgressChanged);
            _BWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// While the worker is busy it alerts the user and returns true without calling the base;
        /// otherwise the base decides.
        /// </summary>
        public override bool OnClosing() {
            if (_BWorker != null && _BWorker.IsBusy) {
                LibMessages.MessageBox.Alert(this, "El proceso no puede ser cancelado!", this.ModuleName);
                return true;
            }
            return base.OnClosing();
        }

        /// <summary>
        /// Raised from inside EjecutarElProceso on the worker thread. It forwards the percentage,
        /// truncated to int, and both messages as a two-element array that BWorker_ProgressChanged
        /// unpacks; it relies on _BWorker being set, which holds only during a run.
        /// </summary>
        private void ProgressManager_ReportProgressEvent(object sender, LibReportProgressEventArgs e) {
            _BWorker.ReportProgress((int)e.PercentProgress, new string[] { e.PrimaryMessage, e.SecondaryMessage });
        }

        /// <summary>
        /// Runs on a thread-pool thread; an exception thrown by the export reaches
        /// BWorker_RunWorkerCompleted as e.Error instead of propagating here.
        /// </summary>
        void BWorker_DoWork(object sender, DoWorkEventArgs e) {
            EjecutarElProceso(_ProgressManager);
        }

        /// <summary>
        /// BackgroundWorker raises this on the context that started the run.
        /// AccessViolationException is rethrown; other errors are shown and the window is asked to
        /// close. On success the panel is hidden, _BWorker is cleared, the user is told the file
        /// was generated, and DialogResult is set to true before requesting close.
        /// </summary>
        void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Cancelled) {
                DialogResult = true;
                LibMessages.MessageBox.Alert(this, "La acción ha sido cancelada por el usuario.", this.ModuleName);
            } else if (e.Error != null) {
                if ((e.Error is AccessViolationException)) {
                    throw e.Error;
                }
                DialogResult = true;
                LibMessages.RaiseError.ShowError(e.Error, "Error", this.ModuleName, "");
                RaiseRequestCloseEvent();
            } else {
                IsVisibleProgressPanel = false;
                _BWorker = null;
                CancelCommand.RaiseCanExecuteChanged();
                LibMessages.MessageBox.Information(this, "El archivo fue generado satistactoriamente.", this.ModuleName);
                DialogResult = true;
                RaiseRequestCloseEvent();
            }
        }

        /// <summary>
        /// Adds each reported percentage to the current value instead of replacing it, and wraps to
        /// 0 once the value has passed the maximum. For example, with maximum 100 and value 90, a
        /// report of 20 gives 110, and the next report resets it to 0 because 110 &gt; 100.
        /// </summary>
        void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            string[] args = e.UserState as string[];
            ProgressPrimaryMessage = args[0];
            ProgressSecondaryMessage = args[1];
            if (ProgressValue <= ProgressMaximum) {
                ProgressValue = ProgressValue + e.ProgressPercentage;
            } else if (ProgressValue > ProgressMaximum) {
                ProgressValue = 0;
            }
        }
        #endregion //ProgressBar

        /// <summary>
        /// Creates CustomActionCommand, which the ribbon button binds to, bound to
        /// ExecuteCustomActionCommand.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();
            this.CustomActionCommand = new LibCyretra.Aos.UI.Mvvm.Command.RelayCommand(this.ExecuteCustomActionCommand);
        }
        #endregion //Metodos Generados

        /// <summary>
        /// Runs on the worker thread. It reads the period number from the app-memory "Periodo"
        /// group and the company from the Mfc "Compania" value, passes every export option together
        /// with the progress manager to clsAXIProcesos.Exportar, and stores the result in
        /// DialogResult.
        /// </summary>
        private void EjecutarElProceso(LibProgressManager refManager) {
            IAXIPdn myBusinessComponent = new Cyretra.Contab.Brl.WinCont.clsAXIProcesos();
            int myPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
            DialogResult = myBusinessComponent.Exportar(LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"),
                                                    myPeriodo, this.NombreDelArchivo, this.PartidaAExportar, this.MetodoAjuste,
                                                    this.TipoDeSeparacion, this.SoloActivosFijosDelPeriodo, this.ExportaAAxiDos,
                                                    this.IncluyeCuentasTitulo, refManager);
        }

        /// <summary>
        /// Example: Ambas with ExportaAAxiDos false gives IncluyeCuentasTituloIsEnabled false,
        /// MetodoAjusteIsEnabled true and the period-only option hidden. It also forces
        /// SoloActivosFijosDelPeriodo to false and clears IncluyeCuentasTitulo if it was set.
        /// </summary>
        private void HabilitaODeshabilitaObjetos() {
            IncluyeCuentasTituloIsEnabled = ExportaAAxiDos;
            MetodoAjusteIsEnabled = PartidaAExportar == ePartidaExportacionAxi.Ambas;
            IsVisibleSoloActivosFijosDelPeriodo = PartidaAExportar == ePartidaExportacionAxi.Todos;
            if (PartidaAExportar == ePartidaExportacionAxi.Ambas) {
                SoloActivosFijosDelPeriodo = false;
            }
            if (!ExportaAAxiDos && IncluyeCuentasTitulo) {
                IncluyeCuentasTitulo = false;
            }
        }

        private void InicializaMetodoAjuste() {
            if (PartidaAExportar == ePartidaExportacionAxi.Ambas) {
                MetodoAjuste = eDPC10MetodoAjuste.ImporteAjustadoASaldosYMovimientos;
            }
        }

        /// <summary>
        /// Builds "AX" followed by the last two characters of the year, then the month and the day
        /// converted by IntToStr2, then ".exp". The folder is a fixed AXI2004 folder on drive C, or
        /// an AXI2004 folder under the user data path in cloud mode.
        /// </summary>
        private string GenerarNombreArchivoDeExportacion() {
            string rutaDestino = @"C:\CYRETRA\AXI2004\";
            if (LibDefGen.IsRunningCloudMode()) {
                rutaDestino = Path.Combine(LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials), "AXI2004");
            }
            string rutaConElNombreArchivo = "AX" + LibString.Right(LibConvert.ToStr(LibDate.Today().Year), 2) +
                                            LibConvert.IntToStr2(LibDate.Today().Month) + LibConvert.IntToStr2(LibDate.Today().Day) + @".exp";
            rutaDestino = Path.Combine(rutaDestino, rutaConElNombreArchivo);

            return rutaDestino;
        }

        #region Validating

        /// <summary>
        /// Turns the path check into a validation result, passing along its message when the path
        /// is rejected.
        /// </summary>
        private ValidationResult NombreDelArchivoValidating() {
            string MensajeError;
            if (!RutaDeAlmacenamientoEsValida(this.NombreDelArchivo, out MensajeError)) {
                return new ValidationResult(MensajeError);
            } else {
                return ValidationResult.Success;
            }
        }

        /// <summary>
        /// Outside cloud mode the drive must exist, and the directory segments are checked only
        /// when the file name itself is at most 8 characters; any segment longer than 8 rejects the
        /// path. For example, a 13-character folder name rejects the path with the 8-character
        /// reminder. In every mode a file name longer than 8 characters is rejected, and any
        /// exception returns false.
        /// </summary>
        private bool RutaDeAlmacenamientoEsValida(string valRutayNombreDelArchivo, out string outMensaje) {
            outMensaje = string.Empty;
            try {
                string NombreArchivo = Path.GetFileNameWithoutExtension(valRutayNombreDelArchivo);
                bool unidadEsValida = LibIO.DriveExists(valRutayNombreDelArchivo);
                if (!LibDefGen.IsRunningCloudMode()) {
                    if (unidadEsValida) {
                        // Set before the length checks, so any rejection further down this branch
                        // carries this reminder.
                        outMensaje = "Recuerde que el nombre de los directorios y nombres de archivos no deben contener más de 8 caracteres.";
                        if (Path.GetFileNameWithoutExtension(valRutayNombreDelArchivo).Length <= 8) {
                            string[] rutaPorSubDirectorios = LibString.Split(Path.GetDirectoryName(valRutayNombreDelArchivo), '\\');
                            if (rutaPorSubDirectorios != null) {
                                foreach (string directorio in rutaPorSubDirectorios) {
                                    if (directorio.Length > 8) {
                                        unidadEsValida = false;
                                        break;
                                    }
                                }
                            } else {
                                outMensaje = "La ruta especificada es inválida.";
                            }
                        }
                    } else {
                        outMensaje = "El disco no existe";
                    }
                }
                if (NombreArchivo.Length > 8) {
                    unidadEsValida = false;
                }
                return unidadEsValida;
            } catch (Exception) {
                return false;
            }
        }

        #endregion //Validating

        /// <summary>
        /// Allows the export at once for a regular period. When monetary reconversion applies to
        /// the current period's dates, a reconversion voucher must exist in that period. Otherwise,
        /// if a reconversion period exists and the current closing date is on or after the
        /// reconversion date, that period's voucher must exist. In every remaining case the export
        /// is allowed. A refusal shows the warning below.
        /// </summary>
        private bool SePuedeRealizarLaExportacion() {
            bool resultado = false;
            IPeriodoPdn myPeriodoNav = new Cyretra.Contab.Brl.WinCont.clsPeriodoNav();
            INoComun myNoComunHelper = new Cyretra.Contab.Brl.WinCont.clsNoComunHelper();
            IComprobanteRecMonet myComprobanteReconvercionMonetaria = new Cyretra.Contab.Brl.WinCont.clsComprobanteRecMonet();
            DateTime myFechaApertura = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            DateTime myFechaCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");  
            if (myPeriodoNav.EsUnPeriodoRegular(myFechaApertura, myFechaCierre)) {
                resultado = true;
            } else if (myNoComunHelper.SePuedeAplicarReconversionMonetaria(myFechaApertura, myFechaCierre)) {
                resultado = myComprobanteReconvercionMonetaria.ExisteComprobanteReconversionMonetaria(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo"));
            } else {
                int myConsecutivoPeriodo;
                if (myComprobanteReconvercionMonetaria.ExistePeriodoDeReconversionMonetaria(out myConsecutivoPeriodo) && LibDate.F1IsGreaterOrEqualThanF2(myFechaCierre, myNoComunHelper.FechaAplicaciondeReconversionMonetaria())) {
                    resultado = myComprobanteReconvercionMonetaria.ExisteComprobanteReconversionMonetaria(myConsecutivoPeriodo);
                } else {
                    resultado = true;
                }
            }
            if (!resultado) {
                LibMessages.MessageBox.Warning(this, "No existe el Comprobante de Reconversión. Para poder realizar cualquier proceso con fechas posteriores al " + LibConvert.ToStr(myNoComunHelper.FechaAplicaciondeReconversionMonetaria()) + " es necesario ejecutar el proceso de Reconversión Monetaria que genera dicho comprobante.", this.ModuleName);
            }
            return resultado;
        }
    }
}
