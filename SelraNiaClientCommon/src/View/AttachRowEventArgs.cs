/*
 * Event data wrapping a single attachments row of a CDocDataSet, which handlers can read or
 * replace through AttachmentRow.
 */
using System;
using System.Diagnostics;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// <see cref="EventArgs"/> provides data for <see cref="SelraNia.Client.View.IContentView.Attach(AttachmentTypeEnum)"/>.
    /// </summary>
    public class AttachRowEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CDocDataSet.AttachmentsRow attachmentRow;

        public CDocDataSet.AttachmentsRow AttachmentRow
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return attachmentRow; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { attachmentRow = value; }
        }      

        /// <summary>
        /// The row is stored without a null check, so handlers may receive null.
        /// </summary>
        public AttachRowEventArgs(CDocDataSet.AttachmentsRow row)
            : base()
        {
            this.attachmentRow = row;            
        }
    }
}
