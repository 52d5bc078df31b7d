using System;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents an errors thrown while working with exit points.
    /// </summary>
    public class ExitPointException : ApplicationException
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitPointException"/> class.
        /// </summary>
        public ExitPointException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitPointException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <exception cref="ArgumentNullException"><paramref name="message"/> is null.</exception>
        public ExitPointException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitPointException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        /// <exception cref="ArgumentNullException"><paramref name="message"/> is null.</exception>
        public ExitPointException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion

    }
}
