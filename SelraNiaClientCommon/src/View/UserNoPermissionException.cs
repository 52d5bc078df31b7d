/*
 * Exception for a user without permission on an item. Its message comes from the shared
 * ErrorNoPermission resource. The protected constructor and GetObjectData let it round-trip
 * through serialization.
 */
using System;
using System.Security;
using System.Runtime.Serialization;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.View
{
    [Serializable]
    public class UserNoPermissionException : Exception, ISerializable
    {
        protected UserNoPermissionException(SerializationInfo info, StreamingContext context)
            :
            base(info, context)
        {
        }

        /// <summary>
        /// The error is logged at construction, so every instance created logs once, even if it is
        /// never thrown.
        /// </summary>
        public UserNoPermissionException(Int64 userId, Int64 docId)
            : base(Errors.ErrorNoPermission)
        {
            Log.ClientLog.Error("The user: " + userId + " has no permissions for item: " + docId);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
