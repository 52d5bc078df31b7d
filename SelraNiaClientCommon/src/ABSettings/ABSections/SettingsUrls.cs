/*
 * Holds the client's server URLs: web service endpoints, page links, report logos and a few
 * addresses that start empty. Each endpoint and link field is initialized by appending a page name
 * to one constant base address, so a new instance points all of them at the same server path.
 * After that each property is independent: setting one URL leaves the others as they were, and
 * nothing rebuilds them from the base. GetHardDefaults is empty, so calling it neither restores
 * the initial URLs nor clears assigned ones.
 */
using System;
using System.Diagnostics;
using SelraNia.Common;

namespace SelraNia.Client.Common.ABSettings.ABSections
{
    /// <summary>
    /// Client URL settings.
    /// </summary>
    [Serializable]
    public class SettingsUrls : GenericSingleton<SettingsUrls>, ISettingsSection
    {
        #region Private members
        /// <summary>
        /// This is the compile-time base for every derived default below, and it needs its trailing
        /// slash because the page names are appended without one; without the slash, the general
        /// endpoint would end in abGeneralAPI.asmx.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        const string defaultServerAddress = "http://tempuri.org/ab/";

        /// <summary>
        /// Evaluated per instance from the constant, so every new object holds the base address
        /// followed by GeneralAPI.asmx here.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string generalAPI = defaultServerAddress + "GeneralAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string taskAPI = defaultServerAddress + "TaskAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string decisionAPI = defaultServerAddress + "DecisionAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string templateAPI = defaultServerAddress + "TemplateAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string fieldAPI = defaultServerAddress + "FieldAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string userAPI = defaultServerAddress + "UserAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string meetingAPI = defaultServerAddress + "MeetingAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string docAPI = defaultServerAddress + "DocAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string reportAPI = defaultServerAddress + "ReportAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string searchAPI = defaultServerAddress + "SearchAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string pollingAPI = defaultServerAddress + "PollingAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string updateAPI = defaultServerAddress + "UpdateAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string lookupValueAPI = defaultServerAddress + "LookupValueAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string schedulerAPI = defaultServerAddress + "SchedulerAPI.asmx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string folderAPI = defaultServerAddress + "FolderAPI.asmx";

        /// <summary>
        /// From here the defaults switch from .asmx service endpoints to .aspx pages and an image,
        /// still on the same base.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string selraNiaToday = defaultServerAddress + "SelraNiaToday.aspx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string attachmentLink = defaultServerAddress + "Attachment.aspx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string documentLink = defaultServerAddress + "Document.aspx";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string progressReportLink = defaultServerAddress + "QuickReport.aspx";

        /// <summary>
        /// The only default with a subfolder: the base address, then Views/, then the page name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string itemPreviewLink = defaultServerAddress + "Views/ItemPreview.aspx";

        /// <summary>
        /// The default logo image sits directly under the base address; the second logo below
        /// starts empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string reportLogo1 = defaultServerAddress + "SelraNia.jpg";

        /// <summary>
        /// The last three fields start as empty strings, not null, and stay that way until
        /// assigned, since GetHardDefaults does nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string reportLogo2 = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string webAccessURL = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string editTemplatesDashboard = string.Empty;

        #endregion

        #region Public properties

        /// <summary>
        /// A plain pass-through: the setter stores any value, including null, with no validation or
        /// trimming.
        /// </summary>
        public string WebAccessURL
        {
            [DebuggerNonUserCode]
            get { return webAccessURL; }
            [DebuggerNonUserCode]
            set { webAccessURL = value; }
        }

        /// <summary>
        /// Starts empty and stores whatever is assigned, with no check that it is a well-formed
        /// URL.
        /// </summary>
        public string EditTemplatesDashboard
        {
            [DebuggerNonUserCode]
            get { return editTemplatesDashboard; }
            [DebuggerNonUserCode]
            set { editTemplatesDashboard = value; }
        }

        /// <summary>
        /// Returns the stored endpoint; until assigned, it is the base address plus
        /// GeneralAPI.asmx.
        /// </summary>
        public string GeneralAPI
        {
            [DebuggerNonUserCode]
            get { return generalAPI; }
            [DebuggerNonUserCode]
            set { generalAPI = value; }
        }

        /// <summary>
        /// Setting this changes only the task endpoint; the other endpoints still hold their own
        /// initial or assigned values.
        /// </summary>
        public string TaskAPI
        {
            [DebuggerNonUserCode]
            get { return taskAPI; }
            [DebuggerNonUserCode]
            set { taskAPI = value; }
        }

        public string DecisionAPI
        {
            [DebuggerNonUserCode]
            get { return decisionAPI; }
            [DebuggerNonUserCode]
            set { decisionAPI = value; }
        }

        public string TemplateAPI
        {
            [DebuggerNonUserCode]
            get { return templateAPI; }
            [DebuggerNonUserCode]
            set { templateAPI = value; }
        }

        public string FieldAPI
        {
            [DebuggerNonUserCode]
            get { return fieldAPI; }
            [DebuggerNonUserCode]
            set { fieldAPI = value; }
        }

        public string UserAPI
        {
            [DebuggerNonUserCode]
            get { return userAPI; }
            [DebuggerNonUserCode]
            set { userAPI = value; }
        }

        public string MeetingAPI
        {
            [DebuggerNonUserCode]
            get { return meetingAPI; }
            [DebuggerNonUserCode]
            set { meetingAPI = value; }
        }

        public string DocAPI
        {
            [DebuggerNonUserCode]
            get { return docAPI; }
            [DebuggerNonUserCode]
            set { docAPI = value; }
        }

        public string ReportAPI
        {
            [DebuggerNonUserCode]
            get { return reportAPI; }
            [DebuggerNonUserCode]
            set { reportAPI = value; }
        }

        public string SearchAPI
        {
            [DebuggerNonUserCode]
            get { return searchAPI; }
            [DebuggerNonUserCode]
            set { searchAPI = value; }
        }

        public string PollingAPI
        {
            [DebuggerNonUserCode]
            get { return pollingAPI; }
            [DebuggerNonUserCode]
            set { pollingAPI = value; }
        }

        public string UpdateAPI
        {
            [DebuggerNonUserCode]
            get { return updateAPI; }
            [DebuggerNonUserCode]
            set { updateAPI = value; }
        }

        /// <summary>
        /// Holds the base address plus LookupValueAPI.asmx until assigned.
        /// </summary>
        public string LookupValueAPI
        {
            [DebuggerNonUserCode]
            get { return lookupValueAPI; }
            [DebuggerNonUserCode]
            set { lookupValueAPI = value; }
        }

        public string SchedulerAPI
        {
            [DebuggerNonUserCode]
            get { return schedulerAPI; }
            [DebuggerNonUserCode]
            set { schedulerAPI = value; }
        }

        /// <summary>
        /// Like its neighbours, it keeps the initial base-plus-page value until a caller sets it.
        /// </summary>
        public string FolderAPI
        {
            [DebuggerNonUserCode]
            get { return folderAPI; }
            [DebuggerNonUserCode]
            set { folderAPI = value; }
        }

        /// <summary>
        /// Defaults to the base address plus SelraNiaToday.aspx, one of the .aspx pages rather than
        /// a service endpoint.
        /// </summary>
        public string SelraNiaToday
        {
            [DebuggerNonUserCode]
            get { return selraNiaToday; }
            [DebuggerNonUserCode]
            set { selraNiaToday = value; }
        }

        public string AttachmentLink
        {
            [DebuggerNonUserCode]
            get { return attachmentLink; }
            [DebuggerNonUserCode]
            set { attachmentLink = value; }
        }

        public string DocumentLink
        {
            [DebuggerNonUserCode]
            get { return documentLink; }
            [DebuggerNonUserCode]
            set { documentLink = value; }
        }

        /// <summary>
        /// The field default uses QuickReport.aspx, so the property name and the page name differ.
        /// </summary>
        public string ProgressReportLink
        {
            [DebuggerNonUserCode]
            get { return progressReportLink; }
            [DebuggerNonUserCode]
            set { progressReportLink = value; }
        }

        /// <summary>
        /// Its default includes the Views/ subfolder, unlike the other links.
        /// </summary>
        public string ItemPreviewLink
        {
            [DebuggerNonUserCode]
            get { return itemPreviewLink; }
            [DebuggerNonUserCode]
            set { itemPreviewLink = value; }
        }

        /// <summary>
        /// Defaults to an image file under the base address rather than a page.
        /// </summary>
        public string ReportLogo1
        {
            [DebuggerNonUserCode]
            get { return reportLogo1; }
            [DebuggerNonUserCode]
            set { reportLogo1 = value; }
        }

        /// <summary>
        /// Starts empty, unlike ReportLogo1, which defaults to an image under the base address.
        /// </summary>
        public string ReportLogo2
        {
            [DebuggerNonUserCode]
            get { return reportLogo2; }
            [DebuggerNonUserCode]
            set { reportLogo2 = value; }
        }

        #endregion

        #region ISettingsSection Members

        /// <summary>
        /// Does nothing, so a caller expecting it to restore the initial URLs gets no change; those
        /// values come only from the field initializers when the object is created.
        /// </summary>
        public void GetHardDefaults()
        {
            
        }
        #endregion
    }
}
