// Sustituto del marco de trabajo: las bases de las pantallas de informes (LibReportsViewModel: la lista de
// informes que ofrece, el escogido y sus salidas) y de los parámetros de un informe (LibInputRptViewModelBase).
// Cada salida arma el informe (ConfigReport) y lo entrega al servicio de LibMessages, que lo pasa al
// renderizador sustituto. Sin tipos de WPF.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Reportes;

namespace LibCyretra.Aos.UI.Mvvm {
    /// <summary>Los parámetros de un informe, como los ofrece la pantalla de informes.</summary>
    public interface ILibInputRptViewModel {
        string DisplayName { get; }
    }

    public abstract class LibInputRptViewModelBase<T> : ViewModelBase, ILibInputRptViewModel {
        protected LibInputRptViewModelBase() {
            Title = DisplayName;
            InitializeCommands();
        }

        public abstract string DisplayName { get; }

        /// <summary>Si el informe lo da un servidor de informes en lugar del renderizador local.</summary>
        public abstract bool IsSSRS { get; }

        public override string ModuleName {
            get { return DisplayName; }
        }

        protected abstract ILibBusinessSearch GetBusinessComponent();

        protected virtual void InitializeCommands() {
        }

        /// <summary>El registro de la conexión que escoge el usuario entre los que cumplen los criterios; null si no escoge.</summary>
        public TFk ChooseRecord<TFk>(string valModuleName, LibSearchCriteria valSearchCriteria, LibSearchCriteria valFixedCriteria, string valDefaultSearch) where TFk : class {
            return (TFk)LibMessages.Service.ChooseRecord(valModuleName, LibConexiones.Buscar<TFk>(GetBusinessComponent(), valModuleName, valSearchCriteria, valFixedCriteria));
        }
    }

    /// <summary>
    /// La pantalla de informes: los que ofrece (AvailableReports) y el escogido (por omisión, el primero). Su acción,
    /// la del editor de consola, es la primera salida que la pantalla permite: pantalla, Excel, impresora o PDF.
    /// </summary>
    public abstract class LibReportsViewModel : ViewModelBase, ILibActionViewModel {
        #region Variables
        private ILibInputRptViewModel _SelectedReport;
        #endregion

        protected LibReportsViewModel() {
            InitializeCommands();
            InitializeRibbon();
        }

        #region Propiedades
        public override string ModuleName {
            get { return "Informes"; }
        }

        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc { get; set; }
        public ObservableCollection<ILibInputRptViewModel> AvailableReports { get; } = new ObservableCollection<ILibInputRptViewModel>();

        public ILibInputRptViewModel SelectedReport {
            get { return _SelectedReport ?? AvailableReports.FirstOrDefault(); }
            set { _SelectedReport = value; }
        }

        /// <summary>A dónde va el informe que se arma: lo fija la salida pedida.</summary>
        public ePrintingDevice PrintingDevice { get; private set; }
        public eExportFileFormat ExportFileFormat { get; private set; }
        /// <summary>El avance del informe que se arma.</summary>
        public LibProgressManager Manager { get; } = new LibProgressManager();

        public RelayCommand SendToViewerCommand { get; private set; }
        public RelayCommand SendToPrinterCommand { get; private set; }
        public RelayCommand ExportToExcelCommand { get; private set; }
        public RelayCommand ExportToPDFCommand { get; private set; }
        public ICommand ActionCommand { get; private set; }
        #endregion

        protected abstract ILibRpt ConfigReport();

        protected virtual void InitializeCommands() {
            SendToViewerCommand = new RelayCommand(ExecuteSendToViewerCommand, CanExecuteSendToViewerCommand);
            SendToPrinterCommand = new RelayCommand(ExecuteSendToPrinterCommand, CanExecuteSendToPrinterCommand);
            ExportToExcelCommand = new RelayCommand(ExecuteExportToExcelCommand, CanExecuteExportToExcelCommand);
            ExportToPDFCommand = new RelayCommand(ExecuteExportToPDFCommand, CanExecuteExportToPDFCommand);
            ActionCommand = new RelayCommand(() => new[] { SendToViewerCommand, ExportToExcelCommand, SendToPrinterCommand, ExportToPDFCommand }.First(vC => vC.CanExecute(null)).Execute(null),
                () => new[] { SendToViewerCommand, ExportToExcelCommand, SendToPrinterCommand, ExportToPDFCommand }.Any(vC => vC.CanExecute(null)));
        }

        protected virtual void InitializeRibbon() {
        }

        #region Salidas
        protected virtual bool CanExecuteSendToViewerCommand() { return true; }
        protected virtual bool CanExecuteSendToPrinterCommand() { return true; }
        protected virtual bool CanExecuteExportToExcelCommand() { return true; }
        protected virtual bool CanExecuteExportToPDFCommand() { return true; }

        protected virtual void ExecuteSendToViewerCommand() { Emitir(ePrintingDevice.Screen, eExportFileFormat.PDF); }
        protected virtual void ExecuteSendToPrinterCommand() { Emitir(ePrintingDevice.Printer, eExportFileFormat.PDF); }
        protected virtual void ExecuteExportToExcelCommand() { Emitir(ePrintingDevice.File, eExportFileFormat.XLS); }
        protected virtual void ExecuteExportToPDFCommand() { Emitir(ePrintingDevice.File, eExportFileFormat.PDF); }

        /// <summary>Arma el informe escogido para esa salida y lo entrega; un informe que no se arma (null) no se entrega.</summary>
        private void Emitir(ePrintingDevice valDevice, eExportFileFormat valFormat) {
            try {
                PrintingDevice = valDevice;
                ExportFileFormat = valFormat;
                ILibRpt vReport = ConfigReport();
                if (vReport != null) {
                    LibMessages.Service.ShowReport(vReport);
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, Title);
            }
        }
        #endregion
    }
}
