/*
 * Hosts the esquemaInput control as a record-input window for a balance scheme. The constructor
 * gives the control its action, period, company and scheme, wires up the control's Grabar and
 * Salir events, and then initializes it. F6 asks the control to validate and save. The control's
 * Grabar event goes to StoreRecord, which decides whether the window closes. Closing the window
 * cancels any async work the control still has running.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Input;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;

namespace Cyretra.Axi.Uil.Balances {
    public partial class frmEsquemaDeBalanceInput: LibFrmInputBase, IComponentConnector {
        #region Propiedades
        /// <summary>
        /// The configuration is stored on the hosted control, not on the window.
        /// </summary>
        internal clsInformeConfiguracion Configuracion {
            get { return this.esquemaInput.Configuracion; }
            set { this.esquemaInput.Configuracion = value; }
        }
        #endregion
        #region Constructores
        public frmEsquemaDeBalanceInput(int iniConsecutivoCompania, int iniConsecutivoEsquema, int iniConsecutivoPeriodo, string initRecordUserName, eAccionSR initAction)
            : base(initRecordUserName, initAction, string.Empty) {
            InitializeComponent();
            if (esquemaInput != null) {
                // The window's eAccionSR is converted into the balances module's own action type
                // for the control.
                this.esquemaInput.Accion = Axi.Ccl.Balances.clsEAccionBalances.FromAccionSR(initAction);
                esquemaInput.ConsecutivoPeriodo = iniConsecutivoPeriodo;
                esquemaInput.ConsecutivoMultiArchivo = iniConsecutivoCompania;
                esquemaInput.ConsecutivoEsquema = iniConsecutivoEsquema;
                esquemaInput.BotonGrabarClicked += esquemaInput_BotonGrabarClicked;
                esquemaInput.BotonSalirClicked += esquemaInput_BotonSalirClicked;
                // Called last, after every identifier and handler has been assigned.
                esquemaInput.InitializeLookAndFeel();
            }
        }
        #endregion //Constructores        

        #region Manejo de forma

        protected override void OnLoaded() {
            try {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            } catch (CyretraException ex) {
                LibExceptionDisplay.Show(ex, this, Title);
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        protected override void InitializeEvents() {
            base.InitializeEvents();                                        
            this.Closing += frmEsquemaDeBalanceInput_Closing;            
        }

        /// <summary>
        /// Closes with DialogResult true only when store-and-exit was asked for or the action is
        /// Eliminar, resetting Action to NoDefinida first. Otherwise the window stays open. The
        /// method always returns true.
        /// </summary>
        protected override bool StoreRecord(bool valStoreAndExit) {
            if (valStoreAndExit || Action == eAccionSR.Eliminar) {
                Action = eAccionSR.NoDefinida;
                DialogResult = true;
                this.Close();
            }
            return true;
        }

        protected override void ResyncListOnClosing() {
        }

        protected override void ExecutedF6(object sender, ExecutedRoutedEventArgs args) {
            try {                
                // Exceptions from validation or saving are shown here and keep the window open.
                this.esquemaInput.ValidarYGrabarEsquema();                
            }catch(CyretraException ex) {
                LibExceptionDisplay.Show(ex, "Esquema de Balance");
            }catch (Exception ex) {
                if (ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }
        #endregion //Manejo de forma

        #region Eventos
        void esquemaInput_BotonSalirClicked(object sender, EventArgs e) {            
            this.Close();
        }

        /// <summary>
        /// Cancels busy async work on the control but does not cancel the close itself.
        /// </summary>
        void frmEsquemaDeBalanceInput_Closing(object sender, CancelEventArgs e) {
            if (this.esquemaInput.IsBusy()) {
                this.esquemaInput.CancelAsync();
            }
        }

        void esquemaInput_BotonGrabarClicked(object sender, EventArgs e) {
            // The control's StoreAndExit flag decides whether StoreRecord closes the window.
            StoreRecord(esquemaInput.StoreAndExit);
        }
        #endregion //Eventos

    }
}
