/*
 * Provides static checks on the global session values. The company and period checks read integers
 * from the MFC info and count them as chosen only when greater than zero. The closed-period check
 * reads a boolean from the application memory info. Any exception while reading yields false. The
 * combined check asks for the company first and stops there if it is missing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.UI.Mvvm;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using LibCyretra.Aos.UI.WpfControls;

namespace Cyretra.Contab.Uil.WinCont
{
    internal class clsLibWcoUil
    {
        internal static bool LaCompaniaFueEscogida(bool valMostrarMensaje)
        {
            bool returnValue = false;

            try
            {
                // Compania 5 gives true; 0, a negative value or an exception while reading gives
                // false.
                returnValue = LibGlobalValues.Instance.GetMfcInfo().GetInt("Compania") > 0;
            }
            catch (Exception)
            {
                returnValue = false;
            }
            finally
            {
                // Runs in finally, after the catch, so the warning also appears when reading
                // threw, and only when the caller asked for messages.
                if (!returnValue && valMostrarMensaje) LibMessages.MessageBox.Warning(null, "Primero debe escoger una Empresa", "Advertencia");

            }
            return returnValue;
        }

        internal static bool ElPeriodoFueEscogido(bool valMostrarMensaje)
        {
            bool returnValue = false;

            try
            {
                returnValue = LibGlobalValues.Instance.GetMfcInfo().GetInt("Periodo") > 0;
            }
            catch (Exception)
            {
                returnValue = false;
            }
            finally
            {
                if (!returnValue && valMostrarMensaje) LibMessages.MessageBox.Warning(null, "Debe escoger un Período", "Advertencia");
            }
            return returnValue;
        }

        /// <summary>
        /// This overload always shows the warnings.
        /// </summary>
        internal static bool LaCompaniaYElPeriodoFueronEscogidos()
        {
            return LaCompaniaYElPeriodoFueronEscogidos(true);
        }

        internal static bool ElPeriodoEstaCerrado(bool valMostrarMensaje)
        {
            bool returnValue = false;

            try
            {
                // Any exception while reading the flag yields false, so the period is then treated
                // as not closed.
                returnValue = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetBool("Periodo", "PeriodoCerrado");
            }
            catch (Exception)
            {
                returnValue = false;
            }

            return returnValue;
        }

        internal static bool LaCompaniaYElPeriodoFueronEscogidos(bool valMostrarMensaje)
        {

            // Short-circuits: with no company chosen, the period is not checked and only the
            // company warning can appear.
            return LaCompaniaFueEscogida(valMostrarMensaje) && ElPeriodoFueEscogido(valMostrarMensaje);
        }       

    }


}
