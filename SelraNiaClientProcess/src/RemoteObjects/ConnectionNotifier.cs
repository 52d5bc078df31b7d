/*
 * Publishes client-to-server connection status to remote subscribers. Connect checks server
 * reachability while no user account is set yet, and ConnectionStatusAndError reads the full
 * status from ConnectionManager. NotifyStatusChanged pushes that status to each StatusChanged
 * subscriber in turn.
 */
using System;
using SelraNia.Client.Common.Interfaces.IpcProcess.Availability;

using SelraNia.Client.Process.Services;
using SelraNia.Client.Common;
using SelraNia.Client.Common.IPC.Exceptions;

using SelraNia.Client.Logic.Managers;

using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.RemoteObjects
{
    public class ConnectionNotifier : BaseHandler, IAvailabilityNotifier
    {
        public ConnectionNotifier()
        {
        }

        #region IAvailabilityNotifier Members

        public void NotifyStatusChanged()
        {
            if (StatusChanged != null)
            {
                EventHandler<EventArgs<ConnectionStatusAndError>> handlerInvoke = null;

                // Handlers are called one by one from the invocation list rather than through the
                // event. An exception from one subscriber is caught there, so the remaining
                // subscribers are still notified.
                Delegate[] handlerList = StatusChanged.GetInvocationList();
                
                foreach (Delegate handler in handlerList)
                {
                    try
                    {
                        handlerInvoke = (EventHandler<EventArgs<ConnectionStatusAndError>>)handler;

							// The status is read again for each handler, so a later subscriber can
							// see a newer value if it changes during the loop.
							ConnectionStatusAndError cs = ConnectionStatusAndError;

                        handlerInvoke(this, 
                            new EventArgs<ConnectionStatusAndError>(cs));
                    }
                    catch (System.Reflection.TargetInvocationException)
                    {
                        //trying to call client object already disposed ... remove handler
                        StatusChanged -= handlerInvoke;
                    }
                    catch (InvalidCastException)
                    {
                        //handler is not a type of EventHandler<EventArgs<ConnectionStatusAndError>>
                    }
					catch (System.Runtime.Remoting.RemotingException remEx)
					{
						// Remoting failures are only logged at debug level and the handler stays
						// subscribed, whereas a TargetInvocationException unsubscribes it.
						Log.ClientLog.Debug("Error occured on 'NotifyStatusChanged'", remEx);
					}
					catch (Exception exc)
					{
						Log.ClientLog.Error("Error occured on 'NotifyStatusChanged'", exc);
					}
                }
            }
        }
        #endregion

        #region IAvailabilityNotifier Members

        public void Connect()
        {
            // An account ID of 0 is the only case that runs the server check, and a response other
            // than Connected throws IpcAccessDeniedException carrying the server error. With a
            // nonzero ID the call returns without checking.
            if (SelraNiaIpcProcess.UserAccountID == 0)
            {
                //user account, verification stage
                ServerAvailability2.Instance.CheckUserConnectivityStatus();

                if (ServerAvailability2.Instance.ServerResponseStatus != SelraNia.Common.ServerAvailability.ResponseStatus.Connected)
                {
                    throw new IpcAccessDeniedException(ServerAvailability2.Instance.Error);
                }
            }
        }

        public ConnectionStatusAndError ConnectionStatusAndError
        {
            get { return ConnectionManager.Instance.FullStatus; }
        }

        public void Disconnect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public event EventHandler<EventArgs<ConnectionStatusAndError>> StatusChanged;

        #endregion
    }
}
