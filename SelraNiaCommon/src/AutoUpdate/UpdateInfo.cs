using System;
using System.IO;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.AutoUpdate
{
    /// <summary>
    /// An update as the server lists it: its code name, version and where its setup file lies,
    /// on the web (http/https) or on a file share.
    /// </summary>
    public class UpdateInfo
    {
        public UpdateInfo(UpdatesDataSet.ABUpdatesRow row)
        {
            CodeName = row.CodeName;
            Version = row.Version;
            UpdateUri = new Uri(row.Location);
        }

        public string CodeName { get; private set; }

        public string Version { get; private set; }

        public Uri UpdateUri { get; private set; }

        public bool LocatedOnWeb
        {
            get { return UpdateUri.Scheme == Uri.UriSchemeHttp || UpdateUri.Scheme == Uri.UriSchemeHttps; }
        }

        public string SetupFileName
        {
            get { return Path.GetFileName(UpdateUri.LocalPath); }
        }
    }
}
