using System;

namespace SelraNia.Common.Meeting
{
    /// <summary>
    /// A VSTORequiredException is thrown if a VSTO enhanced Document like a Meeting is opened by a client that does not have VSTO installed.
    /// </summary>
    public class VSTORequiredException : Exception
    {
        /// <summary>
        /// Standard exception constructors forwarding to Exception.
        /// </summary>
        public VSTORequiredException(string message, Exception inner) : base(message, inner)
        { }

        public VSTORequiredException(string message) : base(message)
        { }

        public VSTORequiredException() : base()
        { }

    }

}
