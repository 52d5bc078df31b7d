/*
 * Data-contract types for items that carry a calendar reference. CalendarReferenceItem is marked
 * serializable and lists delegate IDs. CalendarReferenceItemServer repeats the first five members
 * under the same contract names, holds a single PrincipalID in place of the list, and has no
 * DataContract or Serializable attribute.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace SelraNia.Common.Entities.Objects.Appointment
{
    [Serializable]
    [DataContract(Name = "CalendarReferenceItem")]
    public class CalendarReferenceItem
    {
        [DataMember(Name = "ID")]
        public long ID { get; set; }

        [DataMember(Name = "Subject")]
        public string Subject { get; set; }

        [DataMember(Name = "DocType")]
        public long DocType { get; set; }

        [DataMember(Name = "CalendarReference")]
        public string CalendarReference { get; set; }

        [DataMember(Name = "ScheduledTo")]
        public DateTime ScheduledTo { get; set; }

        [DataMember(Name = "DelegatesIDs")]
        public List<long> DelegatesIDs { get; set; }
    }

    public class CalendarReferenceItemServer
    {
        [DataMember(Name = "ID")]
        public long ID { get; set; }

        [DataMember(Name = "Subject")]
        public string Subject { get; set; }

        [DataMember(Name = "DocType")]
        public long DocType { get; set; }

        [DataMember(Name = "CalendarReference")]
        public string CalendarReference { get; set; }

        [DataMember(Name = "ScheduledTo")]
        public DateTime ScheduledTo { get; set; }

        /// <summary>
        /// With no Name set, this member takes its contract name from the property.
        /// </summary>
        [DataMember]
        public long PrincipalID { get; set; }
    }
}
