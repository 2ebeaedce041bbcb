using System;
using Cyretra.Comun.Ccl.TablasGen;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;

namespace Cyretra.Comun.Uil.TablasGen.ViewModel {
    /// <summary>
    /// Proceso de importar las tasas de cambio de un archivo: el archivo y su separador (GSImportarCambioView).
    /// </summary>
    public class ImportarCambioViewModel : LibGenericViewModel {
        #region Propiedades
        public override string ModuleName {
            get { return "Importar Cambio"; }
        }

        public string NombreDelArchivo { get; set; }

        public eExportDelimiterType TipoDeSeparacion { get; set; }

        public eAccionSR Action { get; private set; }
        #endregion //Propiedades

        public ImportarCambioViewModel() {
            Title = ModuleName;
        }

        public void InitializeViewModel(eAccionSR valAction) {
            Action = valAction;
            InitializeLookAndFeel();
        }
    }
}
