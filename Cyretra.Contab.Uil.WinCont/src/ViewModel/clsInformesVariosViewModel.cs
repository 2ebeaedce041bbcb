/*
 * Serves as the hub for miscellaneous reports, and its only registered report is the
 * monthly-balance one. ConfigReport turns the selected report's view model into a report object.
 * The monthly-balance report is then limited to Excel and text output by switching off PDF,
 * printer and viewer. Each output command first checks the selected report's validity and shows
 * its error text instead of running. The text command reuses the Excel path with
 * GenerarLibroElectronico set, which switches the export format to TXT. Because the flag is true
 * only during that call, it affects the report only if the base command builds it within the call.
 */
using System;
using LibCyretra.Aos.UI.Mvvm;
using Cyretra.Contab.Rpt.WinCont;
using Cyretra.Contab.RptOXml.Wincont;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Catching;
using System.ComponentModel.DataAnnotations;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class clsInformesVariosViewModel : LibReportsViewModel {  
        /// <summary>
        /// Chains to the main constructor with null memory info and null Mfc.
        /// </summary>
        public clsInformesVariosViewModel()
            : this(null, null) {
        }
        public clsInformesVariosViewModel(LibCyretra.Aos.Base.LibXmlMemInfo initAppMemInfo, LibCyretra.Aos.Base.LibXmlMFC initMfc) {
            AppMemoryInfo = initAppMemInfo;
            Mfc = initMfc;
            // This is the only report added, so it is the only type ConfigReport knows how to
            // build.
            AvailableReports.Add(new clsInformeDeSaldosMensualesViewModel());
            Title = "Informes";
        }

        /// <summary>
        /// MoveFocusIfNecessary runs first. Any selection other than the monthly-balance view model
        /// yields null.
        /// </summary>
        protected override LibCyretra.Aos.Base.ILibRpt ConfigReport() {
            LibCyretra.Aos.Base.ILibRpt result = null;
            MoveFocusIfNecessary();
            if (SelectedReport is clsInformeDeSaldosMensualesViewModel) {
                result = ConfigReportInformesSaldosMensuales(SelectedReport as clsInformeDeSaldosMensualesViewModel);
            }
            return result;
        }
        /// <summary>
        /// Excel export is enabled for every report.
        /// </summary>
        protected override bool CanExecuteExportToExcelCommand(){
            return true;
        }
        /// <summary>
        /// PDF is off for the monthly-balance report and on for any other selection.
        /// </summary>
        protected override bool CanExecuteExportToPDFCommand() {
            bool result = true;
            if (SelectedReport is clsInformeDeSaldosMensualesViewModel) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Printing is off for the monthly-balance report and on for any other selection.
        /// </summary>
        protected override bool CanExecuteSendToPrinterCommand() {
            bool result = true;
            if (SelectedReport is clsInformeDeSaldosMensualesViewModel) {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Preview is off for the monthly-balance report and on for any other selection.
        /// </summary>
        protected override bool CanExecuteSendToViewerCommand() {
            bool result = true;
            if (SelectedReport is clsInformeDeSaldosMensualesViewModel) {
                result = false;
            }
            return result;
        }        
        /// <summary>
        /// When the selected report is not a ViewModelBase, or nothing is selected, nothing happens
        /// and no message is shown. An invalid report shows its Error text under its display name.
        /// </summary>
        protected override void ExecuteExportToExcelCommand() {
            LibCyretra.Aos.UI.Mvvm.ViewModelBase vm = SelectedReport as LibCyretra.Aos.UI.Mvvm.ViewModelBase;
            if (vm != null) {
                if (vm.IsValid) {
                    base.ExecuteExportToExcelCommand();
                } else {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(vm.Error), SelectedReport.DisplayName);
                }
            }
        }
        /// <summary>
        /// Follows the same validity gate as the Excel export before the base PDF export runs.
        /// </summary>
        protected override void ExecuteExportToPDFCommand() {
            LibCyretra.Aos.UI.Mvvm.ViewModelBase vm = SelectedReport as LibCyretra.Aos.UI.Mvvm.ViewModelBase;
            if (vm != null) {
                if (vm.IsValid) {
                    base.ExecuteExportToPDFCommand();
                } else {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(vm.Error), SelectedReport.DisplayName);
                }
            }
        }
        /// <summary>
        /// Follows the same validity gate before the base print runs.
        /// </summary>
        protected override void ExecuteSendToPrinterCommand() {
            LibCyretra.Aos.UI.Mvvm.ViewModelBase vm = SelectedReport as LibCyretra.Aos.UI.Mvvm.ViewModelBase;
            if (vm != null) {
                if (vm.IsValid) {
                    base.ExecuteSendToPrinterCommand();
                } else {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(vm.Error), SelectedReport.DisplayName);
                }
            }
        }
        /// <summary>
        /// Follows the same validity gate before the base preview runs.
        /// </summary>
        protected override void ExecuteSendToViewerCommand() {
            LibCyretra.Aos.UI.Mvvm.ViewModelBase vm = SelectedReport as LibCyretra.Aos.UI.Mvvm.ViewModelBase;
            if (vm != null) {
                if (vm.IsValid) {
                    base.ExecuteSendToViewerCommand();
                } else {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(vm.Error), SelectedReport.DisplayName);
                }
            }
        }
        /// <summary>
        /// A null view model yields a null report. The local currency is loaded for the period's
        /// closing date before the report is built. The text ledger command asks for a text file.
        /// </summary>
        private LibCyretra.Aos.Base.ILibRpt ConfigReportInformesSaldosMensuales(clsInformeDeSaldosMensualesViewModel valViewModel) {
            // The period's numbering type and its opening and closing dates come from the
            // "Periodo" global values. The currency is loaded for the program's country.
            LibCyretra.Aos.Base.ILibRpt result = null;
            Cyretra.Comun.Brl.TablasGen.clsMonedaLocalActual localMonedaBRL = new Cyretra.Comun.Brl.TablasGen.clsMonedaLocalActual();
            LibCyretra.Aos.Base.eTypeOfConsecutiveAsigment TipoDeNumeracion = (LibCyretra.Aos.Base.eTypeOfConsecutiveAsigment)LibCyretra.Aos.Base.LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetEnum("Periodo", "TipoDeNumeracion");
            DateTime FechaApertura = LibCyretra.Aos.Base.LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            DateTime FechaCierre = LibCyretra.Aos.Base.LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            localMonedaBRL.CargarTodasEnMemoriaYAsignarValoresDeLaActual(LibCyretra.Aos.DefGen.LibDefGen.ProgramInfo.Country, FechaCierre);
            localMonedaBRL.CodigoMoneda(FechaCierre);
            if (valViewModel != null) {
                // The format is TXT while GenerarLibroElectronico is set, otherwise the base
                // class's ExportFileFormat. The view model supplies the date range, level and
                // account range.
                Cyretra.Contab.RptOXml.Wincont.clsInformeDeSaldosMensuales infoSaldosMensuales = new Cyretra.Contab.RptOXml.Wincont.clsInformeDeSaldosMensuales(PrintingDevice, GenerarLibroElectronico ? LibCyretra.Reportes.eExportFileFormat.TXT : ExportFileFormat, AppMemoryInfo, Mfc, valViewModel.FechaInicial, valViewModel.FechaFinal,
                                                                                                    valViewModel.NivelSeleccionado, valViewModel.CuentaDesde, valViewModel.CuentaHasta);
                // The report gets the base class's Manager as its worker.
                infoSaldosMensuales.Worker = Manager;
                result = infoSaldosMensuales;
            }
            return result;
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // Bound to the same execute and can-execute pair as the base Excel command, so both
            // paths share the validity check.
            GenerarAExcelCommand = new RelayCommand(ExecuteExportToExcelCommand, CanExecuteExportToExcelCommand);
            GenerarATxtCommand = new RelayCommand(ExecuteExportToTxtCommand, CanExecuteExportToTxtCommand);
        }
        //Ribbon
        public RelayCommand GenerarAExcelCommand { get; private set; }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
            }
        }
        /// <summary>
        /// Adds an "Archivo" group holding the text button at position 2 of the given tab. Insert
        /// throws if that tab has fewer than two groups.
        /// </summary>
        private void CreaGrupoDeGeneracionDeArchivos(int valTabIndex) {
            LibRibbonGroupData groupArchivos = new LibRibbonGroupData("Archivo");
            groupArchivos.ControlDataCollection.Add(CreateGenerarLibroElectronicoRibbonButton());
            RibbonData.TabDataCollection[valTabIndex].GroupDataCollection.Insert(2, groupArchivos);
        }
        /// <summary>
        /// The button copies GenerarAExcelCommand when it is created, so InitializeCommands must
        /// already have run or the button gets null.
        /// </summary>
        private LibRibbonButtonData CreateGenerarExcelRibbonButton() {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Label = "Excel";
            result.Command = GenerarAExcelCommand;
            result.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/Excel.png", UriKind.Relative);
            result.ToolTipDescription = "Exportar el reporte a un archivo de excel ";
            return result;
        }
        /// <summary>
        /// Like the Excel button, it captures GenerarATxtCommand at creation time.
        /// </summary>
        private LibRibbonButtonData CreateGenerarLibroElectronicoRibbonButton() {
            LibRibbonButtonData result = new LibRibbonButtonData();
            result.Label = "Generar Txt";
            result.Command = GenerarATxtCommand;
            result.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative);
            result.ToolTipTitle = "Generar Libro electrónico Txt";
            return result;
        }
        /// <summary>
        /// Returns true only when both dates fall within the current period's opening and closing
        /// dates, as judged by LibDate.DateIsBetweenF1AndF2.
        /// </summary>
        private bool fechasPertenecenAlPeriodoActual(DateTime valFechaInicial, DateTime valFechaFinal) {
            DateTime FechaApertura = LibCyretra.Aos.Base.LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");
            DateTime FechaCierre = LibCyretra.Aos.Base.LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
            return LibCyretra.Aos.Base.LibDate.DateIsBetweenF1AndF2(valFechaInicial, FechaApertura, FechaCierre) && LibCyretra.Aos.Base.LibDate.DateIsBetweenF1AndF2(valFechaFinal, FechaApertura, FechaCierre);
        }
        //GenerarATxtCommand
        public RelayCommand GenerarATxtCommand { get; private set; }
        /// <summary>
        /// Read by ConfigReportInformesSaldosMensuales to pick TXT over the chosen export format.
        /// </summary>
        private bool GenerarLibroElectronico { get; set; }
        /// <summary>
        /// The Excel path runs only for a ViewModelBase selection. The flag is reset afterward so
        /// later Excel exports use the normal format.
        /// </summary>
        private void ExecuteExportToTxtCommand() {
            GenerarLibroElectronico = true;
            if (SelectedReport is LibCyretra.Aos.UI.Mvvm.ViewModelBase) {
                ExecuteExportToExcelCommand();
            }
            GenerarLibroElectronico = false;
        }
        /// <summary>
        /// The text command is enabled for every report.
        /// </summary>
        private bool CanExecuteExportToTxtCommand() {
            return true;
        }

    }
}
