// Sustituto del marco de trabajo: aviso breve al usuario (LibNotifier), que aquí entrega el servicio de LibMessages.
using LibCyretra.Aos.UI.Mvvm.Messaging;

namespace LibCyretra.Aos.UI.Wpf {
    public static class LibNotifier {
        public static void Information(object valOwner, string valMessage, string valCaption) {
            LibMessages.MessageBox.Information(valOwner, valMessage, valCaption);
        }

        public static void ValidationError(object valOwner, string valMessage, string valCaption) {
            LibMessages.MessageBox.ValidationError(valOwner, valMessage, valCaption);
        }

        public static void Warning(object valOwner, string valMessage) {
            LibMessages.MessageBox.Warning(valOwner, valMessage, string.Empty);
        }

        public static void Alert(object valOwner, string valMessage, string valCaption) {
            LibMessages.MessageBox.Alert(valOwner, valMessage, valCaption);
        }

        public static void Error(object valOwner, string valMessage, string valCaption) {
            LibMessages.MessageBox.Error(valOwner, valMessage, valCaption);
        }

        /// <summary>La respuesta a una pregunta de sí o no.</summary>
        public static bool Confirm(object valOwner, string valMessage, string valCaption) {
            return LibMessages.MessageBox.YesNo(valOwner, valMessage, valCaption);
        }
    }
}
