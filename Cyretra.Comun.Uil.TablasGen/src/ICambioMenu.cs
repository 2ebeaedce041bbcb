/*
 * Declares a menu contract that adds one method, which opens a screen for entering an exchange
 * rate for a currency and effective date.
 */
using System;
using LibCyretra.Aos.UI.Mvvm.ActionsSecurity;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.Base;

namespace Cyretra.Comun.Uil.TablasGen {
    public interface ICambioMenu : ILibMenu {
        /// <summary>
        /// The rate limit applies only when the flag is true, with a maximum that defaults to zero.
        /// </summary>
        string MostrarPantallaParaInsertarCambio(string valCodigoMoneda, DateTime valFechaDeVigencia, 
                                              bool valUsarLimiteMaximoParaIngresoDeTasaDeCambio = false, decimal valMaximoLimitePermitidoParaLaTasaDeCambio = 0, bool valEsModoAvanzado = false);

    }
}
