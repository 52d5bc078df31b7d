/*
 * Pairs the raw document bytes with their metadata, as filled by MeetingCachedDataHandler.Load and
 * read by its Save overloads.
 */
using System.Diagnostics;

namespace SelraNia.Common.Meeting
{
    public class MeetingData 
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MeetingMetaData m_meetingMetaData = new MeetingMetaData();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] m_meetingFile;

        public byte[] MeetingFile
        {
            [DebuggerNonUserCode]
            get { return m_meetingFile; }
            [DebuggerNonUserCode]
            set { m_meetingFile = value; }
        }

        public MeetingMetaData MeetingMetaData
        {
            [DebuggerNonUserCode]
            get { return m_meetingMetaData; }
            [DebuggerNonUserCode]
            set { m_meetingMetaData = value; }
        }

        /// <summary>
        /// A new instance already has metadata but no file, so Exists is false until MeetingFile is
        /// set.
        /// </summary>
        public bool Exists
        {
            get { return this.MeetingFile != null && MeetingMetaData != null; }
        }
    }
}
