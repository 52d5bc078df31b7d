namespace SelraNia.Client.Web
{
    /// <summary>
    /// The FieldAPI
    /// </summary>
    public class FieldAPI
    {
        #region Instance

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The Instance.</value>
        [System.Diagnostics.DebuggerNonUserCode]
        public static SelraNia.Client.Web.WSFieldAPI.FieldAPI Instance
        {
            get
            {
                // Cached per thread by ServerAPI. Each thread has its own client, which is
                // configured on first use and has its timeout refreshed on every read.
                return ServerAPI.GetWS<SelraNia.Client.Web.WSFieldAPI.FieldAPI>();
            }
        }

        #endregion
    }
}
