using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Validation;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the view that containing the <see cref="SelraNia.Common.ClientDataSets.CDocDataSet"/>.
    /// </summary>
    public interface IEntityView : ICDocBindable, IDisposable, IView, IExitPointView
    {
        event EventHandler OpenInOutlook;
        /// <summary>
        /// CDocHandler returns a CDocDataSet, so the presenter hands the updated data back to the
        /// view.
        /// </summary>
        event CDocHandler Publish;
        event CDocHandler Save;
        /// <summary>
        /// Complete-style handlers return void and report progress through ProgressNotifierDetails.
        /// </summary>
        event CDocCompleteHandler Complete;
        event CDocCompleteHandler CompleteAndArchive;
        event CDocCompleteHandler Freeze;
        event CDocCompleteHandler Cancel;
        event EventHandler<SendMailEventArgs> SendMail;
        /// <summary>
        /// Reopen returns the reopened data set, and its args say whether to reschedule.
        /// </summary>
        event CDocReopenEventHandler Reopen;
        event EventHandler<ForwardEventArgs> Forward;
        event CDocCompleteHandler Decline;
        event EventHandler Delete;
        event EventHandler Archive;
        event CDocEventHandler RefreshData;
        event CDocEventHandler RefreshDescription;
        event DuplicateEventHandler Duplicate;
        event CDocHandler ImOnIt;
        event EventHandler OpenConaintingFolder;
        event EventHandler Print;
        event EventHandler Closed;
        event EventHandler DiscardChanges;
        event EventHandler EditUpdates;
        event EventHandler CarryForward;
        event EventHandler Schedule;

        /// <summary>
        /// EditDialog, ViewDialog and RespondDialog open the form modally in different modes, and
        /// each returns the dialog result.
        /// </summary>
        DialogResult EditDialog();
        DialogResult ShowDialog();
        DialogResult ViewDialog();
        DialogResult RespondDialog();
        DialogResult ShowOfflineDialog();
        
        void Edit();
        void Show();
        void CloseView();
        void View();
        void BringToFront();
        void BringToFrontAndRestore();
        void ShowNormal();
        void Respond();
        
        void EditActionDoc();
        /// <summary>
        /// Loads the saved layout for the given CDoc.
        /// </summary>
        void Loadlayout(CDocDataSet cdoc);
        void ShowOffline();

        string GetEntityGuid();

        string GetRelativeSelectedFormatPath();

        IntPtr Handle { get; }

        bool CanComplete { get; set; }
        bool CanDelete { get; set; }
        bool CanReopen { get; set; }
        bool CanEdit { get; set; }
        bool CanRefresh { get; set; }
        bool CanArchive { get; set; }
        bool CanDecline { get; set; }
        bool CanForward { get; set; }
        bool CanFreeze { get; set; }
        bool CanStart { get; set; }
        bool CanResponsesView { get; set; }
        bool CanCancel { get; set; }
        bool CanChangePriority { get; set; }
        bool UseBestPractice { get; set; }
        bool CanViewAttachments { get; set; }
        bool CanViewProcessExplorer { get; set; }
        bool CanViewGraphicProcessExplorer { get; set; }
        /// <summary>
        /// These are write-only flags, used by the presenter to configure navigation and display.
        /// </summary>
        bool IsFirstItem { set; }
        bool IsLastItem { set; }
        bool IsApprearsInDocument { set; }
        bool RtlOnStartUp { set; }
        CultureInfo Culture { set; }
        /// <summary>
        /// Tells the caller which action closed the form, for example SaveAndNextItem.
        /// </summary>
        EntityFormDialogResult FormResult { get; }
        string SelectedFormatPath { set; get; }
        /// <summary>
        /// Maps each key to its format choices, given as key and display text pairs.
        /// </summary>
        Dictionary<string, List<KeyValuePair<string, string>>> Formats { set; }
        bool CanPublish { get; set; }
        EntityViewOptions ViewOptions { get; set; }
        /// <summary>
        /// The validation callback the view calls before it saves.
        /// </summary>
        ValidationDelegate ValidationDelegate { get; set; }
        bool AllowMinimize { get; set; }
    }

    /// <summary>
    /// Represents the information passed to presenter when publish is issued in the view.
    /// </summary>
    public class PublishEventArgs : EventArgs
    {        
    }
    /// <summary>
    /// Represents the information passed to presenter when save is issued in the view.
    /// </summary>
    public class SaveEventArgs : EventArgs
    {
    }
    /// <summary>
    /// Represents the information passed to presenter when complete is issued in the view.
    /// </summary>
    public class DeclineEventArgs : EventArgs
    {
    }
    /// <summary>
    /// Represents the information passed to presenter when complete is issued in the view.
    /// </summary>
    public class CompleteAndArchiveEventArgs : EventArgs
    {
    }
    
    /// <summary>
    /// Represents the information passed to presenter when freeze is issued in the view.
    /// </summary>
    public class FreezeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Represents the method that will be called on publish.
    /// </summary>
    public delegate CDocDataSet CDocHandler(object sender, EventArgs<ProgressNotifierDetails> args);

    /// <summary>
    /// Represents the information passed to presenter when publish is complete in the view.
    /// </summary>
    public class CDocCompleteEventArgs : EventArgs<ProgressNotifierDetails>
    {
        public CDocCompleteEventArgs(ProgressNotifierDetails details) : base(details) { }
    }
    
    /// <summary>
    /// Represents the method that will be called on publish.
    /// </summary>
    public delegate void CDocCompleteHandler(object sender, EventArgs<ProgressNotifierDetails> args);

    /// <summary>
    /// Represents the method that will be called on comlete publish.
    /// </summary>
    public delegate CDocDataSet CDocEventHandler(Object sender, EventArgs args);

    /// <summary>
    /// Represents the method that will be called on comlete publish.
    /// </summary>
    public delegate CDocDataSet CDocReopenEventHandler(Object sender, ReopenEventArgs e);

    /// <summary>
    /// Represents the information passed to presenter when duplicate is issued in the view.
    /// </summary>
    public class DuplicateEventArgs : EventArgs<DuplicateResult>
    {
        public DuplicateEventArgs(DuplicateResult result) : base(result) { }
    }

    /// <summary>
    /// Represents the method that will be called on comlete publish.
    /// </summary>
    public delegate void DuplicateEventHandler(Object sender, EventArgs<DuplicateResult> args);

    /// <summary>
    /// Eveny fired when document is published
    /// </summary>
    public delegate void DocumentPublishEventHandler(Object sender, DocumentPublishEventArgs args);
}
