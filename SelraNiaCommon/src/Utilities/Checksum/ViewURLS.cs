/*
 * Builds links to attachment, sub-item and process explorer pages under a given site path. Each
 * overload without a source uses RequestSource.Office, compactMode becomes 1 or 0, and every URL
 * gets a trailing ticks parameter from the current time.
 */
using System;
using SelraNia.Common.Helpers;

namespace SelraNia.Common.Utilities.Checksum
{

    public static class ViewURLs
    {
        /// <summary>
        /// webSitePath is placed straight before "Views/" or "Enhancements/" with no separator
        /// added, so it needs its own trailing slash.
        /// </summary>
        private const string ATTACHMENT_VIEW_FORMAT = "{0}Views/AttachmentView.aspx?userID={1}&docID={2}&compactmode={3}&source={4}";
        private const string PROCESS_EXPLORER_FORMAT = "{0}Views/SubItemView.aspx?userID={1}&docID={2}&compactmode={3}&source={4}";
        private const string GRAPHICAL_PROCESS_EXPLORER_FORMAT = "{0}Enhancements/ProcessExplorer.aspx?SID={1}&CompactMode={2}&source={3}";


        public static string GetAttachmentViewUrl(string webSitePath, long userId, long docId, bool compactMode)
        {
            return GetAttachmentViewUrl(webSitePath, userId, docId, compactMode, RequestSource.Office);
        }

        /// <summary>
        /// The source enum is written by its name, for example source=Office.
        /// </summary>
        public static string GetAttachmentViewUrl(string webSitePath, long userId, long docId, bool compactMode, RequestSource source)
        {
            return FormatUrl(ATTACHMENT_VIEW_FORMAT, webSitePath, userId, docId, BoolToByte(compactMode), source);
        }

        public static string GetProcessExplorerURL(string webSitePath, long userId, long docId, bool compactMode)
        {
            return GetProcessExplorerURL(webSitePath, userId, docId, compactMode, RequestSource.Office);
        }

        public static string GetProcessExplorerURL(string webSitePath, long userId, long docId, bool compactMode, RequestSource source)
        {
            return FormatUrl(PROCESS_EXPLORER_FORMAT, webSitePath, userId, docId, BoolToByte(compactMode), source);
        }

        public static string GetGraphicProcessExplorerURL(string webSitePath, string sessionId, bool compactMode)
        {
            return GetGraphicProcessExplorerURL(webSitePath, sessionId, compactMode, RequestSource.Office);
        }

        public static string GetGraphicProcessExplorerURL(string webSitePath, string sessionId, bool compactMode, RequestSource source)
        {
            // This page takes a session id instead of user and document ids, so its format uses
            // only placeholders {0} to {3}.
            return FormatUrl(GRAPHICAL_PROCESS_EXPLORER_FORMAT, webSitePath, sessionId, BoolToByte(compactMode), source);
        }

        private static string FormatUrl(string format, params object[] args)
        {
            // Appending DateTime.Now.Ticks makes URLs built at different moments differ even when
            // all other arguments match.
            return String.Format(format, args) + "&ticks=" + DateTime.Now.Ticks;
        }

        private static byte BoolToByte(bool b)
        {
            if (b)
                return 1;

            return 0;
        }
    }
}
