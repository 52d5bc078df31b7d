/*
 * Event data pairing a type ID with a list of attachment IDs to duplicate. The one-argument
 * constructor supplies an empty list, so AttachmentsToDuplicate is non-null unless a caller passes
 * or sets null.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace SelraNia.Client.Common.View
{
    public class AddEventsArgs : EventArgs
    {
        [
         DebuggerBrowsable(DebuggerBrowsableState.Never),
         ]
        private Int64 m_typeId;

        [
         DebuggerBrowsable(DebuggerBrowsableState.Never),
         ]
        private List<long> m_attachmentsToDuplicate;

        [DebuggerNonUserCode()]
        public List<Int64> AttachmentsToDuplicate
        {
            get => m_attachmentsToDuplicate;
            set => m_attachmentsToDuplicate = value;
        }

        [DebuggerNonUserCode()]
        public Int64 TypeID
        {
            get => m_typeId;
            set => m_typeId = value;
        }

        /// <summary>
        /// Keeps the caller's list reference, so later changes to that list show through here and a
        /// null argument stays null.
        /// </summary>
        public AddEventsArgs(Int64 typeId, List<Int64> attachmentsToDuplicate)
        {
            m_typeId = typeId;
            m_attachmentsToDuplicate = attachmentsToDuplicate;
        }

        public AddEventsArgs(Int64 typeId)
        {
            m_typeId = typeId;
            m_attachmentsToDuplicate = new List<long>();
        }
    }
}
