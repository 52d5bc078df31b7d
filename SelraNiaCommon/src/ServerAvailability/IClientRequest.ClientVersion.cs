namespace SelraNia.Common.ServerAvailability
{
    using System;
    using System.Web;
    using System.Net;

    /// <summary>
    /// Interface decalration for CosntantAvailiablity class
    /// </summary>
    public partial interface IClientRequest
    {
        /// <summary>
        /// Sets the Client version to the HTTP Web Request.
        /// </summary>
        /// <param name="request">HTTP Web Request</param>
        void SetClientVersion(WebRequest request, Version version);

        /// <summary>
        /// Gets the client version requesting from Browser.
        /// </summary>
        /// <param name="request">HttpRequest</param>
        /// <returns>Client version number</returns>
        Version GetClientVersion(HttpRequest request);

        /// <summary>
        /// Gets the client version requesting from Offline Client.
        /// </summary>
        /// <returns>Client version number</returns>
        Version GetClientVersion();
    }
}
