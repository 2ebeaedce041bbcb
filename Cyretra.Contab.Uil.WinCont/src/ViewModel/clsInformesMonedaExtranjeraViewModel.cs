/*
 * Hosts the foreign-currency reports and turns the selected input view model into a report object
 * for viewing, printing or exporting. The constructor adds the one available report, the
 * exchange-difference entries by account. ConfigReport dispatches on the selected report's type,
 * and the builder reads period data from global values, loads the local currency and orders the
 * dates. It creates the report only when the input is valid and returns null otherwise. Each
 * execute override checks IsValid before passing to the base class and shows the validation error
 * instead.
 */
using System;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Base.Report;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using Cyretra.Contab.Rpt.WinCont;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using Cyretra.Comun.Ccl.TablasGen;
using Cyretra.Comun.Brl.TablasGen;
using System.Windows;
using Cyretra.Contab.Ccl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel
{
    public class clsInformesMonedaExtranjeraViewModel : LibReportsViewModel
    {
        #region Generated Code

        public clsInformesMonedaExtranjeraViewModel()
            : this(null, null) { }

        /// <summary>
        /// Both arguments may be null, as when the parameterless constructor is used. They are
        /// stored and handed on to each report that is built.
        /// </summary>
        public clsInformesMonedaExtranjeraViewModel(LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc)
        {
            this.AppMemoryInfo = initAppMemInfo;
            this.Mfc = initMfc;
            AvailableReports.Add(new clsInformeMovCuentasDiferenciaCambiariaViewModel());
            Title = "Informes";
        }        

        #region Overridden Methods

       protected override void InitializeCommands()
        {
            base.InitializeCommands();
            // Binds GenerarAExcelCommand to the Excel export execute method and its CanExecute
            // override.
            GenerarAExcelCommand = new RelayCommand(ExecuteExportToExcelCommand, CanExecuteExportToExcelCommand);
        }
        /// <summary>
        /// Calls MoveFocusIfNecessary before reading the selected report. Returns null for any
        /// selected report other than the exchange-difference one.
        /// </summary>
        protected override ILibRpt ConfigReport()
        {
            ILibRpt result = null;
            MoveFocusIfNecessary();
            if (SelectedReport is clsInformeMovCuentasDiferenciaCambiariaViewModel)
            {
                result = ConfigReportInformesDeDiferenciaCambiaria(SelectedReport as clsInformeMovCuentasDiferenciaCambiariaViewModel);
            }
            return result;
        }

        /// <summary>
        /// Builds the exchange-difference report from the input view model's dates and account
        /// codes. Returns null when the view model is not valid.
        /// </summary>
        private ILibRpt ConfigReportInformesDeDiferenciaCambiaria(clsInformeMovCuentasDiferenciaCambiariaViewModel valViewModel)
        {
            ILibRpt result = null;
            eTipoNumeracionComprobante TipoDeNumeracion;
            DateTime valFechaInicial;
            DateTime valFechaFinal;
            IMonedaLocalActual MonedaLocalActualBrl;

            MonedaLocalActualBrl = new clsMonedaLocalActual();
            TipoDeNumeracion = (eTipoNumeracionComprobante)LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetEnum("Periodo", "TipoDeNumeracion");
            valFechaInicial = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaApertura");            
            valFechaFinal = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");            
            string valCuentaDesde = valViewModel.CuentaDesde;
            string valCuentaHasta = valViewModel.CuentaHasta;
            int valConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
            // Loads the currencies for the program's country and sets the current local currency
            // as of the period's closing date.
            MonedaLocalActualBrl.CargarTodasEnMemoriaYAsignarValoresDeLaActual(LibDefGen.ProgramInfo.Country, valFechaFinal);
            MonedaLocalActualBrl.CodigoMoneda(valFechaFinal);

            DateTime valFechaInicialOrdenada;
            DateTime valFechaFinalOrdenada;

            // The dates are put in order again before use. A start of day 20 and an end of day 10
            // reach the report as 10 through 20.
            if (LibDate.F1IsGreaterThanF2(valViewModel.FechaInicial, valViewModel.FechaFinal))
            {
                valFechaInicialOrdenada = valViewModel.FechaFinal;
                valFechaFinalOrdenada = valViewModel.FechaInicial;
            }
            else
            {
                valFechaInicialOrdenada = valViewModel.FechaInicial;
                valFechaFinalOrdenada = valViewModel.FechaFinal;
            }
            // Only a valid input yields a report. Otherwise result stays null.
            if (valViewModel.IsValid)
            {
                MoveFocusIfNecessary();
                clsInformeMovCuentasDiferenciaCambiaria rpt;
                rpt = new clsInformeMovCuentasDiferenciaCambiaria(PrintingDevice, ExportFileFormat,
                                                                  AppMemoryInfo, Mfc, valFechaInicialOrdenada, 
                                                                  valFechaFinalOrdenada, valCuentaDesde, valCuentaHasta);
                // Attaches the host's Manager as the report's Worker.
                rpt.Worker = Manager;
                result = rpt;                
            }
            return result;
        }

        /// <summary>
        /// Every path returns true, so PDF export, viewer and printer stay enabled whatever report
        /// is selected. Validity is checked when the command runs.
        /// </summary>
        protected override bool CanExecuteExportToPDFCommand()
        {
            bool result = true;
            if (SelectedReport is clsInformeMovCuentasDiferenciaCambiariaViewModel)
            {
                result = true;
            }
            return result;
        }
        protected override bool CanExecuteSendToViewerCommand()
        {
            bool result = true;
            if (SelectedReport is clsInformeMovCuentasDiferenciaCambiariaViewModel)
            {
                result = true;
            }                 
            return result;
        }
        protected override bool CanExecuteSendToPrinterCommand()
        {
            bool result = true;
            if (SelectedReport is clsInformeMovCuentasDiferenciaCambiariaViewModel)
            {
                result = true;
            }
            return result;
        }

        protected override bool CanExecuteExportToExcelCommand()
        {
            return true;
        }

        /// <summary>
        /// A selected report that is not a ViewModelBase makes this do nothing. An invalid one
        /// shows its Error text as a CyretraValidationException under the report's DisplayName. The
        /// viewer, printer and Excel overrides below follow the same pattern.
        /// </summary>
        protected override void ExecuteExportToPDFCommand()
        {
            ViewModelBase valReport = SelectedReport as ViewModelBase;
            if (valReport != null)
            {
                if (valReport.IsValid)
                {
                    base.ExecuteExportToPDFCommand();
                }
                else
                {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(valReport.Error), SelectedReport.DisplayName);
                }
            }
        }
        protected override void ExecuteSendToViewerCommand()
        {
            ViewModelBase valReport = SelectedReport as ViewModelBase;
            if (valReport != null)
            {
                if (valReport.IsValid)
                {
                    base.ExecuteSendToViewerCommand();
                }
                else
                {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(valReport.Error), SelectedReport.DisplayName);
                }
            }
        }

        protected override void ExecuteSendToPrinterCommand()
        {
            ViewModelBase valReport = SelectedReport as ViewModelBase;
            if (valReport != null)
            {
                if (valReport.IsValid)
                {
                    base.ExecuteSendToPrinterCommand();
                }
                else
                {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(valReport.Error), SelectedReport.DisplayName);
                }
            }
        }

        protected override void ExecuteExportToExcelCommand()
        {
            ViewModelBase valReport = SelectedReport as ViewModelBase;
            if (valReport != null)
            {
                if (valReport.IsValid)
                {
                    base.ExecuteExportToExcelCommand();
                }
                else
                {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(valReport.Error), SelectedReport.DisplayName);
                }
            }
        }

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null)
            {
                int cantTab = RibbonData.TabDataCollection.Count;
            }
        }

        /// <summary>
        /// Inserts a ribbon group labeled "Archivo" at position 2 of the groups of the tab at
        /// valTabIndex.
        /// </summary>
        private void CreaGrupoDeGeneracionDeArchivos(int valTabIndex)
        {
            LibRibbonGroupData groupHerramientas = new LibRibbonGroupData("Archivo");
            RibbonData.TabDataCollection[valTabIndex].GroupDataCollection.Insert(2, groupHerramientas);   
        }

        #endregion //Overridden Methods

        /// <summary>
        /// GenerarAExcelCommand is read when the button is built, so this must run after
        /// InitializeCommands, or the button gets a null command.
        /// </summary>
        private LibRibbonButtonData CreateGenerarExcelRibbonButton()
        {
            LibRibbonButtonData excelButton = new LibRibbonButtonData();
            excelButton.Label = "Excel";
            excelButton.Command = GenerarAExcelCommand;
            excelButton.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/Excel.png", UriKind.Relative);
            excelButton.ToolTipDescription = "Exportar el reporte a un archivo de excel ";
            return excelButton;
        }

        /// <summary>
        /// Assigned only in InitializeCommands. Its CanExecute always returns true.
        /// </summary>
        public RelayCommand GenerarAExcelCommand
        {
            get;
            private set;
        }
        #endregion //Generated Code

    }
}
