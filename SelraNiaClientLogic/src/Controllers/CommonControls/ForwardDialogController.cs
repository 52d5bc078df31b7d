/*
 * Runs task forwarding. Forward shows the dialog modally, resolves the recipients to user account
 * IDs and checks them. If they pass, it queues ForwardAsync on the thread pool with a ForwardCall.
 * ForwardAsync locks the given form, sends the forward through the client proxy, reports a
 * ForwardReturn through the callback and then releases the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Client.Logic.Managers;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.CommonControls
{
	public class ForwardDialogController : BaseController
	{
		#region Nested Classes

		#region ForwardCall Class

		/// <summary>
		/// Carries everything ForwardAsync needs across the thread-pool boundary; the culture
		/// values it also reads come from ThreadArgs and are copied from the calling thread by
		/// Forward.
		/// </summary>
		public class ForwardCall : ThreadArgs
		{
			#region Fields

			private ForwardReturnCallback callback;
			private CDocDataSet cDoc;
            private BaseForm formToLock;
			private TaskForward[] taskForwardParams;

			#endregion

			#region Properties

			public CDocDataSet CDoc
			{
				get { return cDoc; }
				set { cDoc = value; }
			}

			public TaskForward[] TaskForwardParams
			{
				get { return taskForwardParams; }
				set { taskForwardParams = value; }
			}

			public ForwardReturnCallback Callback
			{
				get { return callback; }
				set { callback = value; }
			}
            public BaseForm FormToLock
            {
                get { return formToLock; }
                set { formToLock = value; }
            }

			#endregion
		}

		#endregion
		#region ForwardReturn Class

		/// <summary>
		/// Result handed to the callback; ForwardAsync sets CloseTaskScreenAfterEnd to true and
		/// MoveToRecycleBin to the inverse of the dialog's AddToCCList choice.
		/// </summary>
		public class ForwardReturn
		{
			#region Fields

			private CDocDataSet cDoc;
			private bool closeTaskScreenAfterEnd;
			private bool moveToRecycleBin;

			private long userID;

			#endregion

			#region Properties

			public CDocDataSet CDoc
			{
				get { return cDoc; }
				set { cDoc = value; }
			}

			public bool MoveToRecycleBin
			{
				get { return moveToRecycleBin; }
				set { moveToRecycleBin = value; }
			}

			public bool CloseTaskScreenAfterEnd
			{
				get { return closeTaskScreenAfterEnd; }
				set { closeTaskScreenAfterEnd = value; }
			}

			public long UserID
			{
				get { return userID; }
				set { userID = value; }
			}

			#endregion
		}

		#endregion
		#region Delegates

		/// <summary>
		/// Invoked from ForwardAsync, so it runs on a thread-pool thread rather than on the thread
		/// that called Forward.
		/// </summary>
		public delegate void ForwardReturnCallback(ForwardReturn fr);

		#endregion

		#endregion

		#region Constructors

		public ForwardDialogController(long userID, ForwardDialog dialog) : base (userID, dialog)
		{
			((ForwardDialog)Form).Resolver = UserResolverAgent.Instance;
		}

		#endregion

		#region Properties

		private ForwardDialog FwdDialog
		{
			get { return Form as ForwardDialog; }
		}

		#endregion

		#region Overrides of BaseController

		protected override void RegisterEvents()
		{
			base.RegisterEvents();
		}
		protected override void BindData()
		{
		}
		internal override bool Save()
		{
			return true;
		}
		protected override void Form_Closed(object sender, EventArgs e)
		{
		}

		public override void Dispose()
		{
		}

		#endregion

		#region Public Methods

		public void ForwardAsync(object call)
		{
			// Pool threads are reused, so a name is set only when the thread has none yet.
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = "ForwardAsync";

			ForwardCall fc = call as ForwardCall;

			// A call argument of any other type ends the work silently, before any form is locked.
			if (fc == null)
			{
				return;
			}

			try
			{
                LockUI(fc.FormToLock);

				// The cultures captured in Forward are applied to this worker thread before the
				// server call.
				Thread.CurrentThread.CurrentCulture = fc.CurrentCulture;
				Thread.CurrentThread.CurrentUICulture = fc.CurrentUICulture;

				// Only one document is sent; if cds comes back null or empty, the original
				// document is passed back below instead.
				CDocDataSet[] cds = Process.Proxy.ClientProxy.Instance.EntityAPI.ActionItem.ForwardTasks(UserID, new CDocDataSet[] {fc.CDoc}, fc.TaskForwardParams);

				// With no callback the forward still happens, but no closed event is raised and no
				// result is reported.
				if (fc.Callback != null)
				{
					TaskManager.Instance.RaiseClosed(UserID, fc.CDoc);
				    ForwardReturn fr = new ForwardReturn();
				    fr.CDoc = cds != null && cds.Length != 0 ? cds[0] : fc.CDoc;
				    fr.CloseTaskScreenAfterEnd = true;
				    fr.MoveToRecycleBin = !FwdDialog.AddToCCList;
				    fr.UserID = UserID;
				    fc.Callback(fr);
				}
			}
			catch (Exception ex)
			{
                // Failures are logged and published, and the form is released here with the Show
                // option.
                ReleaseUI(fc.FormToLock, BaseForm.ReleaseOption.Show);

				Log.ClientLog.Error(ex.Message);
				ExceptionHandler.Instance.Publish(ex);
			}

            ReleaseUI(fc.FormToLock, BaseForm.ReleaseOption.Show);
        }

		public void Forward(CDocDataSet dsDoc, ForwardReturnCallback callback, BaseForm parentForm)
		{
			// Open blocks until the modal dialog closes, so DialogResult is final at this point.
			Open();

			if (Form.DialogResult != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			try
			{
				long docID = CDocDataSetFormatter.GetID(dsDoc);

				TaskForward[] taskForwardParams = new TaskForward[1];
				// ReSharper disable SuspiciousTypeConversion.Global
				taskForwardParams[0].AddCurrentOwnerToCC = FwdDialog.AddToCCList;
				// ReSharper restore SuspiciousTypeConversion.Global
				taskForwardParams[0].Comment = FwdDialog.Comments;
				taskForwardParams[0].NewRecipients = getUserIDsForResolvedUsers(((ForwardDialog) Form).ForwardTo).ToArray();

				// An empty recipient list shows a validation message and reopens the dialog
				// through a recursive call; cancelling that dialog ends the whole chain.
				if (taskForwardParams[0].NewRecipients.Length == 0)
				{
					MessagesHandler.Instance.ShowMessage(Messages.Validations.ForwardMissingRecipients);
					Forward(dsDoc, callback, parentForm);
					return;
				}

				// Any recipient who already holds right value 2 on the document stops the forward
				// with a published error, and nothing is queued.
				if (isNewPrincipalsExist(dsDoc, taskForwardParams[0].NewRecipients))
				{
                    ExceptionHandler.Instance.Publish(Messages.Errors.ErrorForwardToExistingRecipient);
					return;
				}

                ForwardCall fc = new ForwardCall();
                fc.Callback = callback;
                fc.CDoc = dsDoc;
                fc.TaskForwardParams = taskForwardParams;
                fc.FormToLock = parentForm;
                fc.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                fc.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

				// Forward returns right after queuing; the result arrives later through the
				// callback.
				ThreadPool.QueueUserWorkItem(ForwardAsync, fc);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.Publish(ex, Messages.Errors.TaskForwardFailed);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Builds one DataTable.Select filter per id, e.g. for id 57 '&lt;principal column&gt;=57
		/// and &lt;right column&gt;=2', and returns true at the first match; an empty array returns
		/// false.
		/// </summary>
		private bool isNewPrincipalsExist(CDocDataSet dsDoc, long[] ids)
		{
			foreach(long id in ids)
			{
				string filter = string.Format("{0}={1} and {2}={3}", 
					dsDoc.Rights.PrincipalIDColumn.ColumnName,
					id,
					dsDoc.Rights.RightColumn.ColumnName,
					2);

				DataRow[] dr = dsDoc.Rights.Select(filter);

				if (dr.Length>0)
				{
					return true;
				}
			}

            return false;
        }

        /// <summary>
        /// Makes one proxy call per entry and keeps the list order; each element must be a
        /// ResolvedGALEntry or the foreach cast throws.
        /// </summary>
        private List<long> getUserIDsForResolvedUsers(List<IResolvable> list)
        {
            List<long> ids = new List<long>();

            foreach (ResolvedGALEntry entry in list)
            {
                ids.Add(ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(entry.SMTPAddress));
            }

            return ids;
        }

        #endregion

        #region Overrides of BaseController

        internal override void Open()
        {
            Form.ShowDialog();
        }

        #endregion
	}
}
