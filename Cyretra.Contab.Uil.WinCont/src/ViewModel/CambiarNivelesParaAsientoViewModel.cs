/*
 * Lets the user choose the first level used for entries and saves that choice for the current
 * company and period. The level count, the level names and the current choice all come from the
 * "Periodo" global values. The name list covers levels 2 through NivelParaAsientos and is rebuilt
 * on every read of ArrayNombreNivel, and PrimerItem preselects the entry for the stored level.
 * Saving maps the chosen name back to a level number, passes it to CambiarPrimerNivelAsiento and
 * then asks the view to close.
 */
using System;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using Cyretra.Contab.Ccl.WinCont;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.DefGen;
using Cyretra.Contab.Brl.WinCont;
using System.Collections.Generic;
using Cyretra.Comun.Brl.TablasGen;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class CambiarNivelesParaAsientoViewModel:LibGenericViewModel{
        #region Constructores
        public CambiarNivelesParaAsientoViewModel():base(){
           // Notifies bound views of NombreNivel, which is null until the user picks an entry.
           RaisePropertyChanged(NombreNivelPropertyName);

        }
        #endregion //Constructores
        internal void InitializeViewModel() {            
            // Makes bound controls re-read ArrayNombreNivel, whose getter rebuilds the list.
            RaisePropertyChanged(ArrayNombreNivelPropertyName);
        }
        
        #region Propiedades

        public override string ModuleName {
           get {
               return "Cambiar Primer Nivel de Asientos";
           }
        }

        public const string NombreNivelPropertyName = "NombreNivel";
        private string _NombreNivel;
        public string NombreNivel {
            get {
                return _NombreNivel;
            }
            set {
                if (_NombreNivel != value) {
                    _NombreNivel = value;
                    RaisePropertyChanged(NombreNivelPropertyName);
                }
            }
        }
        public const string PrimerItemPropertyName = "PrimerItem";
        /// <summary>
        /// Level n sits at index n-2 because level 1 is left out. The list also ends at
        /// NivelParaAsientos, so this always points at the last entry: a stored value of 3 gives
        /// the list [level 2, level 3] and index 1. A stored value of 1 gives an empty list and -1.
        /// </summary>
        private int _PrimerItem = LibConvert.ToInt(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", "NivelParaAsientos")) -2;
        public int PrimerItem {
            get {
                return _PrimerItem;
            }
            set {
                if (_PrimerItem != value) {
                    _PrimerItem = value;
                    RaisePropertyChanged(PrimerItemPropertyName);
                }
            }
        }
        private string ArrayNombreNivelPropertyName = "ArrayNombreNivel";
        private string[] _ArrayNombreNivel = new string[0];
        public string[] ArrayNombreNivel {
            get {
                // Rebuilds from global values on each read instead of returning the backing field.
                return fillArrayNombreNivel();
            }
            set {
                if( _ArrayNombreNivel != value ) {
                    _ArrayNombreNivel = value;
                    RaisePropertyChanged(ArrayNombreNivelPropertyName);
                }
            }
        }
        private string[] fillArrayNombreNivel() {  
            List<string> arreglo = new List<string>();
            // The stored current level is itself the upper bound, so levels above it are never
            // offered; a value of 4 lists levels 2, 3 and 4.
            int NivelParaAsiento = LibConvert.ToInt(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", "NivelParaAsientos"));
            for (int i=1; i<= NivelParaAsiento; i++) {
                if( i>1) {
                   arreglo.Add( LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", NombreNivelPropertyName + i));
                }
            }
            return Array.ConvertAll<string, string>(arreglo.ToArray(), delegate(string Arreglo) {
                return Arreglo.ToString();
            });
        }

        /// <summary>
        /// Searches levels 1 through NivelParaAsientos and keeps the last name that matches, so
        /// duplicates resolve to the higher level, and no match or a null name gives 0.
        /// </summary>
        private int BuscarNivelSeleccionado(string valNombreNivel) {
            int ind = LibConvert.ToInt(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", "NivelParaAsientos"));
            int NumeroNivel = 0;
            for (int i1 = 1; i1 <= ind; i1++) {
                if (i1 <= ind && valNombreNivel == LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", "NombreNivel" + i1) ) {
                    NumeroNivel = i1;
                }
            }
            return NumeroNivel;
        }
        #endregion //Propiedades

        #region Comandos
        public RelayCommand ExecuteActionCommand { get; private set; }
        #endregion //Comandos

        #region Metodos Generados
        protected override void InitializeCommands() {
            base.InitializeCommands();
            ExecuteActionCommand = new RelayCommand(ExecuteGrabarCommand, CanExecuteGrabarCommand);
        }
                
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Inserts the save button first in the first group of the first tab, and only when at
            // least one tab exists.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateActionRibbonButton());
            }
        }
        #endregion //Metodos Generados

        #region Metodos Locales
        /// <summary>
        /// Reads both consecutives, resolves the chosen level number and saves through the
        /// IPeriodoPdn interface of clsPeriodoNav.
        /// </summary>
        private void ExecuteGrabarCommand() {
            try {
                clsPeriodoNav fNav = new clsPeriodoNav();
                bool resultado = false;
                int NumeroNivel = 0;
                int ConsecutivoCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania");
                int ConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
                NumeroNivel = BuscarNivelSeleccionado(NombreNivel);
                resultado = ((IPeriodoPdn)fNav).CambiarPrimerNivelAsiento(ConsecutivoCompania, ConsecutivoPeriodo, NumeroNivel, NombreNivel);
                // Success is reported only on a true result, but the close request is raised
                // whenever no exception occurred.
                if (resultado) {
                    LibMessages.MessageBox.Information(this, "Proceso realizado con éxito", "Información");
                }
                RaiseRequestCloseEvent();
            } catch (System.AccessViolationException) {
                throw;
            } catch (Exception exception) {
                LibMessages.RaiseError.ShowError(exception);
            }
        }

        private LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonButtonData CreateActionRibbonButton() {
            LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonButtonData actionButton = new LibCyretra.Aos.UI.Mvvm.Ribbon.LibRibbonButtonData();
            actionButton.Label = "Grabar";
            // Bound to ExecuteActionCommand as set by InitializeCommands; if that has not run yet,
            // this is null.
            actionButton.Command = ExecuteActionCommand;
            actionButton.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative);
            actionButton.ToolTipDescription = "Grabar" + ModuleName + ".";
            actionButton.ToolTipTitle = "Ejecutar Acción (F6)";
            return actionButton;
        }
        private bool CanExecuteGrabarCommand() {
            return true;
        }
        #endregion //Metodos Locales
    }
}
