/*
 * Serializable data contract for one custom field value of a document; its data type is
 * FieldDataTypeEnum.TEXT until set.
 */
using System;
using System.Runtime.Serialization;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities.Objects
{
    [Serializable]
    [DataContract]
    public class LimitedCustomField
    {
        public LimitedCustomField()
        {
            DataType = FieldDataTypeEnum.TEXT;
        }

        [DataMember]
        public long DocID { get; set; }

        [DataMember]
        public long FieldID { get; set; }

        [DataMember]
        public FieldDataTypeEnum DataType { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
