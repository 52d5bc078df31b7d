/*
 * Immutable event data for an arriving document: the recipient user ID, the document's
 * CDocDataSet, its document ID and a timestamp, all set once in the constructor and exposed
 * read-only.
 */
using System;

using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Common
{
    /// <summary>
    /// Document arrived event data.
    /// </summary>
    public class DocumentArrivedEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Int64 m_docID;
        /// <summary>
        /// This attribute applies to m_dsDoc below despite the blank line; the same holds for the
        /// next two attributes.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

        private readonly CDocDataSet m_dsDoc;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

        private readonly Int32 m_timeStamp;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

        private readonly Int64 m_userID;

        /// <summary>
        /// Note the argument order: user ID, dataset, document ID, timestamp. Nothing is validated,
        /// so a null dsDoc is stored as is.
        /// </summary>
        public DocumentArrivedEventArgs(Int64 userID, CDocDataSet dsDoc, Int64 docID, Int32 timeStamp)
        {
            m_userID = userID;
            m_dsDoc = dsDoc;
            m_docID = docID;
            m_timeStamp = timeStamp;
        }

        public Int64 UserID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_userID; }
        }
        public CDocDataSet DocumentDS
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_dsDoc; }
        }
        public Int64 DocID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_docID; }
        }
        public Int32 TimeStamp
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_timeStamp; }
        }
    }
}
