/*
 * Describes one item's publish result (GUID, index, database id, subject, status, error text and a
 * localized status string) and defines PublishErrorReaction, the pair of retry and abort choices
 * for a publish error. The localized status text is looked up once in the constructor from the
 * PublishedItemStatus resource table, keyed by the status's name.
 */
using System;
using System.ComponentModel;
using System.Resources;
using SelraNia.Shared.Resources;

using SelraNia.Common;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Serializable, so any field type added later must be serializable too.
    /// </summary>
    [Serializable]
    public class ItemDataForPublish
    {
        #region members

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string guid;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long id;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String subject;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PublishedItemStatus status;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String error;
        /// <summary>
        /// Display text derived from status at construction; being a separate field, it does not
        /// follow later changes to Status.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private String statusStr;
        #endregion

        /// <summary>
        /// These two attributes hide each property from property grids and from designer code
        /// generation.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Guid
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return this.guid; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { this.guid = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return this.index; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { this.index = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long ID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return id; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { id = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Subject
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return subject; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { subject = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PublishedItemStatus Status
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return status; }
            // Setting Status does not refresh StatusStr; set StatusStr as well to keep the
            // displayed text in step.
            [System.Diagnostics.DebuggerNonUserCode()]
            set { status = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Error
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return error; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { error = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StatusStr
        {
            get { return statusStr; }
            set { statusStr = value; }
        }

        /// <summary>
        /// The parameter order (subject, status, error, id, index, guid) differs from the field
        /// order, and an int argument still compiles in the long id position, so check argument
        /// order at call sites.
        /// </summary>
        public ItemDataForPublish(String subject, PublishedItemStatus status, String error,
                                  long id, int index, String guid)
        {
            this.id = id;
            this.subject = subject;
            this.status = status;
            this.error = error;

            // ResourceManager.GetString uses the current UI culture and returns null when no
            // resource has that name; e.g. a status whose ToString() is "Error" looks up the key
            // "Error".
            this.StatusStr = SelraNia.Shared.Resources.Enums.PublishedItemStatus.ResourceManager.GetString(status.ToString());
            this.index = index;
            this.guid = guid;
        }
    }

    /// <summary>
    /// describes user reaction on errors
    /// </summary>
    public struct PublishErrorReaction
    {
        /// <summary>
        /// trying to resend the document?
        /// </summary>
        public bool Retry;
        /// <summary>
        /// Counterpart to Retry; the struct does not stop both flags being set together.
        /// </summary>
        public bool Abort;

        /// <summary>
        /// As a struct, default(PublishErrorReaction) has both flags false.
        /// </summary>
        public PublishErrorReaction(bool retry, bool abort)
        {
            Retry = retry;
            Abort = abort;
        }
    }
}
