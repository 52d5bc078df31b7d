/*
 * Holds the set of actions a user may take on a document as thirteen booleans. They are filled
 * from a Doc entity, from the primary row of a CDocDataSet, or from a packed int bit mask. ToInt
 * packs the booleans back into the same mask, so an instance built from a Doc can be stored as an
 * int and later rebuilt with the int constructor. The bit values in Actions, the multipliers in
 * ToInt and the masks in the int constructor must stay in step for that round trip to hold.
 */
using System;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Types
{
    public class ABActions
    {
        // ** Values stored in database, don't change! **
        [Flags]
        public enum Actions
        {
            /// <summary>
            /// Each member is a distinct single bit, so any combination fits in one int; CanArchive
            /// at 4096 is the highest bit used, and bits above it are ignored when decoding.
            /// </summary>
            CanComplete = 1,
            CanDelete = 1 << 1,
            CanEdit = 1 << 2,
            CanForward = 1 << 3,
            CanFreeze = 1 << 4,
            CanPublish = 1 << 5,
            CanReject = 1 << 6,
            CanReopen = 1 << 7,
            CanPrint = 1 << 8,
            CanImOnIt = 1 << 9,
            CanResponse = 1 << 10,
            CanCancel = 1 << 11,
            CanArchive = 1 << 12
        }

        // Instance variables
        private bool m_canEdit = false;
        private bool m_canReopen = false;
        private bool m_canForward = false;
        private bool m_canDelete = false;
        private bool m_canPublish = false;
        private bool m_canComplete = false;
        private bool m_canFreeze = false;
        private bool m_canReject = false;
        private bool m_canPrint = false;
        private bool m_canImOnIt = false;
        private bool m_canResponse = false;
        private bool m_canCancel;
        private bool m_canArchive = false;

        // Public properties
        public bool CanFreeze
        {
            get { return m_canFreeze; }
        }

        public bool CanComplete
        {
            get { return m_canComplete; }
        }

        public bool CanPublish
        {
            get { return m_canPublish; }
        }

        public bool CanDelete
        {
            get { return m_canDelete; }
        }

        public bool CanForward
        {
            get { return m_canForward; }
        }

        public bool CanReopen
        {
            get { return m_canReopen; }
        }

        public bool CanEdit
        {
            get { return m_canEdit; }
        }

        public bool CanReject
        {
            get { return m_canReject; }
        }

        public bool CanPrint
        {
            get { return m_canPrint; }
        }

        public bool CanImOnIt
        {
            get { return m_canImOnIt; }
        }

        public bool CanResponse
        {
            get { return m_canResponse; }
        }

        public bool CanCancel
        {
            get { return m_canCancel; }
        }

        public bool CanArchive
        {
            get { return m_canArchive; }
        }

        /// <summary>
        /// A new Version object is created on every read, so compare it by value rather than by
        /// reference.
        /// </summary>
        public Version FirstVersionWithCanCancel
        {
            get { return new Version(6, 5, 2);}
        }
        public Version FirstVersionWithCanArchive
        {
            get { return new Version(6, 6); }
        }

        // Constructor
        public ABActions(Doc doc)
        {
            // Per status properties
            this.m_canComplete = doc.CanComplete;
            // Delete is granted when either doc.CanDelete or doc.CanMoveToRecycle is true;
            // CanMoveToRecycle also sets CanArchive below, so such a document reports both
            // actions.
            this.m_canDelete = doc.CanDelete || doc.CanMoveToRecycle;
            this.m_canEdit = doc.CanEdit;
            this.m_canForward = doc.CanForward;
            this.m_canFreeze = doc.CanFreeze;
            this.m_canPublish = doc.CanPublish;
            // Reopen covers both doc.CanReopen and doc.CanUnreject, so either flag on the document
            // enables it.
            this.m_canReopen = doc.CanReopen || doc.CanUnreject;
            this.m_canReject = doc.CanReject;
            // Printing is granted unconditionally in both object-based constructors, whatever the
            // document's state.
            this.m_canPrint = true;
            this.m_canImOnIt = doc.CanStart;
            // Response is allowed in every status except the task and meeting draft statuses; a
            // decision draft still allows it.
            this.m_canResponse = (doc.Status != StatusEnum.TaskDraft && doc.Status != StatusEnum.MeetingDraft);
            this.m_canCancel = doc.CanCancel;
            this.m_canArchive = doc.CanMoveToRecycle;
        }

        /// <summary>
        /// Mirrors the Doc constructor field for field, reading from the data set's PrimaryDoc row
        /// instead; Status there is an int, hence the casts when comparing against StatusEnum.
        /// </summary>
        public ABActions(CDocDataSet docDS)
        {
            this.m_canComplete = docDS.PrimaryDoc.CanComplete;
            this.m_canDelete = docDS.PrimaryDoc.CanDelete || docDS.PrimaryDoc.CanMoveToRecycle;
            this.m_canEdit = docDS.PrimaryDoc.CanEdit;
            this.m_canForward = docDS.PrimaryDoc.CanForward;
            this.m_canFreeze = docDS.PrimaryDoc.CanFreeze;
            this.m_canPublish = docDS.PrimaryDoc.CanPublish;
            this.m_canReopen = docDS.PrimaryDoc.CanReopen || docDS.PrimaryDoc.CanUnreject;
            this.m_canCancel = docDS.PrimaryDoc.CanCancel;
            this.m_canReject = docDS.PrimaryDoc.CanReject;
            this.m_canPrint = true;
            this.m_canImOnIt = docDS.PrimaryDoc.CanStart;
            this.m_canResponse = (docDS.PrimaryDoc.Status != (int)StatusEnum.TaskDraft && docDS.PrimaryDoc.Status != (int)StatusEnum.MeetingDraft);
            this.m_canArchive = docDS.PrimaryDoc.CanMoveToRecycle;
        }

        // Constructor
        public ABActions(int flags)
        {
            // Each line masks one bit, and Convert.ToBoolean turns any nonzero result into true;
            // for flags = 260 (4 + 256), only m_canEdit and m_canPrint end up true.
            this.m_canComplete = Convert.ToBoolean(flags & (int)Actions.CanComplete);
            this.m_canDelete = Convert.ToBoolean(flags & (int)Actions.CanDelete);
            this.m_canEdit = Convert.ToBoolean(flags & (int)Actions.CanEdit);
            this.m_canForward = Convert.ToBoolean(flags & (int)Actions.CanForward);
            this.m_canFreeze = Convert.ToBoolean(flags & (int)Actions.CanFreeze);
            this.m_canPublish = Convert.ToBoolean(flags & (int)Actions.CanPublish);
            this.m_canReject = Convert.ToBoolean(flags & (int)Actions.CanReject);
            this.m_canReopen = Convert.ToBoolean(flags & (int)Actions.CanReopen);
            this.m_canPrint = Convert.ToBoolean(flags & (int)Actions.CanPrint);
            this.m_canImOnIt = Convert.ToBoolean(flags & (int)Actions.CanImOnIt);
            this.m_canResponse = Convert.ToBoolean(flags & (int)Actions.CanResponse);
            this.m_canCancel = Convert.ToBoolean(flags & (int)Actions.CanCancel);
            this.m_canArchive = Convert.ToBoolean(flags & (int)Actions.CanArchive);
        }

        // Convert to int
        public int ToInt()
        {
            // Builds the mask by adding each flag's bit value when the flag is true; the
            // multipliers equal the Actions values, so an instance with only CanEdit and CanPrint
            // returns 4 + 256 = 260, which the int constructor decodes back to the same flags.
            int i = 0;
            i += Convert.ToInt32(CanComplete);
            i += 2 * Convert.ToInt32(CanDelete);
            i += 4 * Convert.ToInt32(CanEdit);
            i += 8 * Convert.ToInt32(CanForward);
            i += 16 * Convert.ToInt32(CanFreeze);
            i += 32 * Convert.ToInt32(CanPublish);
            i += 64 * Convert.ToInt32(CanReject);
            i += 128 * Convert.ToInt32(CanReopen);
            i += 256 * Convert.ToInt32(CanPrint);
            i += 512 * Convert.ToInt32(CanImOnIt);
            i += 1024 * Convert.ToInt32(CanResponse);
            i += 2048 * Convert.ToInt32(CanCancel);
            i += 4096 * Convert.ToInt32(CanArchive);
            return i;
        }
    }
}
