using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.Logic.Patterns
{
    public partial class WorkersWithProgressPattern
    {
        #region Event Handler Declarations

        /// <summary>
        /// Signature of the Error event; the args carry what a handler needs to show a dialog on
        /// the UI thread.
        /// </summary>
        public delegate void ErrorEventHandler(object sender, ErrorEventArgs args);

        /// <summary>
        /// Immutable payload of the Error event; only the exception is required, the window and
        /// invoker may be null.
        /// </summary>
        public class ErrorEventArgs : EventArgs
        {
            private Exception _ex;
            private IWin32Window _progressWindow;
            private ISynchronizeInvoke _mainThreadInvoker;

            /// <summary>
            /// Constructor
            /// </summary>
            public ErrorEventArgs(Exception ex, IWin32Window progressWindow, ISynchronizeInvoke mainThreadInvoker)
            {
                // An error event without an exception is meaningless, so it is rejected up front.
                if (ex == null)
                    throw new ArgumentNullException("ex");

                _ex = ex;
                _progressWindow = progressWindow;
                _mainThreadInvoker = mainThreadInvoker;
            }

            public Exception Exception
            {
                get { return _ex; }
            }

            public IWin32Window ProgressWindow
            {
                get { return _progressWindow; }
            }

            public ISynchronizeInvoke MainThreadInvoker
            {
                get { return _mainThreadInvoker; }
            }

        }
        #endregion
        #region Properties
        #region Protected
        /// <summary>
        /// A list of threads that contain the relevant "work" in a concurrent manner
        /// </summary>
        protected List<Thread> _workerThreads;
        /// <summary>
        /// Runs the whole lifecycle off the calling thread so Execute can return and the caller can
        /// pump the progress dialog.
        /// </summary>
        private Thread _controlThread;
        /// <summary>
        /// The object responsible for rendering progress updates to the user. Usually an UI object like a progress bar.
        /// </summary>
        protected IProgressHandler _progressHandler;
        /// <summary>
        /// A flag that indicates if the pattern has eperienced an error. Will be set after the first error and will not be changed afterwards. Protected by <see cref="_interruptLock"/>.
        /// </summary>
        protected bool _stopped;
        /// <summary>
        /// A flag intended to be used to indicate that the user has cancelled the operation (in this implementation triggered by error events from action pattern processing
        /// or closing of the progress dialog). Will be set after the first cancel and will not be changed afterwards. Protected by <see cref="_interruptLock"/>.
        /// </summary>
        protected bool _cancelled;
        /// <summary>
        /// Synchronization object for monitor pattern
        /// </summary>
        protected object _interruptLock;
        /// <summary>
        /// The count of errors occured within "work thread(s)".
        /// </summary>
        protected int _errorCount;
        /// <summary>
        /// A wait handle that is signalled when progress dialog startup is completed. Will not be destructed neither by itself nor by user!!
        /// </summary>
        protected ManualResetEvent _progressDialogReadyWaitHandle;
        /// <summary>
        /// A indicating if the maximum progress value is set.
        /// </summary>
        protected int _maxProgressIsSet;
        /// <summary>
        /// The maximum value of progress
        /// </summary>
        protected int _maxProgressValue;
        /// <summary>
        /// The currently processed progress step.
        /// </summary>
        protected int _currentProgressValue;
        #endregion
        #region Private

        private bool _showProgressDialog;
        private ISynchronizeInvoke _mainThreadInvoker;
        private Stopwatch _operationTimer;

        #endregion
        #region Public

        /// <summary>
        /// True once either Stop or Cancel has taken effect; the control thread checks it before
        /// starting workers.
        /// </summary>
        public bool Interrupted
        {
            get { return _stopped || _cancelled; }
        }

        /// <summary>
        /// Backed by an int rather than a bool so it can be set through Interlocked.Exchange.
        /// </summary>
        protected bool MaxProgressIsSet
        {
            get { return _maxProgressIsSet == 1; }
        }

        public int ErrorCount
        {
            get { return this._errorCount; }
        }

        /// <summary>
        /// Blocks until the progress dialog has signalled ready, so never read this on the thread
        /// that must create the dialog before Execute returns.
        /// </summary>
        public IWin32Window ProgressWindow
        {
            get
            {
                WaitForProgressDialogReadyState();
                return _progressHandler.Window;
            }
        }

        /// <summary>
        /// Progress calls are dropped silently until a handler exists and reports ready.
        /// </summary>
        protected bool ProgressHandlerReady
        {
            get
            {
                if (_progressHandler != null && _progressHandler.IsReady)
                    return true;
                return false;
            }
        }

        public bool ShowProgressDialog
        {
            get { return _showProgressDialog; }
            set { _showProgressDialog = value; }
        }

        public ISynchronizeInvoke MainThreadInvoker
        {
            get { return _mainThreadInvoker; }
            set { _mainThreadInvoker = value; }
        }

        /// <summary>
        /// Gets or sets the caption of the progress dialog.
        /// </summary>
        public string ProgressDialogCaption { get; set; }

        /// <summary>
        /// Gets or sets the display text of the progress dialog.
        /// </summary>
        public string ProgressDialogText { get; set; }

        /// <summary>
        /// Gets a value indicating whether the pattern handling was stopped due to an error
        /// </summary>
        /// <value><c>true</c> if [is stopped]; otherwise, <c>false</c>.</value>
        public bool IsStopped
        {
            get { return _stopped; }
        }

        /// <summary>
        /// Gets a value indicating whether the pattern handling was cancelled by the user.
        /// </summary>
        /// <value><c>true</c> if [is cancelled]; otherwise, <c>false</c>.</value>
        public bool IsCancelled
        {
            get { return _cancelled; }
        }

        /// <summary>
        /// Gets the operation timer.
        /// </summary>
        /// <value>The operation timer.</value>
        public Stopwatch OperationTimer
        {
            get { return _operationTimer; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether 'Cancel' is enabled.
        /// </summary>
        /// <value><c>true</c> if 'Cancel' is enabled; otherwise, <c>false</c>.</value>
        public bool EnableCancel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether 'Stop' is enabled. If mode is Report, restart is possible.
        /// </summary>
        /// <value><c>true</c> if 'Stop' is enabled; otherwise, <c>false</c>.</value>
        public bool EnableStop { get; set; }

        #endregion
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public WorkersWithProgressPattern()
        {
            // Cancel and Stop lock on this, so it must exist before any event can fire.
            _interruptLock = new object();

            // Starts unsignalled; the ready callback sets it once and it is never reset, so one
            // instance shows at most one dialog.
            _progressDialogReadyWaitHandle = new ManualResetEvent(false);

            _operationTimer = new Stopwatch();

            // Cancel is allowed by default and Stop is not.
            EnableCancel = true;
            EnableStop = false;
        }

        #region Events

        /// <summary>
        /// Will be raised after execution of the pattern has been completed.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Occurs when an error occurred while processing execution pattern. 
        /// </summary>
        public event ErrorEventHandler Error;

        /// <summary>
        /// Occurs while execution is doing its preparations before its running
        /// </summary>
        public event EventHandler BeforeExecute;

        /// <summary>
        /// Occurs while the last action in before the progress dialog is closed.
        /// </summary>
        public event EventHandler AfterExecute;

        /// <summary>
        /// Raised when the pattern has been cancelled by the user
        /// </summary>
        public event EventHandler Cancelled;

        /// <summary>
        /// Occurs when the pattern has been stopped due to an error occured
        /// </summary>
        public event EventHandler Stopped;

        /// <summary>
        /// Occurs when the pattern has been cancelled or stopped.
        /// </summary>
        public event EventHandler CancelledOrStopped;

        #endregion

        /// <summary>
        /// Starts execution of the pattern
        /// </summary>
        public void Execute()
        {
            // Validation runs before the timer starts, so a rejected configuration leaves
            // OperationTimer untouched.
            Validate();

            _operationTimer.Start();

            // BeforeExecute runs on the calling thread; if its handler throws, the pattern is
            // cancelled and the control thread skips the workers.
            OnBeforeExecute();

            try
            {
                // The control thread starts before the progress dialog is created. Closing waits
                // on the ready handle, so a dialog that never becomes ready blocks completion.
                StartControlThread();
            }
            catch (Exception ex)
            {
                throw new Exception("Error while starting the control thread.", ex);
            }

            // show progress dialog if required
            if (_showProgressDialog)
            {
                try
                {
                    CreateProgressHandler();
                }
                catch (Exception)
                {
                    // The inner exception is not attached here, unlike the control-thread case
                    // above.
                    throw new Exception("Error while creating the progress dialog.");
                }
            }
        }

        /// <summary>
        /// Sets the maximum progress value which can be used to display the progress properly to the user. 
        /// </summary>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public bool SetMaxProgress(int maxValue)
        {
            // Only the first successful call counts; later calls, or any call before the handler
            // is ready, return false and change nothing.
            if (ProgressHandlerReady && !MaxProgressIsSet)
            {
                _progressHandler.SetMaximum(maxValue, true);

                Interlocked.Exchange(ref _maxProgressIsSet, 1);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Updates the progress by the specified amount
        /// </summary>
        /// <param name="amount">The amount.</param>
        public void IncrementProgress(int amount)
        {
            // The counter is updated atomically so several worker threads can report at once; the
            // display update after it is not atomic.
            Interlocked.Add(ref _currentProgressValue, amount);

            UpdateProgress();
        }

        /// <summary>
        /// Cancels execution of the pattern
        /// </summary>
        public virtual void Cancel()
        {
            // Cancel wins over Stop: it fires at most once and also blocks a later Stop, while
            // Stop is ignored after a Cancel.
            lock (_interruptLock)
            {
                if (!_cancelled)
                {
                    _cancelled = true;

                    OnCancelled();
                }
            }
        }

        /// <summary>
        /// Stops execution of the pattern
        /// </summary>
        public virtual void Stop()
        {
            lock (_interruptLock)
            {
                // Stop does nothing after either interruption, so Stopped and CancelledOrStopped
                // fire at most once between the two paths.
                if (!_stopped && !_cancelled)
                {
                    _stopped = true;

                    OnStopped();
                }
            }
        }

        /// <summary>
        /// This is the only place the ready handle is signalled.
        /// </summary>
        private void ProgressHandler_Ready(object sender, EventArgs e)
        {
            // used as a wait handle, therefore signal is sufficient
            _progressDialogReadyWaitHandle.Set();
        }

        private void ProgressHandler_Stop()
        {
            Stop();
        }

        private void ProgressHandler_Cancel()
        {
            Cancel();
        }

        /// <summary>
        /// Disposal waits for readiness first, so the dialog is never torn down while it is still
        /// being built.
        /// </summary>
        private void CloseProgressForm()
        {
            WaitForProgressDialogReadyState();

            ((IDisposable)_progressHandler).Dispose();
        }

        private void WaitForProgressDialogReadyState()
        {
            _progressDialogReadyWaitHandle.WaitOne();
        }

        private void StartControlThread()
        {
            // A background thread does not keep the process alive, and it inherits the caller's
            // cultures so formatted output matches the UI.
            _controlThread = new Thread(ExecuteControlThread);
            _controlThread.IsBackground = true;
            _controlThread.Name = "ControlThread";
            _controlThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _controlThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            _controlThread.Start();
        }

        /// <summary>
        /// Order: start and join the workers, raise AfterExecute, stop the timer, then always close
        /// the dialog and raise Completed, even after an error.
        /// </summary>
        private void ExecuteControlThread()
        {
            try
            {
                try
                {
                    // start worker threads only if the before execute phase did not result in an interruption status (cancel or stop due to an error)
                    if (Interrupted == false)
                    {
                        StartWorkerThreads();
                        JoinWorkerThreads();
                    }

                    OnAfterExecute();
                }
                finally
                {
                    _operationTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                // Any failure inside this thread is routed to the Error event, which also cancels
                // the pattern.
                OnError(new Exception("Error while starting the control thread.", ex));
            }

            // must be called in finally block, otherwise 
            // progress dialog (if any) might not be closed and Completed event might not be raised 
            finally
            {
                try
                {
                    if (_showProgressDialog)
                    {
                        CloseProgressForm();
                    }
                }
                finally
                {
                    // Completed is raised even if closing the dialog throws.
                    OnCompleted();
                }
            }
        }

        /// <summary>
        /// _workerThreads must be filled by a subclass before Execute; each thread can be started
        /// only once, so the pattern cannot be re-run.
        /// </summary>
        private void StartWorkerThreads()
        {
            foreach (Thread t in _workerThreads)
            {
                t.Start();
            }
        }

        private void JoinWorkerThreads()
        {
            foreach (Thread t in _workerThreads)
            {
                t.Join();
            }
        }


        private void UpdateProgress()
        {
            // Updates are skipped until a maximum is set; increments made before that still
            // accumulate in the counter.
            if (ProgressHandlerReady && MaxProgressIsSet)
            {
                _progressHandler.SetProgress(_currentProgressValue);
                _progressHandler.Increment();
            }
        }

        /// <summary>
        /// Performs checks before the process is being executed. Subclasses should override this method to ensure that all required preconditions are met.
        /// </summary>
        protected virtual void Validate()
        {
            // Subclasses overriding Validate should call this base check: without an invoker the
            // dialog cannot be created.
            if (_showProgressDialog == true && _mainThreadInvoker == null)
            {
                throw new Exception("MainThreadInvoker must not be null when ShowProgressDialog is set to true.");
            }
        }

        private bool TryLogError(string message, Exception ex)
        {
            try
            {
                SelraNia.Common.Logging.Log.GetLog().Error(message, ex);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private bool TryLogError(Exception ex)
        {
            return TryLogError(ex.Message, ex);
        }

        #region "Got it" events to handle
        protected void OnCompleted()
        {
            try
            {
                if (Completed != null)
                {
                    Completed(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }

        protected void OnError(Exception ex)
        {
            OnError(new ErrorEventArgs(ex, _progressHandler != null ? _progressHandler.Window : null, _mainThreadInvoker));
        }

        /// <summary>
        /// Every error counts and cancels the pattern. The counter is a plain increment, so
        /// concurrent errors may be undercounted.
        /// </summary>
        protected void OnError(ErrorEventArgs args)
        {
            _errorCount++;

            if (Error != null)
            {
                Error(this, args);
            }

            // Cancel may run while OnError is already inside Cancel (a Cancelled handler that
            // throws); the _cancelled flag is set first, so this does not recurse.
            Cancel();
        }

        protected void OnBeforeExecute()
        {
            if (BeforeExecute != null)
            {
                try
                {
                    BeforeExecute(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                    // OnError has already cancelled, so this call has no further effect.
                    Cancel();
                }
            }
        }

        protected void OnAfterExecute()
        {
            if (AfterExecute != null)
            {
                try
                {
                    AfterExecute(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
        }

        protected void OnCancelled()
        {
            if (Cancelled != null)
            {
                try
                {
                    Cancelled(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
            // Runs even when the Cancelled handler throws, so CancelledOrStopped always follows.
            OnCancelledOrStopped();
        }

        protected void OnStopped()
        {
            if (Stopped != null)
            {
                try
                {
                    Stopped(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
            OnCancelledOrStopped();
        }

        protected void OnCancelledOrStopped()
        {
            if (CancelledOrStopped != null)
            {
                try
                {
                    CancelledOrStopped(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
        }
        #endregion
    }
}
