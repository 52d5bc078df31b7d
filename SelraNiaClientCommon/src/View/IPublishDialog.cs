/*
 * Publish progress dialog contract. DataBind takes the PublishMeetingData, StartPublish begins the
 * run, StartItemPublish and UpdateItems feed item lists, and FinishPublish or AbortPublish with an
 * exception ends the run. The dialog raises item started and item completed events plus publish
 * stopped, stop-requested and complete events. ShowPublishError returns the user's reaction to a
 * failed item, and IPublishDialogPresenter exposes the data being published.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Meeting;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace SelraNia.Client.Common.View
{
    public interface IPublishDialog
    {
        event PublishCompleteEventHandler PublishStopped;
        event ItemPublishStartedEventHandler ItemPublishStarted;
        event ItemPublishCompletedEventHandler ItemPublishComplete;
        event PublishCompleteEventHandler PublishComplete;
        event PublishCompleteEventHandler PublishStopRequested;

        void StartItemPublish(List<ItemDataForPublish> itemList);
        /// <summary>
        /// Has an event-handler signature, so it can be subscribed directly to an event.
        /// </summary>
        void FinishPublish(object sender, EventArgs e);
        void AbortPublish(Exception ex);
        void UpdateItems(List<ItemDataForPublish> itemData);
        void RefreshStarted();
        void RefreshCompleted();

        void Show();
        DialogResult ShowDialog();
        void BringToFront();
        bool Focus();
        bool TopMost { get; set; }
        void ShowNormal();
        PublishErrorReaction ShowPublishError(string subject, string error, bool retryPublish, bool abortPublish);
        void DataBind(long userID, PublishMeetingData data);
        void StartPublish();
        void Close();

        void DisableAbort();

        int MaxValue { set; }
        IntPtr Handle { get; }
    }

    /// <summary>
    /// PublishStopped, PublishComplete and PublishStopRequested all use this delegate with
    /// BasePublishEventArgs.
    /// </summary>
    public delegate void PublishCompleteEventHandler(object sender, BasePublishEventArgs e);
    public delegate void PublishCompletedWithExceptionEventHandler(object sender, Exception ex);
    public delegate void ItemPublishStartedEventHandler(object sender, PublishProgressEventArgs e);
    public delegate void ItemPublishCompletedEventHandler(object sender, PublishProgressEventArgs e);

    /// <summary>
    /// Outcome recorded for a single item in a publish.
    /// </summary>
    public enum PublishedItemStatus
    {
        Sent,
        Saved,
        Error,
        Deleted,
        NotSent
    }

    public interface IPublishDialogPresenter
    {
        PublishMeetingData PublishData { get; }
    }
}
