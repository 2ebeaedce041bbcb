/*
 * Connects .NET code to a COM object's event source through a connection point, keeping a list of
 * sink helpers. The constructor stores the container, and Init then looks up one connection point
 * from it.
 */
namespace VMAXOCX
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System;
    using System.Collections;


    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed partial class __VMAX_SinkHelper 
    {
        

        internal __VMAX_SinkHelper() {
            // A cookie of zero means this helper is not yet registered with a connection point.
            m_dwCookie = 0;
        }
    }
    
    internal sealed partial class __VMAX_EventProvider : System.IDisposable
    {
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null ;
            {
                // Interface ID of the event interface whose connection point is requested.
                System.Guid tmp = new System.Guid(new byte[] { 0xff, 0x20, 0x88, 0xae, 0x96, 0xe9, 0x27, 0x4a, 0xa5, 0x2f, 0x89, 0xc7, 0x1c, 0x93, 0xc9, 0xe3 }) ;
                m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP) ;
                m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) pCP ;
            }
            // Empty list that holds the sink helpers attached later.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
            
        }
        
        
        public __VMAX_EventProvider(object container) 
        {
            // The cast throws InvalidCastException if the object lacks IConnectionPointContainer.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container ;
        }
        
        public void Dispose()
        {
            Finalize();
            // Finalize has already run the cleanup, so the finalizer is suppressed to keep it from
            // running twice.
            System.GC.SuppressFinalize(this);
        }
    }
}
