using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.DocPreview;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Common.ClientDataSets
{
    public partial class CDocDataSet
    {
        #region IPreviewDataSet

        /// <summary>
        /// The rendered preview is kept beside the data, not in a table, so it is not part of the
        /// data XML; it is null until generated or set.
        /// </summary>
        public string GetPreview()
        {
            return m_preview;
        }

        public void SetPreview(string preview)
        {
            m_preview = preview;
        }

        public string GeneratePreview(long userId, PreviewHost host)
        {
            CDocPreview preview = new CDocPreview();
            preview.UserID = userId;
            preview.Host = host;
            return preview.GetHtml(this);
        }

        public void EnsurePreview(long userId, out bool created)
        {
            created = false;
            if (m_preview == null)
            {
                m_preview = GeneratePreview(userId, PreviewHost.Unknown);
                created = true;
            }
        }

        public void EnsurePreview(long userId)
        {
            bool created;
            EnsurePreview(userId, out created);
        }

        public void RemovePreview()
        {
            m_preview = null;
        }

        #endregion IPreviewDataSet

        #region Changes

        /// <summary>
        /// Like HasChanges, but logs every changed row, so a prompt to save can be traced.
        /// </summary>
        public bool GetChangesVerbose()
        {
            bool hasChanges = false;
            foreach (DataTable table in Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Unchanged)
                    {
                        hasChanges = true;
                        Log.ClientLog.Debug(string.Format("Changed row in '{0}': {1}", table.TableName, row.RowState));
                    }
                }
            }
            return hasChanges;
        }

        /// <summary>
        /// Counts rows still in edit mode (BeginEdit with a differing proposed value) as changes too,
        /// which HasChanges does not see.
        /// </summary>
        public bool HasChangesEditMode()
        {
            return HasChanges() || HasProposedChanges();
        }

        /// <summary>
        /// As HasChangesEditMode, but added and deleted rows do not count.
        /// </summary>
        public bool HasChangesEditModeModifiedOnly()
        {
            return HasChanges(DataRowState.Modified) || HasProposedChanges();
        }

        private bool HasProposedChanges()
        {
            foreach (DataTable table in Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted || !row.HasVersion(DataRowVersion.Proposed) || !row.HasVersion(DataRowVersion.Current))
                    {
                        continue;
                    }
                    foreach (DataColumn column in table.Columns)
                    {
                        if (!object.Equals(row[column, DataRowVersion.Proposed], row[column, DataRowVersion.Current]))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion Changes

        /// <summary>
        /// The user response added since the last AcceptChanges: the last added user activity.
        /// Null when there is none.
        /// </summary>
        public ActivitiesRow FindAddedUserResponse()
        {
            ActivitiesRow result = null;
            foreach (ActivitiesRow row in Activities)
            {
                if (row.RowState == DataRowState.Added && !row.IsNull(Activities.ActivityTypeColumn) &&
                    row.ActivityType == (int)Types.ActivityTypeEnum.User)
                {
                    result = row;
                }
            }
            return result;
        }

        /// <summary>
        /// Makes the given principals the only holders of the right: other rows with the right are
        /// removed, and a user row is added for any principal not in Users yet.
        /// </summary>
        public void SetDocUsers(List<IDValue> users, DocRightsEnum right)
        {
            foreach (RightsRow row in Rights.GetRowsByRight(right))
            {
                row.Delete();
            }
            foreach (IDValue user in users)
            {
                UsersRow userRow = Users.FindByPrincipalID(user.ID);
                if (userRow == null)
                {
                    userRow = Users.NewUsersRow();
                    userRow.PrincipalID = user.ID;
                    userRow.PrincipalName = user.Value;
                    Users.AddUsersRow(userRow);
                }
                if (Rights.FindByPrincipalIDRight(user.ID, (int)right) == null)
                {
                    Rights.AddRightsRow(userRow, (int)right, Rights.Count, 0, DateTime.Now, Entity.NULL_DATE);
                }
            }
        }

        /// <summary>
        /// The highest ordinal among the sub items (every Docs row after the primary doc), or 0
        /// when none has one. Deleted rows are skipped.
        /// </summary>
        private int GetMaxOrdinal()
        {
            int max = 0;
            for (int i = 1; i < Docs.Rows.Count; i++)
            {
                DocsRow row = Docs[i];
                if (row.RowState != DataRowState.Deleted && !row.IsOrdinalNull() && row.Ordinal > max)
                {
                    max = row.Ordinal;
                }
            }
            return max;
        }

        public partial class RightsDataTable
        {
            public RightsRow[] GetRowsByRight(DocRightsEnum right)
            {
                return (RightsRow[])Select(string.Format("{0} = {1}", RightColumn.ColumnName, (int)right));
            }
        }

        public partial class DocsRow
        {
            /// <summary>
            /// Whether the item is still a draft.
            /// </summary>
            public bool IsDraftStatus
            {
                get { return !IsStatusNull() && Status == (int)StatusEnum.Draft; }
            }

            /// <summary>
            /// Null when there is no due date (DBNull or the null date).
            /// </summary>
            public DateTime? BindableDueDateValue
            {
                get { return (IsDueDateNull() || Entity.IsNullDate(DueDate)) ? (DateTime?)null : DueDate; }
                set
                {
                    if (value.HasValue) DueDate = value.Value;
                    else SetDueDateNull();
                }
            }

            public DateTime? BindableStartDateValue
            {
                get { return (IsStartDateNull() || Entity.IsNullDate(StartDate)) ? (DateTime?)null : StartDate; }
                set
                {
                    if (value.HasValue) StartDate = value.Value;
                    else SetStartDateNull();
                }
            }

            /// <summary>
            /// The null date stands for no reminder, both ways.
            /// </summary>
            public DateTime BindableInitiatorReminder
            {
                get { return IsInitiatorReminderNull() ? Entity.NULL_DATE : InitiatorReminder; }
                set
                {
                    if (Entity.IsNullDate(value)) SetInitiatorReminderNull();
                    else InitiatorReminder = value;
                }
            }

            public DateTime BindableUserReminder
            {
                get { return IsUserReminderNull() ? Entity.NULL_DATE : UserReminder; }
                set
                {
                    if (Entity.IsNullDate(value)) SetUserReminderNull();
                    else UserReminder = value;
                }
            }
        }

        public partial class CustomFieldsRow
        {
            public DateTime? BindableDateValue
            {
                get { return IsDateValueNull() ? (DateTime?)null : DateValue; }
                set
                {
                    if (value.HasValue) DateValue = value.Value;
                    else SetDateValueNull();
                }
            }
        }

        public partial class AttachmentsRow
        {
            public AttachmentContextEnum Context
            {
                get { return AttachmentInfo.GetContext((AttachmentTypeEnum)AttachType); }
            }

            public AttachmentImplementationEnum Implementation
            {
                get { return AttachmentInfo.GetImplementation((AttachmentTypeEnum)AttachType); }
            }

            /// <summary>
            /// The display text when there is one, else the name.
            /// </summary>
            public string BindableName
            {
                get { return (IsDisplayTextNull() || DisplayText.Length == 0) ? Name : DisplayText; }
            }

            /// <summary>
            /// For a URL attachment, makes Name an absolute URI (http:// is added when the scheme is
            /// missing) and returns it; other attachments return their name as is.
            /// </summary>
            public string GetValidUri()
            {
                if (IsNameNull() || IsAttachTypeNull())
                {
                    return null;
                }
                if (Implementation == AttachmentImplementationEnum.Url && !Uri.IsWellFormedUriString(Name, UriKind.Absolute))
                {
                    string uri = "http://" + Name.Trim();
                    if (Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                    {
                        Name = uri;
                    }
                }
                return Name;
            }
        }

        public partial class ActivitiesRow
        {
            /// <summary>
            /// The plain description as HTML: encoded, with line breaks as &lt;br/&gt;.
            /// </summary>
            public string GetRichDescription()
            {
                if (IsDescriptionNull())
                {
                    return string.Empty;
                }
                return System.Net.WebUtility.HtmlEncode(Description).Replace("\r\n", "\n").Replace("\n", "<br/>");
            }
        }
    }
}
