/*
 * Runs a producer-consumer job on two background threads. A retriever thread calls the supplied
 * retriever delegate, while batches passed to AppendToQueue are queued and a processor thread
 * dequeues them one at a time for the process delegate. Initialize must come first: it validates
 * the parameters, copies them into the base class settings and creates the threads, and Validate
 * throws if it was skipped. One AutoResetEvent wakes the processor on each new batch, on the end
 * of retrieval, and on Cancel or Stop. OptimizeBatchSize lets callers scale the batch size toward
 * a target request time.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

namespace SelraNia.Client.Logic.Patterns
{
    public class DataRetrieverProcessorPattern<TData> : WorkersWithProgressPattern
    {
        /// <summary>
        /// Signature of the per-batch callback run on the processor thread; one queued TData item
        /// is one batch.
        /// </summary>
        public delegate void BatchDelegate(TData batch);

        /// <summary>
        /// Settings consumed by Initialize, which calls Validate on them before using any value.
        /// </summary>
        public class PatternParams
        {
            public MethodInvoker DataRetrieverDelegate = null;
            public BatchDelegate ProcessBatchDelegate = null;
            public bool ShowProgressDialog = false;
            public ISynchronizeInvoke MainThreadInvoker;
            public string ProgressDialogCaption = String.Empty;
            public string ProgressDialogText = String.Empty;
            public bool EnableCancel = false;
            public bool EnableStop = false;

            /// <summary>
            /// Batch sizes are counts; OptimalBatchTime is the target duration in milliseconds that
            /// OptimizeBatchSize compares against.
            /// </summary>
            public int InitialBatchSize = 10;
            public int MinBatchSize = 1;
            public int MaxBatchSize = 100;
            public int OptimalBatchTime = 1000;

            /// <summary>
            /// Checks run in order and the first failure throws: each size and the target time must
            /// be at least 1, Initial must lie within Min..Max, Min must not exceed Max, and both
            /// delegates must be set. The defaults (10 within 1..100, 1000 ms) pass apart from the
            /// delegates.
            /// </summary>
            public void Validate()
            {
                if (InitialBatchSize < 1)
                {
                    throw new ArgumentOutOfRangeException("InitialBatchSize");
                }
                else if (MinBatchSize < 1)
                {
                    throw new ArgumentOutOfRangeException("MinBatchSize");
                }
                else if (MaxBatchSize < 1)
                {
                    throw new ArgumentOutOfRangeException("MaxBatchSize");
                }
                else if (OptimalBatchTime < 1)
                {
                    throw new ArgumentOutOfRangeException("OptimalBatchTime");
                }

                if (InitialBatchSize < MinBatchSize || InitialBatchSize > MaxBatchSize)
                {
                    throw new ArgumentOutOfRangeException("InitialBatchSize");
                }
                else if (MinBatchSize > MaxBatchSize)
                {
                    throw new ArgumentOutOfRangeException("MaxBatchSize");
                }

                if (DataRetrieverDelegate == null)
                {
                    throw new ArgumentNullException("DataRetrieverDelegate");
                }
                else if (ProcessBatchDelegate == null)
                {
                    throw new ArgumentNullException("DataProcessorDelegate");
                }
            }
        }

        /// <summary>
        /// Set by Initialize and read afterwards by both worker threads and by OptimizeBatchSize.
        /// </summary>
        protected PatternParams _params = null;
        
        protected Thread _dataRetrieverThread;
        protected Thread _dataProcessorThread;

        /// <summary>
        /// Starts at InitialBatchSize and changes only through OptimizeBatchSize; this class only
        /// stores it, and callers read it through CurrentBatchSize.
        /// </summary>
        protected int _currentBatchSize = 0;
        public int CurrentBatchSize
        {
            get { return _currentBatchSize; }
        }

        /// <summary>
        /// Set by the retriever thread in its finally block; once it is true and the queue is
        /// empty, the processor loop exits.
        /// </summary>
        protected bool _dataRetrievingCompleted = false;

        /// <summary>
        /// The queue is guarded by _dataQueueLock. The AutoResetEvent releases one WaitForData call
        /// per Set and stays signaled if nobody is waiting, so a Set that lands between the
        /// processor's emptiness check and its wait is not lost.
        /// </summary>
        protected Queue<TData> _dataQueue;
        protected object _dataQueueLock;
        protected AutoResetEvent _dataQueueWaitHandle;
        
        protected bool _initialized = false;

        public DataRetrieverProcessorPattern()
        {
            _dataQueue = new Queue<TData>();
            _dataQueueWaitHandle = new AutoResetEvent(false);
            _dataQueueLock = new object();
        }

        /// <summary>
        /// Validation happens before anything is assigned, so a failed Validate leaves the object
        /// uninitialized. The two threads are created here but not started.
        /// </summary>
        public void Initialize(PatternParams parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            parameters.Validate();
            
            _params = parameters;
            ShowProgressDialog = _params.ShowProgressDialog;
            MainThreadInvoker = _params.MainThreadInvoker;
            _currentBatchSize = _params.InitialBatchSize;
            ProgressDialogCaption = _params.ProgressDialogCaption;
            ProgressDialogText = _params.ProgressDialogText;
            EnableCancel = _params.EnableCancel;
            EnableStop = _params.EnableStop;

            CreateWorkerThreads();

            _initialized = true;
        }

        /// <summary>
        /// Signals the event after the base interrupt so a processor blocked in WaitForData wakes,
        /// sees Interrupted and leaves its loop; the base interrupt lock keeps both steps together.
        /// </summary>
        public override void Cancel()
        {
            lock (_interruptLock)
            {
                base.Cancel();
                _dataQueueWaitHandle.Set();
            }
        }

        /// <summary>
        /// Same wake-up as Cancel, applied after the base Stop.
        /// </summary>
        public override void Stop()
        {
            lock (_interruptLock)
            {
                base.Stop();
                _dataQueueWaitHandle.Set();
            }
        }

        /// <summary>
        /// Enqueues under the lock, then signals outside it; the processor only ever sees batches
        /// passed through here.
        /// </summary>
        public void AppendToQueue(TData data)
        {
            lock (_dataQueueLock)
            {
                _dataQueue.Enqueue(data);
            }

            _dataQueueWaitHandle.Set();
        }

        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException on an empty queue; ProcessData calls this
        /// only after IsDataAvailable returned true.
        /// </summary>
        public TData RemoveFromQueue()
        {
            lock (_dataQueueLock)
            {
                return _dataQueue.Dequeue();
            }
        }

        /// <summary>
        /// Scales the current size by OptimalBatchTime divided by the last duration, rounds, and
        /// clamps to Min..Max, returning true only if the size changed. Example: target 1000 ms,
        /// last request 2000 ms, size 10 gives 10 * 0.5 = 5; a 250 ms request gives 40. A zero
        /// duration makes the factor infinite, which clamps to MaxBatchSize. Math.Round rounds
        /// halves to even, so 2.5 becomes 2.
        /// </summary>
        public bool OptimizeBatchSize(TimeSpan lastRequestTime)
        {
            double sizeModificator = Convert.ToDouble(_params.OptimalBatchTime) / lastRequestTime.TotalMilliseconds;
            int newBatchSize = Convert.ToInt32(Math.Max(_params.MinBatchSize, Math.Min(_params.MaxBatchSize, Math.Round(_currentBatchSize * sizeModificator))));

            if (newBatchSize < _params.MinBatchSize)
            {
                newBatchSize = _params.MinBatchSize;
            }
            else if (newBatchSize > _params.MaxBatchSize)
            {
                newBatchSize = _params.MaxBatchSize;
            }

            if (newBatchSize != _currentBatchSize)
            {
                _currentBatchSize = newBatchSize;
                return true;
            }

            return false;
        }

        protected bool IsDataAvailable()
        {
            lock (_dataQueueLock)
            {
                return _dataQueue.Count >= 1;
            }
        }

        protected void WaitForData()
        {
            _dataQueueWaitHandle.WaitOne();
        }

        /// <summary>
        /// Runs on the retriever thread. Errors go to OnError instead of ending the thread, and the
        /// finally block marks completion and signals the event after success or failure, so the
        /// processor is woken once retrieval ends.
        /// </summary>
        private void RetrieveData()
        {
            try
            {
                _params.DataRetrieverDelegate();
            }
            catch (Exception err)
            {
                OnError(err);
            }
            finally
            {
                _dataRetrievingCompleted = true;
                _dataQueueWaitHandle.Set();
            }
        }

        /// <summary>
        /// Runs on the processor thread. Each pass checks Interrupted first, so Cancel or Stop ends
        /// the loop even with batches still queued. Otherwise it processes one batch, exits if
        /// retrieval has finished and the queue is empty, or blocks until the next signal. An
        /// exception from one batch goes to OnError and the loop moves on to the next.
        /// </summary>
        private void ProcessData()
        {
            while (true)
            {
                if (Interrupted)
                {
                    break;
                }

                if (IsDataAvailable())
                {
                    TData data = RemoveFromQueue();

                    try
                    {
                        _params.ProcessBatchDelegate(data);
                    }
                    catch (Exception err)
                    {
                        OnError(err);
                    }
                }
                else if (_dataRetrievingCompleted)
                {
                    // Rechecks the queue after reading the completion flag: a batch appended
                    // between the first check and the flag read keeps the loop going and is
                    // processed on the next pass.
                    if (!IsDataAvailable())
                    {
                        break;
                    }
                }
                else
                {
                    WaitForData();
                }
            }
        }

        /// <summary>
        /// Both threads are background threads, so they do not keep the process alive; here they
        /// are only built and added to _workerThreads, not started.
        /// </summary>
        private void CreateWorkerThreads()
        {
            _workerThreads = new List<Thread>(2);

            _dataRetrieverThread = new Thread(new ThreadStart(RetrieveData));
            _dataRetrieverThread.Name = "DataRetriever";
            _dataRetrieverThread.IsBackground = true;
            _workerThreads.Add(_dataRetrieverThread);

            _dataProcessorThread = new Thread(new ThreadStart(ProcessData));
            _dataProcessorThread.Name = "DataProcessor";
            _dataProcessorThread.IsBackground = true;
            _workerThreads.Add(_dataProcessorThread);
        }

        /// <summary>
        /// Adds to the base checks the rule that Initialize ran before execution.
        /// </summary>
        protected override void Validate()
        {
            base.Validate();

            if (!_initialized)
            {
                throw new Exception("The 'Initialize' method must be called before execution.");
            }
        }
    }
}
