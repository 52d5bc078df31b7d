/*
 * Relays availability status changes from the remote IAvailabilityNotifier to local subscribers.
 * RegisterRemoteEvents looks the notifier up through RemotingHelper, so IAvailabilityNotifier must
 * have been added there first, or GetObject throws a RemotingException. The notifier then calls
 * proxy_StatusChanged, which re-raises StatusChanged with this helper as the sender. Deriving from
 * MarshalByRefObject lets the remote side call back into this instance instead of a copy.
 */
using System;
using SelraNia.Client.Common.Interfaces.IpcProcess.Availability;

namespace SelraNia.Client.Common.IPC.Availability
{
    [Serializable]
    public class AvailabilityRemoteEventsHelper : MarshalByRefObject, IAvailabilityEventsHelper, SelraNia.Client.Common.Interfaces.IpcProcess.IRemoteEventsHelper
    {
        #region Construction

        public AvailabilityRemoteEventsHelper()
        {
        }

        #endregion

        #region Proxy events

        public void proxy_StatusChanged(object sender, EventArgs<ConnectionStatusAndError> e)
        {
            // With no local subscribers the event is null and the notification is dropped.
            if(null != StatusChanged)
                StatusChanged(this, e);
        }
        #endregion

        /// <summary>
        /// A null lease means an infinite lifetime, so remoting keeps this callback object alive
        /// while the remote notifier still holds the subscription.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IAvailabilityEventsHelper Members

        public event EventHandler<EventArgs<ConnectionStatusAndError>> StatusChanged;

        #endregion
        #region IRemoteEventsHelper Members

        public void RegisterRemoteEvents()
        {
            IAvailabilityNotifier remoteObj = RemotingHelper.GetObject<IAvailabilityNotifier>();

            // Removing before adding keeps repeated registrations from attaching the handler
            // twice, because delegates with the same target and method compare equal.
            remoteObj.StatusChanged -= new EventHandler<EventArgs<ConnectionStatusAndError>>(proxy_StatusChanged);
            remoteObj.StatusChanged += new EventHandler<EventArgs<ConnectionStatusAndError>>(proxy_StatusChanged);
        }

        public void UnregisterRemoteEvents()
        {
            IAvailabilityNotifier remoteObj = RemotingHelper.GetObject<IAvailabilityNotifier>();
            remoteObj.StatusChanged -= new EventHandler<EventArgs<ConnectionStatusAndError>>(proxy_StatusChanged);
        }

        #endregion
    }
}
