/*
 * Makes the reconciliation start-date picker editable or not as its checkbox changes, but only
 * while the control is in modify mode. Both the Checked and Unchecked events go to one handler, so
 * either change resyncs the picker.
 */
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Wpf;
using System;
using System.Windows.Controls;

namespace Cyretra.Contab.Uil.WinCont.Controles {
    /// <summary>
    /// Lógica de interacción para GSConciliacion.xaml
    /// </summary>
    public partial class GSConciliacion : UserControl {
        /// <summary>
        /// Backing field for Action. It is internal, so code in the same assembly can set it
        /// directly without going through the property.
        /// </summary>
        internal eAccionSR _Action;

        internal eAccionSR Action {
            get {
                return _Action;
            }
            set {
                _Action = value;
            }
        }

        public GSConciliacion() {
            InitializeComponent();
            InitializeEvents();
        }
        
        private void InitializeEvents() {
            this.chkUsaFechaInicioConciliacion.Checked += OnCheckedChanged;
            this.chkUsaFechaInicioConciliacion.Unchecked += OnCheckedChanged;
        }

        private void OnCheckedChanged(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // In any other mode the picker's enabled state is left as it was.
                if(this.Action == eAccionSR.Modificar) {
                    // IsChecked is a nullable bool. A null state would make Value throw
                    // InvalidOperationException, and the general catch below would display it.
                    this.dtpFechaDeInicioConciliacion.IsEnabled = chkUsaFechaInicioConciliacion.IsChecked.Value;
                }
            } catch(CyretraException gex) {
                LibExceptionDisplay.Show(gex);
            } catch(Exception ex) {
                // Access violations are rethrown rather than displayed, so only other errors reach
                // the message display.
                if(ex is System.AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            } 
        }
    }
}
