// Campo de fecha de los datos de un informe (dtpFechaDesde, dtpFechaHasta, dtpFechaCorte): un campo de
// texto cuya fecha (Value) es la que el texto escribe (dd/MM/yyyy).
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Cyretra.Axi.Uil.Balances.Controles {
    public class GSControlFechaTemp : TextBox {
        private const string FormatoFecha = "dd/MM/yyyy";

        /// <summary>La fecha del texto; hoy si el texto no es una fecha.</summary>
        public DateTime Value {
            get {
                DateTime vFecha;
                return DateTime.TryParseExact(Text, FormatoFecha, CultureInfo.InvariantCulture, DateTimeStyles.None, out vFecha) ? vFecha : DateTime.Today;
            }
            set { Text = value.ToString(FormatoFecha, CultureInfo.InvariantCulture); }
        }
    }
}
