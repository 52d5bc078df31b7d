/*
 * Exception that carries which RoleUnAuthorizedOperation was refused. It keeps that value across
 * serialization by writing it under the key "type" and reading it back in the protected
 * constructor.
 */
using System;
using System.Runtime.Serialization;

namespace SelraNia.Client.Common.Roles
{

    #region RoleUnAuthorizedException

    /// <summary>
    /// The custom exception
    /// </summary>
    /// <remarks>
    /// Inherits Exception as a BaseClass
    /// </remarks>
    [Serializable]
    public class RoleUnAuthorizedException : Exception, ISerializable
    {
        private RoleUnAuthorizedOperation type;

        public RoleUnAuthorizedOperation UnAuthorizedOperation
        {
            get { return type; }
            set { type = value; }
        }

        protected RoleUnAuthorizedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData; if it is missing, GetValue
            // throws during deserialization.
            UnAuthorizedOperation = (RoleUnAuthorizedOperation)info.GetValue("type", typeof(RoleUnAuthorizedOperation));
        }

        /// <summary>
        /// No message is passed, so Message is the base Exception default.
        /// </summary>
        public RoleUnAuthorizedException(RoleUnAuthorizedOperation unAuthorizedOperation)
        {
            type = unAuthorizedOperation;
        }


        #region ISerializable Members

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context){
            base.GetObjectData(info, context);
            info.AddValue("type", type);
        }

        #endregion
    }
    #endregion RoleUnAuthorizedException

}
