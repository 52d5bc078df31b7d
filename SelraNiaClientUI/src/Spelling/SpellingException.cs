using System;

namespace SelraNia.Client.UI.Spelling
{
    /// <summary>
    /// Represents a spelling check exception.
    /// </summary>
    [Serializable]
    public class SpellingException : ApplicationException
    {
        /// <summary>
        /// Set once by each constructor; defaults to SpellingError.Unexpected when not given.
        /// </summary>
        private readonly SpellingError error;

        /// <overloads>
        /// Initializes a new instance of the SpellingException class. 
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the SpellingException class.
        /// </summary>
        public SpellingException() : this(SpellingError.Unexpected)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SpellingException class with a 
        /// specified error level.
        /// </summary>
        /// <param name="error">The SpellingError that is the reason for the exception.</param>
        public SpellingException(SpellingError error)
        {
            this.error = error;
        }

        /// <summary>
        /// Initializes a new instance of the SpellingException class with a 
        /// specified message explaining the reason for the exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public SpellingException(string message) : this(message, SpellingError.Unexpected)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SpellingException class with a 
        /// specified message and error level explaining the reason for the exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="error">The SpellingError that is the reason for the exception.</param>
        public SpellingException(string message, SpellingError error) : base(message)
        {
            this.error = error;
        }

        /// <summary>
        /// Initializes a new instance of the SpellingException class with a 
        /// specified error message and a reference to the inner exception 
        /// that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, 
        /// or a Nothing reference if no inner exception is specified.</param>
        public SpellingException(string message, Exception innerException) : this(message, innerException, SpellingError.Unexpected)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SpellingException class with a 
        /// specified error message, specified error level and a reference to the 
        /// inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception, 
        /// or a Nothing reference if no inner exception is specified.</param>
        /// <param name="error">The SpellingError that is the reason for the exception.</param>
        public SpellingException(string message, Exception innerException, SpellingError error) : base(message, innerException)
        {
            this.error = error;
        }

        /// <summary>
        /// Gets the SpellingError that is the reason for the exception.
        /// </summary>        
        public SpellingError Error
        {
            get { return this.error; }
        }
    }
}
