/*
 * Serializable exception for an operation the user cancelled, with constructors for no message, a
 * fixed cancellation message plus inner exception, or a custom message.
 */
using System;

namespace SelraNia.Client.Common.View
{
    [Serializable]
    public class UserCanceledException : Exception
    {
        public UserCanceledException() : base()
        { }

        public UserCanceledException(Exception innerEx):base("Operation cancelled by the user.", innerEx)
        {
        }

        public UserCanceledException(string message, Exception innerEx) : base(message, innerEx)
        {
        }
    }
}
