/*
 * Holds one field's value for a document, with the principal it belongs to and a key, as carried
 * in the FieldsValues lists of the export rows.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Excel
{
  [Serializable]
  [DataContract]
  public class FieldValue
  {
    #region properties

    /// <summary>
    /// Excluded from XML output but still part of the data contract.
    /// </summary>
    [XmlIgnore]
    [DataMember]
    public long DocID { get; set; }
    [DataMember]
    public long FieldID { get; set; }
    [DataMember]
    public long PrincipalID { get; set; }
    [DataMember]
    public string PrincipalName { get; set; }
    [DataMember]
    public string Value { get; set; }
    [DataMember]
    public string Key { get; set; }
    [DataMember]
    public bool IsInfluencing { get; set; }
    #endregion
  }
}
