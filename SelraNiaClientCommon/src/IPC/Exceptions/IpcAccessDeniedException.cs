/*
 * Serializable exception that carries only a message; the second constructor exists so it can be
 * deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace SelraNia.Client.Common.IPC.Exceptions
{
    [Serializable]
    public class IpcAccessDeniedException : BaseSerializableException
    {
        public IpcAccessDeniedException(string message)
            : base(message)
        {
        }

        public IpcAccessDeniedException(SerializationInfo serializationInfo, StreamingContext context) : base (serializationInfo, context) { }
    }
}
