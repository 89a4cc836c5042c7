/*
 * Event data that carries a single port, set once by the internal constructor and exposed
 * read-only.
 */
using System;

namespace LanraTix.Instrumentation.Module
{
    public class PortEventArgs : EventArgs
    {
        private Port mPort;

        internal PortEventArgs(Port port)
        {
            this.mPort = port;
        }
        
        public Port Port
        {
            get
            {
                return mPort;
            }
        }
    }
}
