/*
 * Lets the user pick one of four fiscal balance reports with radio buttons and exposes the pick as
 * a dependency property. The radio handler maps the sender's Name to an enum value, stores it in
 * InformeBalanceActual, then raises the bubbling InformeActualChanged event so ancestors can
 * react.
 */
using System.Windows;
using System.Windows.Controls;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public partial class GSInformesFiscales : UserControl {
        public clsInformeRpt.eInformeBalance InformeBalanceActual {
            get { return (clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty); }
            set { SetValue(InformeBalanceActualProperty, value); }
        }
        /// <summary>
        /// Registered without metadata or a change callback, so setting the property from code or a
        /// binding does not raise InformeActualChanged; only the radio handler does.
        /// </summary>
        public static readonly DependencyProperty InformeBalanceActualProperty =
            DependencyProperty.Register("InformeBalanceActual",
            typeof(clsInformeRpt.eInformeBalance), typeof(GSInformesFiscales));

        public event RoutedEventHandler InformeActualChanged {
            add { AddHandler(InformeActualChangedEvent, value); }
            remove { RemoveHandler(InformeActualChangedEvent, value); }
        }
        /// <summary>
        /// Bubbles up the element tree, so any ancestor can handle it without a reference to this
        /// control.
        /// </summary>
        public static readonly RoutedEvent InformeActualChangedEvent = EventManager.RegisterRoutedEvent(
            "InformeActualChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GSInformesFiscales));

        public GSInformesFiscales() {
            InitializeComponent();
        }
        private void OnInformeBalanceActualChanged(){
            RaiseEvent(new RoutedEventArgs(InformeActualChangedEvent));
        }
        private void OnInformeEscogidoChanged(object sender, RoutedEventArgs e) {
            var thisRadioBtn = sender as RadioButton;
            if (thisRadioBtn !=null){
                // Cases must match the radio buttons' Name exactly; a name matching no case leaves
                // the property unchanged.
                switch (thisRadioBtn.Name){
                    case "ERDetallado":
                        InformeBalanceActual=clsInformeRpt.eInformeBalance.EstadoResultadoDetalladoFiscal;
                        break;
                    case "BGDetallado": 
                        InformeBalanceActual = clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoFiscal;
                        break;
                    case "BGDetalladoActualizado": 
                        InformeBalanceActual = clsInformeRpt.eInformeBalance.BalanceGeneralDetalladoActualizado;
                        break;
                    case "BGSaldoReajuste": 
                        InformeBalanceActual = clsInformeRpt.eInformeBalance.BalanceGeneralSaldosReajuste;
                        break;
                }
            }
            // Runs even when the sender is not a RadioButton or its name matched no case, so
            // handlers may see an unchanged value.
            OnInformeBalanceActualChanged();
        }
    }
}
