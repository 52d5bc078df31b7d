/*
 * Reports a command the client cannot run and carries a CommandUnavailableReason. The constructors
 * are protected, so instances come from Create, which picks the user message: ClientOffline gets
 * the offline text from Errors, and any other reason gets the general one.
 */
using System;
using System.Runtime.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Common.Commands
{
    [Serializable]
    public class CommandUnavailableException : ApplicationException
    {
        private CommandUnavailableReason m_reason;

        /// <summary>
        /// Passes a null message, so the ApplicationException default message applies.
        /// </summary>
        protected CommandUnavailableException(CommandUnavailableReason reason)
            :this(reason, null)
        {

        }

        protected CommandUnavailableException(CommandUnavailableReason reason, string message) 
            : base(message)
        {
            m_reason = reason;
        }

        protected CommandUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

        public static CommandUnavailableException Create(CommandUnavailableReason reason)
        {
            return Create(reason, null);
        }

        public static CommandUnavailableException Create(CommandUnavailableReason reason, Exception inner)
        {
            string message = Errors.ErrorCommandUnavailable;

            if (reason == CommandUnavailableReason.ClientOffline)
                message = Errors.ErrorCommandUnavailableClientOffline;

            return new CommandUnavailableException(reason, message);
        }

        public CommandUnavailableReason Reason
        {
            get { return m_reason; }
        }
    }
}
