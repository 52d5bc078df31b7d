using System;
using System.Globalization;
using System.Xml.Serialization;
using SelraNia.Common.Types;

namespace SelraNia.Common.ClientDataSets
{
    /// <summary>
    /// The server settings and feature rights of the user travel in the extended properties, keyed
    /// by their setting name, so they cross SOAP and remoting with the tables. A setting the server
    /// did not send reads as its default.
    /// </summary>
    public partial class CSettingsDataSet
    {

        [XmlIgnoreAttribute()]
        public bool AllowChangeFromUser
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_ALLOW_CHANGE_FROM_USER))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.SERVER_ALLOW_CHANGE_FROM_USER], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_ALLOW_CHANGE_FROM_USER] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool AllowSplitItem
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_ALLOW_SPLIT_ITEM))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.SERVER_ALLOW_SPLIT_ITEM], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_ALLOW_SPLIT_ITEM] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool AllowNonTypeItems
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_ALLOW_NON_TYPE_ITEMS))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.SERVER_ALLOW_NON_TYPE_ITEMS], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_ALLOW_NON_TYPE_ITEMS] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool HasCreatorAdminRight
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_HAS_CREATOR_ADMIN_RIGHT))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.SERVER_HAS_CREATOR_ADMIN_RIGHT], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_HAS_CREATOR_ADMIN_RIGHT] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool UseDateTime
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_USE_DATE_TIME))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.SERVER_USE_DATE_TIME], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_USE_DATE_TIME] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool StartDateFromDocParent
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.START_DATE_FROM_DOC_PARENT))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.START_DATE_FROM_DOC_PARENT], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.START_DATE_FROM_DOC_PARENT] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool RecipientsFromDocParent
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.RECIPIENTS_FROM_DOC_PARENT))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.RECIPIENTS_FROM_DOC_PARENT], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.RECIPIENTS_FROM_DOC_PARENT] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CreatorFromDocParent
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.CREATOR_FROM_DOC_PARENT))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties[SettingsConstants.CREATOR_FROM_DOC_PARENT], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.CREATOR_FROM_DOC_PARENT] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long GroupFieldID
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_GROUP_FIELD_ID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_GROUP_FIELD_ID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_GROUP_FIELD_ID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long DescriptionFieldId
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_DESCRIPTION_FIELD_ID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_DESCRIPTION_FIELD_ID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_DESCRIPTION_FIELD_ID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long DepartmentsFieldID
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_DEPARTMENTS_FIELD_ID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_DEPARTMENTS_FIELD_ID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_DEPARTMENTS_FIELD_ID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long RecurrenceFieldID
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_RECURRENCE_FIELD_ID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_RECURRENCE_FIELD_ID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_RECURRENCE_FIELD_ID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long RecurrenceIntervalFieldID
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_RECURRENCE_INTERVAL_FIELD_ID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_RECURRENCE_INTERVAL_FIELD_ID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_RECURRENCE_INTERVAL_FIELD_ID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long RecurrenceDateFieldID
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_RECURRENCE_DATE_FIELD_ID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_RECURRENCE_DATE_FIELD_ID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_RECURRENCE_DATE_FIELD_ID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public long LinearProgressConcurrentPublishFieldID
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_LINEAR_PROGRESS_CONCURRENT_PUBLISH_FIELDID))
                {
                    return 0;
                }
                return Convert.ToInt64(this.ExtendedProperties[SettingsConstants.SERVER_LINEAR_PROGRESS_CONCURRENT_PUBLISH_FIELDID], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_LINEAR_PROGRESS_CONCURRENT_PUBLISH_FIELDID] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int SubjectMaxChars
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SUBJECT_MAX_CHARS))
                {
                    return 0;
                }
                return Convert.ToInt32(this.ExtendedProperties[SettingsConstants.SUBJECT_MAX_CHARS], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SUBJECT_MAX_CHARS] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int TopDisplayedActivities
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_TOP_DISPLAYED_ACTIVITIES))
                {
                    return -1;
                }
                return Convert.ToInt32(this.ExtendedProperties[SettingsConstants.SERVER_TOP_DISPLAYED_ACTIVITIES], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_TOP_DISPLAYED_ACTIVITIES] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public string ThinClient
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_THIN_CLIENT))
                {
                    return null;
                }
                return Convert.ToString(this.ExtendedProperties[SettingsConstants.SERVER_THIN_CLIENT], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_THIN_CLIENT] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public string AttachmentsWhiteList
        {
            get
            {
                if (!this.ExtendedProperties.Contains(SettingsConstants.SERVER_ATTACHMENTS_WHITE_LIST))
                {
                    return string.Empty;
                }
                return Convert.ToString(this.ExtendedProperties[SettingsConstants.SERVER_ATTACHMENTS_WHITE_LIST], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties[SettingsConstants.SERVER_ATTACHMENTS_WHITE_LIST] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateQuickDoc
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateQuickDoc"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateQuickDoc"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateQuickDoc"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateActionDoc
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateActionDoc"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateActionDoc"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateActionDoc"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateActionMail
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateActionMail"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateActionMail"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateActionMail"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateSearch
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateSearch"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateSearch"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateSearch"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateAdminSearch
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateAdminSearch"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateAdminSearch"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateAdminSearch"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateReport
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateReport"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateReport"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateReport"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanCreateType
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanCreateType"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanCreateType"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanCreateType"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanUpdateType
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanUpdateType"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanUpdateType"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanUpdateType"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanExcel
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanExcel"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanExcel"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanExcel"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanProcessExplorer
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanProcessExplorer"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanProcessExplorer"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanProcessExplorer"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanGraphicProcessExplorer
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanGraphicProcessExplorer"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanGraphicProcessExplorer"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanGraphicProcessExplorer"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool CanOrganizationalStructure
        {
            get
            {
                if (!this.ExtendedProperties.Contains("CanOrganizationalStructure"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["CanOrganizationalStructure"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["CanOrganizationalStructure"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool HasOperations
        {
            get
            {
                if (!this.ExtendedProperties.Contains("HasOperations"))
                {
                    return false;
                }
                return Convert.ToBoolean(this.ExtendedProperties["HasOperations"], CultureInfo.InvariantCulture);
            }
            set
            {
                this.ExtendedProperties["HasOperations"] = value;
            }
        }
    }
}
