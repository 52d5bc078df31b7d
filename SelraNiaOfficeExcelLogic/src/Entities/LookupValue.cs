/*
 * Serializable lookup entry with an ID and display Value; ParentID lets dependent lookups be
 * filtered by the parent field's selected key.
 */
using System;
using System.Runtime.Serialization;

namespace SelraNia.Office.Excel.Logic.Entities
{
    [Serializable]
    [DataContract]
    public class LookupValue
    {
        [DataMember]
        public long ID { get; set; }
        [DataMember]
        public string Value { get; set; }
        [DataMember]
        public long ParentID { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public long FieldID { get; set; }
    }
}
