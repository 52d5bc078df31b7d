/*
 * Exception type with message and inner-exception constructors; it adds no members beyond those of
 * Exception.
 */
using System;

using SelraNia.Common.Logging;

namespace SelraNia.Common.Meeting
{
    public class ExistingItemException : Exception
    {
        public ExistingItemException(string message) : base(message)
        { }

        public ExistingItemException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
