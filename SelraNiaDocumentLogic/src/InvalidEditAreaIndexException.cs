using System;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Thrown when bookmark's index in collection property does not points 
    /// to bookmark collection.
    /// </summary>
    [Serializable]
    public class InvalidEditAreaIndexException : ApplicationException
    {
        /// <summary>
        /// Creates a new instance of <see cref="InvalidEditAreaIndexException"/>.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerEx">Inner exception.</param>
        public InvalidEditAreaIndexException(string message, Exception innerEx)
            : base(message, innerEx)
        {
        }
        /// <summary>
        /// Creates a new instance of <see cref="InvalidEditAreaIndexException"/>.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public InvalidEditAreaIndexException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Creates a new instance of <see cref="InvalidEditAreaIndexException"/>.
        /// </summary>
        public InvalidEditAreaIndexException()
        {
        }
    }
}
