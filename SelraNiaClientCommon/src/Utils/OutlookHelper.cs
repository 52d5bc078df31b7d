/*
 * Drives Outlook through COM: it opens a compose window prefilled from a MailItemDetails, reads a
 * numeric ID held in a named property of each selected mail, and saves dragged mail or appointment
 * items as .msg files in a new temp folder. Each public method creates its own OutlookApplication
 * wrapper in a using block, so the application reference is released when the method returns.
 * MAPIUtils and Redemption sessions are cached per managed thread in two static dictionaries
 * guarded by locks. They are created lazily the first time that thread asks for them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using Outlook = Microsoft.Office.Interop.Outlook;
using SelraNia.Common.Logging;
using Interop.Redemption;
using System.Threading;
using System.Xml;


namespace SelraNia.Client.Common.Utils
{
    public class OutlookHelper
    {
        /// <summary>
        /// Dictionary of a MAPIUtils per thread ID
        /// </summary>
        private static Dictionary<int, MAPIUtils> m_mapiUtilsByThreadID = new Dictionary<int, MAPIUtils>();

        /// <summary>
        /// Dictionary of a RdoSession per thread ID
        /// </summary>
        private static Dictionary<int, RDOSessionClass> m_rdoSessionByThreadID = new Dictionary<int, RDOSessionClass>();

        /// <summary>
        /// Wraps an outlook application instance and disposes it properly
        /// </summary>
        private class OutlookApplication : IDisposable
        {
            /// <summary>
            /// Null after Dispose, and OutlookInstance then returns null, so the wrapper is only
            /// usable inside its using block.
            /// </summary>
            private Outlook.Application app;
            public Outlook.Application OutlookInstance
            {
                get
                {
                    return app;
                }
            }

            public OutlookApplication()
            {
                // Creating the ApplicationClass coclass goes through COM activation, and this
                // reference is released only by Dispose.
                app = new Outlook.ApplicationClass();
            }

            #region IDisposable Members

            public void Dispose()
            {
                if (app != null)
                {
                    // Releasing the runtime callable wrapper drops this side's COM reference at
                    // once instead of waiting for garbage collection. Nulling the field makes a
                    // second Dispose do nothing.
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
            }

            #endregion
        }


        /// <summary>
        /// Property-set GUID that GetCurrentSelectedMailItemsIDs passes, with the name "ABMID", to
        /// resolve the named property's tag on each selected mail.
        /// </summary>
        private const string PS_PUBLIC_STRINGS = "{00020329-0000-0000-C000-000000000046}";

        /// <summary>
        /// Builds a new mail item from details and opens it in a compose window. To, Cc and Bcc are
        /// each set only when the list is non-null and non-empty, and are joined with semicolons:
        /// ["a@x", "b@x"] becomes "a@x;b@x". Any COM failure is logged and swallowed, so the caller
        /// never sees an error.
        /// </summary>
        public static void ShowMailItemInspector(MailItemDetails details)
        {
            String delimiter = ";";

            Outlook.MailItem olMailItem = null;

            using (OutlookApplication outlookApp = new OutlookApplication())
            {
                try
                {
                    olMailItem = (Outlook.MailItem)outlookApp.OutlookInstance.CreateItem(Outlook.OlItemType.olMailItem);
                    olMailItem.Subject = details.Subject;
                    olMailItem.BodyFormat = details.OlBodyFormat;
                    olMailItem.HTMLBody = details.HTMLBody;

                    if (details.To != null && details.To.Count > 0)
                    {
                        olMailItem.To = ConcatinateStrings(details.To, delimiter);
                    }

                    if (details.Cc != null && details.Cc.Count > 0)
                    {
                        olMailItem.CC = ConcatinateStrings(details.Cc, delimiter);
                    }

                    if (details.Bcc != null && details.Bcc.Count > 0)
                    {
                        olMailItem.BCC = ConcatinateStrings(details.Bcc, delimiter);
                    }

                    // Passing false opens the inspector modelessly, so the call returns without
                    // waiting for the user to send or close the mail.
                    olMailItem.Display(false);

                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error occured on 'ShowMailItemInspector'", ex);
                }
                finally
                {
                    // will release the olMailItem beofre closing the application
                    if (olMailItem != null)
                    {
                        Marshal.ReleaseComObject(olMailItem);
                        olMailItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns, in selection order, the numeric value of the ABMID named property of each item
        /// selected in the active explorer, skipping items where it comes back null. On any
        /// exception the error is logged and the IDs gathered so far are returned. For example, a
        /// selected item that is not a MailItem makes the cast throw and ends the loop at that
        /// item.
        /// </summary>
        public static List<long> GetCurrentSelectedMailItemsIDs()
        {
            List<long> lstIDs = new List<long>();

            using (OutlookApplication outlookApp = new OutlookApplication())
            {

                Outlook.Selection outlookSelection = null;

                try
                {
                    // the current outlook window explorer
                    outlookSelection = outlookApp.OutlookInstance.ActiveExplorer().Selection;

                    // if selection was not empty ...
                    if (outlookSelection.Count > 0)
                    {
                        // namespace wrapper
                        MAPIUtils mapiUtils = MAPIUtils;

                        // for each selected item ...
                        for (int i = 1; i <= outlookSelection.Count; i++)
                        {
                            // current mail object
                            Outlook.MailItem currentMailItem = (Outlook.MailItem)outlookSelection[i];

                            // The final true asks GetIDsFromNames to create the name-to-tag
                            // mapping when it does not exist yet. The returned tag is then read
                            // from the same item's MAPIOBJECT.
                            int lPropTags = mapiUtils.GetIDsFromNames(currentMailItem.MAPIOBJECT, PS_PUBLIC_STRINGS, "ABMID", true);
                            object objectID = mapiUtils.HrGetOneProp(currentMailItem.MAPIOBJECT, lPropTags);
                            if (objectID != null)
                            {
                                // The value is parsed from its string form, so a non-integer value
                                // throws FormatException, which the catch turns into a log entry
                                // and an early return.
                                lstIDs.Add(long.Parse((objectID).ToString()));
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error occured on 'GetCurrentSelectedMailItemsIDs'", ex);
                }
                finally
                {
                    if (outlookSelection != null)
                    {
                        // Only the Selection is released here; the application reference goes when
                        // the using block disposes the wrapper.
                        Marshal.ReleaseComObject(outlookSelection);
                        outlookSelection = null;
                    }
                }

            }   // the using

            return lstIDs;
        }

        /// <summary>
        /// Saves the dragged Outlook items as .msg files in a temporary folder
        /// </summary>
        /// <returns>the paths of the saved files</returns>
        public static List<string> GetDraggedAndDroppedMessages(string data)
        {
            // data is the dropped text. Every entry in its first tab-separated row must be a
            // column heading of the current folder's view, unless the first selected item is an
            // appointment; otherwise an empty list is returned. Each selected mail or appointment
            // is then saved to a new random folder under the temp path, and the saved paths are
            // returned.
            List<string> list = new List<string>();

            using (OutlookApplication outlookApp = new OutlookApplication())
            {
                #region get outlook selection
                Outlook.Explorer activeExplorer = outlookApp.OutlookInstance.ActiveExplorer();
                #endregion

                try
                {
                    #region collect selected mails

                    // get outlook view-heading names
                    XmlDataDocument outlookHeadingsXML = new XmlDataDocument();
                    outlookHeadingsXML.LoadXml(activeExplorer.CurrentFolder.CurrentView.XML);

                    // get headings list
                    string draggedMessageToken = data.Split(new string[] { "\t\r\n" }, StringSplitOptions.RemoveEmptyEntries)[0];
                    // The first segment before a tab-CR-LF sequence is the heading row. For
                    // example, "From\tSubject\tReceived\t\r\n..." gives the headings From, Subject
                    // and Received, with empty entries dropped.
                    string[] headings = draggedMessageToken.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);

                    // get selected item
                    Outlook.Selection selection = activeExplorer.Selection;

                    // Only the first selected item is tested for being an appointment; later items
                    // are sorted out inside the loop.
                    bool isAnOutlookData = isOutlookHeadingsList(headings, outlookHeadingsXML);
                    if (!isAnOutlookData && selection != null && selection.Count > 0 &&
                        (selection[1] as Outlook.AppointmentItem) != null)
                    {
                        // yes, appoitnment can have additional fields, they are not always headings ...
                        isAnOutlookData = true;
                    }
                    if (!isAnOutlookData)
                    {
                        // Returning inside the using block still disposes the Outlook wrapper, and
                        // no temp folder has been created yet at this point.
                        return list;
                    }

                    // the output msg folder
                    string tempDir = Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                    // GetRandomFileName gives a new folder name per call, so separate drops never
                    // share a folder. Name clashes within one drop are handled by the counter
                    // below.
                    Directory.CreateDirectory(tempDir);

                    // mail iterator
                    Outlook.MailItem mailItem;
                    Outlook.AppointmentItem appointmentItem;

                    // for all selected mails
                    for (int mailIndex = 1; mailIndex <= selection.Count; mailIndex++)
                    {
                        // Selection is a 1-based COM collection. Each item is tried both as a mail
                        // and as an appointment, and items that are neither are skipped and get no
                        // path.
                        mailItem = selection[mailIndex] as Outlook.MailItem;
                        appointmentItem = selection[mailIndex] as Outlook.AppointmentItem;

                        if (mailItem != null || appointmentItem != null)
                        {
                            string subject = mailItem != null ? mailItem.Subject : appointmentItem.Subject;
                            if (String.IsNullOrEmpty(subject))
                            {
                                subject = "No subject";
                            }

                            // Every character that is invalid in a file name is stripped, so the
                            // subject "Re: Plan?" becomes "Re Plan".
                            foreach (char inv in Path.GetInvalidFileNameChars())
                            {
                                subject = subject.Replace(inv.ToString(), String.Empty);
                            }

                            string entryID = mailItem != null ? mailItem.EntryID : appointmentItem.EntryID;
                            string storeID = mailItem != null ? (mailItem.Parent as Outlook.MAPIFolder).StoreID : (appointmentItem.Parent as Outlook.MAPIFolder).StoreID;

                            // Both lookups run for every item. The MAPIUtils item is used for
                            // saving when present, and the Redemption message from the calling
                            // thread's cached session is the fallback.
                            MessageItem messageItem = MAPIUtils.GetItemFromID(entryID, storeID);
                            Log.ClientLog.Debug("***** rdoItem ID: " + entryID + "itemStore ID: " + storeID);
                            RDOMail rdomail = RdoSession.GetMessageFromID(entryID, storeID, System.Type.Missing);
                            Log.ClientLog.Debug("***** RdoMail Succeed ");

                            // determine output path
                            string outputAttemptPath = tempDir + "\\" + subject + ".msg";
                            // Appends (1), (2) and so on until the name is free: a second "Re
                            // Plan" becomes Re Plan(1).msg and a third becomes Re Plan(2).msg.
                            int duplicationCounter = 0;
                            while (File.Exists(outputAttemptPath))
                            {
                                duplicationCounter++;
                                outputAttemptPath = tempDir + "\\" + subject + "(" + duplicationCounter + ")" + ".msg";
                            }

                            if (messageItem != null)
                            {
                                messageItem.SaveAs(outputAttemptPath,
                                                   Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG);
                            }
                            else if (rdomail != null)
                            {
                                rdomail.SaveAs(outputAttemptPath,
                                               Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG);
                            }
                            else
                            {
                                Log.ClientLog.Debug("Error occured on GetDraggedAndDroppedMessages, MessageItem and RDOMail are NULL.");
                            }

                            list.Add(outputAttemptPath);
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // The list built so far is returned, and files already saved stay in the temp
                    // folder.
                    Log.ClientLog.Error("Error occured ..." + ex);
                }
            }

            return list;
        }

        /// <summary>
        /// True when every dragged heading appears, by exact case-sensitive match, among the view
        /// XML's column headings. An empty headings array gives true.
        /// </summary>
        private static bool isOutlookHeadingsList(string[] headings, XmlDocument outlookHeadingsXML)
        {
            // create a headings list
            List<string> headingsFields = new List<string>();
            foreach (XmlNode headingsNode in outlookHeadingsXML.SelectNodes("view/column/heading"))
            {
                headingsFields.Add(headingsNode.InnerText);
            }

            // if the draggedsHeadings list is NOT within the outlook's, so ...
            foreach (string dragged in headings)
            {
                if (!headingsFields.Contains(dragged))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Returns the MAPIUtils belonging to the calling managed thread, creating it on first use.
        /// The lock stops two threads from adding to the shared dictionary at once, and each thread
        /// then keeps reusing its own instance.
        /// </summary>
        private static MAPIUtils MAPIUtils
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                lock (m_mapiUtilsByThreadID)
                {
                    // check if the thereis an instance of MAPIUtil in this thread, and create 
                    // new one if required
                    int theThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                    if (!m_mapiUtilsByThreadID.ContainsKey(theThreadID))
                    {
                        // create a new instance of MAPIUtil
                        MAPIUtils newMapiUtils = new MAPIUtilsClass();

                        // add new MAPIUtil
                        m_mapiUtilsByThreadID.Add(theThreadID, newMapiUtils);
                    }

                    // return the mapi
                    return m_mapiUtilsByThreadID[theThreadID];
                }
            }
        }


        /// <summary>
        /// RDOSession
        /// </summary>
        private static RDOSessionClass RdoSession
        {
            // Returns the calling thread's Redemption session, created once per managed thread. A
            // new session that is not logged on is given the MAPI session of the Outlook instance
            // registered as active. If none can be obtained, the exception is ignored and the
            // session is cached without it, so later calls on that thread return the same session
            // as it is.
            get
            {
                Log.ClientLog.Debug("***** RdoSession Initialization start");

                lock (m_rdoSessionByThreadID)
                {
                    Log.ClientLog.Debug("***** RdoSession lock aquired");

                    // check if there is an instance of RDOSession in this thread, and create 
                    // new one if required
                    int theThreadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
                    Log.ClientLog.Debug("***** RdoSession ThreadID: " + theThreadID);
                    if (!m_rdoSessionByThreadID.ContainsKey(theThreadID))
                    {
                        // create a new instance of RDOSession
                        RDOSessionClass newRdoSession = new RDOSessionClass();

                        Log.ClientLog.Debug("***** RdoSession create new instance ");

                        if (!newRdoSession.LoggedOn)
                        {
                            Log.ClientLog.Debug("***** RdoSession logon ");
                            try
                            {
                                Microsoft.Office.Interop.Outlook.Application oApp =
                                    Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook.Application;
                                Log.ClientLog.Debug("***** Current Outllok application aquired ");
                                // Sharing the MAPIOBJECT of Outlook's MAPI namespace lets the
                                // session work on the profile Outlook is already logged on to.
                                newRdoSession.MAPIOBJECT = oApp.GetNamespace("MAPI").MAPIOBJECT;
                                Log.ClientLog.Debug("***** RdoSession MAPIOBJECT aquired ");
                            }
                            catch (Exception)
                            {
                                // ignore since if Outlook is closed, this error is caught
                            }
                        }

                        Log.ClientLog.Debug("***** RdoSession threadID: " + theThreadID);
                        // add new RDOSession
                        m_rdoSessionByThreadID.Add(theThreadID, newRdoSession);
                    }

                    Log.ClientLog.Debug("***** Number of RdoSessions " + m_rdoSessionByThreadID.Count);
                    // return the RDOSession
                    return m_rdoSessionByThreadID[theThreadID];
                }
            }
        }



        /// <summary>
        /// Coverts a string list to one string seperated by a given seperator,
        /// the seperator is optional
        /// </summary>
        /// <param name="strList"></param>
        /// <param name="seperator"></param>
        /// <returns></returns>
        private static string ConcatinateStrings(List<string> strList, string separator)
        {
            string newSeperator = string.Empty;
            if (!string.IsNullOrEmpty(separator))
            {
                newSeperator = separator;
            }

            // With a null or empty separator, the items are joined with nothing between them, so
            // ["a","b"] gives "ab". A null list throws here, and the caller checks each list
            // before passing it.
            return string.Join(newSeperator, strList.ToArray());
        }
    }


    /// <summary>
    /// Data holder read by ShowMailItemInspector. The recipient lists start as null, and Subject
    /// and HTMLBody start as empty strings.
    /// </summary>
    public class MailItemDetails
    {
        private string subject = string.Empty;
        private string htmlBody = string.Empty;

        private List<string> to;
        private List<string> cc;
        private List<string> bcc;

        //default value is plain txt:
        private Outlook.OlBodyFormat olBodyFormat = Outlook.OlBodyFormat.olFormatPlain;


        public string Subject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }


        public string HTMLBody
        {
            get
            {
                return htmlBody;
            }
            set
            {
                htmlBody = value;
            }
        }

        public List<string> To
        {
            get
            {
                return to;
            }
            set
            {
                to = value;
            }
        }

        public List<string> Cc
        {
            get
            {
                return cc;
            }
            set
            {
                cc = value;
            }
        }

        public List<string> Bcc
        {
            get
            {
                return bcc;
            }
            set
            {
                bcc = value;
            }
        }


        public Outlook.OlBodyFormat OlBodyFormat
        {
            get
            {
                return olBodyFormat;
            }
            set
            {
                olBodyFormat = value;
            }
        }


        /// <summary>
        /// True sets HTML and false sets plain text. Any other format, such as RTF, reads back as
        /// false and becomes plain text if false is assigned.
        /// </summary>
        public bool UseHtmlBodyFormat
        {
            get
            {
                return this.OlBodyFormat == Outlook.OlBodyFormat.olFormatHTML;
            }
            set
            {
                if (value) { this.OlBodyFormat = Outlook.OlBodyFormat.olFormatHTML; }
                else { this.OlBodyFormat = Outlook.OlBodyFormat.olFormatPlain; }
            }
        }

        public MailItemDetails()
        {
        }
    }
}
