// Sustituto de WPF para Mono: la ventana (System.Windows.Window), dónde se abriría
// (WindowStartupLocation) y la lista de ventanas de la aplicación (WindowCollection). WPF no corre
// aquí: Show y ShowDialog dicen que la ventana se abriría y vuelven enseguida. Como nunca se abre, la
// ventana tampoco se cierra sola: sigue en Application.Windows hasta que alguien llama a Close; el
// programa anfitrión de consola la lee allí (su DataContext) y la cierra.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace System.Windows {
    public enum WindowStartupLocation {
        Manual, CenterScreen, CenterOwner
    }

    public class Window : ContentControl {
        public Window() {
            if (Application.Current != null) {
                Application.Current.Windows.Agregar(this);
            }
        }

        #region Propiedades
        public string Title { get; set; }

        public Window Owner { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }
        #endregion

        public void Show() {
            AvisarQueSeAbriria("no modal");
        }

        /// <summary>Vuelve enseguida, como un diálogo cerrado sin respuesta.</summary>
        public bool? ShowDialog() {
            AvisarQueSeAbriria("modal");
            return false;
        }

        public void Close() {
            if (Application.Current != null) {
                Application.Current.Windows.Quitar(this);
            }
        }

        private void AvisarQueSeAbriria(string valModo) {
            Console.WriteLine("Ventana " + valModo + ": " + Title + " (" + GetType().Name + "). WPF no corre aquí: no se abre.");
        }
    }

    public sealed class WindowCollection : ICollection {
        #region Variables
        private readonly List<Window> _Ventanas = new List<Window>();
        #endregion

        public int Count {
            get { return _Ventanas.Count; }
        }

        public bool IsSynchronized {
            get { return false; }
        }

        public object SyncRoot {
            get { return _Ventanas; }
        }

        public IEnumerator GetEnumerator() {
            return _Ventanas.ToArray().GetEnumerator();
        }

        void ICollection.CopyTo(Array array, int index) {
            ((ICollection)_Ventanas).CopyTo(array, index);
        }

        internal void Agregar(Window valVentana) {
            _Ventanas.Add(valVentana);
        }

        internal void Quitar(Window valVentana) {
            _Ventanas.Remove(valVentana);
        }
    }
}
