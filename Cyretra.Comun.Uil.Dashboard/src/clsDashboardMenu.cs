/*
 * Opens the dashboard editor only when the machine reports an internet connection and the platform
 * returns at least one dashboard for the current product. Either failed check throws a validation
 * exception that the same method catches and shows through the error dialog, so the caller does
 * not receive it. Only access violations are rethrown.
 */
using Cyretra.Comun.Uil.Dashboard.ViewModel;
using LibCyretra.Aos.Base;
using LibCyretra.Aos.Catching;
using LibCyretra.Aos.DefGen;
using LibCyretra.Aos.UI.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Cyretra.Comun.Uil.Dashboard
{
    public class clsDashboardMenu : ILibMenu
    {
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Asks the Windows WinINet API whether a connection is present and ignores the returned
        /// description flags.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }

        #region ILibMenu Members

        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop)
        {
            try
            {
                if (IsConnectedToInternet())
                {
                    // The list only decides whether the editor opens; a failed request also comes
                    // back as an empty list, so it shows the same "no dashboard" message.
                    List<Dashboard> dashboardList = (List<Dashboard>)clsDashboardProcess.GetDashboardListViaAPI();
                    if (dashboardList != null && dashboardList.Count > 0)
                    {
                        LibMessages.EditViewModel.ShowEditor(new DashboardViewModel());
                    }
                    else
                    {
                        throw new CyretraValidationException("No hay Dashboard disponible para este Producto.");
                    }
                }
                else
                {
                    throw new CyretraValidationException("Sin conexión a internet, para ejecutar esta opción debe contar con una conexión a internet.");
                }
            }
            catch (System.AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        #endregion

    }
}
