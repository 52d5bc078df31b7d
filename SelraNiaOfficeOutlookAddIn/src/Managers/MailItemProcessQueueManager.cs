/*
 * Runs queued request entries on a dedicated background STA thread, passing each one to the main
 * thread's synchronization context when one is set, or running it on the queue thread otherwise.
 * InitializeProcessThread starts the worker. ProcessingRequests waits for add-in startup and then
 * loops, dequeuing entries, while Perform calls each entry's handler followed by its completion
 * handler. When a memory setting allows it, the loop flushes process memory at most once every
 * three minutes. Dispose sets the disposing flag, disposes the queue, then waits up to five
 * seconds for the worker; the loop reads that flag only at the end of each pass.
 */
using System;
using System.Threading;
using SelraNia.Client.Common.Utils;
using SelraNia.Office.OutlookAddIn.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Office.OutlookAddIn.Managers
{
    class MailItemProcessQueueManager : IDisposable
    {
        private const int MAIL_ITEM_THREAD_EXIT_TIMEOUT = 5000;	// Milliseconds to wait for thread exit.

        /// <summary>
        /// Private readonly processing queue
        /// </summary>
        private readonly ProcessQueue<ProcessRequestEntry> m_processQueue;

        /// <summary>
        /// Earliest time the next memory flush may run; it is moved forward by
        /// MEMORYSET_TIMESPAN_MINUTES after each flush.
        /// </summary>
        private DateTime m_memorySetEllapse;

        private const double MEMORYSET_TIMESPAN_MINUTES = 3;

        /// <summary>
        /// Protected member to handle the exiting of the thread
        /// </summary>
        /// <remarks>When true we exit the loop</remarks>
        protected bool m_disposing;

        private readonly AddInManager _am;

        /// <summary>
        /// The completion callback receives the entry's OnCompletedArgs, not the Args given to the
        /// main handler.
        /// </summary>
        internal delegate void ProcessRequestCompletedHandler(object[] arg);

        /// <summary>
        /// Perform passes the entry's Args array to this handler.
        /// </summary>
        internal delegate void ProcessRequestHandler(object[] arg);

        private Thread m_mailItemThread;

        /// <summary>
        /// Public property that encapsuates the private field.
        /// </summary>
        internal ProcessQueue<ProcessRequestEntry> ProcessQueue
        {
            get { return m_processQueue; }
        }

        internal MailItemProcessQueueManager()
        {
            _am = AddInManager.Instance;

            m_processQueue = new ProcessQueue<ProcessRequestEntry>();
            // The first deadline is three minutes after construction, so no flush can happen
            // before then.
            m_memorySetEllapse = DateTime.Now.AddMinutes(MEMORYSET_TIMESPAN_MINUTES);
            
        }

        /// <summary>
        /// Queued entries are consumed only by the thread started here. It copies the caller's
        /// culture and UI culture, so handlers run on it format and localize text the same way the
        /// starting thread does.
        /// </summary>
        internal void InitializeProcessThread()
        {
            m_mailItemThread = new Thread(ProcessingRequests);
            m_mailItemThread.SetApartmentState(ApartmentState.STA);
            m_mailItemThread.IsBackground = true;
            m_mailItemThread.Name = "OL_REQUEST_Q";
            m_mailItemThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            m_mailItemThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            m_mailItemThread.IsBackground = true;
            m_mailItemThread.Start();
        }

        /// <summary>
        /// Start is called with no argument, so arg is null and is not read.
        /// </summary>
        private void ProcessingRequests(object arg)
        {
            ProcessRequestEntry dequedEntry = null;

            // If startup does not complete, the thread ends without consuming anything, and queued
            // entries stay in the queue.
            if (!_am.WaitForFullStartup())
            {
                //OutlookAddIn startup failed. we are not going to handle any requests for the process queue
                return;
            }

            Log.ClientLog.Debug("Starting to process requests");

            while (true)
            {
                // Checked before every dequeue: once shutdown starts or the add-in is disabled,
                // the thread returns even if entries remain.
                if (_am.AddInShutdownStarted || _am.DisabledAtRunTime)
                {
                    //OutlookAddIn is not enabled or startup failed. we are not going to handle any requests for the process queue
                    return;
                }

                try
                {
                    try
                    {
                        dequedEntry = m_processQueue.Dequeue();
                    }
                    catch (Exception exp)
                    {

                        string callbackName = string.Empty;

                        if (dequedEntry != null)
                            callbackName = dequedEntry.Handler.Method.Name;

                       Log.ClientLog.Error(string.Format("ERROR occured. DEQUEUE: Handler name = [{0}] Failed. ", callbackName), exp);

                        // continue goes back to the top of the loop and skips the m_disposing
                        // check, so after a failed dequeue only the shutdown and disabled flags
                        // can stop the loop.
                        continue;	// Check for a disconnect event.
                    }

                    // A null entry does no work, and the loop goes on to the disposing check.
                    if (dequedEntry != null)
                    {
                        // An entry with no handler or no args is logged and dropped, and its
                        // completion handler is never called.
                        if (dequedEntry.Handler != null && dequedEntry.Args != null)
                        {
                            if (_am.MainThreadContext != null)
                            {
                                // Post returns at once, so this thread can dequeue the next entry
                                // before the current one has run on the main thread.
                                _am.MainThreadContext.Post(Perform, dequedEntry);

                                // Immediately yield control to the Main thread.
                                Thread.Sleep(0);
                            }
                            else
                                Perform(dequedEntry);
                        }
                        else
                            Log.ClientLog.Error("Callback or/and Args paramaters is null or empty ");

                        //collect trash from memory
                        if (AddInManager.Instance.Proxy.ABSettings.System.MemorySettings.FlushMemory.IpcProxy && DateTime.Now > m_memorySetEllapse)
                        {
                            // The flush runs only after a non-null entry is handled, while the
                            // setting is on and the deadline has passed.
                            MemoryHelper.FlushMemory();
                            // The deadline restarts from the flush time. For example, a flush at
                            // minute 0 means the next flush can happen only for an entry handled
                            // after minute 3.
                            m_memorySetEllapse = DateTime.Now.AddMinutes(MEMORYSET_TIMESPAN_MINUTES);
                        }
                        
                    }
                }
                catch (Exception exp)
                {
                    // Any other failure in a pass, including one in dispatch or in reading the
                    // memory settings, is logged and the loop continues.
                    Log.ClientLog.Error("Error occured on 'ProcessingRequests'.", exp);
                }

                // Check for termination notification that is signaled by the Teardown thread.
                if (m_disposing)
                    break;
            }
        }

        /// <summary>
        /// Runs on the main thread when posted, or on the queue thread otherwise. A state that is
        /// not a ProcessRequestEntry is ignored and nothing is logged.
        /// </summary>
        private void Perform(object state)
        {
            try
            {
                ProcessRequestEntry entry = state as ProcessRequestEntry;

                if (entry != null)
                {

                    Log.ClientLog.Debug(string.Format("*-* Perform request, '{0}'", entry.Handler.Method.Name));

                    try
                    {
                        // The completion handler runs even if the handler threw, so a counter or
                        // flag set for the request is still reset; a failure in either one is
                        // logged and swallowed.
                        try
                        {
                            entry.Handler(entry.Args);
                        }
                        finally
                        {
                            if (entry.OnCompleteHandler != null)
                                entry.OnCompleteHandler(entry.OnCompletedArgs);
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.ClientLog.Error("Error occured!!!. (ProcessingRequests)-->  " + entry.Handler.Method.Name + " completion failed. ", exp);
                    }
                }
            }
            catch (Exception exp)
            {
                // Catches failures outside the handler pair, such as one in the debug log call.
                Log.ClientLog.Error(exp.Message, exp);
            }
        }

        private void WaitForMailItemThreadExit()
        {
            if (m_mailItemThread != null && Miscellenous.IsThreadRunning(m_mailItemThread))
            {
                try
                {
                    LoggingTimer logTimer = new LoggingTimer();

                    // Waits at most MAIL_ITEM_THREAD_EXIT_TIMEOUT (5000 ms). A thread still busy
                    // after that is left running, and because it is a background thread it does
                    // not keep the process alive.
                    m_mailItemThread.Join(MAIL_ITEM_THREAD_EXIT_TIMEOUT);

                    Log.ClientLog.Debug(logTimer.End("% Finished waiting for mail item thread to exit"));
                }
                catch (ThreadStartException)
                {
                }
            }
        }

        public void Dispose()
        {
            // The flag is set before the queue is disposed and the join begins, so the loop can
            // stop after its current pass.
            m_disposing = true;

            m_processQueue.Dispose();
            WaitForMailItemThreadExit();
        }

        /// <summary>
        /// All fields are readonly except the completion handler, which only the five-argument
        /// constructor sets; with the four-argument constructor it stays null and Perform skips it.
        /// </summary>
        internal class ProcessRequestEntry
        {
            public ProcessRequestEntry(object sender, object[] args, object[] onCompletedArgs, ProcessRequestHandler handler, ProcessRequestCompletedHandler onCompleteHandler)
                : this(sender, args, onCompletedArgs, handler)
            {
                OnCompleteHandler = onCompleteHandler;
            }

            public ProcessRequestEntry(object sender, object[] args, object[] onCompletedArgs, ProcessRequestHandler handler)
            {
                m_sender = sender;
                m_handler = handler;
                m_args = args;
                m_onCompletedArgs = onCompletedArgs;
                m_onCompleteHandler = null;
            }

            private readonly object m_sender;

            private readonly object[] m_args;

            private readonly object[] m_onCompletedArgs;

            private ProcessRequestCompletedHandler m_onCompleteHandler;

            private readonly ProcessRequestHandler m_handler;

            public object[] Args
            {
                get { return m_args; }
            }

            public object[] OnCompletedArgs
            {
                get { return m_onCompletedArgs; }
            }

            public ProcessRequestHandler Handler
            {
                get { return m_handler; }
            }

            public object Sender
            {
                get { return m_sender; }
            }

            public ProcessRequestCompletedHandler OnCompleteHandler
            {
                get { return m_onCompleteHandler; }
                private set { m_onCompleteHandler = value; }
            }

            public override string ToString()
            {
                return "Request handler is " + Handler.Method.Name;
            }
        }
    }
}
