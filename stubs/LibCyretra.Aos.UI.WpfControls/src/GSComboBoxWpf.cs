// Sustituto del marco de trabajo: lista desplegable de las pantallas (GSComboBoxWpf), un ComboBox
// que se llena con los valores de una enumeración y los devuelve como entero.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using LibCyretra.Aos.Catching;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSComboBoxWpf : ComboBox {
        #region Eventos
        /// <summary>Corre al salir del control; con e.Cancel el foco no sale.</summary>
        public event CancelEventHandler Validating;
        #endregion Eventos

        #region Metodos
        public void Fill(IEnumerable valElementos) {
            ItemsSource = valElementos == null ? new List<object>() : valElementos.Cast<object>().ToList();
        }

        /// <summary>Selecciona el elemento igual a valElemento, o el de su mismo texto; si no hay, ninguno.</summary>
        public void SelectItem(object valElemento) {
            foreach (object vElemento in Items) {
                if (Equals(vElemento, valElemento) || (vElemento != null && valElemento != null && vElemento.ToString() == valElemento.ToString())) {
                    SelectedItem = vElemento;
                    return;
                }
            }
            SelectedIndex = -1;
        }

        /// <summary>
        /// El valor entero del elemento escogido cuando es de una enumeración o un número; si los
        /// elementos son textos (en el orden de la enumeración), su posición.
        /// </summary>
        public int SelectedItemToInt() {
            object vElemento = SelectedItem;
            if (vElemento is Enum || vElemento is int || vElemento is short || vElemento is byte || vElemento is long) {
                return Convert.ToInt32(vElemento);
            }
            return SelectedIndex;
        }

        /// <summary>El texto escrito debe ser el de un elemento de la lista; si lo es, queda escogido.</summary>
        public void ValidateTextInCombo() {
            if (string.IsNullOrEmpty(Text)) {
                return;
            }
            foreach (object vElemento in Items) {
                if (vElemento != null && string.Equals(vElemento.ToString(), Text, StringComparison.CurrentCultureIgnoreCase)) {
                    SelectedItem = vElemento;
                    return;
                }
            }
            throw new CyretraValidationException("El valor \"" + Text + "\" no está en la lista.");
        }

        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            base.OnPreviewLostKeyboardFocus(e);
            LibValidacionAlSalir.AlPerderFoco(this, Validating, e);
        }
        #endregion Metodos
    }

    /// <summary>Elemento de texto y valor para GSComboBoxWpf (DisplayMemberPath="Text", SelectedValuePath="Value").</summary>
    public class LibGSCmbGenericItem {
        #region Propiedades
        public string Text { get; set; }
        public string Value { get; set; }
        #endregion Propiedades

        #region Metodos
        public override string ToString() {
            return Text;
        }
        #endregion Metodos
    }
}
