using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;
using Microsoft.Office.Interop.Outlook;

namespace SelraNia.Office.OutlookAddIn.Helpers
{
    /// <summary>
    /// Finding, opening and creating Outlook folders by name, path and id.
    /// </summary>
    internal static class OutlookFolderHelper
    {
        private const char PATH_SEPARATOR = '\\';

        /// <summary>
        /// The root folder of the user's own mailbox, set by the folder manager once it is known.
        /// </summary>
        internal static MAPIFolder PrimaryMailBox { get; set; }

        /// <summary>
        /// The first folder with this name (compared without regard to case) among the children of
        /// parent (a folder, or the namespace for the top-level folders), and with recursive also
        /// among their descendants; null when there is none or parent is null.
        /// </summary>
        internal static MAPIFolder FindFolder(string name, object parent, bool recursive)
        {
            Folders folders = parent is MAPIFolder ? ((MAPIFolder)parent).Folders
                            : parent is NameSpace ? ((NameSpace)parent).Folders : null;
            if (folders == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            foreach (MAPIFolder child in folders)
            {
                if (string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return child;
                }
            }

            if (recursive)
            {
                foreach (MAPIFolder child in folders)
                {
                    MAPIFolder found = FindFolder(name, child, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Every folder of the collection with this name; an empty list when there is none.
        /// </summary>
        internal static List<MAPIFolder> FindFolders(string name, Folders folders)
        {
            List<MAPIFolder> result = new List<MAPIFolder>();
            if (folders == null)
            {
                return result;
            }

            foreach (MAPIFolder folder in folders)
            {
                if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    result.Add(folder);
                }
            }
            return result;
        }

        /// <summary>
        /// The folder with this entry id in this store; null when it cannot be opened.
        /// </summary>
        internal static MAPIFolder GetFolderByID(_Application application, string entryID, string storeID)
        {
            try
            {
                return application.Session.GetFolderFromID(entryID, storeID);
            }
            catch (System.Exception ex)
            {
                Log.ClientLog.Debug(string.Format("Folder '{0}' not found in store '{1}'.", entryID, storeID), ex);
                return null;
            }
        }

        /// <summary>
        /// Walks a path of folder names ("Projects\Budget") below workingFolder, creating the
        /// folders that are missing, and returns the last one; an empty path gives workingFolder.
        /// </summary>
        internal static MAPIFolder CreateFolderRecursive(MAPIFolder workingFolder, string relativePath, long entityID)
        {
            MAPIFolder folder = workingFolder;
            if (folder == null || string.IsNullOrEmpty(relativePath))
            {
                return folder;
            }

            foreach (string name in relativePath.Split(new[] { PATH_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
            {
                MAPIFolder child = FindFolder(name, folder, false);
                if (child == null)
                {
                    Log.ClientLog.Debug(string.Format("Creating folder '{0}' under '{1}' for entity {2}.", name, folder.Name, entityID));
                    child = folder.Folders.Add(name, OlDefaultFolders.olFolderInbox);
                }
                folder = child;
            }

            return folder;
        }
    }
}
