/*
 * Serializable ApplicationException base for the IPC exceptions, with the usual constructors.
 * Derived types chain to it.
 */
using System;
using System.Runtime.Serialization;

namespace SelraNia.Client.Common.IPC.Exceptions
{
    [Serializable]
    public class BaseSerializableException : ApplicationException
    {
        public BaseSerializableException()
        {
        }

        public BaseSerializableException(string message)
            : base(message)
        {
        }

        public BaseSerializableException(string message, System.Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// The formatter uses this constructor to rebuild the exception on deserialization.
        /// </summary>
        public BaseSerializableException(SerializationInfo serializationInfo, StreamingContext context) :base(serializationInfo, context) {}
    }
}
