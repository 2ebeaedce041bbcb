/*
 * Exports income-tax (I.S.L.R.) data for the current company and accounting period to a text file
 * in a folder the user picks. The constructor reads the company and period from global app memory,
 * builds the file name and sets a default folder. The ribbon's Exportar button runs
 * ExecuteCustomActionCommand, which checks the folder and the monetary-reconversion rules, then
 * starts a BackgroundWorker that calls clsISLRProcesos.Exportar with a LibProgressManager.
 * Progress events from the manager are relayed through the worker to the bound progress
 * properties. While the worker is busy, closing is refused and a second click is ignored.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using Cyretra.Contab.Brl.WinCont;
using Cyretra.Contab.Ccl.WinCont;
using System.IO;
using LibCyretra.Aos.Catching;
using System.Collections.ObjectModel;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class ISLRExportarDatosViewModel : LibGenericViewModel {

        #region Constants

        public const string CodigoPropertyName = "Codigo";
        public const string NombreDeLaCompaniaPropertyName = "NombreDeLaCompania";
        /// <summary>
        /// PeriodoPropertyName is also the section name for every global-value lookup of the period
        /// dates and consecutive, and CodigoPropertyName is the key for the company code, so
        /// renaming either constant changes those reads too.
        /// </summary>
        public const string PeriodoPropertyName = "Periodo";
        public const string RutaDelArchivoPropertyName = "RutaDelArchivo";

        #endregion //Constants

        #region Miembros de LibGenericViewModel

        /// <summary>
        /// Used as the window title and as the caption of every message and error shown by this
        /// view model.
        /// </summary>
        public override string ModuleName { get { return "Exportación de Datos para I.S.L.R."; } }

        #endregion //Miembros de LibGenericViewModel

        #region Variables

        string _Codigo;
        string _NombreDeLaCompania;
        string _Periodo;
        string _RutaDelArchivo;
        string _ProgressPrimaryMessage;
        string _ProgressSecondaryMessage;
        decimal _ProgressValue;
        /// <summary>
        /// Starts at 100 and is the threshold BWorker_ProgressChanged compares the running
        /// ProgressValue against.
        /// </summary>
        decimal _ProgressMaximum = 100;

        /// <summary>
        /// Built anew by InitializeBackgroundWorker on each export and set back to null only after
        /// a successful run; CanExecuteSearchPathCommand and OnClosing both read it.
        /// </summary>
        BackgroundWorker _BWorker;
        bool _IsVisibleProgressPanel;
        /// <summary>
        /// Created once in the constructor and handed to Exportar; whatever it reports is forwarded
        /// through _BWorker.ReportProgress.
        /// </summary>
        LibProgressManager _ProgressManager;

        #endregion //Variables

        #region Propiedades

        private bool IsDirty {
            get;
            set;
        }

        private String CustomAction {
            get;
            set;
        }

        public string Codigo {
            get {
                return _Codigo;
            }
            set {
                if (_Codigo != value) {
                    _Codigo = value;
                    RaisePropertyChanged(CodigoPropertyName);
                }
            }
        }

        public string NombreDeLaCompania {
            get {
                return _NombreDeLaCompania;
            }
            set {
                if (_NombreDeLaCompania != value) {
                    _NombreDeLaCompania = value;
                    RaisePropertyChanged(NombreDeLaCompaniaPropertyName);
                }
            }
        }

        public string Periodo {
            get {
                return _Periodo;
            }
            set {
                if (_Periodo != value) {
                    _Periodo = value;
                    RaisePropertyChanged(PeriodoPropertyName);
                }
            }
        }

        /// <summary>
        /// The attribute names RutaDelArchivoValidating, which is what IsValid consults before an
        /// export may start.
        /// </summary>
        [LibCustomValidation("RutaDelArchivoValidating")]
        public string RutaDelArchivo {
            get {
                return _RutaDelArchivo;
            }
            set {
                if (_RutaDelArchivo != value) {
                    _RutaDelArchivo = value;
                    IsDirty = true;
                    RaisePropertyChanged(RutaDelArchivoPropertyName);
                }
            }
        }

        public RelayCommand CustomActionCommand {
            get;
            private set;
        }

        /// <summary>
        /// True when LibDefGen reports cloud mode.
        /// </summary>
        public bool IsReadOnly {
            get {
                return LibDefGen.IsRunningCloudMode();
            }
        }

        public RelayCommand SearchPathCommand {
            get;
            private set;
        }

        /// <summary>
        /// Fixed at construction and joined with RutaDelArchivo by Path.Combine when the export
        /// runs, so changing the folder never changes the file name.
        /// </summary>
        private string NombreDelArchivo {
            get;
            set;
        }
        #endregion //Propiedades

        public ISLRExportarDatosViewModel() {
            IsDirty = false;
            base.Title = ModuleName;
            Codigo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Compania", CodigoPropertyName);
            NombreDeLaCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Compania", "Nombre");
            DateTime laFechaDeApertura = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaApertura");
            DateTime laFechaDeCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaCierre");
            // Display text only, built as "Del <apertura> Al <cierre>" with LibConvert.ToStr; the
            // export rereads the real dates from global values.
            Periodo = "Del " + LibConvert.ToStr(laFechaDeApertura) + " Al " + LibConvert.ToStr(laFechaDeCierre);
            // Must come after NombreDeLaCompania is set, because the name is built from it; a null
            // company name would make its Replace call throw.
            NombreDelArchivo = GenerarNombreArchivoDeExportacion();

            // Default folder; the user can change it through SearchPathCommand.
            RutaDelArchivo = LibWorkPaths.ImportExportDir;
            IsVisibleProgressPanel = false;
            _ProgressManager = new LibProgressManager(this);
            // Subscribed once here, so every export reuses this handler, which forwards to
            // whichever _BWorker is current.
            _ProgressManager.ReportProgressEvent += new DlgtReportProgressEventHandler(ProgressManager_ReportProgressEvent);
            _ProgressManager.IsIndeterminate = true;
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            CreaTabDeProcesos();
        }

        /// <summary>
        /// Inserts the Exportar button at position 0 of the first group of the first ribbon tab;
        /// the button keeps whatever CustomActionCommand holds at this moment, so a null command
        /// here leaves it with no command.
        /// </summary>
        private void CreaTabDeProcesos() {
            if (RibbonData != null) {
                ObservableCollection<LibRibbonControlData> laControlDataCollection = RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection;
                int insertIndex = 0;
                LibRibbonButtonData newbtnEscalaNomina = new LibRibbonButtonData();
                newbtnEscalaNomina.Label = "Exportar";
                newbtnEscalaNomina.Command = CustomActionCommand;
                newbtnEscalaNomina.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative);
                newbtnEscalaNomina.ToolTipDescription = "Exportar datos para I.S.L.R.";
                newbtnEscalaNomina.ToolTipTitle = "Exportar";
                laControlDataCollection.Insert(insertIndex, newbtnEscalaNomina);
            }
        }//CreaTabDeProcesos

        /// <summary>
        /// Checks run in order: a busy worker, then field validation, then the reconversion rules;
        /// only if all pass is a new worker built and started.
        /// </summary>
        private void ExecuteCustomActionCommand() {
            try {
                if (_BWorker != null && _BWorker.IsBusy) {
                    // Si ya hay un proceso haciendo el Update (por ejemplo, debido a que el usuario haya hecho varios clics en el botón),
                    // no realizar el Proceso.
                    return;
                }

                // Validation errors, including a missing folder from RutaDelArchivoValidating, are
                // shown and the export is not started.
                if (!IsValid) {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(this.Error), ModuleName, ModuleName);
                    return;
                }

                // SePuedeRealizarLaExportacion shows its own warning when it returns false.
                if (!SePuedeRealizarLaExportacion()) {
                    return;
                }

                InitializeBackgroundWorker();
                // The bar restarts from zero because BWorker_ProgressChanged adds increments to
                // the current value.
                ProgressValue = 0;
                IsVisibleProgressPanel = true;
                // Lets the cancel command re-evaluate its state now that a worker is running.
                CancelCommand.RaiseCanExecuteChanged();
                _BWorker.RunWorkerAsync();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
                RaiseRequestCloseEvent();
            }
        } // ExecuteCustomActionCommand

        public string ProgressPrimaryMessage {
            get {
                return _ProgressPrimaryMessage;
            }
            set {
                if (_ProgressPrimaryMessage != value) {
                    _ProgressPrimaryMessage = value;
                    RaisePropertyChanged("ProgressPrimaryMessage");
                }
            }
        }

        public string ProgressSecondaryMessage {
            get {
                return _ProgressSecondaryMessage;
            }
            set {
                if (_ProgressSecondaryMessage != value) {
                    _ProgressSecondaryMessage = value;
                    RaisePropertyChanged("ProgressSecondaryMessage");
                }
            }
        }

        public decimal ProgressValue {
            get {
                return _ProgressValue;
            }
            set {
                if (_ProgressValue != value) {
                    _ProgressValue = value;
                    RaisePropertyChanged("ProgressValue");
                }
            }
        }

        public decimal ProgressMaximum {
            get {
                return _ProgressMaximum;
            }
            set {
                if (_ProgressMaximum != value) {
                    _ProgressMaximum = value;
                    RaisePropertyChanged("ProgressMaximum");
                }
            }
        }

        public bool IsVisibleProgressPanel {
            get {
                return _IsVisibleProgressPanel;
            }
            set {
                if (_IsVisibleProgressPanel != value) {
                    _IsVisibleProgressPanel = value;
                    RaisePropertyChanged("IsVisibleProgressPanel");
                }
            }
        }

        /// <summary>
        /// A fresh worker and fresh handler subscriptions each time; cancellation is switched off,
        /// matching the alert in OnClosing.
        /// </summary>
        private void InitializeBackgroundWorker() {
            _BWorker = new BackgroundWorker();
            _BWorker.WorkerReportsProgress = true;
            _BWorker.WorkerSupportsCancellation = false; //No Cancellation Supported
            _BWorker.DoWork += new DoWorkEventHandler(BWorker_DoWork);
            _BWorker.ProgressChanged += new ProgressChangedEventHandler(BWorker_ProgressChanged);
            _BWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// While an export runs, the user is alerted and true is returned instead of the base
        /// result; otherwise the base decision applies.
        /// </summary>
        public override bool OnClosing() {
            if (_BWorker != null && _BWorker.IsBusy) {
                LibMessages.MessageBox.Alert(this, "El proceso no puede ser cancelado!", ModuleName);
                return true;
            }
            return base.OnClosing();
        }

        /// <summary>
        /// Called on the worker thread while Exportar runs; the percentage is truncated to int and
        /// both messages are packed into a two-element array that BWorker_ProgressChanged unpacks
        /// by index.
        /// </summary>
        private void ProgressManager_ReportProgressEvent(object sender, LibReportProgressEventArgs e) {
            _BWorker.ReportProgress((int)e.PercentProgress, new string[] { e.PrimaryMessage, e.SecondaryMessage });
        }//ProgressManager_ReportProgressEvent
        private void BWorker_DoWork(object sender, DoWorkEventArgs e) {
            // Exportar's result is written to DialogResult from this background thread.
            EjecutarElProceso(_ProgressManager);
        }

        /// <summary>
        /// A run that ended in an AccessViolationException rethrows it; any other error is shown
        /// and the dialog closes without clearing _BWorker. On success the panel is hidden and
        /// _BWorker is cleared, which re-enables folder search, before the completion notice and
        /// close.
        /// </summary>
        void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (e.Cancelled) {
                DialogResult = true;
                LibMessages.MessageBox.Alert(this, "La acción ha sido cancelada por el usuario.", ModuleName);
            } else if (e.Error != null) {
                if (e.Error is AccessViolationException) {
                    //rethrowing AccessViolationException, beacuse OutOfMemoryExceptions, StackoverflowExceptions and
                    //ExecutionEngineExceptions can’t be caught and corrupted process state can be exposed 
                    throw e.Error;
                }
                DialogResult = true;
                LibMessages.RaiseError.ShowError(e.Error, "Error", ModuleName, string.Empty);
                RaiseRequestCloseEvent();
            } else {
                IsVisibleProgressPanel = false;
                _BWorker = null;
                CancelCommand.RaiseCanExecuteChanged();
                LibMessages.MessageBox.Information(this, "El proceso de exportación ha concluido.", ModuleName);
                DialogResult = true;
                RaiseRequestCloseEvent();
            }
        }

        /// <summary>
        /// ReportProgress payloads are treated as increments, not absolute values: at 90 with 20
        /// reported the value becomes 110, and the next report sees 110 &gt; 100 and resets it to
        /// 0, so the bar cycles instead of stopping at the maximum.
        /// </summary>
        private void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            string[] progressMessages = e.UserState as string[];
            ProgressPrimaryMessage = progressMessages[0];
            ProgressSecondaryMessage = progressMessages[1];

            // Exactly 100 still counts as within range, so one more increment is added before the
            // reset.
            if (ProgressValue <= ProgressMaximum) {
                ProgressValue = ProgressValue + e.ProgressPercentage;
            } else if (ProgressValue > ProgressMaximum) {
                ProgressValue = 0;
            }
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // This command has no can-execute check; repeated clicks are stopped by the IsBusy
            // test in ExecuteCustomActionCommand.
            CustomActionCommand = new RelayCommand(() => ExecuteCustomActionCommand());
            // The folder search is only enabled while CanExecuteSearchPathCommand allows it.
            SearchPathCommand = new RelayCommand(() => ExecuteSearchPathCommand(), () => CanExecuteSearchPathCommand());
        }//InitializeCommands METODO HEREDADO

        /// <summary>
        /// Passes the company number from the Mfc info, the period consecutive, the full target
        /// path, the period's opening and closing dates and the progress manager; the boolean
        /// Exportar returns becomes DialogResult.
        /// </summary>
        private void EjecutarElProceso(LibProgressManager refManager) {
            IISLRPdn ProcesosISLR = new clsISLRProcesos();
            DialogResult = ProcesosISLR.Exportar(LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania"), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt(PeriodoPropertyName, "ConsecutivoPeriodo"), Path.Combine(RutaDelArchivo, NombreDelArchivo), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaApertura"), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaCierre"), refManager);
        } //EjecutarElProceso

        private string GenerarNombreArchivoDeExportacion() {
            // Only spaces are removed from the company name, and day, month and year are appended
            // with no separators as LibConvert.ToStr renders them, so "Mi Empresa" gives a name
            // starting "DER_MiEmpresa_" and ending ".txt".
            return "DER_" + NombreDeLaCompania.Replace(" ", "") + "_" + LibConvert.ToStr(LibDate.Today().Day) + LibConvert.ToStr(LibDate.Today().Month) + LibConvert.ToStr(LibDate.Today().Year) + ".txt";
        }

        /// <summary>
        /// Success unless RutaDeAlmacenamientoEsValida rejects the current folder, in which case
        /// the message names a missing path.
        /// </summary>
        private ValidationResult RutaDelArchivoValidating() {
            ValidationResult Resu = ValidationResult.Success;

            if (!RutaDeAlmacenamientoEsValida(RutaDelArchivo)) {
                Resu = new ValidationResult("No existe la ruta especificada.");
            }

            return Resu;
        }//RutaDelArchivoValidating

        /// <summary>
        /// The path must have an existing drive, and the folder itself must exist. Any
        /// exception, such as from a null or malformed path, counts as an invalid path.
        /// </summary>
        private bool RutaDeAlmacenamientoEsValida(string valRutaDelArchivo) {
            try {
                return LibIO.DriveExists(valRutaDelArchivo) && LibIO.DirExists(valRutaDelArchivo);
            } catch (Exception) {
                return false;
            }
        }

        private bool CanExecuteSearchPathCommand() {
            // Enabled only while no worker object exists, which also stays true after an export
            // that ended with an error, since that path never clears _BWorker.
            return _BWorker == null;
        }

        private void ExecuteSearchPathCommand() {
            try {
                // The chosen folder goes straight into RutaDelArchivo, so its validation rule
                // applies on the next export attempt.
                string ruta = LibMessages.FolderBrowser.Send(this, "Seleccione directorio de destino", LibWorkPaths.ImportExportDir);
                RutaDelArchivo = ruta;
            } catch (AccessViolationException) {
                throw;
            } catch (PathTooLongException) {
                LibMessages.MessageBox.Error(this, "La ruta especificada es demasiado larga.", ModuleName);
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }//ExecuteSearchPathCommand

        /// <summary>
        /// A regular period is always allowed. Otherwise, if reconversion applies to this period's
        /// own dates, a reconversion voucher must exist for this period. Otherwise, if a
        /// reconversion period exists and this period closes on or after the reconversion date,
        /// that period's voucher must exist. In every other case the export is allowed.
        /// </summary>
        private bool SePuedeRealizarLaExportacion() {
            bool resu = false;
            IPeriodoPdn periodoActivo = new clsPeriodoNav();
            INoComun datosAuxiliares = new clsNoComunHelper();
            IComprobanteRecMonet reconvMonet = new clsComprobanteRecMonet();

            if (periodoActivo.EsUnPeriodoRegular(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaApertura"), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaCierre"))) {
                resu = true;
            } else if (datosAuxiliares.SePuedeAplicarReconversionMonetaria(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaApertura"), LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaCierre"))) {
                resu = reconvMonet.ExisteComprobanteReconversionMonetaria(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt(PeriodoPropertyName, "ConsecutivoPeriodo"));
            } else {
                int ConsecutivoPeriodo;
                // The consecutive is filled by ExistePeriodoDeReconversionMonetaria and is then
                // used for the voucher lookup, not the current period's consecutive.
                if (reconvMonet.ExistePeriodoDeReconversionMonetaria(out ConsecutivoPeriodo)
                    && LibDate.F1IsGreaterOrEqualThanF2(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime(PeriodoPropertyName, "FechaCierre"), datosAuxiliares.FechaAplicaciondeReconversionMonetaria())) {
                    resu = reconvMonet.ExisteComprobanteReconversionMonetaria(ConsecutivoPeriodo);
                } else {
                    resu = true;
                }
            }
            // The warning quotes the reconversion application date, so the user knows which dates
            // need the voucher.
            if (!resu) {
                LibMessages.MessageBox.Warning(this, "No existe el Comprobante de Reconversión. Para poder realizar cualquier proceso con fechas posteriores al " + LibConvert.ToStr(datosAuxiliares.FechaAplicaciondeReconversionMonetaria()) + " es necesario ejecutar el proceso de Reconversión Monetaria que genera dicho comprobante.", ModuleName);
            }
            return resu;
        }
    } // ISLRExportarDatosViewModel
} //namespace Cyretra.Contab.Uil.WinCont.ViewModel
