/*
 * Relays ItemsUpdated and UpdatesAvailable from the remote IUpdateNotifier to local subscribers,
 * re-raising them with this helper as the sender. RegisterRemoteEvents finds the notifier through
 * RemotingHelper, so IUpdateNotifier must have been added there first. As a MarshalByRefObject,
 * this instance is called back across the remoting boundary instead of being copied.
 */
using System;
using System.Data;
using System.Runtime.Remoting.Messaging;
using SelraNia.Client.Common.Interfaces.IpcProcess.Polling;

namespace SelraNia.Client.Common.IPC.Updates
{
    [Serializable]
    public class UpdatesRemoteEventsHelper : MarshalByRefObject, IUpdateEventsHelper, SelraNia.Client.Common.Interfaces.IpcProcess.IRemoteEventsHelper
    {
        public UpdatesRemoteEventsHelper()
        {
        }

        #region Proxy events

        public void proxy_UpdatesAvailable(object sender, EventArgs<DataSet> e)
        {
            if (UpdatesAvailable != null)
                UpdatesAvailable(this, e);
        }

        /// <summary>
        /// OneWay makes the remote caller return without waiting for this handler, and exceptions
        /// raised here are not sent back.
        /// </summary>
        [OneWay]
        public void proxy_ItemsUpdated(object sender, EventArgs<ChunkUpdate> e)
        {
            if (ItemsUpdated != null)
                ItemsUpdated(this, e);
        }
        #endregion

        public override object InitializeLifetimeService()
        {
            // A null lease gives an infinite lifetime, so the callback object stays reachable for
            // as long as the notifier holds its handlers.
            return null;
        }

        #region IUpdateEventsHelper Members

        public void RegisterRemoteEvents()
        {
            IUpdateNotifier remoteObj = RemotingHelper.GetObject<IUpdateNotifier>();

            // Removing first keeps repeated registration from attaching each handler twice.
            remoteObj.ItemsUpdated -= new EventHandler<EventArgs<ChunkUpdate>>(proxy_ItemsUpdated);
            remoteObj.ItemsUpdated += new EventHandler<EventArgs<ChunkUpdate>>(proxy_ItemsUpdated);

            
            remoteObj.UpdatesAvailable -= new EventHandler<EventArgs<DataSet>>(proxy_UpdatesAvailable);
            remoteObj.UpdatesAvailable += new EventHandler<EventArgs<DataSet>>(proxy_UpdatesAvailable);
        }

        public void UnregisterRemoteEvents()
        {
        } 

        public event EventHandler<EventArgs<DataSet>> UpdatesAvailable;
        
        public event EventHandler<EventArgs<ChunkUpdate>> ItemsUpdated;

        #endregion
    }
}
