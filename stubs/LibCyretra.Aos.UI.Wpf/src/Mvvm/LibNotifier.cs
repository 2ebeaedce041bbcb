// Sustituto del marco de trabajo: aviso breve al usuario (LibNotifier), que aquí entrega el servicio de LibMessages.
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace LibCyretra.Aos.UI.Wpf {
    public static class LibNotifier {
        public static void Information(object valOwner, string valMessage, string valCaption) {
            LibMessages.MessageBox.Information(valOwner, valMessage, valCaption);
        }
    }
}
