/*
 * Finds and creates Outlook folders and adjusts explorer windows for the dashboard folder.
 * CreateSelraNiaTodayFolder looks among the direct children of the Inbox's parent for the
 * ActionBox folder and creates it if it is absent. It then creates the dashboard folder inside
 * ActionBox and releases the COM folder references it holds. Every FolderExists and FindFolder
 * overload reduces to the private findFolder, which walks a Folders collection depth-first and
 * returns the first exact name match. Width and Height are static state that AddinModule sets at
 * startup and RefreshWindow reads.
 */
using SelraNia.Viewer.Logic;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace SelraNia.Viewer.ViewerAddin
{
    public static class OutlookHelpers
    {
        public const string SelraNiaDefaultFolder = "ActionBox";
        /// <summary>
        /// Not const, so the value can change at runtime; RefreshWindow, CreateSelraNiaTodayFolder
        /// and the path built in AddinModule all read its current value.
        /// </summary>
        public static string DashboardFolderName = "AB Today";

        /// <summary>
        /// The explorer width recorded at startup; 0 means unset, and in that case RefreshWindow
        /// does nothing.
        /// </summary>
        public static int Width { get; set; }


        public static int Height { get; set; }

        public static void RefreshWindow(Microsoft.Office.Interop.Outlook.Explorer outlookExplorer)
        {
            try
            {
                // A null explorer leaves the method without any change.
                if (outlookExplorer != null)
                {
                    var folder = outlookExplorer.CurrentFolder;
                    // Acts only when the window is not minimized, a width has been recorded and
                    // the current folder name matches the dashboard name exactly.
                    if (outlookExplorer.WindowState != Microsoft.Office.Interop.Outlook.OlWindowState.olMinimized
                        && Width > 0
                        && folder.Name == DashboardFolderName)
                    {
                        if (outlookExplorer.WindowState == Microsoft.Office.Interop.Outlook.OlWindowState.olNormalWindow)
                        {
                            // A normal window is briefly maximized, sized to the primary screen
                            // minus 10 pixels, moved to the top-left corner and then returned to
                            // the normal state.
                            outlookExplorer.WindowState = Microsoft.Office.Interop.Outlook.OlWindowState.olMaximized;
                            outlookExplorer.Width = Screen.PrimaryScreen.Bounds.Width - 10;
                            outlookExplorer.Height = Screen.PrimaryScreen.Bounds.Height - 10;
                            outlookExplorer.Top = 0;
                            outlookExplorer.Left = 0;
                            outlookExplorer.WindowState = Microsoft.Office.Interop.Outlook.OlWindowState.olNormalWindow;
                        }
                        else
                        {
                            // In any other state the width toggles between Width and Width+1. For
                            // example, with Width 1200, a 1200-wide window becomes 1201 and a
                            // later call sets it back to 1200.
                            outlookExplorer.Width = (outlookExplorer.Width == Width) ? Width + 1 : Width;
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged with their stack trace and not rethrown.
                Log.Modal.Error("SelraNia.Viewer.RefreshWindow:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

         





        public static void CreateSelraNiaTodayFolder(Microsoft.Office.Interop.Outlook._Application outlookApplication)
        {
            Log.Modal.Debug("Enter SelraNia.Viewer.CreateSelraNiaTodayFolder");
            Outlook.MAPIFolder folderActionBox = null;
            Outlook.MAPIFolder folderFolderSelraNiaTodayFolder = null;

            try
            {
                // The Inbox's parent folder is the container searched, so ActionBox is made a
                // sibling of the Inbox.
                var parent = outlookApplication.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox).Parent as Outlook.MAPIFolder;
                // Passing false limits the search to direct children, so an ActionBox deeper in
                // the tree is not reused.
                folderActionBox = FindFolder(SelraNiaDefaultFolder, parent, false);

                if (folderActionBox == null)
                {
                    Log.Modal.Debug("SelraNia.Viewer.CreateSelraNiaTodayFolder: ActionBox not exists create folder");
                    // Created with the Inbox folder type; the dashboard folder below is created
                    // the same way.
                    folderActionBox = parent.Folders.Add(SelraNiaDefaultFolder, OlDefaultFolders.olFolderInbox);
                }

                // Also checks direct children only, so an existing dashboard folder is left as it
                // is.
                if (!FolderExists(DashboardFolderName, folderActionBox, false))
                {
                    Log.Modal.Debug("SelraNia.Viewer.CreateSelraNiaTodayFolder: " + DashboardFolderName + " not exists create folder");
                    folderFolderSelraNiaTodayFolder = folderActionBox.Folders.Add(DashboardFolderName, OlDefaultFolders.olFolderInbox);

                }



            }
            catch (System.Exception ex)
            {
                Log.Modal.Error("SelraNia.Viewer.CreateSelraNiaTodayFolder: " + ex.Message + "\r\n" + ex.StackTrace);
            }
            finally
            {

                // The finally block runs whether creation succeeded or threw.
                if (folderActionBox != null)
                {
                    Marshal.ReleaseComObject(folderActionBox);
                    folderActionBox = null;
                }
                if (folderFolderSelraNiaTodayFolder != null)
                {
                    Marshal.ReleaseComObject(folderFolderSelraNiaTodayFolder);
                    // This clears folderActionBox, not folderFolderSelraNiaTodayFolder; that
                    // variable keeps its released reference until the method returns.
                    folderActionBox = null;
                }

            }
            Log.Modal.Debug("Exit SelraNia.Viewer.CreateSelraNiaTodayFolder");
        }

        /// <summary>
        /// The two-argument overloads search recursively; the three-argument ones let the caller
        /// choose.
        /// </summary>
        public static bool FolderExists(string folderName, Outlook.MAPIFolder container)
        {
            return FindFolder(folderName, container) != null;
        }

        public static bool FolderExists(string folderName, Outlook.NameSpace container)
        {
            return FindFolder(folderName, container) != null;
        }

        public static bool FolderExists(string folderName, Outlook.MAPIFolder container, bool seekMoreThatnOneLevel)
        {
            return FindFolder(folderName, container, seekMoreThatnOneLevel) != null;
        }

        public static bool FolderExists(string folderName, Outlook.NameSpace container, bool seekMoreThatnOneLevel)
        {
            return FindFolder(folderName, container, seekMoreThatnOneLevel) != null;
        }

        public static Outlook.MAPIFolder FindFolder(string folderName, Outlook.MAPIFolder container)
        {
            return FindFolder(folderName, container, true);
        }

        public static Outlook.MAPIFolder FindFolder(string folderName, Outlook.NameSpace container)
        {
            return FindFolder(folderName, container, true);
        }

        public static Outlook.MAPIFolder FindFolder(string folderName, Outlook.NameSpace container, bool seekMoreThatnOneLevel)
        {
            return findFolder(folderName, container.Folders, seekMoreThatnOneLevel);
        }

        public static Outlook.MAPIFolder FindFolder(string folderName, Outlook.MAPIFolder container, bool recursive)
        {
            return findFolder(folderName, container.Folders, recursive);
        }

        /// <summary>
        /// Chooses the path by the runtime type: a NameSpace or a MAPIFolder is searched, and any
        /// other object, including null, gives null.
        /// </summary>
        public static Outlook.MAPIFolder FindFolder(string folderName, object container, bool recursive)
        {
            Outlook.NameSpace nameSpace = container as Outlook.NameSpace;
            Outlook.MAPIFolder folder = container as Outlook.MAPIFolder;

            if (nameSpace != null)
                return findFolder(folderName, nameSpace.Folders, recursive);
            if (folder != null)
                return findFolder(folderName, folder.Folders, recursive);

            return null;
        }

        static Outlook.MAPIFolder findFolder(string folderName, Outlook.Folders container, bool seekMoreThatnOneLevel)
        {
            // The search is depth-first in collection order, so a folder's subtree is searched
            // before its later siblings and the first match in that order is returned.
            foreach (Outlook.MAPIFolder folder in container)
            {
                // String == compares ordinally and is case-sensitive, so "ab today" does not match
                // "AB Today".
                if (folder.Name == folderName)
                    return folder;

                // Checking Count first skips the recursive call for folders with no subfolders.
                if (seekMoreThatnOneLevel && folder.Folders.Count > 0)
                {
                    var test = findFolder(folderName, folder.Folders, seekMoreThatnOneLevel);
                    if (test != null)
                        return test;
                }
            }
            // An empty collection, or no match anywhere in it, gives null.
            return null;
        }
    }
}
