// Stands in for EO.Base.Runtime and EO.WebBrowser.Runtime (Essential Objects): the runtime
// settings are kept as given; there is no browser engine to apply them to.
using System.Collections.Generic;

namespace EO.Base
{
    public static class Runtime
    {
        /// <summary>Whether the engine runs in its own worker process (EOWP).</summary>
        public static bool EnableEOWP { get; set; }
    }
}

namespace EO.WebBrowser
{
    public static class Runtime
    {
        private static readonly List<string> s_licenses = new List<string>();

        public static string UILanguage { get; set; }

        public static string CachePath { get; set; }

        /// <summary>Accepts a licence key and records it; the stand-in has no trial to lift.</summary>
        public static void AddLicense(string license)
        {
            lock (s_licenses)
                s_licenses.Add(license);
        }
    }
}
