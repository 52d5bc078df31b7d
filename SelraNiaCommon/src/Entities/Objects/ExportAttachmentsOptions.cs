/*
 * Data contract of attachment export options; field IDs and the path URL default to empty, and
 * ExportValue defaults to "Subject".
 */
using System.Runtime.Serialization;

namespace SelraNia.Common.Entities.Objects
{
    [DataContract]
	public class ExportAttachmentsOptions
	{
		[DataMember]
		public string ExportFieldIds { get; set; }

        [DataMember]
        public string ExportPathUrl { get; set; }

        [DataMember]
        public string ExportValue { get; set; }

		public ExportAttachmentsOptions()
		{
            ExportFieldIds = "";
            ExportPathUrl = "";
            ExportValue = "Subject";
		}
	}
}
