/*
 * Defines the data passed with outbox events and publish failures. OutboxEventArgs carries a
 * document ID and type, and OutboxFileSystemAccessEventArgs carries a file path and name with two
 * CultureInfo values; both are read-only once built. PublishErrorData is a settable record of a
 * failed publish. Its constructors chain down to the seven-argument one, filling false for each
 * flag left out, and its Equals compares all seven properties.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Utils.Attachments;

namespace SelraNia.Client.Common.Outbox {
    #region OutboxEventArgs
    public class OutboxEventArgs : EventArgs {
        /// <summary>
        /// DebuggerBrowsable Never hides the backing fields in debugger views, leaving only the
        /// properties visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly long m_docID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DocTypeEnum m_docType;

        /// <summary>
        /// Stores the document ID and type as given; no range check is made on docID.
        /// </summary>
        public OutboxEventArgs(long docID, DocTypeEnum docType) {
            m_docID = docID;
            m_docType = docType;
        }

        public long DocID {
            // DebuggerNonUserCode makes the debugger step over this getter.
            [DebuggerNonUserCode]
            get { return m_docID; 
            }
        }

        public DocTypeEnum DocType {
            [DebuggerNonUserCode]
            get { return m_docType;
            }
        }
    }
    #endregion

    #region OutboxFileSystemAccessEventArgs

    public class OutboxFileSystemAccessEventArgs : EventArgs {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string m_FullPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string m_Name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CultureInfo m_currentCulture;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CultureInfo m_currentUICulture;

        /// <summary>
        /// All four arguments are stored as given with no null or path checks, so any of them can
        /// be null if the caller passed null.
        /// </summary>
        public OutboxFileSystemAccessEventArgs(string fullPath,
            string name, CultureInfo currentCulture, CultureInfo currentUICulture) {
            m_FullPath = fullPath;
            m_Name = name;
            m_currentCulture = currentCulture;
            m_currentUICulture = currentUICulture;
        }

        public string Name {
            [DebuggerNonUserCode]
            get {
                return m_Name;
            }
        }

        public string FullPath {
            [DebuggerNonUserCode]
            get {
                return m_FullPath;
            }
        }

        /// <summary>
        /// Unlike Name and FullPath, these getters lack DebuggerNonUserCode, so the debugger steps
        /// into them.
        /// </summary>
        public CultureInfo CurrentCulture {
            get { return m_currentCulture; }
        }

        public CultureInfo CurrentUICulture {
            get { return m_currentUICulture; }
        }
    }
    #endregion

    #region PublishErrorData

    /// <summary>
    /// An instance made with the default constructor has DocID 0, an empty Subject, null
    /// ExceptionData and all four flags false.
    /// </summary>
    public class PublishErrorData {
        /// <summary>
        /// Initializes a new instance of the PublishErrorData class.
        /// </summary>
        public PublishErrorData() : this(0, string.Empty, null, false, false) {
        }

        /// <summary>
        /// Initializes a new instance of the PublishErrorData class.
        /// </summary>
        public PublishErrorData(long docID, string subject,
            Exception exceptionData, bool saveAsDraft, bool showPendingMessage)
            : this(docID, subject, exceptionData, saveAsDraft, showPendingMessage, false) {
        }

        /// <summary>
        /// Initializes a new instance of the PublishErrorData class.
        /// </summary>
        public PublishErrorData(long docID, string subject,
            Exception exceptionData, bool saveAsDraft, bool showPendingMessage, bool showOfflineMessage)
            : this(docID, subject, exceptionData, saveAsDraft, showPendingMessage, showOfflineMessage, false) {
        }

        /// <summary>
        /// Initializes a new instance of the PublishErrorData class.
        /// </summary>
        public PublishErrorData(long docID, string subject, Exception exceptionData, bool saveAsDraft, bool showPendingMessage, bool showOfflineMessage, bool subdocsUpdateFailed) {
            // Every value is assigned through its property, and each setter only stores the value
            // in its field.
            DocID = docID;
            Subject = subject;
            ExceptionData = exceptionData;
            SaveAsDraft = saveAsDraft;
            ShowPendingMessage = showPendingMessage;
            ShowOfflineMessage = showOfflineMessage;
            SubDocsUpdateFailed = subdocsUpdateFailed;
        }

        private long m_docID;
        private Exception m_exceptionData;
        private bool m_saveAsDraft;

        /// <summary>
        /// Only this field is hidden from debugger views; the other fields stay browsable.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_showOfflineMessage;

        private bool m_showPendingMessage;
        private bool m_subdocsUpdateFailed;
        private string m_subject;

        /// <summary>
        /// Gets or sets the document ID.
        /// </summary>
        public long DocID {
            get { return m_docID; }
            set { m_docID = value; }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject {
            get { return m_subject; }
            set { m_subject = value; }
        }

        /// <summary>
        /// Gets or sets the exception that occured.
        /// </summary>
        public Exception ExceptionData {
            get { return m_exceptionData; }
            set { m_exceptionData = value; }
        }

        /// <summary>
        /// Gets or sets whether the document is saved as a draft.
        /// </summary>
        public bool SaveAsDraft {
            get { return m_saveAsDraft; }
            set { m_saveAsDraft = value; }
        }

        /// <summary>
        /// Gets or sets whether the pending message is shown.
        /// </summary>
        public bool ShowPendingMessage {
            get { return m_showPendingMessage; }
            set { m_showPendingMessage = value; }
        }

        /// <summary>
        /// DebuggerNonUserCode on both accessors makes the debugger step over them.
        /// </summary>
        public bool ShowOfflineMessage {
            [DebuggerNonUserCode]
            get { return m_showOfflineMessage; }
            [DebuggerNonUserCode]
            set { m_showOfflineMessage = value; }
        }

        /// <summary>
        /// Set from the last parameter of the seven-argument constructor; every shorter constructor
        /// passes false for it.
        /// </summary>
        public bool SubDocsUpdateFailed {
            [DebuggerNonUserCode]
            get { return m_subdocsUpdateFailed; }
            [DebuggerNonUserCode]
            set { m_subdocsUpdateFailed = value; }
        }

        /// <summary>
        /// Check if this instance is equal Obj.
        /// </summary>
        public override bool Equals(Object obj) {
            // Equality needs all seven properties to match. Subject uses string value comparison,
            // but ExceptionData uses reference comparison. For example, two records with DocID 5
            // and the same subject and flags, but each holding its own Exception instance, compare
            // false.
            if (obj is PublishErrorData) {
                var tv = obj as PublishErrorData;
                return DocID == tv.DocID
                    && Subject == tv.Subject
                    && ExceptionData == tv.ExceptionData
                    && SaveAsDraft == tv.SaveAsDraft
                    && ShowPendingMessage == tv.ShowPendingMessage
                    && ShowOfflineMessage == tv.ShowOfflineMessage
                    && SubDocsUpdateFailed == tv.SubDocsUpdateFailed;
            }
            // For any other type, or for null, this falls back to reference equality, which
            // returns false.
            return base.Equals(obj);
        }

        /// <summary>
        /// The hash comes from object, so it depends on the instance rather than on the property
        /// values.
        /// </summary>
        public override Int32 GetHashCode() {
            return base.GetHashCode();
        }
    }
    #endregion
}
