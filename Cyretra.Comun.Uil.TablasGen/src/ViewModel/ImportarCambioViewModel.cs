/*
 * Imports exchange rates from a delimited text file. The user supplies the file name and the kind
 * of separator; a ribbon button runs ImportarCommand, which can run only while a file name is
 * filled in. Each usable line goes through a clsCambioNav: if a rate already exists for that
 * currency and day it is updated, otherwise it is inserted. At the end the count is shown and the
 * view is asked to close.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Cyretra.Comun.Brl.TablasGen;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Wpf;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// Proceso de importar las tasas de cambio de un archivo: el archivo y su separador (GSImportarCambioView).
    /// Cada línea trae moneda, fecha (dd/MM/yyyy), cambio de compra y de venta; la tasa de un día que ya
    /// existe se actualiza y la de uno nuevo se inserta.
    /// </summary>
    public class ImportarCambioViewModel : LibGenericViewModel {
        #region Propiedades
        public override string ModuleName {
            get { return "Importar Cambio"; }
        }

        public string NombreDelArchivo { get; set; }

        public eExportDelimiterType TipoDeSeparacion { get; set; }

        /// <summary>
        /// Stored by InitializeViewModel; nothing else in this class reads it.
        /// </summary>
        public eAccionSR Action { get; private set; }

        public RelayCommand ImportarCommand { get; private set; }
        #endregion //Propiedades

        public ImportarCambioViewModel() {
            Title = ModuleName;
        }

        /// <summary>
        /// Stores the action before InitializeLookAndFeel runs.
        /// </summary>
        public void InitializeViewModel(eAccionSR valAction) {
            Action = valAction;
            InitializeLookAndFeel();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // Can execute only while NombreDelArchivo is not null or empty.
            ImportarCommand = new RelayCommand(ExecuteImportarCommand, () => !LibString.IsNullOrEmpty(NombreDelArchivo, true));
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Reads ImportarCommand, so InitializeCommands must have run first or the button gets
            // a null command. It adds the button to the first group of the first tab.
            RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Importar",
                Command = ImportarCommand,
                ToolTipDescription = "Importa las tasas de cambio del archivo.",
                ToolTipTitle = "Importar Cambio"
            });
        }

        private void ExecuteImportarCommand() {
            // A missing file gives a warning and returns without closing, so the user can correct
            // the name.
            if (!File.Exists(NombreDelArchivo)) {
                LibMessages.MessageBox.Warning(this, "El archivo " + NombreDelArchivo + " no existe.", ModuleName);
                return;
            }
            ICambioPdn vCambio = new clsCambioNav();
            // Converts the chosen separator type into the delimiter string used for splitting.
            string vSeparador = LibEExportDelimiterType.ToDelimiter(TipoDeSeparacion);
            int vImportadas = 0;
            // Reads the whole file as UTF-8 before processing any line.
            foreach (string vLinea in File.ReadAllLines(NombreDelArchivo, Encoding.UTF8)) {
                // StringSplitOptions.None keeps empty fields, so field positions stay fixed: with
                // ";" as the separator, "A;;1;2" gives four fields with an empty date.
                string[] vCampos = vLinea.Split(new[] { vSeparador }, StringSplitOptions.None);
                // Blank lines and lines with fewer than four fields are skipped and not counted;
                // fields after the fourth are ignored.
                if (vLinea.Trim().Length == 0 || vCampos.Length < 4) {
                    continue;
                }
                string vMoneda = vCampos[0].Trim();
                // The date is read day first with the invariant culture, whatever the machine
                // settings. A value that does not parse throws and ends the whole import, so no
                // count message appears.
                DateTime vFecha = DateTime.ParseExact(vCampos[1].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                // Amounts use invariant formatting, with a dot as the decimal mark: "36.10" reads
                // as 36.10.
                decimal vCompra = decimal.Parse(vCampos[2].Trim(), CultureInfo.InvariantCulture);
                decimal vVenta = decimal.Parse(vCampos[3].Trim(), CultureInfo.InvariantCulture);
                decimal vTasaActual;
                if (vCambio.ExisteTasaDeCambioParaElDia(vMoneda, vFecha, out vTasaActual)) {
                    vCambio.ActualizarTasaDeCambioParaElDia(vMoneda, vFecha, vCompra, vVenta);
                } else {
                    vCambio.InsertarTasaDeCambioParaElDia(vMoneda, vFecha, vCompra, vVenta);
                }
                // The count includes both updated and inserted rates.
                vImportadas++;
            }
            LibMessages.MessageBox.Information(this, "Se importaron " + vImportadas + " tasas de cambio.", ModuleName);
            // Closes the view only after the summary has been shown.
            RaiseRequestCloseEvent();
        }
    }
}
