/*
 * Serializable event arguments that hold one ConnectionStatusAndError, set once in the constructor
 * and exposed read-only through StatusAndError.
 */
using System;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Availability
{
    [Serializable]
    public class StatusChangedEventArgs_ : EventArgs
    {
        private ConnectionStatusAndError connStatusAndError;

        public StatusChangedEventArgs_(ConnectionStatusAndError connStatusAndError)
        {
            this.connStatusAndError = connStatusAndError;
        }

        public ConnectionStatusAndError StatusAndError 
        {
            get{return connStatusAndError;}
        }
    }
}
