// Sustituto del marco de trabajo: panel de progreso de los procesos largos (GSProgressPanel). RunProcess
// corre DoWork en otro hilo con un LibProgressManager (Argument, Result, cancelación) y al terminar
// avisa ProcessCompleted con el motivo y el resultado.
using System;
using System.ComponentModel;
using System.Windows.Controls;
using LibCyretra.Aos.Base;

namespace LibCyretra.Aos.UI.WpfControls {
    public class GSProgressPanel : ProgressBar {
        #region Variables
        private LibProgressManager _Manager;
        #endregion Variables

        public event DlgtAsyncMethodInvokerHandler DoWork;

        public event EventHandler<LibProgressCompletedEventArgs> ProcessCompleted;

        public bool IsBusy { get; private set; }

        public void RunProcess(object valArgument) {
            _Manager = new LibProgressManager { Argument = valArgument };
            _Manager.ReportProgressEvent += (sender, e) => Dispatcher.BeginInvoke(new Action(() => Value = (double)e.PercentProgress));
            LibProgressManager vManager = _Manager;
            BackgroundWorker vWorker = new BackgroundWorker();
            vWorker.DoWork += (sender, e) => {
                DlgtAsyncMethodInvokerHandler vDoWork = DoWork;
                e.Result = vDoWork == null || vDoWork(this, vManager);
            };
            vWorker.RunWorkerCompleted += (sender, e) => {
                IsBusy = false;
                LibProgressCompletedEventArgs.eReason vReason = e.Error != null ? LibProgressCompletedEventArgs.eReason.Error
                    : vManager.CancellationPending ? LibProgressCompletedEventArgs.eReason.Cancel : LibProgressCompletedEventArgs.eReason.Normal;
                EventHandler<LibProgressCompletedEventArgs> vHandler = ProcessCompleted;
                if (vHandler != null) {
                    vHandler(this, new LibProgressCompletedEventArgs(vReason, e.Error ?? vManager.Result, e.Error == null ? string.Empty : e.Error.Message));
                }
            };
            IsBusy = true;
            vWorker.RunWorkerAsync();
        }

        public void CancelProcess(bool valWait) {
            if (_Manager != null) {
                _Manager.CancelProcess();
            }
        }
    }
}

// Espacio de nombres que 010 importa con "using" sin usar ningún tipo de él.
namespace LibCyretra.Aos.UI.WpfControls.BusyContent { internal static class clsEspacioDeNombres { } }
