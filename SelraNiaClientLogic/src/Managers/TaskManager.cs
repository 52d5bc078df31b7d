using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Client.Logic.Controllers.Documents;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Resources;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using System.Windows.Forms;
using SelraNia.Common.Logging;
using System.Linq;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Managers
{
	/// <summary>
	/// Specification class for task containing data set
	/// </summary>
	internal class TaskManager : BaseDocumentManager, ITaskManager
	{

		#region Private Members

		/// <summary>
		/// Instance of the class
		/// </summary>
		private static TaskManager instance;

		#endregion

		#region Constructor
		/// <summary>
		/// Built eagerly in the static constructor, so the CLR creates the single instance only
		/// once.
		/// </summary>
		static TaskManager()
		{
			instance = new TaskManager();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskManager"/> class.
		/// </summary>
		private TaskManager()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static TaskManager Instance
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return instance; }
		}

		#endregion

		#region Methods

		#region BaseDocumentManager  Overrides

		internal override BaseController CreateController(long userID, DataSet dsTask)
		{
			return new TaskFormController(userID, dsTask as CDocDataSet);
		}

		internal override BaseDocController CreateDocController(long userID, CDocDataSet dsTask)
		{
			return CreateController(userID, dsTask) as BaseDocController;
		}

		internal TaskFormController CreateTaskController(long userID, CDocDataSet dsTask)
		{
			return CreateDocController(userID, dsTask) as TaskFormController;
		}

        #endregion

        #region ITaskManager Members

        /// <summary>
        /// Delete's a Document from the DB
        /// </summary>
        /// <param name="userID">The ID</param>
        /// <param name="doc">The doc to delete.</param>
        public override void DeleteDocument(long userID, CDocDataSet doc)
        {
            ConnectionHelper.EnsureClientConnected();
            // Both trailing arguments are passed as null, so no callback runs and RaiseDeleted is
            // not called from here.
            TaskFormController.TaskDelete(userID, doc, null, null);
        }

        /// <summary>
        /// Creates the specified user ID.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="templateId">The templateID.</param>
        /// <returns></returns>
        public override CDocDataSet Create(long userID, long templateId)
        {
            CTemplateDataset cachedTemplate = null;

            // Zero or a negative ID means no template, and a blank task draft is created with a
            // null template.
            if (templateId > 0)
            {
                cachedTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateId);
            }

            // Connecting is needed only when a real template was asked for but is not in the
            // cache, and the create then goes ahead with the null template.
            if (templateId > 0 && cachedTemplate == null)
            {
                ConnectionHelper.EnsureClientConnected();
            }

            return Create(userID, cachedTemplate);
        }

        public override CDocDataSet Create(long userID, long templateId, CDocDataSet parentDoc)
        {
            CTemplateDataset cachedTemplate = null;

            if (templateId > 0)
            {
                cachedTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateId);
            }

            if (templateId > 0 && cachedTemplate == null)
            {
                ConnectionHelper.EnsureClientConnected();
            }

            return Create(userID, cachedTemplate, parentDoc);
        }

        public override CDocDataSet Create(long userID, CTemplateDataset dsTemplate)
        {
            return Create(userID, dsTemplate, null);
        }

        public override CDocDataSet Create(long userID, CTemplateDataset templateDataSet, CDocDataSet parentDoc)
        {
            // parentDoc is passed twice to CreateDraft; a null parent means a top-level task.
            CDocDataSet doc = DocFactory.Instance.CreateDraft(
                userID,
                DocTypeEnum.Task,
                templateDataSet,
                parentDoc,
                parentDoc);

            return doc;
        }

        /// <summary>
        /// Creates the task.
        /// </summary>
        /// <param name="attachMentList">The attach ment list.</param>
        public void CreateTaskwithAttachments(List<string> attachMentList)
        {
            long userID = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;

            MeetingSummaryWizard wizard = new MeetingSummaryWizard(TemplateManager.Instance.GetFavoriteTemplatesFromSettings(userID), userID);

            wizard.ShowDialog();

            // Only OK (use the picked template) and Abort (open the template manager to choose) go
            // on; any other result, such as Cancel, quits with no task.
            if (wizard.DialogResult != DialogResult.OK &&
                wizard.DialogResult != DialogResult.Abort)
                return;

            long tmID = wizard.SelectedTemplate;

            // Abort replaces the wizard's choice with whatever the template manager dialog
            // returns.
            if (wizard.DialogResult == DialogResult.Abort)
                tmID = TemplateManager.Instance.OpenManagerAsDialog(userID);

            // Subject and bodies start empty and priority starts Low, and the user fills them in
            // the opened form.
            CDocDataSet doc = Create(userID, TemplateManager.Instance.GetTemplate(userID, tmID), string.Empty, string.Empty, string.Empty, PriorityEnum.Low, attachMentList);

            ABClient.Open(userID, doc);
        }

        /// <summary>
        /// Create a task with the given data and without template
        /// </summary>
        /// <param name="userID">Account Id</param>
        /// <param name="subject">subject of the task</param>
        /// <param name="body">body of the task</param>
        /// <param name="bodyHTML">body html of the task</param>
        /// <param name="priority">priority of the task</param>
        /// <param name="attachmentList">attachment files list</param>
        /// <returns>A clonedoc dataset for the newly created task</returns>
        public CDocDataSet Create(long userID, string subject, string body, string bodyHTML, PriorityEnum priority, List<string> attachmentList)
        {
            return this.Create(userID, null, subject, body, bodyHTML, priority, attachmentList);
        }

        /// <summary>
        /// Create a task with the given data and without template
        /// </summary>
        /// <param name="userID">Account Id</param>
        /// <param name="templateDS">Template DataSet</param>
        /// <param name="subject">subject of the task</param>
        /// <param name="body">body of the task</param>
        /// <param name="bodyHTML">body html of the task</param>
        /// <param name="priority">priority of the task</param>
        /// <param name="attachmentList">attachment files list</param>
        /// <returns>A clonedoc dataset for the newly created task</returns>
        public CDocDataSet Create(long userID, CTemplateDataset templateDS, string subject, string body, string bodyHTML, PriorityEnum priority, List<string> attachmentList)
        {
            CDocDataSet cApproveDS = this.Create(userID, templateDS);
            
            if (cApproveDS != null)
            {
                cApproveDS.Docs[0].Subject = subject;
                cApproveDS.Docs[0].DescriptionText = body;
                cApproveDS.Docs[0].DescriptionHTML = bodyHTML;
                cApproveDS.Docs[0].Priority = (int)priority;
                
                // attachmentList must not be null when a draft comes back, or the foreach throws.
                foreach (string file in attachmentList)
                {
                    CDocDataSet.AttachmentsRow attRow = cApproveDS.Attachments.NewAttachmentsRow();

                    attRow.Notes = String.Empty;
                    attRow.AttachedBy = userID;
                    attRow.AttachType = (int)AttachmentTypeEnum.EMBEDDED;
                    // Only the file name is stored; the directory part of the path is dropped.
                    attRow.Name = Path.GetFileName(file);
                    // The whole file is read into memory, and a missing or locked path throws out
                    // of Create, leaving the draft unreturned.
                    attRow.BinaryData = File.ReadAllBytes(file);

                    cApproveDS.Attachments.AddAttachmentsRow(attRow);
                }
            }

            return cApproveDS;
        }

        public void ForwardTask(long userID, CDocDataSet dsTask)
        {
            // A null task, for example a cache miss by ID, is reported as an unhandled-exception
            // error rather than thrown.
            if (dsTask!=null)
            {
                TaskFormController.TaskForward(userID, dsTask, TaskForwardCallback, null);
            }
            else
            {
                ExceptionManagement.ExceptionHandler.Instance.Publish(Messages.Errors.UnhandledException);
            }

        }
        public void TaskForwardCallback(ForwardDialogController.ForwardReturn args)
        {
            // Raises Deleted only when the forward dialog chose to move the original to the
            // recycle bin.
            if (args.MoveToRecycleBin)
                RaiseDeleted(args.UserID, args.CDoc);
        }
        
        /// <summary>
        /// Forwards a task
        /// </summary>
        /// <param name="userID"></param>
        public void ForwardTask(long userID, long taskID)
        {
            ConnectionHelper.EnsureClientConnected();

            ForwardTask(userID, ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, taskID));
        }

        /// <summary>
        /// Rejects the task.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="dsTask">The ds task.</param>
        /// <returns></returns>
        public CDocDataSet RejectTask(long userID, CDocDataSet dsTask)
        {
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet[] modifiedDsTask = TaskFormController.TaskReject(userID, dsTask);

            // A null result, such as a cancel or failure inside TaskReject, is passed on as null;
            // otherwise the first modified doc is taken.
            if (modifiedDsTask == null)
                return null;

            return modifiedDsTask[0];
        }

        /// <summary>
        /// Rejects the task.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="taskID">The task ID.</param>
        /// <returns></returns>
        public CDocDataSet RejectTask(long userID, long taskID)
        {
            ConnectionHelper.EnsureClientConnected();

            return RejectTask(userID, ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, taskID));
        }

        /// <summary>
        /// Reopen's a previously rejected task
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsTask"></param>
        /// <returns></returns>
        public CDocDataSet ReopenTask(long userID, CDocDataSet dsTask)
        {
            // Unlike the other actions, this overload does not check the connection; only the ID
            // overload does.
            CDocDataSet[] modifiedDsTask = TaskFormController.TaskReopen(userID, dsTask);

            if (modifiedDsTask == null)
                return null;

            return modifiedDsTask[0];
                
        }

        /// <summary>
        /// Reopen's a previously rejected task
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="taskID">ID of task to open</param>
        /// <returns></returns>
        public CDocDataSet ReopenTask(long userID, long taskID)
        {
            ConnectionHelper.EnsureClientConnected();

            return ReopenTask(userID, ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, taskID));
        }

        #region Completition
        /// <summary>
        /// Tasks the close call back.
        /// </summary>
        /// <param name="callBackReturnArgs">The call back return args.</param>
        internal void TaskCloseCallBack(TaskFormController.TaskCloseReturn callBackReturnArgs)
        {

            // No CDocs means the close did not happen, so even a set MoveToRecycle flag is
            // ignored.
            if (callBackReturnArgs.CDocs == null)
                return;

            if (callBackReturnArgs.MoveToRecycle)
            {
                // The original dataset is passed so listeners remove the item they already hold.
                RaiseDeleted(callBackReturnArgs.UserID, callBackReturnArgs.OriginalDsTask);
            }
        }

        /// <summary>
        /// Completes the task.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="dsTask">The ds task.</param>
        /// <param name="showCompleteDialog">if set to <c>true</c> [show complete dialog].</param>
        public void CompleteTask(long userID, CDocDataSet dsTask, bool showCompleteDialog)
        {
            ConnectionHelper.EnsureClientConnected();

            TaskFormController.TaskClose(false, userID, dsTask, null, TaskCloseCallBack, showCompleteDialog);
        }

        /// <summary>
        /// Completes the task.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="taskID">The task ID.</param>
        /// <param name="showCompleteDialog">if set to <c>true</c> [show complete dialog].</param>
        public void CompleteTask(long userID, long taskID, bool showCompleteDialog)
        {
            ConnectionHelper.EnsureClientConnected();
            CDocDataSet doc;
            // The doc is used without a null check, so a cache miss throws at PrimaryDoc.
            doc = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, taskID);
            long templateID = doc.PrimaryDoc.CustomTemplateID;
            // A CustomTemplateID of 0 means no custom template, and the response fields are left
            // unsorted.
            if (templateID != 0)
            {
                CTemplateDataset templateDS = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID);
                // Response fields are ordered against the template before completion, so the
                // complete dialog sees them in template order.
                doc.GetResponseFieldsSortedByPrincipalID(templateDS);
            }

            CompleteTask(userID, doc, showCompleteDialog);
        }
        #endregion

        #region Freeze

        /// <summary>
        /// Freezes the task.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="dsTask">The ds task.</param>
        /// <param name="showFreezeDialog">if set to <c>true</c> [show freeze dialog].</param>
        public CDocDataSet FreezeTask(long userID, CDocDataSet dsTask, bool showFreezeDialog)
        {
            ConnectionHelper.EnsureClientConnected();

            CDocDataSet[] modifiedDsTask = TaskFormController.TaskFreeze(userID, dsTask, null, showFreezeDialog);

            if (modifiedDsTask == null)
                return null;

            return modifiedDsTask[0];
        }

        /// <summary>
        /// Freezes the task.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="taskID">The task ID.</param>
        /// <param name="showFreezeDialog">if set to <c>true</c> [show freeze dialog].</param>
        public CDocDataSet FreezeTask(long userID, long taskID, bool showFreezeDialog)
        {
            ConnectionHelper.EnsureClientConnected();

            return FreezeTask(userID, ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, taskID), showFreezeDialog);
        }
        #endregion
        #endregion

        #region Events related


        /// <summary>
        /// Raises the created.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="data">The dataset.</param>
        /// <param name="folderName">Name of the folder.</param>
        public void RaiseCreated(long userID, CDocDataSet data, string folderName)
        {
            // Docs[0] must exist. This uses CurrentCulture, while the managers' update events use
            // CurrentUICulture.
            OnCreated(new DataSetEventArgs(userID, data, data.Docs[0].DocID, data.Docs[0].TStamp, DataSetEventArgs.DataSetOperation.Created, folderName, System.Threading.Thread.CurrentThread.CurrentCulture));
        }

        #endregion

		#endregion

	
	}
}
