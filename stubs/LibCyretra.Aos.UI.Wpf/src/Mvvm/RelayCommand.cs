// Sustituto del marco de trabajo: comandos de los ViewModels (RelayCommand), que ejecutan una acción
// si su condición lo permite. ICommand está en System.dll: no hace falta WPF para usarlos.
using System;
using System.Windows.Input;

namespace LibCyretra.Aos.UI.Mvvm.Command {
    public class RelayCommand : ICommand {
        #region Variables
        private readonly Action _Execute;
        private readonly Func<bool> _CanExecute;
        #endregion

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action initExecute) : this(initExecute, null) {
        }

        public RelayCommand(Action initExecute, Func<bool> initCanExecute) {
            _Execute = initExecute;
            _CanExecute = initCanExecute;
        }

        public bool CanExecute(object parameter) {
            return _CanExecute == null || _CanExecute();
        }

        public void Execute(object parameter) {
            if (CanExecute(parameter)) {
                _Execute();
            }
        }

        public void RaiseCanExecuteChanged() {
            EventHandler vHandler = CanExecuteChanged;
            if (vHandler != null) {
                vHandler(this, EventArgs.Empty);
            }
        }
    }

    public class RelayCommand<T> : ICommand {
        #region Variables
        private readonly Action<T> _Execute;
        #endregion

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<T> initExecute) {
            _Execute = initExecute;
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public void Execute(object parameter) {
            _Execute(parameter == null ? default(T) : (T)parameter);
        }

        public void RaiseCanExecuteChanged() {
            EventHandler vHandler = CanExecuteChanged;
            if (vHandler != null) {
                vHandler(this, EventArgs.Empty);
            }
        }
    }
}
