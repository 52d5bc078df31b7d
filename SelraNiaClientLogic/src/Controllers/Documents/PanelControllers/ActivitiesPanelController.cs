/*
 * Drives the activities panel of a document by turning the panel's new, open, delete and selection
 * events into work on the Activities table of the CDocDataSet held as DataSource. Creating an
 * activity builds a detached User-type row and passes it to the same dialog used for opening
 * stored rows. The row joins the table only after the dialog returns OK with an acceptable
 * comment. Permissions combine the row's CanEdit and CanDelete flags with CanAddActivity on the
 * first Docs row, so the data set must hold a document row before dialogs or selection handling
 * run.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Client.UI.Documents.Dialogs;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    internal class ActivitiesPanelController : BaseUserControlController
    {
        #region Constructors

        internal ActivitiesPanelController(long userID, ActivitiesPanel panelActivities) : base(userID, panelActivities)
        {
        }

        #endregion

        private ActivitiesPanel Panel
        {
            get { return m_userControl as ActivitiesPanel; }
        }

        /// <summary>
        /// Base registration runs first, then the four panel events are wired; the handlers rely on
        /// Panel, which is null if the control is not an ActivitiesPanel.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            Panel.NewActivity += new EventHandler(Panel_NewActivity);
            Panel.Open += new EventHandler<DataRowEventArgs>(Panel_Open);
            Panel.Delete += new EventHandler<DataRowEventArgs>(Panel_Delete);
            Panel.GridSelectionChanged += Panel_GridSelectionChanged;
        }

        #region Private Methods

        /// <summary>
        /// Shows the details dialog for one activity row, stored or freshly created, and writes the
        /// edited comment back only when the dialog ends with OK.
        /// </summary>
        private void OpenActivityDialog(CDocDataSet.ActivitiesRow activityRow)
        {
            if (activityRow == null) return;
            ActivityDetailsDialog dlg = new ActivityDetailsDialog();
            BaseController.SetDelegateBar(dlg, UserID);
            dlg.Comments = activityRow.Description;
            dlg.TimeOfAddition = activityRow.CreatedOn.ToString(ClientProxy.Instance.DelegateAgentAPI.DateFormat);
            dlg.AddedBy = CDocDataSetFormatter.GetUserName((CDocDataSet)DataSource, activityRow.CreatedBy);
            // Docs[0] is the document being viewed; if it does not allow new activities, even
            // editable rows open read-only.
            bool canAddAct = (DataSource as CDocDataSet).Docs[0].CanAddActivity;
            // Only user-written activities can be edited, and the OK button follows the same rule,
            // so system activities always open read-only. A row from CreateNewActivity has CanEdit
            // true and type User, so it is editable exactly when the document allows new
            // activities.
            dlg.Editable = dlg.OKButtonEnabled = activityRow.CanEdit && canAddAct && (activityRow.ActivityType == (int)ActivityTypeEnum.User);

            // customized activities
            dlg.ActivityType = (ActivityTypeEnum)Enum.ToObject(typeof(ActivityTypeEnum), activityRow.ActivityType);
            // Several related types share one icon, and any type not listed, including User, falls
            // to the generic activity icon.
            switch (dlg.ActivityType)
            {
                case ActivityTypeEnum.SystemAttachAdded:
                    dlg.Icon = (FormIcons.AttachmentAdd);
                    break;
                case ActivityTypeEnum.SystemAttachDeleted:
                    dlg.Icon = (FormIcons.AttachmentDelete);
                    break;
                case ActivityTypeEnum.SystemForward:
                    dlg.Icon = (FormIcons.Forward);
                    break;
                case ActivityTypeEnum.SystemMeetingPublish:
                case ActivityTypeEnum.SystemDecisionPublish:
                case ActivityTypeEnum.SystemTaskPublish:
                    dlg.Icon = (FormIcons.Publish);
                    break;
                case ActivityTypeEnum.SystemReject:
                    dlg.Icon = (FormIcons.Reject);
                    break;
                case ActivityTypeEnum.SystemReopen:
                case ActivityTypeEnum.SystemDecisionReopen:
                    dlg.Icon = (FormIcons.Reopen);
                    break;
                case ActivityTypeEnum.SystemSkipped:
                    dlg.Icon = (FormIcons.Skipped);
                    break;
                case ActivityTypeEnum.SystemStatusCancel:
                case ActivityTypeEnum.SystemTaskCancel:
                    dlg.Icon = (FormIcons.Cancel);
                    break;
                case ActivityTypeEnum.SystemStatusDone:
                    dlg.Icon = (FormIcons.Complete);
                    break;
                case ActivityTypeEnum.SystemTaskAddToParentForParent:
                case ActivityTypeEnum.SystemTaskAddToParentForSub:
                    dlg.Icon = (FormIcons.TaskAdd);
                    break;
                case ActivityTypeEnum.SystemTaskFrozen:
                case ActivityTypeEnum.SystemDecisionFrozen:
                    dlg.Icon = (FormIcons.Freeze);
                    break;
                case ActivityTypeEnum.SystemTaskMail:
                    dlg.Icon = (FormIcons.Mail);
                    break;
                case ActivityTypeEnum.SystemTaskUnfrozen:
                case ActivityTypeEnum.SystemDecisionUnfrozen:
                    dlg.Icon = (FormIcons.Reopen);
                    break;
                case ActivityTypeEnum.SystemValuesChanged:
                case ActivityTypeEnum.SystemDecisionAddToParentForParent:
                case ActivityTypeEnum.SystemDecisionRemovedFromParentForParent:
                case ActivityTypeEnum.SystemTextChanged:
                case ActivityTypeEnum.SystemTextAddToMeeting:
                case ActivityTypeEnum.SystemAttachUpdated:
                case ActivityTypeEnum.SystemSubitemStatusChanged:
                case ActivityTypeEnum.SystemTaskChangeCreator:
                case ActivityTypeEnum.SystemInfluencingValueChanged:
                case ActivityTypeEnum.SystemItemStarted:
                case ActivityTypeEnum.SystemTaskChangeMeeting:
                case ActivityTypeEnum.SystemTextDeleteFromMeeting:
                case ActivityTypeEnum.SystemTransfer:
                    dlg.Icon = (FormIcons.Edit);
                    break;
                default:
                    dlg.Icon = (FormIcons.Activity);
                    break;
            }
			dlg.SystemText = activityRow.SysText;

            dlg.ShowDialog();

            if (dlg.DialogResult == DialogResult.OK)
            {
                if (activityRow == null || activityRow.IsCanEditNull()) // a deleted or not yet filled row is replaced by a new activity
                {
                    activityRow = CreateNewActivity(false);
                }

                if (activityRow.CanEdit)
                {
                    // Validate the comment is not empty
                    if (dlg.Comments == string.Empty || dlg.Comments.Trim() == string.Empty)
                    {
                        // A blank or whitespace-only comment blocks saving only for user
                        // activities; the early return leaves the row unchanged and, for a new
                        // row, still detached, so nothing reaches the table.
                        if (activityRow.ActivityType == (int)ActivityTypeEnum.User)
                        {
                            LocalizedMessageBox.Show(Errors.ErrorActivityCommentMissing);
                            return;
                        }
                    }
                    // The comment is stored before the detached check, so a new row enters the
                    // table already holding it.
                    activityRow.Description = dlg.Comments;

                    //only because the activity add is not yet in dataset
                    if (activityRow.RowState == DataRowState.Detached)
                    {
                        (DataSource as CDocDataSet).Activities.AddActivitiesRow(activityRow);
                    }
                }

            }
        }

        private CDocDataSet.ActivitiesRow CreateNewActivity()
        {
            return CreateNewActivity(true);
        }

        /// <summary>
        /// Builds a User-type activity owned by UserID, stamped with local time and marked
        /// deletable and editable. NewActivitiesRow makes a detached row; when showDialog is true
        /// the dialog decides whether it is added, so the returned row stays detached if the user
        /// cancels.
        /// </summary>
        private CDocDataSet.ActivitiesRow CreateNewActivity(bool showDialog)
        {
            CDocDataSet.ActivitiesRow activityRow = (DataSource as CDocDataSet).Activities.NewActivitiesRow();
            activityRow.Description = string.Empty;

            // The resource string is a format template whose placeholder receives the creator line
            // built below.
            string activityType = Shared.Resources.Enums.ActivityTypeEnum.User;

            // When the controller acts for the logged-in account the text names that user;
            // otherwise it names the represented user together with the logged-in user acting as
            // delegate.
            if (UserID == ClientProxy.Instance.DelegateAgentAPI.UserAccountId)
            {
                activityType = string.Format(activityType, string.Format(ServerStrings.SystemActivityCreatedBy, ClientProxy.Instance.DelegateAgentAPI.UserName));
            }
            else
            {
                activityType = string.Format(activityType, string.Format(ServerStrings.SystemActivityCreatedByDelegate, ClientProxy.Instance.DelegateAgentAPI.GetUserName(UserID), ClientProxy.Instance.DelegateAgentAPI.UserName));
            }

            activityRow.SysText = activityType;
            activityRow.ActivityType = (int)ActivityTypeEnum.User;
            activityRow.CanDelete = true;
            activityRow.CanEdit = true;
            activityRow.CreatedOn = DateTime.Now;
            activityRow.CreatedBy = UserID;

            if (showDialog)
            {
                OpenActivityDialog(activityRow);
            }

            return activityRow;
        }

        /// <summary>
        /// Deletion needs a non-null row and a Yes from the confirmation. Delete on an Added row
        /// removes it from the table outright, while a stored row is only marked Deleted until the
        /// data set is saved.
        /// </summary>
        private void DeleteActivity(CDocDataSet.ActivitiesRow activityRow)
        {
            if (activityRow != null &&
                ExceptionManagement.MessagesHandler.Instance.ConfirmDeletion(Confirmations.DeleteActivity) == DialogResultEx.Yes)
            {
                activityRow.Delete();
            }
        }

        /// <summary>
        /// Sets the panel's delete and edit buttons for the selected row. Rows added or modified in
        /// this session may be deleted only when they are user activities, whatever their stored
        /// flags say; unchanged rows follow their CanDelete flag and the document's CanAddActivity.
        /// Edit stays enabled for every row because the dialog enforces read-only mode itself.
        /// </summary>
        private void SelectionChanged(CDocDataSet.ActivitiesRow activitiesRow)
        {
            if (activitiesRow == null)
            {
                Panel.CanDelete = Panel.CanEdit = false;
            }
            else
            {
                if (activitiesRow.RowState == DataRowState.Added ||
                    activitiesRow.RowState == DataRowState.Modified)
                {
                    Panel.CanDelete = activitiesRow.ActivityType == (int)ActivityTypeEnum.User;
                    Panel.CanEdit = true;
                }
                else
                {
                    Panel.CanDelete = activitiesRow.CanDelete && (DataSource as CDocDataSet).Docs[0].CanAddActivity;
                    Panel.CanEdit = true;
                }
            }
        }

        #endregion

        #region Events Processing

        /// <summary>
        /// The returned row is not needed here, since attaching it to the table happens inside the
        /// dialog flow.
        /// </summary>
        private void Panel_NewActivity(object sender, EventArgs e)
        {
            CreateNewActivity();
        }

        /// <summary>
        /// The as-cast yields null for rows of another table, which OpenActivityDialog ignores.
        /// </summary>
        private void Panel_Open(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
                OpenActivityDialog(e.Row as CDocDataSet.ActivitiesRow);
        }

        /// <summary>
        /// DeleteActivity likewise ignores a null cast result.
        /// </summary>
        private void Panel_Delete(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
                DeleteActivity(e.Row as CDocDataSet.ActivitiesRow);
        }

        /// <summary>
        /// A null row is not passed on, so clearing the selection leaves the buttons as they were.
        /// </summary>
        private void Panel_GridSelectionChanged(object sender, DataRowEventArgs e)
        {
            if (e.Row != null)
                SelectionChanged(e.Row as CDocDataSet.ActivitiesRow);
        }

        #endregion
    }
}
