/*
 * Keeps the user's balance report choice from radio buttons in a dependency property and tells
 * parent elements through a bubbling routed event. The radio button handler maps the button name
 * to a report value, stores it, then raises the event.
 */
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.UI.Wpf;
using LibCyretra.Aos.Base;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public partial class GSInformesContables : UserControl {

        #region InformeBalanceActual
        /// <summary>
        /// Registered with no change callback, so setting this property from code raises no event;
        /// only the radio button handler does.
        /// </summary>
        public static readonly DependencyProperty InformeBalanceActualProperty =
                DependencyProperty.Register("InformeBalanceActual", typeof(clsInformeRpt.eInformeBalance), typeof(GSInformesContables));
        public clsInformeRpt.eInformeBalance InformeBalanceActual {
            set { SetValue(InformeBalanceActualProperty, value); }
            get { return ((clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty)); }
        }

        #endregion //InformeBalanceActual

        #region InformeActualChanged Event
        /// <summary>
        /// The event args carry no report value, so handlers read InformeBalanceActual from the
        /// control.
        /// </summary>
        public static readonly RoutedEvent InformeActualChangedEvent =
        EventManager.RegisterRoutedEvent("InformeActualChanged",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GSInformesContables));
        public event RoutedEventHandler InformeActualChanged {
            add { AddHandler(InformeActualChangedEvent, value); }
            remove { RemoveHandler(InformeActualChangedEvent, value); }
        }
        #endregion

        public GSInformesContables() {
            InitializeComponent();
        }

        private void OnInformeBalanceActualChanged() {
            RaiseEvent(new RoutedEventArgs(GSInformesContables.InformeActualChangedEvent));
        }

        /// <summary>
        /// An unmatched name or a non-RadioButton sender leaves the value unchanged, yet the event
        /// is still raised.
        /// </summary>
        private void OnInformeEscogidoChanged(object sender, RoutedEventArgs e) {
            RadioButton vRadioButton = sender as RadioButton;
            if (vRadioButton != null) {
                switch (vRadioButton.Name) {
                    case "ERDetalladoWco":
                        InformeBalanceActual = clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoContable;
                        break;
                    case "BGDetalladoWco":
                        InformeBalanceActual = clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoContable;
                        break;
                }
            }
            // Raised after the assignment so handlers see the new value.
            OnInformeBalanceActualChanged();
        }
    }
}
