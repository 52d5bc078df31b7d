/*
 * Holds a serializable reminder record whose identifier is composed from the document, user and
 * custom field values.
 */
using System;
using System.Runtime.Serialization;

namespace SelraNia.Common.Types
{
    [DataContract]
    public class Reminder
    {
        [DataMember]
        public string ReminderId
        {
            // Rebuilt on every read: DocID 7, UserID 3, CustomFieldId 2 gives "7_3_2".
            get => $"{DocID}_{UserID}_{CustomFieldId}";
            // Any value assigned here, including during deserialization, is discarded.
            private set { }
        }

        [DataMember]
        public long DocID { get; set; }

        [DataMember]
        public long UserID { get; set; }

        [DataMember]
        public long AccountID { get; set; }

        [DataMember]
        public bool? IsDirty { get; set; }

        [DataMember]
        public DateTime? ReminderDate { get; set; }

        [DataMember]
        public int CustomFieldId { get; set; }

        [DataMember]
        public bool Active { get; set; }
    }
}
