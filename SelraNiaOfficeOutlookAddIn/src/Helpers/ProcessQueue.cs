using System;
using System.Collections.Generic;
using System.Threading;

namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// A first-in first-out queue shared by producers on any thread and one consumer thread that
    /// waits in Dequeue until an entry arrives. Disposing the queue wakes the consumer, which then
    /// gets the default value.
    /// </summary>
    internal class ProcessQueue<T> : IDisposable
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private bool _disposed;

        public int Count
        {
            get { lock (_queue) { return _queue.Count; } }
        }

        /// <summary>
        /// Entries enqueued after disposal are dropped.
        /// </summary>
        public void Enqueue(T entry)
        {
            lock (_queue)
            {
                if (_disposed)
                {
                    return;
                }

                _queue.Enqueue(entry);
                Monitor.Pulse(_queue);
            }
        }

        /// <summary>
        /// Blocks until an entry is queued or the queue is disposed.
        /// </summary>
        public T Dequeue()
        {
            lock (_queue)
            {
                while (_queue.Count == 0 && !_disposed)
                {
                    Monitor.Wait(_queue);
                }

                return _queue.Count > 0 ? _queue.Dequeue() : default(T);
            }
        }

        public void Dispose()
        {
            lock (_queue)
            {
                _disposed = true;
                _queue.Clear();
                Monitor.PulseAll(_queue);
            }
        }
    }
}
