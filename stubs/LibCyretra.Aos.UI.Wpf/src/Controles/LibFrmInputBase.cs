// Sustituto del marco de trabajo: ventana base de los formularios de entrada de un registro
// (LibFrmInputBase): la acción, los botones btnStore y btnExit, la tecla F6 y el cierre.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LibCyretra.Aos.Base;

namespace LibCyretra.Aos.UI.Wpf {
    public class LibFrmInputBase : Window {
        #region Propiedades
        public eAccionSR Action { get; set; }

        public string ExtendedAction { get; private set; }
        #endregion Propiedades

        #region Constructores
        public LibFrmInputBase(string initRecordUserName, eAccionSR initAction, string initExtendedAction) {
            Title = initRecordUserName;
            Action = initAction;
            ExtendedAction = initExtendedAction ?? string.Empty;
            LibTeclaF6.Conectar(this, ExecutedF6);
        }
        #endregion Constructores

        #region Metodos
        /// <summary>
        /// Lo llama la ventana derivada después de InitializeComponent: btnStore graba y sale,
        /// btnExit sale sin validar, y al cerrar se resincroniza la lista.
        /// </summary>
        protected virtual void InitializeEvents() {
            ButtonBase vBtnStore = FindName("btnStore") as ButtonBase;
            if (vBtnStore != null) {
                vBtnStore.Click += (sender, e) => StoreRecord(true);
            }
            ButtonBase vBtnExit = FindName("btnExit") as ButtonBase;
            if (vBtnExit != null) {
                vBtnExit.Click += (sender, e) => {
                    SetCancelValidations(true);
                    Close();
                };
            }
            Loaded += (sender, e) => OnLoaded();
            Closing += (sender, e) => ResyncListOnClosing();
        }

        protected virtual void OnLoaded() {
        }

        protected virtual void ResyncListOnClosing() {
        }

        protected virtual void ClearAllControls() {
        }

        protected virtual void DisableAllFields() {
        }

        protected virtual void SetCancelValidations(bool valValue) {
        }

        protected virtual bool StoreRecord(bool valStoreAndExit) {
            return false;
        }

        /// <summary>F6 graba sin salir.</summary>
        protected virtual void ExecutedF6(object sender, ExecutedRoutedEventArgs args) {
            StoreRecord(false);
        }
        #endregion Metodos
    }
}
