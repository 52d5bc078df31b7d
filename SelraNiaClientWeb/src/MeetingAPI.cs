namespace SelraNia.Client.Web
{
    /// <summary>
    /// The MeetingAPI
    /// </summary>
    public class MeetingAPI
    {
        #region Instance

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The Instance.</value>
        [System.Diagnostics.DebuggerNonUserCode]
        public static SelraNia.Client.Web.WSMeetingAPI.MeetingAPI Instance
        {
            get
            {
                // Cached per thread by ServerAPI. Each thread has its own client, which is
                // configured on first use and has its timeout refreshed on every read.
                return ServerAPI.GetWS<SelraNia.Client.Web.WSMeetingAPI.MeetingAPI>();
            }
        }

        #endregion
    }
}
