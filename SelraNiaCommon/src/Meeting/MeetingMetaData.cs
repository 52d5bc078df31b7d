/*
 * Holds the meeting state stored inside the document: the item datasets, ids, flags, edit times
 * and a link. MeetingCachedDataHandler writes it with XmlSerializer in the current layout. Its
 * LoadOldMetaData fills only some of these properties from older, separate cached items. Fields
 * are hidden from the debugger and accessors are marked as non-user code, so debugging shows only
 * the properties and steps over their accessors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Meeting
{
    [Serializable]
    public class MeetingMetaData
    {
        #region MemberVariables

        /// <summary>
        /// Starts as an empty list, so code that loops over Docs, such as LoadOldMetaData, works
        /// without a null check.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<CDocDataSet> m_docs = new List<CDocDataSet>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_baseDotFileName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_documentSavedByUser;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_isStatusReport;

        /// <summary>
        /// In the old layout this comes from the MeetingDocIDMemberName item, just as
        /// PresetTemplateID and UserID come from their own items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long m_meetingDocID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long m_presetTemplateID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long m_userID;

        /// <summary>
        /// EditStartTime, EditEndTime, DirtyDocs, IsPending, IsRecovery and Link have no old-layout
        /// items. After an old-layout load they keep their defaults: DateTime.MinValue, null or
        /// false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime m_editStartTime;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime m_editEndTime;

        /// <summary>
        /// Unlike Docs, this list starts as null and its setter accepts null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<long> m_dirtyDocs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_isPending;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_isRecovery;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_link;

        #endregion

        #region Properties

        public bool IsStatusReport
        {
            [DebuggerNonUserCode]
            get { return m_isStatusReport; }
            [DebuggerNonUserCode]
            set { m_isStatusReport = value; }
        }

        public bool DocumentSavedByUser
        {
            [DebuggerNonUserCode]
            get { return m_documentSavedByUser; }
            [DebuggerNonUserCode]
            set { m_documentSavedByUser = value; }
        }

        public List<CDocDataSet> Docs
        {
            [DebuggerNonUserCode]
            get { return m_docs; }
            set
            {
                // This is the only setter with a check: null throws ArgumentNullException, while
                // an empty list is accepted.
                if (value == null)
                {
                    throw new ArgumentNullException( "value", "Docs cannot be set to null." );
                }
                m_docs = value;
            }
        }

        public string BaseDotFileName
        {
            [DebuggerNonUserCode]
            get { return m_baseDotFileName; }
            [DebuggerNonUserCode]
            set { m_baseDotFileName = value; }
        }

        public long UserID
        {
            [DebuggerNonUserCode]
            get { return m_userID; }
            [DebuggerNonUserCode]
            set { m_userID = value; }
        }

        public long MeetingDocID
        {
            [DebuggerNonUserCode]
            get { return m_meetingDocID; }
            [DebuggerNonUserCode]
            set { m_meetingDocID = value; }
        }

        public long PresetTemplateID
        {
            [DebuggerNonUserCode]
            get { return m_presetTemplateID; }
            [DebuggerNonUserCode]
            set { m_presetTemplateID = value; }
        }

        public DateTime EditStartTime
        {
            [DebuggerNonUserCode]
            get { return m_editStartTime; }
            [DebuggerNonUserCode]
            set { m_editStartTime = value; }
        }

        public DateTime EditEndTime
        {
            [DebuggerNonUserCode]
            get { return m_editEndTime; }
            [DebuggerNonUserCode]
            set { m_editEndTime = value; }
        }

        public List<long> DirtyDocs
        {
            [DebuggerNonUserCode]
            get { return m_dirtyDocs; }
            [DebuggerNonUserCode]
            set { m_dirtyDocs = value; }
        }

        public bool IsPending
        {
            [DebuggerNonUserCode]
            get { return m_isPending; }
            [DebuggerNonUserCode]
            set { m_isPending = value; }
        }

        public bool IsRecovery
        {
            [DebuggerNonUserCode]
            get { return m_isRecovery; }
            [DebuggerNonUserCode]
            set { m_isRecovery = value; }
        }

        public string Link
        {
            [DebuggerNonUserCode]
            get { return m_link; }
            [DebuggerNonUserCode]
            set { m_link = value; }
        }

        #endregion
    }
}
