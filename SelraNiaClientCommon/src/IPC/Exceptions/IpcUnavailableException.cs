using System;
using System.Runtime.Serialization;
using System.Text;
using SelraNia.Client.Common.Commands;
using Errors = SelraNia.Shared.Resources.Messages.Errors;

namespace SelraNia.Client.Common.IPC.Exceptions
{
    /// <summary>
    /// Carries an IpcUnavailableReason together with a message chosen from it.
    /// </summary>
    [Serializable]
    public class IpcUnavailableException : BaseSerializableException, ISerializable 
    {
        private IpcUnavailableReason m_reason;

        /// <summary>
        /// Gets the reason for unavailability.
        /// </summary>
        /// <value>The reason.</value>
        public IpcUnavailableReason Reason { get {return m_reason;}}

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcUnavailableException"/> class.
        /// </summary>
        public IpcUnavailableException()
        {}
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IpcUnavailableException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public IpcUnavailableException(string message)
            : base(message)
        {}
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IpcUnavailableException"/> class.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <param name="message">The message.</param>
        protected IpcUnavailableException(IpcUnavailableReason reason, string message)
            : base(message)
        {
            m_reason = reason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcUnavailableException"/> class. Used internally by .Net runtime.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected IpcUnavailableException(SerializationInfo info, StreamingContext context)
            : base(info.GetString("Message"))
        {
            // Restores only the message and the reason. It reads the "Message" key written by the
            // base GetObjectData and the "m_reason" key written below.
            m_reason = (IpcUnavailableReason)info.GetValue("m_reason", typeof(IpcUnavailableReason));
        }

        /// <summary>
        /// Creates the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns>A new instance of the IpcUnavailableException class.</returns>
        public static IpcUnavailableException Create(IpcUnavailableReason reason)
        {
            // The same as passing a null inner exception.
            return Create(reason, null);
        }
        
        /// <summary>
        /// Creates the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <param name="inner">The inner.</param>
        /// <returns>A new instance of the IpcUnavailableException class.</returns>
        public static IpcUnavailableException Create(IpcUnavailableReason reason, Exception inner)
        {
            // Any reason not listed below keeps the generic command-unavailable message.
            string message = Errors.ErrorCommandUnavailable;

            switch (reason)
            {
                case IpcUnavailableReason.NetworkTimeout:
                    message = Errors.ErrorIpcUnavailableServerTimeOut;
                    break;
                case IpcUnavailableReason.NetworkError:
                    message = Errors.ErrorIpcUnavailableNetworkError;
                    break;
                case IpcUnavailableReason.ServerTimeoutWithAttachments:
                    message = Errors.ErrorIpcUnavailableServerTimeOutWithAttachments;
                    break;
            }
            // The constructor that takes a reason is protected, so outside code gets a reason only
            // through Create. The public constructors leave Reason at the enum's default value.
            return  new IpcUnavailableException(reason, message);
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="info"/> parameter is a null reference (Nothing in Visual Basic).
        ///   </exception>
        /// <exception cref="T:System.Security.SecurityException">
        /// The caller does not have the required permission.
        ///   </exception>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Key names must match the deserialization constructor: the base writes "Message", and
			// this adds "m_reason".
			base.GetObjectData (info, context);
			info.AddValue("m_reason", m_reason);
		}
    }
}
