/*
 * Describes a report export: requesting principal and delegate, export type, date format and the
 * column list, with a dictionary view of the columns built on demand.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SelraNia.Common.Excel
{
  public class ReportInfo
  {
    #region Properties
    [XmlIgnore]
    private Dictionary<string, ExcelField> _ColumnsDic;

    [DataMember]
    public long PrincipalID { get; set; }

    [DataMember]
    public long DelegateID { get; set; }

    [DataMember]
    public ReportExportType ExportType { get; set; }

    [DataMember]
    public bool UseDateTime { get; set; }

    public long NumberOfNewLines { get; set; }

    [DataMember]
    public string DateFormat { get; set; }

    [DataMember]
    public List<ExcelField> Columns { get; set; }

    public long Rows { get; set; }
    public long Cols { get; set; }

    [XmlIgnore]
    public Dictionary<string, ExcelField> ColumnsDic
    {
      get
      {
        // Built once on first read from Columns, keyed by Key; with keys A, B, A only the first A
        // is kept, and later changes to Columns are not seen.
        if (_ColumnsDic == null)
        {
          _ColumnsDic = new Dictionary<string, ExcelField>();
          Columns.ForEach(i =>
          {
            if (!_ColumnsDic.ContainsKey(i.Key))
            {
              _ColumnsDic.Add(i.Key, i);
            }
          });
        }
        return _ColumnsDic;
      }
    }
    #endregion

    #region Constructor
    public ReportInfo()
    {
      Columns = new List<ExcelField>();
    }
    #endregion
  }

}
