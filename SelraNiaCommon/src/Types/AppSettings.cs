namespace SelraNia.Common.Types
{
    /// <summary>
    /// Container for web.config/app.config names
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// SelraNia server url
        /// </summary>
        public static readonly string[] APP_SETTINGS_WEB_URL = { "SelraNia.Server", "WebUrl" };
    }
}
