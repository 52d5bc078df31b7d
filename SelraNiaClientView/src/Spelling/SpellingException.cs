/*
 * Spell-checking exception carrying a SpellingError code; constructors given no code use
 * SpellingError.Unexpected.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SpellingError = SelraNia.Client.UI.Spelling.SpellingError;

namespace SelraNia.Client.View.Spelling
{
    /// <summary>
    /// Represents an error that occurs during spell checking.
    /// </summary>
    [Serializable]
    public class SpellingException : ApplicationException
    {
        /// <summary>
        /// Set once by whichever constructor runs and read back through Error.
        /// </summary>
        private readonly SpellingError error;

        public SpellingException()
            : this(SpellingError.Unexpected)
        {
        }

        /// <summary>
        /// Passes no message, so the base class supplies its default message.
        /// </summary>
        public SpellingException(SpellingError error)
        {
            this.error = error;
        }

        public SpellingException(String message)
            : this(message, SpellingError.Unexpected)
        {
        }

        public SpellingException(String message, SpellingError error)
            : base(message)
        {
            this.error = error;
        }

        /// <summary>
        /// Chains to the three-argument constructor so the inner exception is kept alongside the
        /// Unexpected code.
        /// </summary>
        public SpellingException(String message, Exception innerException)
            : this(message, innerException, SpellingError.Unexpected)
        {
        }

        public SpellingException(String message, Exception innerException, SpellingError error) : base(message, innerException)
        {
            this.error = error;
        }

        /// <summary>
        /// Lets catch blocks branch on the error category instead of parsing Message.
        /// </summary>
        public SpellingError Error
        {
            get { return error; }
        }
    }
}
