/*
 * Event data for an attach request: the attachment type plus arrays of file paths and display
 * texts. All three are settable, so a handler can read and replace them, and the constructor
 * stores them without checks.
 */
using System;
using System.Diagnostics;

using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// <see cref="EventArgs"/> provides data for <see cref="SelraNia.Client.View.IContentView.Attach(AttachmentTypeEnum)"/>.
    /// </summary>
    public class AttachEventArgs : EventArgs
    {
        /// <summary>
        /// The <see cref="AttachmentTypeEnum"/> object passed as a parameter of the <see cref="SelraNia.Client.View.IContentView.Attach(AttachmentTypeEnum)"/> method.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private AttachmentTypeEnum attachmentType;
        /// <summary>
        /// The array reference is stored as given, so element changes made by the caller or a
        /// handler are seen by everyone holding these args.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string[] files;

        /// <summary>
        /// Nothing ties its length to Files; any pairing by index is left to the code that fills
        /// and reads them.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string[] displayTexts;

        public AttachmentTypeEnum AttachmentType
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return attachmentType; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { attachmentType = value; }
        }



        public string[] Files
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return files; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { files = value; }
        }

        public string[] DisplayTexts
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return displayTexts; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { displayTexts = value; }
        }

        /// <summary>
        /// Null arrays are accepted and stored as null.
        /// </summary>
        public AttachEventArgs(AttachmentTypeEnum attachmentType, string[] files, string[] displayTexts)
            : base()
        {
            this.attachmentType = attachmentType;
            this.files = files;
            this.displayTexts = displayTexts;
        }
    }
}
