/*
 * Contract between an attachments control and whoever drives it. The view raises events for
 * attaching files or rows, downloading, opening links or URLs, removing and selection changes. It
 * is steered back through the Can* and AllowEdit flags, RefreshData, UpdateProgress and
 * NotifyDownloadCompleted, and it binds CDoc data and supports offline mode through its base
 * interfaces.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;
using SelraNia.Client.Common.Enums;
using System.Windows.Forms;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the view of the attachments control.
    /// </summary>
    public interface IAttachmentsView : ICDocBindable, IOfflineView
    {
        event EventHandler<AttachEventArgs> Attach;
        event EventHandler<AttachRowEventArgs> AttachRow;
        event EventHandler<AttachmentDownloadEventArgs> Download;
        /// <summary>
        /// Shares AttachmentDownloadEventArgs with Download.
        /// </summary>
        event EventHandler<AttachmentDownloadEventArgs> OpenLinkOrURL;
        event EventHandler Remove;
        event EventHandler SelectionChanged;

        bool CanPermission { get; set; }
        bool CanAttach { get; set; }
        bool CanOpen { get; set; }
        bool CanRemove { get; set; }
        bool CanSave { get; set; }
        bool CanEdit { get; set; }
        bool CanAddDescription { get; set; }
        bool CanAddDisplayText { get; set; }
        bool AllowEdit { get; set; }
        bool ForceNewWordProcess { get; set; }
        /// <summary>
        /// SelectedAttachments lists every selected row, while SelectedAttachment gives a single
        /// row.
        /// </summary>
        List<SelraNia.Common.ClientDataSets.CDocDataSet.AttachmentsRow> SelectedAttachments { get; }
        SelraNia.Common.ClientDataSets.CDocDataSet.AttachmentsRow SelectedAttachment { get; }

        void RefreshData();
        void UpdateProgress(object sender, ProgressNotifierEventArgs progressArgs);
        void NotifyDownloadCompleted();
        /// <summary>
        /// Takes the number of modified attachments and returns the action the user chose.
        /// </summary>
        ModifiedAttachmentAction ShowModifiedAttachmentPrompt(int modifiedAttachmentCount);
        Form GetParentForm();
    }
}
