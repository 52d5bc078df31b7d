/*
 * Holds the state of one meeting document as a serializable set of flags, IDs, edit times, the
 * CDocDataSet list and the IDs of dirty documents. Each property reads and writes its backing
 * field directly. Only Docs checks its input: it rejects null, so that list, which starts empty,
 * stays non-null.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Document.Logic.Version5Objects {
    /// <summary>
    /// [Serializable] lets formatters that honour it copy the private backing fields below, so
    /// renaming or adding fields changes what such serialized data contains.
    /// </summary>
    [Serializable]
    public class MeetingMetaData {
        #region Public properties ===============================================================

        public bool IsStatusReport {
            get { return _isStatusReport; }
            set { _isStatusReport = value; }
        }
        public bool DocumentSavedByUser {
            get { return _documentSavedByUser; }
            set { _documentSavedByUser = value; }
        }
        /// <summary>
        /// Throws ArgumentNullException on null; an empty list is accepted and is also the starting
        /// value.
        /// </summary>
        public List<CDocDataSet> Docs {
            get { return _docs; }
            set {
                if (value == null) {
                    throw new ArgumentNullException("value", "Docs cannot be set to null.");
                }
                _docs = value;
            }
        }
        public string BaseDotFileName {
            get { return _baseDotFileName; }
            set { _baseDotFileName = value; }
        }
        public long UserID {
            get { return _userID; }
            set { _userID = value; }
        }
        public long MeetingDocID {
            get { return _meetingDocID; }
            set { _meetingDocID = value; }
        }
        public long PresetTemplateID {
            get { return _presetTemplateID; }
            set { _presetTemplateID = value; }
        }
        /// <summary>
        /// Unset start and end times keep default(DateTime), which is DateTime.MinValue; nothing
        /// here requires EditEndTime to come after EditStartTime.
        /// </summary>
        public DateTime EditStartTime {
            get { return _editStartTime; }
            set { _editStartTime = value; }
        }
        public DateTime EditEndTime {
            get { return _editEndTime; }
            set { _editEndTime = value; }
        }
        /// <summary>
        /// Unlike Docs, this list has no initializer and its setter accepts null, so it is null
        /// until assigned and callers must check before use.
        /// </summary>
        public List<long> DirtyDocs {
            get { return _dirtyDocs; }
            set { _dirtyDocs = value; }
        }
        public bool IsPending {
            get { return _isPending; }
            set { _isPending = value; }
        }
        public bool IsRecovery {
            get { return _isRecovery; }
            set { _isRecovery = value; }
        }
        #endregion

        #region Private variables ===============================================================

        /// <summary>
        /// Each field is hidden from the debugger's variable view, so a debugger shows the public
        /// properties rather than listing every value twice.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<CDocDataSet> _docs = new List<CDocDataSet>();
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _baseDotFileName;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _documentSavedByUser = false;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isStatusReport = false;
        /// <summary>
        /// IDs start at 0 until set; the setters accept any long, including 0 or negative values.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _meetingDocID = 0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _presetTemplateID = 0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long _userID = 0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _editStartTime;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime _editEndTime;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<long> _dirtyDocs;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isPending;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isRecovery = false;
        #endregion
    }
}
