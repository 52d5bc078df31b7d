/*
 * Serializable data contract for a reduced view of a document: ID, subject, type, sender,
 * recipients, due date, status and two LimitedCustomField lists, one for values and one for
 * definitions.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace SelraNia.Common.Entities.Objects
{
    [Serializable]
    [DataContract]
	public class LimitedDoc
	{
		[DataMember]
		public long DocID { get; set; }

		[DataMember]
		public string Subject { get; set; }

		[DataMember]
        public long DocType { get; set; }

		[DataMember]
		public string From { get; set; }

		[DataMember]
		public string To { get; set; }

        [DataMember]
        public DateTime DueDate { get; set; }

		[DataMember]
        public string Status { get; set; }

        [DataMember]
        public List<LimitedCustomField> CustomFields { get; set; }

        [DataMember]
        public List<LimitedCustomField> CustomFieldsDef { get; set; }
	}
}
