// Selector de los informes financieros (ListaInformes de GSBalanceInformesFinanciero), como
// GSInformesFiscales y GSInformesContables: el informe escogido y el aviso de que cambió.
using System.Windows;
using System.Windows.Controls;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public class GSInformesFinancieros : UserControl {
        /// <summary>
        /// This is a plain wrapper over the dependency property. WPF bindings and styles call
        /// SetValue directly, so any code added to this setter would be skipped. With no metadata
        /// registered, the default value is the enum's 0 value.
        /// </summary>
        public clsInformeRpt.eInformeBalance InformeBalanceActual {
            get { return (clsInformeRpt.eInformeBalance)GetValue(InformeBalanceActualProperty); }
            set { SetValue(InformeBalanceActualProperty, value); }
        }

        public static readonly DependencyProperty InformeBalanceActualProperty =
            DependencyProperty.Register("InformeBalanceActual", typeof(clsInformeRpt.eInformeBalance), typeof(GSInformesFinancieros));

        /// <summary>
        /// Handlers are stored with the routed-event system, not in a delegate field. The Bubble
        /// strategy lets the panel that contains the selector handle the change.
        /// </summary>
        public event RoutedEventHandler InformeActualChanged {
            add { AddHandler(InformeActualChangedEvent, value); }
            remove { RemoveHandler(InformeActualChangedEvent, value); }
        }

        public static readonly RoutedEvent InformeActualChangedEvent = EventManager.RegisterRoutedEvent(
            "InformeActualChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GSInformesFinancieros));
    }
}
