/*
 * Defines the exception the testers raise. It wraps an inner exception and can also carry a
 * PreqErrorCode and a PreqExceptionDetails object that holds the minimum values a failed check
 * wanted. Both extras are fixed at construction and are read-only afterwards.
 */
using System;

namespace SelraNia.Client.Utilities.Library
{
    public class PreqException : Exception
    {
        #region Members

        private PreqErrorCode errorCode;

        private PreqExceptionDetails preqDetails;
        #endregion Members

        #region Properties

        public PreqErrorCode ErrorCode
        {
            get { return errorCode; }
        }

        public PreqExceptionDetails PreqDetails
        {
            get { return preqDetails; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// With this overload ErrorCode keeps the enum's default value and PreqDetails stays null;
        /// ThrowHelper's message-only and message-plus-inner forms both land here.
        /// </summary>
        public PreqException(string message, Exception innerExcpetion) : base(message, innerExcpetion) { }

        public PreqException(string message, PreqErrorCode errorCode, Exception innerExcpetion)
            : base(message, innerExcpetion)
        {
            this.errorCode = errorCode;
        }

        public PreqException(string message, PreqErrorCode errorCode, PreqExceptionDetails preqDetails, Exception innerExcpetion)
            : base(message, innerExcpetion)
        {
            this.errorCode = errorCode;
            this.preqDetails = preqDetails;
        }
        #endregion Constructors
    }
}
