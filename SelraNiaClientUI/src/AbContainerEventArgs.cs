using System;
using System.Collections.Generic;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI
{
    /// <summary>
    /// Two template fields whose sort indices are to be swapped.
    /// </summary>
    public class SortChangeEventArgs : EventArgs
    {
        private readonly long m_selectedFieldID;
        private readonly long m_nonSelectedFieldID;

        public SortChangeEventArgs(long selectedFieldID, long nonSelectedFieldID)
        {
            m_selectedFieldID = selectedFieldID;
            m_nonSelectedFieldID = nonSelectedFieldID;
        }

        public long SelectedFieldID
        {
            get { return m_selectedFieldID; }
        }

        public long NonSelectedFieldID
        {
            get { return m_nonSelectedFieldID; }
        }
    }

    /// <summary>
    /// A reminder of the reminders panel changed; ReminderTime is null when the reminder was removed.
    /// </summary>
    public class ReminderChangedEvent : EventArgs
    {
        private readonly DateTime? m_reminderTime;

        public ReminderChangedEvent()
        {
        }

        public ReminderChangedEvent(DateTime? reminderTime)
        {
            m_reminderTime = reminderTime;
        }

        public DateTime? ReminderTime
        {
            get { return m_reminderTime; }
        }
    }

    /// <summary>
    /// The recipients' reminder of a document changed.
    /// </summary>
    public class ReminderChangedEventArgs : EventArgs
    {
        private readonly long m_userID;
        private readonly long m_docID;
        private readonly bool m_reminderRemoved;

        public ReminderChangedEventArgs(long userID, long docID, bool reminderRemoved)
        {
            m_userID = userID;
            m_docID = docID;
            m_reminderRemoved = reminderRemoved;
        }

        public long UserID
        {
            get { return m_userID; }
        }

        public long DocID
        {
            get { return m_docID; }
        }

        /// <summary>
        /// True when the reminder was cleared.
        /// </summary>
        public bool ReminderRemoved
        {
            get { return m_reminderRemoved; }
        }
    }

    /// <summary>
    /// The task's duration (in days) changed in a details info pane.
    /// </summary>
    public class DetailInfoPaneChangedEventArgs : EventArgs
    {
        private readonly int m_daysDuration;

        public DetailInfoPaneChangedEventArgs(int daysDuration)
        {
            m_daysDuration = daysDuration;
        }

        public int DaysDuration
        {
            get { return m_daysDuration; }
        }
    }

    /// <summary>
    /// The task's duration (in days) changed in the task details panel.
    /// </summary>
    public class TaskDetailInfoPaneChangedEventArgs : DetailInfoPaneChangedEventArgs
    {
        public TaskDetailInfoPaneChangedEventArgs(int daysDuration)
            : base(daysDuration)
        {
        }
    }

    /// <summary>
    /// The task's duration changed for a user, so the due date and reminders follow.
    /// </summary>
    public class TaskDetailPanelDueDateChangedEventArgs : DetailInfoPaneChangedEventArgs
    {
        private readonly long m_userID;

        public TaskDetailPanelDueDateChangedEventArgs(long userID, int daysDuration)
            : base(daysDuration)
        {
            m_userID = userID;
        }

        public long UserID
        {
            get { return m_userID; }
        }
    }

    /// <summary>
    /// Event data of ResolveUserEventHandler (no handler reads anything from it).
    /// </summary>
    public class ResolveUserEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A new template field of the given type is to be created in the given list.
    /// </summary>
    public class CreateFieldEventArgs : EventArgs
    {
        private readonly FieldDataTypeEnum m_fieldType;
        private FieldUsageEnum m_fieldUsage = FieldUsageEnum.CREATOR_ONLY;

        public CreateFieldEventArgs(FieldDataTypeEnum fieldType)
        {
            m_fieldType = fieldType;
        }

        public FieldDataTypeEnum FieldType
        {
            get { return m_fieldType; }
        }

        public FieldUsageEnum FieldUsage
        {
            get { return m_fieldUsage; }
            set { m_fieldUsage = value; }
        }
    }

    /// <summary>
    /// A new document of the given type is to be created from a template.
    /// </summary>
    public class CreateDocumentEventArgs : EventArgs
    {
        private readonly long m_templateId;
        private readonly DocTypeEnum m_docType;
        private readonly bool m_isFavorite;

        public CreateDocumentEventArgs(long templateId, DocTypeEnum docType)
            : this(templateId, docType, false)
        {
        }

        public CreateDocumentEventArgs(long templateId, DocTypeEnum docType, bool isFavorite)
        {
            m_templateId = templateId;
            m_docType = docType;
            m_isFavorite = isFavorite;
        }

        /// <summary>
        /// Zero when no template was chosen.
        /// </summary>
        public long TemplateId
        {
            get { return m_templateId; }
        }

        public DocTypeEnum DocType
        {
            get { return m_docType; }
        }

        /// <summary>
        /// True when the template was picked from the favorites.
        /// </summary>
        public bool IsFavorite
        {
            get { return m_isFavorite; }
        }
    }

    /// <summary>
    /// Files (or dragged text such as Outlook items) dropped on a document form.
    /// </summary>
    public class FileListEventArgs : EventArgs
    {
        private readonly string m_data;
        private readonly List<string> m_fileList;

        public FileListEventArgs(string data)
        {
            m_data = data;
            m_fileList = new List<string>();
        }

        public FileListEventArgs(List<string> fileList)
        {
            m_fileList = fileList;
        }

        /// <summary>
        /// The dropped text, or null when files were dropped.
        /// </summary>
        public string Data
        {
            get { return m_data; }
        }

        public List<string> FileList
        {
            get { return m_fileList; }
        }
    }
}
