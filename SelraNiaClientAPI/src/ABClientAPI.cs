using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Logic.ServiceAgents.ClientCache;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Dialogs;
using SelraNia.Client.UI.Interfaces;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View.Document;
using SelraNia.Common.Entities;
using SelraNia.Client.API.Factories;
using SelraNia.Client.Logic.Outbox;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Types;
using SelraNia.Common.ClientDataSets;
using System.Globalization;
using SelraNia.Common.Meeting;
using SelraNia.Common.Logging;
using System.Threading;
using System.IO;

namespace SelraNia.Client.API
{
    /// <summary>
    /// Provides a simplified API to manage documents, tasks, decisions and meetings.
    /// </summary>
    public class ABClientAPI : IABClientAPI
    {
        #region Context

        /// <summary>
        /// The single instance is built during type initialization, so its constructor runs the
        /// first time any static member of this class is touched, including the manager properties
        /// below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ABClientAPI s_Instance = new ABClientAPI();
        private static IFolderManager m_folderMgr;
        private static IStorageManager m_storageMgr;

        private static bool notifyLoaded;


        /// <summary>
        /// An explicit static constructor stops the type being marked beforefieldinit, so
        /// s_Instance is created on first access to the class rather than at an earlier point the
        /// runtime chooses.
        /// </summary>
        static ABClientAPI()
        {
        }

        private ABClientAPI()
        {
            // ABClient is given this instance before the manager events are hooked, so any
            // notification raised by RegisterEvents already finds the API in place.
            ABClient.InitAPI(this);

            RegisterEvents();

            ViewFactory.CreateViewMap();
        }

        #region Singleton

        /// <summary>
        /// Singleton instance of the API.
        /// You can use the property <see cref="HostStorage"/> and <see cref="HostFolders"/> to pass a storage manager and physical folder object to the instance.
        /// </summary>
        public static ABClientAPI Instance
        {
            [DebuggerNonUserCode()]
            get
            {
                return s_Instance;
            }
        }

        #endregion

        /// <summary>
        /// Hooks the API event to UI internal events
        /// </summary>
        private void RegisterEvents()
        {
            // These handlers are added once, from the private constructor of the singleton, so
            // each manager notification reaches Item_Change or MTD_SendMail exactly once.
            TaskManager.Created += Item_Change;
            TaskManager.Closed += Item_Change;
            TaskManager.Deleted += Item_Change;
            TaskManager.SendMail += MTD_SendMail;

            TemplateManager.Created += Item_Change;
            TemplateManager.Closed += Item_Change;
            TemplateManager.Deleted += Item_Change;

            ReportManager.Created += Item_Change;
            ReportManager.Closed += Item_Change;
            ReportManager.Deleted += Item_Change;

            SearchManager.Created += Item_Change;
            SearchManager.Closed += Item_Change;
            SearchManager.Deleted += Item_Change;
        }

        /// <summary>
        /// Occurs after a document has been changed (created,closed,deleted).
        /// Use the data sent to this event to see which is the required operation.
        /// It is possible to get more than one notification for the same document if more than one operation was performed.
        /// </summary>
        public event EventHandler<DataSetEventArgs> ItemChanged
        {
            // Subscribers are stored on ABClient rather than on this object; Item_Change raises
            // them through ABClient.OnItemChanged.
            add { ABClient.ItemChanged += value; }
            remove { ABClient.ItemChanged -= value; }
        }

        /// <summary>
        /// Occurs after a document/s have been sent.
        /// </summary>
        public event EventHandler<DataSetEventArgs> SendMail;

        /// <summary>
        /// Raise the send mail event
        /// </summary>
        public void RaiseSendMail(DataSetEventArgs args)
        {
            // SendMail is read twice here, so a handler removed on another thread between the
            // check and the call can leave a null delegate to invoke.
            if (SendMail != null)
                SendMail(null, args);
        }

        /// <summary>
        /// Becomes true only after LoadABAPI finishes, whether or not the warm-up routine ran.
        /// </summary>
        public static bool NotifyLoaded
        {
            get { return ABClientAPI.notifyLoaded; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The host storage manager. The object that manage the physical storage or remote storage manager
        /// </summary>
		public IStorageManager HostStorage
		{
			[DebuggerNonUserCode()]
			get
			{
				return m_storageMgr;
			}
			// Both host properties write static fields, so a value set here is shared by every
			// user of the singleton.
			set
			{
				m_storageMgr = value;
			}
		}

        /// <summary>
        /// The host folders. The actual object that manages how the physical structure used to store docs will look like.
        /// </summary>
        public IFolderManager HostFolders
        {
            [DebuggerNonUserCode()]
            get
            {
                return m_folderMgr;
            }
            [DebuggerNonUserCode()]
            set
            {
                m_folderMgr = value;
            }
        }

        /// <summary>
        /// Get the Common Documents Manager
        /// </summary>
        public static ICDocManager CDocManager
        {
            get { return Logic.Managers.CDocManager.Instance; }
        }

        /// <summary>
        /// Get the ITaskManager instance
        /// </summary>
        public static ITaskManager TaskManager
        {
            [DebuggerNonUserCode()]
            get { return Logic.Managers.TaskManager.Instance; }
        }

        /// <summary>
        /// Get the IDecisionManager instance
        /// </summary>
        public static IDecisionManager DecisionManager
        {
            [DebuggerNonUserCode()]
            get { return Logic.Managers.DecisionManager.Instance; }
        }

        /// <summary>
        /// Get the IMeetingManager instance
        /// </summary>
        public static IMeetingManager MeetingManager
        {
            [DebuggerNonUserCode()]
            get { return Logic.Managers.MeetingManager.Instance; }
        }

        /// <summary>
        /// Get the the TemplateManager instance
        /// </summary>
        public static ITemplateManager TemplateManager
        {
            [DebuggerNonUserCode()]
            get { return Logic.Managers.TemplateManager.Instance; }
        }

        /// <summary>
        /// Get the the SearchManager instance
        /// </summary>
        public static ISearchManager SearchManager
        {
            [DebuggerNonUserCode()]
            get
            {
                return Logic.Managers.SearchManager.Instance;
            }
        }

        /// <summary>
        /// Get the the ReportManager instance
        /// </summary>
        public static IReportManager ReportManager
        {
            [DebuggerNonUserCode()]
            get
            {
                return Logic.Managers.ReportManager.Instance;
            }
        }

        /// <summary>
        /// Get the the ConnectionManager instance
        /// </summary>
        [Obsolete("'ConnectionManager' handled in i IPC process", true)]
        public static IConnectionManager ConnectionManager
        {
            [DebuggerNonUserCode()]
            get { return null; }
        }

		/// <summary>
		/// No longer supported; always throws.
		/// </summary>
		public static IDelegateAgent DelegateAgent_
		{
			[DebuggerNonUserCode()]
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		/// <summary>
		/// Get the ResolvedAgent instance
		/// </summary>
		public static IResolver ResolverAgent
		{
			[DebuggerNonUserCode()]
			get { return Logic.ServiceAgents.UserResolverAgent.Instance; }
		}

		/// <summary>
		/// Get the the DocFactory instance
		/// </summary>
		public static IDocFactory DocFactory
		{
			[DebuggerNonUserCode()]
			get { return Logic.Factories.DocFactory.Instance; }
		}

		/// <summary>
		/// Get the IDocDuplcationHelper instance
		/// </summary>
		public static IDocDuplcationHelper DocDuplcationHelper
		{
			get { return Logic.Helpers.DocDuplicationHelper.Instance; }
		}

		/// <summary>
		/// The object from which the API methods will be invoked. 
		/// This object is used to invoke modal windows/dialogs from the API. When a WindowForm is set as the Invoker of the API;
		/// all windows/dialogs will be displayed as modal relative to this Invoker. If no Invoker is set the API will call its own methods 
		/// </summary>
		public Form Invoker
		{
			[DebuggerNonUserCode()]
			get { return ABClient.Invoker; }
		}

		/// <summary>
		/// A singelton that handles the administration of errors in SelraNia. You should use this object to handle any expetion thrown in 3rd party clients.
		/// </summary>
		public static IExceptionHandler ExceptionHandler
		{
			[DebuggerNonUserCode()]
			get { return Logic.ExceptionManagement.ExceptionHandler.Instance; }
		}

        /// <summary>
        /// A singelton that handles the administration of messages in SelraNia. You should use this object to handle any display of messages in 3rd party clients.
        /// </summary>
        public static IMessagesHandler MessagesHandler
        {
            [DebuggerNonUserCode()]
            get { return Logic.ExceptionManagement.MessagesHandler.Instance; }
        }

		#endregion

		#region Methods
		
		/// <summary>
        /// Opens the settings dialog.
		/// </summary>
		/// <returns>The current saved settings recordset.</returns>
        public CSettingsDataSet OpenSettings()
        {
            CSettingsDataSet dummyCSettingsDS;
            // The value -1 is passed as the delegate ID, so unless the current settings'
            // PrincipalID equals -1 the private overload reloads settings for that ID.
            return OpenSettings(false, out dummyCSettingsDS, -1);
        }

        public CSettingsDataSet OpenSettings(out CSettingsDataSet oldSettings, long userID)
        {
            return OpenSettings(true, out oldSettings, userID);
        }

        /// <summary>
        /// The dialog edits the settings dataset in place; the returned object is the same one
        /// shown, and oldSettings is a Copy taken before the dialog so callers can compare.
        /// </summary>
        private CSettingsDataSet OpenSettings(bool outputOldSettings, out CSettingsDataSet oldSettings, long delegateID)
        {

            bool delegateChanged = false;

            oldSettings = null;

            CSettingsDataSet settings = Proxy.DelegateAgentAPI.GetUserSetting();

            // Assumes UserDetails has at least one row; an empty table throws here.
            if (settings.UserDetails[0].PrincipalID != delegateID)
            {
                settings = Proxy.DelegateAgentAPI.GetUserSettings(delegateID, false);
                delegateChanged = true;
            }

            if (outputOldSettings)
                oldSettings = (CSettingsDataSet)settings.Copy();

            Logic.Controllers.UserSettingsDialogController.ShowUserPreferences(settings, delegateChanged);

            return settings;
        }

        public void Open(long userID, long itemID)
        {
            ABClient.Open(userID, itemID);
        }

        public void CreateTaskDraft(long userID, long templateID, string subject, string body, string bodyHTML,
            PriorityEnum priority, List<string> attachmentList)
        {
            // The template is read through the client cache; a null result is passed on unchanged
            // to the dataset overload.
            CTemplateDataset templateDataSet = Process.Proxy.ClientProxy.Instance.CacheAPI
                                                    .GetObject<CTemplateDataset>(userID, templateID);

            CreateTaskDraft(userID, templateDataSet, subject, body, bodyHTML, priority, attachmentList);
        }

        /// <summary>
        /// Creates a new task in the system.
        /// </summary>
        public void CreateTaskDraft(long userID, CTemplateDataset templateDS, string subject, string body, string bodyHTML,
            PriorityEnum priority, List<string> attachmentList)
        {
            CDocDataSet draft = Logic.Managers.TaskManager.Instance.Create(userID, templateDS, subject, body, bodyHTML, priority,
                attachmentList);
            ABClient.Open(userID, draft);
        }

        /// <see cref="IABClientAPI.CreateDraft(long, DocTypeEnum, long, string)"/>
        public void CreateDraft(long userID, DocTypeEnum docType, long templateId, string folderName)
        {
            ABClient.CreateDraft(userID, docType, templateId, folderName);
        }

        public void OpenRecurrentTasksWindow(long accountId)
        {
            ABClient.OpenRecurrentTasksWindow(accountId);
        }

        public void OpenTypeWindow(long accountId, Func<long, bool> func)
        {
            ABClient.OpenTypeWindow(accountId, func);
        }

        /// <summary>
        /// Returns true if the specified doc has a copy in the local SelraNia database.
        /// </summary>
        [Obsolete("Not in use due to new cache management", true)]
        public bool IsDocumentCached(long userID, long docID)
        {
            return DocumentCacheAgent.Instance.Contains(userID, docID);
        }

        /// <summary>
        /// Returns the selected doc.
        /// </summary>
        /// <param name="forceDownload">If true, the document will be downloaded again even if it already exists in the local cache.</param>
        public CDocDataSet GetDocument(long userID, long docID, bool forceDownload)
        {
            // GetObjectForcefully bypasses the local cache; GetObject may return the cached copy.
            if (forceDownload)
                return ClientProxy.Instance.CacheAPI.GetObjectForcefully<CDocDataSet>(userID, docID);

            return ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docID);
        }

        public void PublishDocument(long userID, long docID)
        {
            ABClient.PublishDocument(userID, docID);
        }

        public void DeleteDocument(long userID, long docID)
        {
            ABClient.DeleteDocument(userID, docID);
        }

        public void OptionsDocument(long userID, long id)
        {
            CDocDataSet docDS = SelraNia.Client.Process.Proxy.ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, id);

            if (docDS != null)
            {
                OptionsDocument(userID, docDS);
            }
        }

        /// <summary>
        /// Open the spesified Document in Options
        /// </summary>
        public void OptionsDocument(long userID, CDocDataSet docDS)
        {
            // Only Task, Decision and Meeting documents are handled; other document types, null or
            // an empty Docs table do nothing.
            if (docDS != null && docDS.Docs.Rows.Count > 0)
            {
                switch (docDS.Docs[0].DocType)
                {
                    case (int)DocTypeEnum.Task:
                        TaskManager.OptionsDocument(userID, docDS);
                        break;

                    case (int)DocTypeEnum.Decision:
                        DecisionManager.OptionsDocument(userID, docDS);
                        break;

                    case (int)DocTypeEnum.Meeting:
                        MeetingManager.OptionsDocument(userID, docDS);
                        break;
                }
            }
        }

        public void DuplicateDocument(long userID, long id)
        {
            CDocDataSet docDS = SelraNia.Client.Process.Proxy.ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, id);

            if (docDS != null)
            {
                DuplicateDocument(userID, docDS);
            }
        }

        /// <summary>
        /// Duplicate the spesified Document
        /// </summary>
        public void DuplicateDocument(long userID, CDocDataSet docDS)
        {
            Duplicate(userID, docDS, true);
        }

        #region Labels

        /// <summary>
        /// Select labels for the given documents
        /// </summary>
        /// <param name="userID">The current user context</param>
        /// <param name="ids">The doc ids whom to assign the new labels to</param>
        public void SelectLabels(long userID, List<long> ids, bool isIPC = true)
        {
            // GetObjects is called with the ids as an array; a null ids list throws before the
            // cache is reached.
            CDocDataSet[] docsDS = Process.Proxy.ClientProxy.Instance.CacheAPI
                                                    .GetObjects<CDocDataSet>(userID, ids.ToArray());

            if (docsDS != null)
            {
                SelectLabels(userID, docsDS, isIPC);
            }
        }

        /// <summary>
        /// Select labels for the given documents
        /// </summary>
        /// <param name="userID">The current user context</param>
        /// <param name="docsDS">The docs whom to assign the new labels to</param>
        public void SelectLabels(long userID, CDocDataSet[] docsDS, bool isIPC = true)
        {
            // 100 is the folder used when no documents are given; otherwise the first document's
            // folder is used for all of them.
            long folderId = FolderConstants.ROOT_FOLDER;

            if (docsDS != null && docsDS.Length > 0)
                folderId = docsDS[0].PrimaryDoc.FolderID;

            // This runs even when docsDS is null, so a null array throws here despite the check
            // above.
            List<long> docIDs = docsDS.ToList().ConvertAll(docDS => docDS.PrimaryDoc.DocID);

            LabelsDialog labelDialog = new LabelsDialog(userID, folderId, docIDs, isIPC);
            labelDialog.ShowDialog();
        }

        #endregion Labels

        /// <summary>
        /// Returns a list with all the user's folders
        /// </summary>
        public List<FolderItem> GetUserFolders(long userID, bool filterEmpty)
        {
            return Process.Proxy.ClientProxy.Instance.FolderAPI.GetUserFolders(userID, filterEmpty);
        }

        /// <summary>
        /// Shows an instance of the About dialog.
        /// </summary>
        public void ShowAbout()
        {
            ABClient.ShowAbout();
        }

        /// <see cref="IABClientAPI.Duplicate(long, CDocDataSet, bool)"/>
        public void Duplicate(long userID, CDocDataSet dsDoc, bool openNewCopy)
        {
            ABClient.Duplicate(userID, dsDoc, openNewCopy);
        }

        /// <summary>
        /// Carry forward to checked task documents
        /// </summary>
        /// <param name="dsDoc">dataset containing checked documents</param>
        /// <param name="openNewCopy">true: open the carry forwarded copy
        /// false: send the carry forwarded copy through email</param>
        public void CarryForward(long userID, CDocDataSet dsDoc, bool openNewCopy)
        {
            ABClient.CarryForward(userID, dsDoc, openNewCopy);
        }

        #region email use

        /// <summary>
        /// Returns the SelraNia PrincipalID for the user with the given e-mail address.
        /// </summary>
        public long GetSelraNiaPrincipalIDForEmail(string mail)
        {
            return Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(mail);
        }

        #endregion email use

        /// <summary>
        /// Prints the specified document.
        /// </summary>
        public void PrintDocument(long userID, long docID)
        {
            ABClient.PrintDocument(userID, docID);
        }

        /// <summary>
        /// Creates a draft for the Warmup routine.
        /// </summary>
        /// <param name="type">The type of the document.</param>
        /// <param name="outlookMAPIObject">The Microsoft.Office.Interop.Outlook.MAPIFolder/MailItem/ContactItem/AppointmentItem object.</param>
        /// <returns>The resulting drafted document.</returns>
        public CDocDataSet CreateDraftForWarmUpRoutine(long userID, DocTypeEnum type, object outlookMAPIObject)
        {
            return DocFactory.CreateDraftForWarmUpRoutine(userID, type, outlookMAPIObject);
        }

        /// <summary>
        /// Sync the client scheduling.
        /// </summary>
        public void SynchronizeScheduling(long userID)
        {
            ABClient.SynchronizeScheduling(userID);
        }

        #region Hibernate

        /// <summary>
        /// Releases all client resources. Will be used when the client application is disposed.
        /// </summary>
        public void ReleaseAll()
        {
            ABClient.ReleaseAll();
        }

        #endregion Hibernate

        #endregion

        #region Static Methods

        /// <summary>
        /// Preloads the ABAPI - applicable for the client side DLL
        /// </summary>
        /// <remarks>Runs the warm-up routine when it is enabled in the settings</remarks>
        public static void LoadABAPI()
        {
            // long.MaxValue is passed as the user ID for the warm-up call.
            if (IpcProxy.ABSettings.UI.EnableWarmupRoutine)
            {
                long lUserID = long.MaxValue;
                ABClientAPI.CDocManager.WarmUp(lUserID);
            }

            notifyLoaded = true;
        }

		/// <summary>
		/// Inits the remoting interface.
		/// </summary>
		/// <param name="invoker">The invoker.</param>
		[Obsolete("Not in use, moved to IPC process", false)]
		public static void InitRemotingInterface(ISynchronizeInvoke invoker)
		{
		}

        /// <summary>
        /// Every manager event is forwarded as Created, Modified or Deleted; any other operation is
        /// reported as Modified.
        /// </summary>
        private void Item_Change(object sender, DataSetEventArgs e)
        {
            long dsID = ABClient.GetItemID(e.Data);
            int dsTS = ABClient.GetItemTS(e.Data);

            DataSetEventArgs.DataSetOperation newOp = DataSetEventArgs.DataSetOperation.Modified;

            switch (e.Operation)
            {
                case DataSetEventArgs.DataSetOperation.Created:
                    newOp = (DataSetEventArgs.DataSetOperation.Created);
                    break;
                case DataSetEventArgs.DataSetOperation.Modified:
                    newOp = (DataSetEventArgs.DataSetOperation.Modified);
                    break;
                case DataSetEventArgs.DataSetOperation.Deleted:
                    newOp = (DataSetEventArgs.DataSetOperation.Deleted);
                    break;
                default:
                    newOp = (DataSetEventArgs.DataSetOperation.Modified);
                    break;
            }

            // The ID and timestamp are read from the dataset, and the current UI culture of the
            // raising thread travels with the notification.
            ABClient.OnItemChanged(new DataSetEventArgs(e.UserID
                , e.Data
                , dsID
                , dsTS
                , newOp
                , e.FolderName
                , Thread.CurrentThread.CurrentUICulture));
        }

        /// <summary>
        /// Every send notification is raised as Create with ID and timestamp 0 and an empty folder
        /// name; the sender is null.
        /// </summary>
        private void MTD_SendMail(object sender, DataSetEventArgs e)
        {
            DataSetEventArgs.DataSetOperation op = DataSetEventArgs.DataSetOperation.Created;

            RaiseSendMail(new DataSetEventArgs(e.UserID
            , e.Data
            , 0
            , 0
            , op
            , string.Empty
            , Thread.CurrentThread.CurrentUICulture));
        }

        #endregion

		/// <summary>
		/// Gets the client proxy.
		/// </summary>
		/// <value>The client proxy.</value>
		public IProxy Proxy
		{
			get { return IpcProxy; }
		}

		/// <summary>
		/// Gets the client proxy of the IPC process.
		/// </summary>
		/// <value>The client proxy.</value>
		public static IProxy IpcProxy
		{
			get { return ClientProxy.Instance; }
		}

		/// <summary>
		/// Removes the cached document.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="docID">The doc ID.</param>
		public void RemoveCachedDocument(long userID, long docID)
		{
			ClientProxy.Instance.CacheAPI.RemoveObject<CDocDataSet>(userID, docID);
		}

		#region Outbox

		/// <see cref="IABClientAPI.CreateOutboxHandler(CultureInfo, CultureInfo)"/>
		public IOutboxHandler CreateOutboxHandler(CultureInfo currentCulture, CultureInfo currentUICulture)
		{
			return OutboxHandlerFactory.CreateOutboxHandler(currentCulture, currentUICulture);
		}

		#endregion Outbox

		#region Meeting From Calendar

		/// <summary>
		/// Opens the meetings dialog given chosen meetings.
		/// </summary>
		/// <param name="calendarReferenceItems">The calendar reference items.</param>
		/// <param name="delegateID">The delegate ID.</param>
		public object OpenMeetingListDialog(List<CalendarReferenceItem> calendarReferenceItems, long delegateID)
		{
			long DocID = -1;

			try
			{
				// Both cultures are taken from the delegate agent so the dialog is shown in the
				// user's configured language on this thread.
				Thread.CurrentThread.CurrentUICulture = Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;
				Thread.CurrentThread.CurrentCulture = Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;

				OpenMeetingListDialog openMeetingListDialog = new OpenMeetingListDialog();

				openMeetingListDialog.CalendarReferenceItems = calendarReferenceItems;

				// The dialog's DocID is matched against each CalendarReferenceItem.ID to find
				// which delegates can open it.
				if (openMeetingListDialog.ShowDialog() == DialogResult.OK)
				{
					DocID = openMeetingListDialog.DocID;

					CalendarReferenceItem cri = calendarReferenceItems.Find(c => c.ID == DocID);

					// Only a positive DocID is opened; -1 means no selection.
					if (DocID > 0)
					{
						long open_userID = Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
						try
						{
							// The chooser appears only when more than one delegate can open the
							// item; otherwise the current account opens it.
							if (cri != null && cri.DelegatesIDs.Count > 1)
								GetDelegateFromDelegateChooserDialog(cri.DelegatesIDs, ref open_userID);

							Open(open_userID, DocID);
						}
						catch (Exception)
						{
							// If opening as the chosen or current account fails, the open is
							// retried as the delegateID passed in.
							Open(delegateID, DocID);
						}
					}
				}
			}
			catch (Exception Ex)
			{
				// Failures are logged and swallowed; the method always returns null.
				Log.ClientLog.Error(string.Format("Failed to open from calendar docID: {0}, userID: {1}, delegateID: {2}", 
													DocID, Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.UserAccountId, delegateID));
				Log.ClientLog.Error(Ex.Message + " " + Ex.StackTrace);
			}
			return null;
		}

		/// <summary>
		/// Opens the delegate chooser dialog.
		/// </summary>
		/// <param name="delegates">The delegates.</param>
		/// <param name="delegateID">The delegate ID.</param>
		public void GetDelegateFromDelegateChooserDialog(List<long> delegates, ref long delegateID)
		{
			var DelegateChooserDialog = new DelegateChooserDialog();

			Dictionary<long, string> datasource = new Dictionary<long, string>();

			foreach (long delegateUserID in delegates)
			{
				// Dictionary.Add throws on a repeated delegate ID, and delegates[0] below throws
				// on an empty list.
				datasource.Add(
					delegateUserID,
					Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetUserName(delegateUserID) + "," +
					Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(delegateUserID));
			}

			DelegateChooserDialog.Datasource = datasource;
			DelegateChooserDialog.SelectedDelegate = delegates[0];

			if (DelegateChooserDialog.ShowDialog() == DialogResult.OK)
			{
				// delegateID is changed only on OK; on cancel the caller's value stays.
				delegateID = DelegateChooserDialog.SelectedDelegate;
			}
		}

		/// <summary>
		/// Opens the appointment to meeting dialog.
		/// </summary>
		/// <param name="appointment">The appointment.</param>
		public object OpenAppointmentToMeetingDialog(Appointment appointment)
		{
			Thread.CurrentThread.CurrentUICulture = Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;
			Thread.CurrentThread.CurrentCulture = Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;

			AppointmentToMeetingDialog appointmentToMeetingDialog = new AppointmentToMeetingDialog();

			if (appointmentToMeetingDialog.ShowDialog() == DialogResult.OK)
			{
				appointment.UserID = appointmentToMeetingDialog.DelegateID;
				appointment.TemplateID = appointmentToMeetingDialog.TypeID;
				appointment.FormatPath = appointmentToMeetingDialog.TemplateFilePath;

				CreateMeetingFromAppointment(appointment);
			}
			return null;
		}

		/// <summary>
		/// Creates a meeting from an appointment.
		/// </summary>
		/// <param name="lUserIDLoc">The user ID.</param>
		/// <param name="lTemplateID">The template ID.</param>
		/// <param name="sRecipients">The recipients.</param>
		/// <param name="oDateTimeStartDate">The start date.</param>
		/// <param name="sSubject">The subject.</param>
		/// <param name="sDescriptionHTML">The description as html.</param>
		/// <param name="sFormatPath">The format path.</param>
		private void CreateMeetingFromAppointment(long lUserIDLoc, long lTemplateID, string[] sRecipients, DateTime oDateTimeStartDate, string sSubject, string sDescriptionHTML, string sFormatPath)
		{
			Appointment appointment = new Appointment();

			appointment.UserID = lUserIDLoc;
			appointment.TemplateID = lTemplateID;
			appointment.Recipients = sRecipients;
			appointment.StartDate = oDateTimeStartDate;
			appointment.Subject = sSubject;
			appointment.DescriptionHTML = sDescriptionHTML;
			appointment.FormatPath = sFormatPath;

			CreateMeetingFromAppointment(appointment);
		}

		/// <summary>
		/// Creates a meeting from an appointment.
		/// </summary>
		/// <param name="appointment">The appointment.</param>
		private void CreateMeetingFromAppointment(Appointment appointment)
		{
			// -1 marks no chosen user; the current account is then used.
			if (appointment.UserID == -1)
				appointment.UserID = Process.Proxy.ClientProxy.Instance.DelegateAgentAPI.UserAccountId;


			CDocDataSet newDocDataSet = null;
			CTemplateDataset templateDataSet = null;
			if (appointment.TemplateID > 0)
			{
				// Only the first template row returned is used; a TemplateID of 0 or less leaves
				// the draft without a template.
				templateDataSet = Process.Proxy.ClientProxy.Instance.TypesAPI.GetClientTemplate(appointment.UserID, appointment.TemplateID)[0];
			}

			newDocDataSet = DocFactory.CreateDraft(appointment.UserID, DocTypeEnum.Meeting, templateDataSet, null, null, false);

			// The calendar reference links the new meeting back to the appointment it came from.
			newDocDataSet.PrimaryDoc.CalendarReference = appointment.CalendarReference;

			// The result is ignored: if a recipient cannot be resolved, none are added and the
			// draft is still built.
			ResolveEmails(appointment.Recipients, ref newDocDataSet);

			newDocDataSet.PrimaryDoc.StartDate = appointment.StartDate;
			newDocDataSet.PrimaryDoc.Subject = appointment.Subject;

			string description = appointment.DescriptionHTML;

			newDocDataSet.PrimaryDoc.DescriptionHTML = appointment.DescriptionHTML;
			// The HTML description is also stored as the plain-text description, unconverted.
			newDocDataSet.PrimaryDoc.DescriptionText = description;

			SetCustomFields(ref newDocDataSet, appointment);

			DocumentData documentData = new DocumentData();
			DocumentItem documentItem = new DocumentItem();

			documentItem.Datasource = newDocDataSet;
			documentItem.FormatPath = appointment.FormatPath; //path to the document file

			documentData.DocumentItems.Add(documentItem);


			// The file name is fixed, so each meeting draft overwrites the previous one in the
			// temp folder.
			string path = GetSelraNiaTemp() + "MeetingDraft.bin";

			// if there is a word attachment -> the template document is selected on the client side and sent to the draft
			if (templateDataSet != null && templateDataSet.HasDotAttachment())
			{
				// With a template attachment the draft is written to a file and handed on with a
				// new GUID instead of being opened directly.
				MeetingHelper.CompressDocumentDataToFile(documentData, path, FileMode.Create);

				string guid = System.Guid.NewGuid().ToString();

				SelraNia.Client.Logic.Helpers.TypeHelper.CreateActionDoc(appointment.UserID, appointment.TemplateID, 0, path, guid);
			}
			else
				ABClient.Open(appointment.UserID, newDocDataSet);
		}

		/// <summary>
		/// Gets the selrania temp.
		/// </summary>
		public string GetSelraNiaTemp()
		{
			string filepath = "";
			string appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SelraNia\\";
			string localDB = Process.Proxy.ClientProxy.Instance.ABSettings.FilesAndFolders.LocalDatabaseHome;

			// An empty LocalDatabaseHome falls back to the SelraNia folder under the roaming
			// application data folder; a set path must end with a separator since "Temp\" is
			// appended directly.
			if (localDB == "")
				localDB = appDataFolder;

			filepath = localDB + @"Temp\";

			if (!Directory.Exists(filepath))
			{
				Directory.CreateDirectory(filepath);
			}

			return filepath;
		}

		/// <summary>
		/// Sets the custom fields.
		/// </summary>
		/// <param name="oCDocDataSet">The document data set.</param>
		/// <param name="appointment">The appointment.</param>
		private void SetCustomFields(ref CDocDataSet oCDocDataSet, Appointment appointment)
		{
			CSettingsDataSet employeeSettings = Proxy.DelegateAgentAPI.GetUserSettings(appointment.UserID, false);

			foreach (CDocDataSet.CustomFieldsRow customFieldsRow in oCDocDataSet.CustomFields)
			{
				// Assumes the user's settings have a Documents row; the location is copied only
				// when the appointment has one.
				if (customFieldsRow.FieldID == employeeSettings.Documents[0].LocationFieldID)
				{
					if (String.IsNullOrEmpty(appointment.Location) == false)
					{
						customFieldsRow.StringValue = appointment.Location;
					}
				}

				// The meeting date field always receives the appointment start, even if it already
				// holds a value.
				if (customFieldsRow.FieldID == employeeSettings.Documents[0].MeetingDateFieldID)
				{
					customFieldsRow.DateValue = appointment.StartDate;
				}
			}
		}

		/// <summary>
		/// Resolves the email addresses.
		/// </summary>
		/// <param name="sRecipients">The recipients.</param>
		/// <param name="oCDocDataSet">The document data set.</param>
		private bool ResolveEmails(string[] sRecipients, ref CDocDataSet oCDocDataSet)
		{
			try
			{
				List<IResolvable> resolvables = new List<IResolvable>();

				foreach (string recipient in sRecipients)
				{
					IResolvable resolveInformation =
						ResolverAgent.ResolveUserNameSilent(recipient);

					// One unresolved recipient stops the whole list; none are added to the
					// document.
					if (!resolveInformation.ResolvedSuccessfully)
						return false;

					resolvables.Add(resolveInformation);
				}

				// Every resolved recipient is added with edit rights.
				DocRightsEnum right = DocRightsEnum.RECIPIENT;

				UserResolverAgent.Instance.AddUsersToDataSource(resolvables, oCDocDataSet, right);
			}
			catch (Exception)
			{
			}

			return true;
		}

		/// <summary>
		/// Opens the action doc.
		/// </summary>
		/// <param name="lUserID">The user ID.</param>
		/// <param name="sPath">A path.</param>
		/// <param name="sGuid">The unique global identifier.</param>
		private void OpenActionDoc(long lUserID, string sPath, string sGuid)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(" /StartSelraNia");
				if (!string.IsNullOrEmpty(sPath))
				{
					sb.Append(" /DocDataFile=");
					sb.Append(string.Format("\"{0}\"", sPath));
				}
				if (!string.IsNullOrEmpty(sGuid))
				{
					sb.Append(" /OperationGuid=");
					sb.Append(string.Format("\"{0}\"", sGuid));
				}
				else
				{
					// A GUID is required whenever this runs, even without a data file path; the
					// exception is swallowed below, so Word is then not started.
					throw new ArgumentNullException("operationGuid", "The parameter 'operationGuid' " +
						"must not be empty when the 'docDataFile' parameter is not empty.");
				}
				sb.Append(" /UserID=");
				sb.Append(string.Format("\"{0}\"", lUserID));

				//remove the blank spaces in the path for the commandline argument
				sb = sb.Replace("Documents and Settings", "DOCUME~1");

				// Any failure to start Word is swallowed, so the caller gets no sign the document
				// did not open.
				System.Diagnostics.Process.Start("winword.exe", sb.ToString());
			}
			catch (Exception)
			{
			}
		}

		#endregion Meeting From Calendar


        void IABClientAPI.SendMail(CDocDataSet data, string toList)
        {
            // HostStorage must be set by the host first; otherwise this throws.
            HostStorage.SendMail(data, toList);
        }
    }
}
