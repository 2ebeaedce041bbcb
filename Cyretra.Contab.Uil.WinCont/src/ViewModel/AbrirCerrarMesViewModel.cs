/*
 * Lets the user open or close one accounting month of the current period.
 * ExecuteAbrirCerrarMesCommand asks the period business object whether any month is in the
 * matching state. If so, it builds a second instance, sets its action through InitializeViewModel
 * and shows it in an editor. That instance fills its month list from the twelve "MesNCerrado"
 * flags and closing dates held in global values, and the selected entry comes back in MesCerrado.
 * The ribbon "Grabar" button runs ExecuteGrabarCommand, which turns the selected entry back into a
 * "MesNCerrado" key, calls AbrirCerrarMes and closes the editor.
 */
using System.Collections.Generic;
using System;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Command;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.Mvvm.Ribbon;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using Cyretra.Contab.Ccl.WinCont;
using Cyretra.Contab.Brl.WinCont;

namespace Cyretra.Contab.Uil.WinCont.ViewModel {
    public class AbrirCerrarMesViewModel : LibGenericViewModel {
        #region Constantes
            /// <summary>
            /// Pairs an action with a user-permission flag, as the parameter type of
            /// AbrirCerrarMesCommand.
            /// </summary>
            public class ParameterCommand {
            public ParameterCommand(eAccionSR initValue, bool initPermisoDeUsuario) {
                Accion = initValue;
                PermisoDeUsuario = initPermisoDeUsuario;
            }

                public eAccionSR Accion { get; set; }
                public bool PermisoDeUsuario { get; set; }
            }

        public const string PrimerItemPropertyName = "PrimerItem";
        public const string MesCerradoPropertyName = "MesCerrado";
        public const string NombreEtiquetaPropertyName = "NombreEtiqueta";
        #endregion //Constantes

        /// <summary>
        /// Set only by InitializeViewModel; it decides which months fillArrayMesCerrado lists and
        /// whether ExecuteGrabarCommand closes or opens the chosen month.
        /// </summary>
        private eAccionSR Action;

        #region Variables

        private int _PrimerItem;
        private string _MesCerrado;
        /// <summary>
        /// Read once per instance from the "Parametros" global values; it is used as ModuleName, in
        /// the ribbon tooltip and as the warning title.
        /// </summary>
        string NombreModulo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Parametros", "NombreModulo");
        #endregion //Variables

        #region Constructores

        public AbrirCerrarMesViewModel()
            : base() {
        // Notifies bindings of PrimerItem's starting value, which is zero because nothing has set
        // it yet.
        RaisePropertyChanged(PrimerItemPropertyName);
        }
        private string ArrayMesCerradoPropertyName = "ArrayMesCerrado";
        private string[] _ArrayMesCerrado = new string[] {};

        #endregion //Constructores

        #region Propiedades

        public override string ModuleName {
            get { return NombreModulo; }
        }

        public RelayCommand ExecuteActionCommand {
            get;
            private set;
        }

        public RelayCommand<ParameterCommand> AbrirCerrarMesCommand {
            get;
            private set;
        }
        #endregion //Propiedades
        protected override void InitializeCommands() {
            base.InitializeCommands();
            // CanExecuteGrabarCommand always returns true, so the save button is never disabled.
            this.ExecuteActionCommand = new RelayCommand(ExecuteGrabarCommand, CanExecuteGrabarCommand);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // Only the tab count is checked; GroupDataCollection[0] must also exist, or indexing
            // it throws. Inserting at 0 places "Grabar" first in that group.
            if(base.RibbonData.TabDataCollection != null && base.RibbonData.TabDataCollection.Count > 0) {
                base.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, this.CreateActionRibbonButton());
            }
        }
        #region Propiedades

        public string MesCerrado {
            get {
        return  _MesCerrado;
            }
            set  {
                if(_MesCerrado!=value){
                    _MesCerrado=value;
                    RaisePropertyChanged(MesCerradoPropertyName);
                }
            }
        }
        
        /// <summary>
        /// The getter ignores _ArrayMesCerrado and rebuilds the list from global values on every
        /// read, so raising ArrayMesCerradoPropertyName is what makes a bound list refresh.
        /// </summary>
        public string[] ArrayMesCerrado {
            get {
                return this.fillArrayMesCerrado();
            }
            set  {
                if(_ArrayMesCerrado != value) {
                    _ArrayMesCerrado = value;
                    RaisePropertyChanged(ArrayMesCerradoPropertyName);
                }
            }
        }
        #endregion //Propiedades

        #region Funcionalidad General

        internal void InitializeViewModel(eAccionSR valAction) {
            this.Action = valAction;
            // Raised after Action is set, so bound views re-read the list using the new filter.
            base.RaisePropertyChanged(this.ArrayMesCerradoPropertyName);
        }

        #endregion //Funcionalidad General
        #region Funcionalidad

        private void ExecuteGrabarCommand() {
            try {
            clsPeriodoNav mPeriodoNav = new clsPeriodoNav();            
            bool mCierreMes = true;
            string mActMes = "";
            int mConsecutivoCompania = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Compania", "ConsecutivoCompania");
            int mConsecutivoPeriodo = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetInt("Periodo", "ConsecutivoPeriodo");
           
            // Only Abrir reopens a month; Editar and every other action close it.
            if (this.Action == eAccionSR.Abrir) {
                mCierreMes = false;
            }
            // Takes the text from ten characters before the end, the short date that
            // fillArrayMesCerrado appends after " - ". A dd/MM/yyyy date is ten characters, so
            // this relies on the culture's short date having that length.
            DateTime mFechaCierre = LibConvert.ToDate(LibString.SubString(this.MesCerrado, LibString.Len(this.MesCerrado) - 10, LibString.Len(this.MesCerrado)));
            // Only the month number of the parsed date is passed on, so BuscarMes identifies the
            // period month by calendar month alone.
            mActMes = this.BuscarMes(mFechaCierre.Month);

            if (((IPeriodoPdn)mPeriodoNav).AbrirCerrarMes(mConsecutivoCompania, mConsecutivoPeriodo, mActMes, mCierreMes)) {
                    LibMessages.MessageBox.Information(this, "Proceso realizado con éxito", "Información");
            }

            // Runs whether AbrirCerrarMes returns true or false, but is skipped when an exception
            // is thrown, so the editor then stays open.
            RaiseRequestCloseEvent();
            } 
            catch(System.AccessViolationException) {
            	// AccessViolationException is rethrown; every other exception is shown to the user
            	// and swallowed.
            	throw;
            }
            catch(System.Exception e) {
                LibMessages.RaiseError.ShowError(e);
            }
        }

        /// <summary>
        /// Maps a calendar month to a "MesNCerrado" key by reading "FechaCierre1" to
        /// "FechaCierre11", plus "FechaCierre" for the twelfth slot. If two slots match, the later
        /// one wins, and no match returns an empty string. For example, valMes 3 with FechaCierre3
        /// in March gives "Mes3Cerrado".
        /// </summary>
        private string BuscarMes(int valMes) {
            DateTime mFechaCierre = LibCyretra.Aos.Base.LibDate.Today();
            string mMesCerrado = "";
            for (int mI = 1; mI <= 12; mI++) {
                if (mI < 12) {
                    mFechaCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre" + mI);
                } else {
                    //Cargando la fecha de cierre de Periodo 
                    mFechaCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
                }
                if ((mI <= 12) && (mFechaCierre.Month == valMes)) {
                    mMesCerrado = "Mes" + mI + "Cerrado";
                }
            }
            return mMesCerrado;
        }
        private LibRibbonButtonData CreateActionRibbonButton() {
            return new LibRibbonButtonData() { 
                Label = "Grabar", 
                Command = this.ExecuteActionCommand, 
                LargeImage = new Uri("/LibCyretra.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative), 
                ToolTipDescription = "Grabar" + this.ModuleName + ".", 
                ToolTipTitle = "Ejecutar Acción (F6)" };
        }
          
        /// <summary>
        /// Has no condition, so the save command can always run.
        /// </summary>
        private bool CanExecuteGrabarCommand() {
            return true;
        }

        private string[] fillArrayMesCerrado() {
            // For Editar it lists months whose flag equals BoolToSN(false), the open ones. Any
            // other action lists those whose flag equals BoolToSN(true). Each month is offered for
            // the opposite change.
            bool valMesCerrado = (this.Action != eAccionSR.Editar);
            List<String> miMesCerrado = new List<String>();
            for (int mI = 1; mI <= 12; mI++) {
                DateTime mFechaCierre = LibCyretra.Aos.Base.LibDate.Today();
                if (mI < 12 && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", "Mes" + mI + "Cerrado") == LibCyretra.Aos.Base.LibConvert.BoolToSN(valMesCerrado)){
                    //Cargando la fecha de cierre de Mes 
                    mFechaCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre" + mI);
                    // Builds entries as the month name padded to ten characters, then " - ", then
                    // the short date. ExecuteGrabarCommand later reads the date back from the end
                    // of this text.
                    miMesCerrado.Add(LibCyretra.Aos.Base.LibText.LeftJustStr(LibCyretra.Aos.Base.LibDate.MonthToName(mFechaCierre.Month), 10) + " - " + mFechaCierre.ToShortDateString());
                }else if (mI == 12 && LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString("Periodo", "Mes" + mI + "Cerrado") == LibCyretra.Aos.Base.LibConvert.BoolToSN(valMesCerrado)){
                    //Cargando la fecha de cierre de Periodo 
                    mFechaCierre = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetDateTime("Periodo", "FechaCierre");
                    // The twelfth slot shows the period's own closing date, the same key BuscarMes
                    // reads for that slot.
                    miMesCerrado.Add(LibCyretra.Aos.Base.LibText.LeftJustStr(LibCyretra.Aos.Base.LibDate.MonthToName(mFechaCierre.Month),10) + " - " + mFechaCierre.ToShortDateString());
                }
            }
        // The result has one string per matching month, and it is empty when none match.
        return Array.ConvertAll(miMesCerrado.ToArray(), Arreglo => Arreglo.ToString());
        }

        public int PrimerItem {
            get { return _PrimerItem; }
            set {
                if (_PrimerItem != value) {
                    _PrimerItem = value;
                    RaisePropertyChanged(PrimerItemPropertyName);
                }
            }
        }

        /// <summary>
        /// Works on a new instance rather than on this one, and returns true only when the editor
        /// was shown. The company and period come from GetMfcInfo, while ExecuteGrabarCommand reads
        /// them from GetAppMemInfo.
        /// </summary>
        public bool ExecuteAbrirCerrarMesCommand(eAccionSR valAction) {
            bool mResult = false;
            try {
                string mOpcionMes = "";
                bool mTipo= true;
                clsPeriodoNav mPeriodoNav = new clsPeriodoNav();
                Periodo mSearchedPeriodo = new Periodo();
                mSearchedPeriodo.ConsecutivoCompania = LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania");
                mSearchedPeriodo.ConsecutivoPeriodo = LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo");
            

                // Editar looks for open months (mTipo true); any other action looks for closed
                // ones. This matches the filter in fillArrayMesCerrado.
                if (valAction == eAccionSR.Editar){
                    mOpcionMes = "abiertos";
                }else {
                    mOpcionMes = "cerrados";
                    mTipo = false;
                }
                
                if(((IPeriodoPdn)mPeriodoNav).BuscarSiExistenMesesAbiertosOCerrados(mSearchedPeriodo.ConsecutivoCompania, mSearchedPeriodo.ConsecutivoPeriodo, mTipo)){
                    AbrirCerrarMesViewModel mObj = new AbrirCerrarMesViewModel();
                    // InitializeViewModel must run before ShowEditor, because the list the editor
                    // binds to depends on Action.
                    mObj.InitializeViewModel(valAction);
                    LibMessages.EditViewModel.ShowEditor(mObj, true);
                    mResult = true;
                }else{
                    // Shown when no month is in the matching state. For Editar the message says
                    // every month is already open; otherwise it says every month is closed.
                    LibMessages.MessageBox.Information(this, "ADVERTENCIA: Todos los meses están " + mOpcionMes + ".", this.ModuleName);
                }
            } 
            catch(System.AccessViolationException) {
            	throw;
            }
            catch(System.Exception e) {
                // Any failure is shown to the user and the method returns false.
                LibMessages.RaiseError.ShowError(e);
            }
            return mResult;
        }
        #endregion //Funcionalidad
    }
}
