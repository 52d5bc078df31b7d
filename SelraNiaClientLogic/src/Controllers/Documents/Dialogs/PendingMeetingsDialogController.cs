/*
 * Drives the pending-meetings dialog, which lists meeting files on two tabs, pending and
 * recovered, and lets the user open, publish or delete them. RegisterEvents routes each dialog
 * event to a private handler, and every handler passes on the tab the event came from. A meeting
 * on the pending tab is moved from the pending folder to the temp meeting folder before it is
 * opened, published or deleted, and is moved back if opening or publishing throws. Publishing and
 * deleting leave a "~name.del" marker in the temp folder, and each list reload resets the buttons
 * as if no row were selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.Dialogs.PendingMeetings;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Documents.Dialogs
{
    public class PendingMeetingsDialogController : BaseController
    {
        /// <summary>
        /// The as-cast yields null when the base Form does not implement IPendingMeetingDialog, so
        /// RegisterEvents would then throw on its first subscription.
        /// </summary>
        private IPendingMeetingDialog Dialog
        {
            get
            {
                return this.Form as IPendingMeetingDialog;
            }
        }

        public PendingMeetingsDialogController(long userID, BaseForm dialog)
            : base(userID, dialog)
        {
        }

        protected override void RegisterEvents()
        {
            // The base registration runs first. TabClicked only switches the view, while LoadList
            // and RefreshView both rebuild the list for the clicked tab.
            base.RegisterEvents();

            this.Dialog.LoadList += Dialog_LoadList;
            this.Dialog.OpenMeeting += Dialog_OpenMeeting;
            this.Dialog.TabClicked += Dialog_TabClicked;
            this.Dialog.DeleteMeeting += Dialog_DeleteMeeting;
            this.Dialog.RefreshView += Dialog_RefreshView;
            this.Dialog.SelectedMeetingsChanged += Dialog_SelectedMeetingsChanged;
            this.Dialog.PublishMeeting += Dialog_PublishMeeting;
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Does no work and returns true, so a caller that checks for a successful save always
        /// proceeds.
        /// </summary>
        internal override bool Save()
        {
            return true;
        }

        private void ChangeView(PendingMeetingDialogTab targetView)
        {
            this.Dialog.ChangeView(targetView);
        }

        /// <summary>
        /// A null meeting is ignored. On the pending tab the file is moved to the temp folder and
        /// marked with the flags (true, false); on the recovered tab it stays where it is and is
        /// marked with (false, true). After OpenWordDocument returns, the dialog closes. On any
        /// exception the pending file is moved back, the list for the same tab is reloaded, and the
        /// exception is published instead of rethrown, so the dialog stays usable.
        /// </summary>
        private void OpenMeeting(PendingMeetingDetails meeting, PendingMeetingDialogTab currentView)
        {
            if (meeting != null)
            {
                try
                {
                    if (IsPendingMeeting(meeting, currentView))
                    {
                        MeetingManager.MoveMeetingToDirectory(meeting, MeetingManager.Instance.TempMeetingPath);
                        MeetingManager.MarkMeetingAsPendingRecovery(meeting.FileName, true, false);
                    }
                    else
                    {
                        MeetingManager.MarkMeetingAsPendingRecovery(meeting.FileName, false, true);
                    }
                    MeetingManager.OpenWordDocument(meeting.FileName, this.UserID);
                    
                    this.Dialog.CloseForm();
                }
                catch (Exception ex)
                {
                    // recover the state of file that could not be opened
                    if (IsPendingMeeting(meeting, currentView))
                    {
                        MeetingManager.MoveMeetingToDirectory(meeting, MeetingManager.Instance.PendingMeetingsPath);
                    }

                    this.LoadList(currentView);

                    ExceptionHandler.Instance.Publish(ex);
                } 
            }
        }

        /// <summary>
        /// A meeting whose UserID is -1 is published under this controller's UserID; for example, a
        /// stored -1 becomes the controller's user while a stored 57 stays 57. Unlike OpenMeeting,
        /// the dialog stays open, and the finally block reloads the list after both success and
        /// failure.
        /// </summary>
        private void PublishMeeting(PendingMeetingDetails meeting, PendingMeetingDialogTab currentView)
        {
            if (meeting != null)
            {
                try
                {
                    if (IsPendingMeeting(meeting, currentView))
                    {
                        MeetingManager.MoveMeetingToDirectory(meeting, MeetingManager.Instance.TempMeetingPath);
                    }

                    MeetingManager.PublishDocument(
                        meeting.UserID == -1L ? UserID : meeting.UserID,
                        meeting.FileName,
                        this.Form);

                    // Mark the document for deletion
                    SetDocumentForDeletion(meeting.FileName);
                }
                catch (Exception ex)
                {
                    // recover the state of file that could not be published
                    if (IsPendingMeeting(meeting, currentView))
                    {
                        MeetingManager.MoveMeetingToDirectory(meeting, MeetingManager.Instance.PendingMeetingsPath);
                    }

                    ExceptionHandler.Instance.Publish(ex);
                }
                finally
                {
                    this.LoadList(currentView);
                }
            }
        }

        /// <summary>
        /// A null or empty collection does nothing, and so does any answer to the confirmation
        /// other than Yes. The loop has no try block, so an exception partway through leaves the
        /// earlier meetings moved and marked and skips the reload.
        /// </summary>
        private void DeleteMeeting(ICollection<PendingMeetingDetails> meetingsToDelete,
                                   PendingMeetingDialogTab currentView)
        {
            if (meetingsToDelete != null && meetingsToDelete.Count > 0)
            {
                if (MessagesHandler.Instance.ConfirmDeletionWithCancel(Messages.Confirmations.DeleteEntries) == SelraNia.Client.UI.MessageBoxExLib.DialogResultEx.Yes)
                {
                    foreach (PendingMeetingDetails meeting in meetingsToDelete)
                    {
                        if (IsPendingMeeting(meeting, currentView))
                        {
                            MeetingManager.MoveMeetingToDirectory(meeting, MeetingManager.Instance.TempMeetingPath);
                        }

                        // Mark the document for deletion
                        SetDocumentForDeletion(meeting.FileName);
                    }

                    this.LoadList(currentView);
                }
            }
        }

        /// <summary>
        /// The marker is named after the meeting file with its folder and extension removed:
        /// "notes.docx" in any folder becomes "~notes.del" in the temp meeting folder.
        /// </summary>
        private void SetDocumentForDeletion(string fileName)
        {
            string markFileName = String.Format("~{0}.del", Path.GetFileName(Path.ChangeExtension(fileName, null)));
            markFileName = Path.Combine(MeetingManager.Instance.TempMeetingPath, markFileName);
            // CreateText creates or truncates the marker, and Close releases the handle at once;
            // nothing is written into the file.
            File.CreateText(markFileName).Close();
        }

        /// <summary>
        /// Returns true exactly when the action came from the pending tab, whatever the meeting is.
        /// </summary>
        private bool IsPendingMeeting(PendingMeetingDetails meeting, PendingMeetingDialogTab currentView)
        {
            return currentView == PendingMeetingDialogTab.PendingMeetings;
        }

        /// <summary>
        /// The list is sorted in place before the dialog receives it together with the tab it
        /// belongs to.
        /// </summary>
        private void LoadList(PendingMeetingDialogTab view)
        {
            List<PendingMeetingDetails> details = this.CreateList(view);
            MeetingManager.SortPendingMeetingDetailsList(details);
            this.Dialog.SetList(details, view);

            // cause we select single row after grid is updated
            this.EnableMeetingRelatedButtons(0, view);
        }

        /// <summary>
        /// Only the pending and recovered tabs have a source; any other value throws an
        /// ArgumentException that names "view".
        /// </summary>
        private List<PendingMeetingDetails> CreateList(PendingMeetingDialogTab view)
        {
            switch (view)
            {
                case PendingMeetingDialogTab.PendingMeetings:
                    return MeetingManager.Instance.GetPendingMeetings();

                case PendingMeetingDialogTab.RecoveredMeetings:
                    return MeetingManager.Instance.GetRecoveredMeetings();

                default:
                    throw new ArgumentException("Not supported view", "view");
            }
        }

        /// <summary>
        /// For example, three rows selected on the pending tab enable only Delete, while one row
        /// selected on the recovered tab enables Edit and Delete and still forces Publish off.
        /// </summary>
        private void EnableMeetingRelatedButtons(int selectedMeetingsCount, PendingMeetingDialogTab view)
        {
            if (selectedMeetingsCount == 0)
            {
                this.Dialog.EditMeetingButtonEnabled = false;
                this.Dialog.PublishMeetingButtonEnabled = false;
                this.Dialog.DeleteButtonEnabled = false;
            }
            else if (selectedMeetingsCount == 1)
            {
                this.Dialog.EditMeetingButtonEnabled = true;
                this.Dialog.PublishMeetingButtonEnabled = true;
                this.Dialog.DeleteButtonEnabled = true;
            }
            else
            {
                this.Dialog.DeleteButtonEnabled = true;
                this.Dialog.PublishMeetingButtonEnabled = false;
                this.Dialog.EditMeetingButtonEnabled = false;
            }

            if (view == PendingMeetingDialogTab.RecoveredMeetings)
            {
                this.Dialog.PublishMeetingButtonEnabled = false;
            }
        }

        /// <summary>
        /// The handlers below only unpack their event arguments, passing ClickedTab so the worker
        /// method knows which list to act on and reload.
        /// </summary>
        private void Dialog_TabClicked(PendingMeetingsDialogTabEventArgs e)
        {
            this.ChangeView(e.ClickedTab);
        }

        private void Dialog_OpenMeeting(OpenMeetingEventArgs e)
        {
            this.OpenMeeting(e.Meeting, e.ClickedTab);
        }

        private void Dialog_LoadList(PendingMeetingsDialogTabEventArgs e)
        {
            this.LoadList(e.ClickedTab);
        }

        private void Dialog_SelectedMeetingsChanged(SelectedMeetingsChangedEventArgs e)
        {
            this.EnableMeetingRelatedButtons(e.SelectedItemsCount, e.ClickedTab);
        }

        private void Dialog_RefreshView(PendingMeetingsDialogTabEventArgs e)
        {
            this.LoadList(e.ClickedTab);
        }

        private void Dialog_DeleteMeeting(DeleteMeetingEventArgs e)
        {
            this.DeleteMeeting(e.MeetingsToDelete, e.ClickedTab);
        }

        private void Dialog_PublishMeeting(OpenMeetingEventArgs e)
        {
            this.PublishMeeting(e.Meeting, e.ClickedTab);
        }
    }
}
