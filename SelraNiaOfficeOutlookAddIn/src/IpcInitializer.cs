/*
 * Connects to the IPC server on a background thread and lets callers wait for the result.
 * BeginInit starts a single thread running Init. Init probes connectivity; if access is denied, it
 * blocks until the delegate agent determines the account. Either success sets _isConnected, and
 * the optional callback then receives the result. EndInit, and through it GetClientAPI and
 * GetProxy, waits for that thread, so BeginInit must be called first or EndInit throws.
 */
using System;
using System.Threading;
using SelraNia.Common.Logging;
using SelraNia.Client.API;

namespace SelraNia.Office.OutlookAddIn
{
    internal class IpcInitializer
    {
        #region Initialization

        private void Init(object state)
        {
            BoolDelegate callback = null;

            try
            {
                // state is the callback that BeginInit hands to Thread.Start; null means no one is
                // notified.
                if (state != null)
                {
                    callback = ((BoolDelegate)state);
                }

                LoggingTimer startupTimer = new LoggingTimer();

                Log.ClientLog.Info("Initializing IPC");

                // ** CHECK TO SEE IF A SERVER IS RUNNING **
                Client.Common.Interfaces.ClientProxy.IProxy theProxy = ABClientAPI.IpcProxy;
                
                Log.ClientLog.Debug("Checking connectivity to server");

                // Only a successful probe or the fallback sets _isConnected; any exception other
                // than IpcAccessDeniedException goes to the outer catch and leaves it false.
                try
                {
                    // ** CHECK FOR CONNECTIVITY (THROWS ERROR IF SERVER IS OFFNLINE) **
                    theProxy.CheckConnectivityStatus(Client.Common.IPC.IpcClientCommunicationTypeEnum.TwoWayCommunication);
                    _isConnected = true;
                }
                catch (SelraNia.Client.Common.IPC.Exceptions.IpcAccessDeniedException)
                {
                    // ** TELL DELEGATE AGENT API ABOUT ERROR AND TRY ANOTHER ROUTE **
                    Log.ClientLog.Info("Could not connect to server");

                    if (theProxy.DelegateAgentAPI.BlockWhileAccountIDUnknown()) // Returns FALSE if account could not be determined
                    {
                        _isConnected = true;
                    }
                    else
                    {
                        Log.ClientLog.Error("Account not valid");
                    }
                }

                Log.ClientLog.Info(startupTimer.End("IPC Init completed."));
            }
            catch (Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
            }
            finally
            {
                // The callback runs in finally, so it fires even when initialization threw, and
                // then receives false. Its own exception is logged instead of escaping, since an
                // unhandled exception on this thread would end the process.
                try
                {
                    if (callback != null)
                        callback(_isConnected);
                }
                catch (Exception e)
                {
                    Log.ClientLog.Error("Error while trying to execute IPC init callback.", e);
                }
            }
        }

        #endregion


        #region Inner Types

        public delegate void BoolDelegate(bool b);

        #endregion


        #region Instance Members

        Thread _initThread;
        bool _isConnected;
        bool _initStarted;

        public bool IsConnected
        {
            get { return _isConnected; }
        }

        public ABClientAPI GetClientAPI()
        {
            bool connected;

            EndInit(out connected);

            if (connected)
            {
                return ABClientAPI.Instance;
            }
            else
            {
                return null;
            }
        }

        public Client.Common.Interfaces.ClientProxy.IProxy GetProxy()
        {
            bool connected;

            EndInit(out connected);

            if (connected)
            {
                return ABClientAPI.IpcProxy;
            }
            else
            {
                return null;
            }
        }

        public void BeginInit(BoolDelegate callback)
        {
            // A second call returns at once, so its callback is never invoked; only the first
            // call's callback receives the result.
            if (_initStarted)
                return;

            _initStarted = true;

            _initThread = new Thread(new ParameterizedThreadStart(Init));
            // Marked as background so that a probe still running does not keep the process alive
            // at exit.
            _initThread.IsBackground = true;
            _initThread.Name = THREAD_NAMES.IPC_INIT;

            _initThread.Start(callback);
        }

        public void EndInit(out bool connected)
        {
            if (_initThread == null)
                throw new InvalidOperationException("You must call 'BeginInit' before calling 'EndInit'.");

            // The callback runs on the init thread. If it reaches EndInit, for example through
            // GetProxy, a Join there would wait on itself forever, so the current value is read
            // instead.
            if (Thread.CurrentThread.Name != THREAD_NAMES.IPC_INIT)
            {
                _initThread.Join();
            }

            connected = _isConnected;
        }

        #endregion
    }
}
