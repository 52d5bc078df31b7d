using System;
using System.Globalization;
using System.Threading;

using System.Data;

namespace SelraNia.Client.Common
{
    /// <summary>
    /// <see cref="DataSetEventArgs"/> contains the event data of notifications on modifications of a dataset.
    /// </summary>
    public class DataSetEventArgs : EventArgs
    {
        /// <summary>
        /// Folder used by the shorter constructors when no folder name is given.
        /// </summary>
        private static string DefaultSelraNiaFolder = "ActionBox";

        /// <summary>
        /// Type of modification performed on the dataset.
        /// </summary>
        public enum DataSetOperation
        {
            /// <summary>
            ///  New dataset created.
            /// </summary>
            Created,
            /// <summary>
            /// Dataset content modified.
            /// </summary>
            Modified,
            /// <summary>
            /// Dataset deleted.
            /// </summary>
            Deleted,
            /// <summary>
            /// Dataset template deleted.
            /// </summary>
            TemplateDeleted
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Data.DataSet m_Data;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly CultureInfo m_Culture;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly String m_FolderName;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Int64 m_ID;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Int32 m_TimeStamp;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly DataSetOperation m_Operation;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Int64 m_UserID;

        /// <summary>
        /// Initializes a new instance of <see cref="DataSetEventArgs"/>.
        /// </summary>
        /// <param name="userID">Receipent user ID.</param>
        /// <param name="data">A <see cref="DataSet"/> which brings the modifications.</param>
        public DataSetEventArgs(Int64 userID, DataSet data)
            : this(userID, data, 0L, 0, DataSetOperation.Modified, DefaultSelraNiaFolder, Thread.CurrentThread.CurrentCulture)
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="DataSetEventArgs"/>.
        /// </summary>
        /// <param name="userID">Receipent user ID.</param>
        /// <param name="data">A <see cref="DataSet"/> which brings the modifications.</param>
        public DataSetEventArgs(Int64 userID, DataSet data, DataSetOperation operation)
            : this(userID, data, 0L, 0, operation, DefaultSelraNiaFolder, Thread.CurrentThread.CurrentCulture)
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="DataSetEventArgs"/>.
        /// </summary>
        /// <param name="userID">Receipent user ID.</param>
        /// <param name="data">A <see cref="DataSet"/> which brings the modifications.</param>
        /// <param name="entityID">Unique identification of the entity in the SelraNia database from which the <see cref="DataSet"/> was obtained.</param>
        /// <param name="timeStamp">Time stemps read from the database server (if 0 then markSent flag is not checked in the database).</param>
        /// <param name="operation">Type of modification performed on the dataset.</param>
        /// <param name="folderName">The name of the outlook folder in which the notification should be shown.</param>
        /// <param name="culture">A <see cref="CultureInfo"/> describing the culture of the content of the <see cref="DataSetEventArgs.Data"/>.</param>
        public DataSetEventArgs(Int64 userID, DataSet data, Int64 entityID, Int32 timeStamp, DataSetOperation operation, string folderName, CultureInfo culture)
        {
            // Every field is readonly, so the event data cannot change after construction; the
            // DataSet itself is stored by reference and can still be changed.
            m_Data = data;
            m_Operation = operation;
            m_UserID = userID;
            m_ID = entityID;
            m_TimeStamp = timeStamp;
            m_FolderName = folderName;
            m_Culture = culture;
        }

        /// <summary>
        /// Gets a <see cref="CultureInfo"/> which identifies the datesets' culture.
        /// </summary>
        public CultureInfo Culture
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_Culture; }
        }

        /// <summary>
        /// Gets the <see cref="DataSet"/> with the event data.
        /// </summary>
        public System.Data.DataSet Data
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_Data; }
        }

        /// <summary>
        ///  Gets the <see cref="DataSetOperation"/> reason for the notification.
        /// </summary>
        public DataSetOperation Operation
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_Operation; }
        }

        /// <summary>
        /// Gets the unique identifier of the modified data.
        /// </summary>
        public Int64 ItemID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_ID; }
        }

        /// <summary>
        /// Gets the user identifier of the receipent.
        /// </summary>
        public Int64 UserID
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_UserID; }
        }

        /// <summary>
        /// Gets the modification timestamp value.
        /// </summary>
        public Int32 ItemTimeStamp
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_TimeStamp; }
        }

        /// <summary>
        /// Gets the name of the outlook folder
        /// </summary>
        public String FolderName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return m_FolderName; }
        }
    }
}
