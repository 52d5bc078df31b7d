/*
 * Centralizes throwing. Each ThrowPreqException overload builds the matching PreqException
 * constructor form and throws it, and Throw raises a plain Exception. Every method ends by
 * throwing, so a call never returns to its caller.
 */
using System;

namespace SelraNia.Client.Utilities.Library
{
    static class ThrowHelper
    {
        /// <summary>
        /// Goes through the two-argument form with a null inner exception, as the ping message in
        /// ServerTester does.
        /// </summary>
        internal static void ThrowPreqException(string message)
        {
            ThrowPreqException(message, null);
        }

        internal static void ThrowPreqException(string message, Exception innerException)
        {
            throw new PreqException(message, innerException);
        }

        internal static void ThrowPreqException(string message, PreqErrorCode errorCode, Exception innerException)
        {
            throw new PreqException(message, errorCode, innerException);
        }

        internal static void ThrowPreqException(string message, PreqErrorCode errorCode, PreqExceptionDetails preqDetails, Exception innerException)
        {
            throw new PreqException(message, errorCode, preqDetails, innerException);
        }

        /// <summary>
        /// Most calls sit inside tester try blocks, whose catch wraps this Exception as the inner
        /// exception of a PreqException.
        /// </summary>
        internal static void Throw(string message)
        {
            Throw(new Exception(message));
        }

        internal static void Throw(Exception ex)
        {
            throw ex;
        }
    }
}
