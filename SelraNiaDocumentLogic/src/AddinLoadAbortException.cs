/*
 * Exception carrying a read-only flag fixed at construction; the shorter constructors pass a null
 * message and null inner exception down the chain to the full constructor, which stores the flag.
 */
using System;

namespace SelraNia.Document.Logic
{
    public class AddinLoadAbortException : ApplicationException
    {
        private bool _publishError = false;
        public bool PublishError
        {
            get { return _publishError; }
        }

        public AddinLoadAbortException(bool publishError)
            : this(publishError, null)
        {
        }

        public AddinLoadAbortException(bool publishError, string message)
            : this(publishError, message, null)
        {
        }

        /// <summary>
        /// Every constructor ends here, so this is the only place the flag is set.
        /// </summary>
        public AddinLoadAbortException(bool publishError, string message, Exception inner)
            : base(message, inner)
        {
            this._publishError = publishError;
        }
    }
}
