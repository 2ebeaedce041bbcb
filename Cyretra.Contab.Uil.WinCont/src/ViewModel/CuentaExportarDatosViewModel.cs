/*
 * Exports the account catalog to a delimited file from a dialog where the user picks the delimiter
 * and the target path. The constructor seeds the path with a dated default name in the
 * import/export folder. InitializeCommands creates CustomActionCommand, and the ribbon's Exportar
 * button holds whatever value that property has when the ribbon is built. Running the command
 * validates the path, reads the current period from global values, and hands the export to the
 * business layer. It then reports success and asks the view to close.
 */
using System;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Validation;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.Base;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
     public class CuentaExportarDatosViewModel : LibGenericViewModel {

        #region Variables

        eExportDelimiterType _TipoDeSeparacion;
        string _NombreDelArchivo;

        #endregion Variables
        #region Propiedades
        public override string ModuleName {
            get { return "Exportar Catálogo de Cuentas"; }
        }
        /// <summary>
        /// Both property setters set this to true, but only when the new value differs from the
        /// stored one.
        /// </summary>
        private bool IsDirty { get; set; }
        private string CustomAction { get; set; }
        /// <summary>
        /// Change notification is raised only on an actual change, so assigning the current value
        /// again is a no-op.
        /// </summary>
        public eExportDelimiterType TipoDeSeparacion{
            get { return _TipoDeSeparacion; }
            set {
                if (_TipoDeSeparacion != value) {
                    _TipoDeSeparacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(TipoDeSeparacionPropertyName);
                }
            }
        }
        public const string TipoDeSeparacionPropertyName = "TipoDeSeparacion";
        /// <summary>
        /// The named method rejects the path when its drive or its parent directory does not exist,
        /// and IsValid reflects that result.
        /// </summary>
        [LibCustomValidation("NombreDelArchivoValidating")]
        public string NombreDelArchivo {
            get { return _NombreDelArchivo; }
            set {
                if (_NombreDelArchivo != value) {
                    _NombreDelArchivo= value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreDelArchivoPropertyName);
                }
            }
        }
        public const string NombreDelArchivoPropertyName = "NombreDelArchivo";
        /// <summary>
        /// Every value of the delimiter enum, so the view can offer all of them as choices.
        /// </summary>
        public eExportDelimiterType[] ArrayExportDelimiterType {
            get { return LibEnumHelper<eExportDelimiterType>.GetValuesInArray(); }
        }
        public RelayCommand CustomActionCommand { get; private set; }
        /// <summary>
        /// True when the application runs in cloud mode.
        /// </summary>
        public bool IsReadOnly {
            get { return LibCyretra.Aos.DefGen.LibDefGen.IsRunningCloudMode(); }
        }

        #endregion //Propiedades
        #region Constructores

        public CuentaExportarDatosViewModel() {
            IsDirty = false;
            Title = ModuleName;
            // Goes through the setter, so it raises change notification and marks the model dirty.
            NombreDelArchivo = GenerarNombreArchivoDeExportacion("CU", "EXP");
        }
        #endregion //Constructores

         #region Comandos
         protected override void InitializeRibbon() {
             base.InitializeRibbon();
             CreaTabDeProcesos();
         }
         private void CreaTabDeProcesos() {
               if (RibbonData != null) {
                    // Targets the first tab's first group and assumes both exist; an empty
                    // collection here throws on the index access.
                    System.Collections.ObjectModel.ObservableCollection<LibRibbonControlData> RibbonGroup = RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection;
                    int controlData = 0;
                    LibRibbonButtonData buttonData = new LibRibbonButtonData();
                    buttonData.Label = "Exportar";
                    buttonData.Command = CustomActionCommand;
                    buttonData.LargeImage = new Uri(@"/LibCyretra.Aos.UI.WpfRD;component/Images/export.png", UriKind.Relative);
                    buttonData.ToolTipDescription =  "Exportar Cuentas";
                    buttonData.ToolTipTitle = "Exportar Cuentas";
                    // Inserting at index 0 places Exportar before any controls the base ribbon
                    // already put in that group.
                    RibbonGroup.Insert(controlData, buttonData);
               }
        }
        private void ExecuteCustomActionCommand() {
            try{
                // An invalid model shows the validation text and returns without exporting or
                // closing, so the user can correct the path.
                if (!this.IsValid) {
                     LibMessages.RaiseError.ShowError(new CyretraValidationException(this.Error), ModuleName, ModuleName);
                     return;
                }
                ICuentaPdn cuentaPdrBRL = new clsCuentaNav();
                int valConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
                // The business layer's result becomes DialogResult. The success message is shown
                // only when it is true, but the dialog closes either way.
                DialogResult = cuentaPdrBRL.ExportarCatalogoDeCuentas(valConsecutivoPeriodo, NombreDelArchivo, TipoDeSeparacion);
                if (DialogResult) {
                    LibMessages.MessageBox.Information(this, "El proceso de exportación ha concluido.", Title);
                }
                RaiseRequestCloseEvent();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception excepcion) {
                LibMessages.RaiseError.ShowError(excepcion, this.ModuleName);
                RaiseRequestCloseEvent();
            }
        }
        protected override void InitializeCommands() {
            base.InitializeCommands();
            this.CustomActionCommand = new RelayCommand(ExecuteCustomActionCommand);
        }
        /// <summary>
        /// Builds the prefix, then today as six digits (ddMMyy), then ".EXP", inside the
        /// import/export folder, giving for example CUddMMyy.EXP.
        /// </summary>
        private string GenerarNombreArchivoDeExportacion(string valNombreInicial, string valExtension) {
            string HoyComoCadena = DateTime.Today.ToString("ddMMyy");
            return Path.Combine(LibWorkPaths.ImportExportDir, valNombreInicial + HoyComoCadena + ".EXP");
        }
        private ValidationResult NombreDelArchivoValidating() {
            if (!RutaDeAlmacenamientoEsValida(NombreDelArchivo)) {
                return new ValidationResult("No existe la ruta especificada.");
            }
            return ValidationResult.Success;
        }
        /// <summary>
        /// Any exception counts as invalid. This covers null or malformed paths, and a root path,
        /// whose parent is null, fails on FullName.
        /// </summary>
        private bool RutaDeAlmacenamientoEsValida(string valRutayNombreDelArchivo) {
            try {
                return LibIO.DriveExists(valRutayNombreDelArchivo) && LibIO.DirExists(Directory.GetParent(valRutayNombreDelArchivo).FullName);
            } catch (Exception) {
                return false;
            }
        }
        #endregion Comandos
    }
}
