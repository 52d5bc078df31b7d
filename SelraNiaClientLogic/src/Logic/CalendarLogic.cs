/*
 * Keeps server-side document schedules in step with the Outlook calendar and opens single
 * appointments for editing. The static SynchronizeScheduling loads the user's calendar references
 * from the server and looks each one up in the default Outlook calendar with a DASL Restrict
 * filter. It then sends only the changed or missing schedules back in one update call. Open works
 * per instance: it finds or creates an appointment, shows it, and relays its save and close
 * through TimeSelectEvent and AfterCloseEvent. Both paths create a new Outlook application object
 * in the same static field, replacing whatever an earlier call left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Folder = Microsoft.Office.Interop.Outlook.Folder;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Entities;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Logic
{
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    public class CalendarLogic
    {
        #region Const members

        /// <summary>
        /// DASL filter prefix that compares a MAPI string named property with the value appended
        /// after it. Both callers append the reference in single quotes with each embedded quote
        /// doubled, so ab'c becomes 'ab''c'.
        /// </summary>
        private const string MAPI_FIND_ITEM_SQL = "@SQL=\"http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/GAI\" = ";

        #endregion

        #region Private members

        private static Microsoft.Office.Interop.Outlook.Application application;
        private Folder myAppointmentsFolder;
        private Explorer oExpl;
        private Items myAppointmentItems;
        private MAPIFolder PrevFolder;
        /// <summary>
        /// The appointment from the latest Open on this instance. The Write and Close handlers read
        /// this field rather than a sender, so they always act on that item.
        /// </summary>
        private AppointmentItem appointmentItem;
        #endregion Private members

        #region Events

        #region TimeSelectEvent

        /// <summary>
        /// Raised from the appointment's Write event with its GlobalAppointmentID and Start. The
        /// CDocDataSet returned through the out parameter is discarded.
        /// </summary>
        public event TimeSelectDelegate TimeSelectEvent;

        #endregion TimeSelectEvent

        #region AfterCloseEvent
        public event AfterCloseDelegate AfterCloseEvent;
        #endregion AfterCloseEvent

        #endregion Events

        #region Constructors

        static CalendarLogic()
        {

        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Joins the primary document IDs into a comma-separated string for logging. IDs 5, 8 and
        /// 12 give "5,8,12", and an empty array gives an empty string. The first ID gets no comma
        /// because the accumulator is still empty at that point.
        /// </summary>
        private static string GetEntityIDs(CDocDataSet[] cDocs)
        {
            string entityIDs = string.Empty;

            for (int i = 0; i < cDocs.Length; i++)
            {
                entityIDs += entityIDs == string.Empty ? cDocs[i].PrimaryDoc.DocID.ToString() : "," + cDocs[i].PrimaryDoc.DocID;
            }

            return entityIDs;
        }

        public static void SynchronizeScheduling(long userID)
        {
            Log.ClientLog.Debug(string.Format("SynchronizeScheduling has started for user: {0}", userID));
            // The application and calendar folder are created before the try, so a failure here
            // reaches the caller. Failures inside the try are only logged, and the release steps
            // below still run.
            application = new ApplicationClass();
            
            Folder folder = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            Items localCalendarItems = folder.Items;

            try
            {
                Log.ClientLog.Debug(string.Format("SynchronizeScheduling getting docs for user: {0}", userID));
                
                // References with an empty CalendarReference are skipped and never sent back, so
                // their server schedule is left as it was.
                List<CalendarReferenceItem> monitoredHomeFolderAppointmentsDocsReference = ClientProxy.Instance.EntityAPI.GetDocsCalendarReferenceByUserID(userID);

                List<CalendarReferenceItem> docsToUpdate = new List<CalendarReferenceItem>();

                if (monitoredHomeFolderAppointmentsDocsReference.Count > 0)
                {
                    Log.ClientLog.Debug(string.Format("SynchronizeScheduling as found {0} docs for user: {1}", monitoredHomeFolderAppointmentsDocsReference.Count, userID));
                    AppointmentItem calendarReferenceItem = null;

                    foreach (CalendarReferenceItem item in monitoredHomeFolderAppointmentsDocsReference)
                    {
                        if (string.IsNullOrEmpty(item.CalendarReference))
                        {
                            Log.ClientLog.Debug(string.Format("SynchronizeScheduling - calendar reference is null user: {0}", userID));
                            continue;
                        }

                        string sql = MAPI_FIND_ITEM_SQL + "'" + item.CalendarReference.Replace("'", "''") + "'";
                        Log.ClientLog.Debug(string.Format("SynchronizeScheduling - find appointment item with query: {0} for user: {1}", sql, userID));

                        // Restrict returns a filtered Items collection indexed from 1, so
                        // findedItem[1] is the first match and any further matches are ignored.
                        Items findedItem = localCalendarItems.Restrict(sql);

                        if (findedItem.Count >= 1)
                        {
                            Log.ClientLog.Debug(string.Format("SynchronizeScheduling - found appointment item for user: {0}", userID));

                            calendarReferenceItem = findedItem[1] as AppointmentItem;

                            // Only a differing start is queued, and the Outlook start overwrites
                            // ScheduledTo, so the calendar value wins over the server value.
                            if (calendarReferenceItem.Start != item.ScheduledTo)
                            {
                                Log.ClientLog.Debug(string.Format("SynchronizeScheduling - updating schedule time to {0} for user: {1}", calendarReferenceItem.Start, userID));
                                item.ScheduledTo = calendarReferenceItem.Start;
                                docsToUpdate.Add(item);
                            }
                        }
                        else
                        {
                            Log.ClientLog.Error(string.Format("Can't Synchronize scheduling for item with Global appointment id: {0}", item.CalendarReference));
                            // Every reference missing from the calendar is queued with
                            // DateTime.MinValue. No comparison is made on this path, so it is sent
                            // even if the server already holds that value.
                            item.ScheduledTo = DateTime.MinValue;
                            docsToUpdate.Add(item);
                        }
                    }
                    if (docsToUpdate.Count > 0)
                    {
                        // One batched server call covers all queued items. The returned documents
                        // are used here only to log their IDs.
                        CDocDataSet[] cDocs = ClientProxy.Instance.EntityAPI.UpdateDocsScheduling(userID, docsToUpdate.ToArray());
                        Log.ClientLog.Debug(string.Format("Synchronize scheduling for user {0} has completed. items updated are {1}", userID, GetEntityIDs(cDocs)));
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.ClientLog.Error(string.Format("SynchronizeScheduling - userID: {0}, message: {1}, stack trace: {2}", userID, ex.Message, ex.StackTrace));
            }

            // Releases the COM wrappers in reverse order of creation (items, folder, application),
            // after both success and logged failure.
            if (localCalendarItems != null && Marshal.IsComObject(localCalendarItems))
                Marshal.ReleaseComObject(localCalendarItems);

            if (folder != null && Marshal.IsComObject(folder))
                Marshal.ReleaseComObject(folder);

            if (application != null && Marshal.IsComObject(application))
            {
                Marshal.ReleaseComObject(application);
            }

            Log.ClientLog.Debug(string.Format("SynchronizeScheduling has ended for user: {0}", userID));
        }
        /// <summary>
        /// saves the given html to a temp file.
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        private string SaveHtmlToTmpFile(string html)
        {
            Log.ClientLog.Debug(string.Format("SaveHtmlToTmpFile has started"));
            string tmpPath = System.IO.Path.GetTempPath();
            // GetTempFileName creates a uniquely named .tmp file and returns its full path.
            // ChangeExtension only alters the returned string, so the HTML is written to a new
            // file with the same name ending in .html.
            string tmpFile = System.IO.Path.ChangeExtension(System.IO.Path.GetTempFileName(), "html");

            // tmpFile is already an absolute path, so Path.Combine returns it unchanged and
            // tmpPath has no effect on the result.
            string strTmpFilePath = System.IO.Path.Combine(tmpPath, tmpFile);

            System.IO.File.WriteAllText(strTmpFilePath, html, System.Text.Encoding.UTF8);

            Log.ClientLog.Debug(string.Format("SaveHtmlToTmpFile has ended, file path: {0}", strTmpFilePath));

            return strTmpFilePath;

         
        }
        /// <summary>
        /// convert the given html data to rtf by using a webBrowser control
        /// </summary>
        /// <param name="html"></param>
        private void HtmlToRtf(string html)
        {
              // Writes the HTML into a blank in-memory browser document, then selects all of it
              // and copies it to the clipboard. Nothing is returned, so the only output is what
              // the clipboard now holds.
              WebBrowser browser= new WebBrowser();    
              browser.Navigate("about:blank");    
              browser.Document.Write(html);    
              browser.Document.ExecCommand("SelectAll", false, null);    
              browser.Document.ExecCommand("Copy", false, null);    
        }
        #endregion Private Methods

        #region public

        /// <summary>
        /// Opens the Outlook appointment of the given global appointment id, or a new appointment
        /// starting at the given time when the reference is empty. Saving the appointment raises
        /// TimeSelectEvent with its id and start, closing it raises AfterCloseEvent. Returns false
        /// when the referenced appointment is not in the calendar.
        /// </summary>
        public bool Open(string calendarReference, DateTime time)
        {
            Log.ClientLog.Debug(string.Format("CalendarLogic.Open has started, reference: {0}", calendarReference));
            application = new ApplicationClass();
            myAppointmentsFolder = (Folder)application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            myAppointmentItems = myAppointmentsFolder.Items;

            // With no reference, a new unsaved appointment is added to the calendar items with the
            // given start. Otherwise the reference is looked up with the same quoted filter as the
            // sync, and the first match is used.
            if (string.IsNullOrEmpty(calendarReference))
            {
                appointmentItem = (AppointmentItem)myAppointmentItems.Add(OlItemType.olAppointmentItem);
                appointmentItem.Start = time;
            }
            else
            {
                Items found = myAppointmentItems.Restrict(MAPI_FIND_ITEM_SQL + "'" + calendarReference.Replace("'", "''") + "'");
                if (found.Count < 1)
                {
                    Log.ClientLog.Debug(string.Format("CalendarLogic.Open - appointment not found: {0}", calendarReference));
                    return false;
                }
                appointmentItem = found[1] as AppointmentItem;
            }

            // Close is reached through ItemEvents_10_Event because AppointmentItem also has a
            // Close method, which makes the plain member name ambiguous.
            appointmentItem.Write += AppointmentItem_Write;
            ((ItemEvents_10_Event)appointmentItem).Close += AppointmentItem_Close;
            // Display(false) shows the inspector without blocking, so Open returns true at once
            // and the events fire later.
            appointmentItem.Display(false);
            return true;
        }

        private void AppointmentItem_Write(ref bool cancel)
        {
            // cancel is never set, so the save goes ahead whatever the subscribers do.
            if (TimeSelectEvent != null)
            {
                CDocDataSet cDocDataSet;
                TimeSelectEvent(appointmentItem.GlobalAppointmentID, appointmentItem.Start, out cDocDataSet);
            }
        }

        private void AppointmentItem_Close(ref bool cancel)
        {
            // Both handlers are removed before AfterCloseEvent is raised, so subscribers get no
            // further TimeSelectEvent from this item.
            appointmentItem.Write -= AppointmentItem_Write;
            ((ItemEvents_10_Event)appointmentItem).Close -= AppointmentItem_Close;
            if (AfterCloseEvent != null)
            {
                AfterCloseEvent();
            }
        }

        #endregion public
    }

}
