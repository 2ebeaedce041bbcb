namespace VMAXOCX
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System;
    using System.Collections;

    // Resto de las clases parciales de eventos del control VMAX (estilo tlbimp): los campos que
    // Interop.VMAXOCX.cs usa y el Finalize() que llama Dispose.
    public sealed partial class __VMAX_SinkHelper
    {
        // Cookie que devuelve IConnectionPoint.Advise; sirve para Unadvise.
        public int m_dwCookie;
    }

    internal sealed partial class __VMAX_EventProvider
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private System.Collections.ArrayList m_aEventSinkHelpers;

        // Desconecta cada receptor de eventos registrado y libera el punto de conexión.
        public void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_ConnectionPoint != null) {
                    if (m_aEventSinkHelpers != null) {
                        foreach (__VMAX_SinkHelper sinkHelper in m_aEventSinkHelpers) {
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        m_aEventSinkHelpers.Clear();
                    }
                    if (Marshal.IsComObject(m_ConnectionPoint)) {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                    m_ConnectionPoint = null;
                }
            } finally {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
