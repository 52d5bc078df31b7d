#region Using Directives

using System;

#endregion

namespace SelraNia.Common.ServerAvailability
{
    /// <summary>
    /// Server availability exception.
    /// </summary>
    [Serializable]
    public class ServerAvailabilityException : Exception
    {
        #region Constructor

        /// <summary>
		/// Initialize Constructor of <see cref="ServerAvailabilityException"/> .
		/// </summary>
        public ServerAvailabilityException()
            : base() { }

        /// <summary>
        /// Initialize Constructor of <see cref="ServerAvailabilityException"/> .
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception</param>
        public ServerAvailabilityException(string message)
            : base(message) { }

        #endregion

    }
}
