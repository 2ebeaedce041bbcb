// Sustituto del marco de trabajo: los procesos de negocio con nombre (LibBusinessProcess), por los que
// una pantalla pide algo al programa anfitrión o a otra pantalla ("EscogerPeriodo", "RefrescarParametrosContables")
// y la capa de negocios avisa a quien se registró. Un proceso que nadie registró no hace nada.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibCyretra.Aos.Brl {
    /// <summary>Lo que el proceso recibe (Content) y lo que su atención devuelve (Result).</summary>
    public class LibBusinessProcessMessage {
        public object Content { get; set; }
        public object Result { get; set; }
    }

    public static class LibBusinessProcess {
        #region Variables
        private static readonly List<Tuple<WeakReference, string, Action<LibBusinessProcessMessage>>> _Registrados = new List<Tuple<WeakReference, string, Action<LibBusinessProcessMessage>>>();
        #endregion

        /// <summary>valRecipient atiende el proceso valProcess mientras exista.</summary>
        public static void Register(object valRecipient, string valProcess, Action<LibBusinessProcessMessage> valAction) {
            lock (_Registrados) {
                _Registrados.Add(Tuple.Create(new WeakReference(valRecipient), valProcess, valAction));
            }
        }

        /// <summary>Llama a quienes atienden el proceso; el mensaje trae el resultado del último.</summary>
        public static LibBusinessProcessMessage Call(string valProcess) {
            LibBusinessProcessMessage vMessage = new LibBusinessProcessMessage();
            List<Action<LibBusinessProcessMessage>> vAcciones;
            lock (_Registrados) {
                _Registrados.RemoveAll(vR => !vR.Item1.IsAlive);
                vAcciones = _Registrados.Where(vR => vR.Item2 == valProcess).Select(vR => vR.Item3).ToList();
            }
            foreach (Action<LibBusinessProcessMessage> vAccion in vAcciones) {
                vAccion(vMessage);
            }
            return vMessage;
        }
    }
}
