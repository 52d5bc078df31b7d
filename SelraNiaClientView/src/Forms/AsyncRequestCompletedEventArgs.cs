/*
 * Reports how a background request ended: a success or failure status and a first-publish flag,
 * carried in event arguments that handlers of the matching delegate receive with the sender.
 */
using System;

namespace SelraNia.Client.View.Forms
{
    /// <summary>
    /// How a background save, publish or send ended.
    /// </summary>
    public enum AsyncRequestCompletionStatus
    {
        Success,
        Failure
    }

    public delegate void AsyncRequestCompletedEventHandler(object sender, AsyncRequestCompletedEventArgs args);

    public class AsyncRequestCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Public fields, so a handler can read or overwrite them.
        /// </summary>
        public AsyncRequestCompletionStatus Status;
        public bool FirstPublish;

        public AsyncRequestCompletedEventArgs(AsyncRequestCompletionStatus status, bool firstPublish)
        {
            Status = status;
            FirstPublish = firstPublish;
        }
    }
}
