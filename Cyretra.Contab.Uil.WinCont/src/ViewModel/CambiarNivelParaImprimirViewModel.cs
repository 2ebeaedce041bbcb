/*
 * Lets the user choose the level used for printing and saves that choice for the current company
 * and period. ArrayNombreNivel rebuilds its list of level names from the "Niveles" global values
 * on every read. The list runs from level 2 up to the highest configured level that
 * NivelParaImpresion finds, and PrimerItem preselects the entry for the stored print level. When
 * ExecuteActionCommand runs from the ribbon's Grabar button, the selected name is mapped back to
 * its level number and sent with the company and period consecutives to clsPeriodoNav. The view is
 * then asked to close.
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
    public class CambiarNivelParaImprimirViewModel : LibGenericViewModel {
        #region Constructores
        /// <summary>
        /// Notifies bound views of NombreNivel at construction; it stays null until the user picks
        /// an entry.
        /// </summary>
        public CambiarNivelParaImprimirViewModel():base() {
            RaisePropertyChanged(NombreNivelPropertyName);
        }
        #endregion //Constructores
        /// <summary>
        /// Raising ArrayNombreNivel makes bound controls call the getter again, which rebuilds the
        /// list from the current global values.
        /// </summary>
        internal void InitializeViewModel() {
            RaisePropertyChanged(ArrayNombreNivelPropertyName);
        }

        #region Propiedades

        public override string ModuleName {
            get {
                return "Cambiar Nivel para Impresión";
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
        /// The list leaves out level 1, so level n sits at index n-2. A stored print level of 3
        /// gives index 1, the second entry, and a stored value of 1 or less gives a negative index.
        /// </summary>
        private int _PrimerItem = LibConvert.ToInt(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Niveles", "NumeroNivelParaImpresion")) - 2;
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
                // Ignores the backing field and rebuilds the array on every read.
                return fillArrayNombreNivel();
            }
            set {
                if (_ArrayNombreNivel != value) {
                    _ArrayNombreNivel = value;
                    RaisePropertyChanged(ArrayNombreNivelPropertyName);
                }
            }
        }
        private string[] fillArrayNombreNivel() {
            List<string> arreglo = new List<string>();
            int NivelParaAsiento = NivelParaImpresion();
            // If NivelParaImpresion returns 4, this adds the names of levels 2, 3 and 4 in that
            // order; a result of 0 or 1 yields an empty array.
            for (int i = 1; i <= NivelParaAsiento; i++) {
                if (i > 1) {
                    arreglo.Add(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Niveles", NombreNivelPropertyName + i));
                }
            }
            return Array.ConvertAll<string, string>(arreglo.ToArray(), delegate (string Arreglo) {
                return Arreglo.ToString();
            });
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
            // Puts the save button first in the first group of the first tab, and only when the
            // base call produced at least one tab.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateActionRibbonButton());
            }
        }
        #endregion //Metodos Generados

        #region Metodos Locales
        /// <summary>
        /// Compares the name against levels 1 through the highest configured level and keeps the
        /// last match, so duplicate names resolve to the higher level, and no match or a null name
        /// gives 0.
        /// </summary>
        private int NivelSeleccionado(string valNombreNivel) {
            int ind = NivelParaImpresion();
            int NumeroNivel = 0;
            for (int i1 = 1; i1 <= ind; i1++) {
                if (i1 <= ind && valNombreNivel == LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Niveles","NombreNivel" + i1)) {
                    NumeroNivel = i1;
                }
            }
            return NumeroNivel;
        }

        /// <summary>
        /// Reads both consecutives from the global values, resolves the chosen name to its level
        /// number and saves through the IPeriodoPdn interface of clsPeriodoNav.
        /// </summary>
        private void ExecuteGrabarCommand() {
            try {
                clsPeriodoNav fNav = new clsPeriodoNav();
                bool resultado = false;
                int NumeroNivel = 0;
                int ConsecutivoCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania");
                int ConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
                NumeroNivel = NivelSeleccionado(NombreNivel);
                resultado = ((IPeriodoPdn)fNav).CambiarNivelParaImpresion(ConsecutivoCompania, ConsecutivoPeriodo, NumeroNivel, NombreNivel);
                // The success message needs a true result, but the close request below is raised
                // either way once no exception occurred.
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
            // Takes ExecuteActionCommand as it is now; if InitializeCommands has not run yet, the
            // button gets a null command.
            actionButton.Command = ExecuteActionCommand;
            actionButton.LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative);
            actionButton.ToolTipDescription = "Grabar" + ModuleName + ".";
            actionButton.ToolTipTitle = "Ejecutar Acción (F6)";
            return actionButton;
        }
        private bool CanExecuteGrabarCommand() {
            return true;
        }
        /// <summary>
        /// Returns the highest i from 1 to 10 whose "Nivel"+i value converts above 0, or 0 if none
        /// does. Gaps do not stop the scan, so if levels 1, 2 and 5 are set, the result is 5.
        /// </summary>
        private int NivelParaImpresion() {
            int NivelParaImpresion = 0;
            for (int i =1;i<= 10; i++) {
                if( LibConvert.ToInt(LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Niveles", "Nivel"+i)) > 0) {
                    NivelParaImpresion = i;
                }
            }
            return NivelParaImpresion;
        }
        #endregion //Metodos Locales
    }
}
