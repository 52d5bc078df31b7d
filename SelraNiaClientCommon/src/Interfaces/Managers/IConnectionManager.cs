/*
 * Declares connection checks, a full status property, a Show call and a status-change event.
 */
using System;


namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IConnectionManager
    {
        bool IsConnected();
        void Show();
        event EventHandler ConnectionStatusChanged;
        ConnectionStatusAndError FullStatus { get;}
    }

}
