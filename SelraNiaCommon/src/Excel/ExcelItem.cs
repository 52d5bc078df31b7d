/*
 * Carries one document row for spreadsheet export or import: sender, recipients, rights, dates and
 * field values travel as a data contract, while helper methods clean text, shift reminder times
 * and test whether a principal is a sender or copy recipient. Callers run these helpers
 * themselves; nothing here calls them automatically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelraNia.Common.Excel
{
  [Serializable]
  [DataContract]
  public class ExcelItem
  {
    #region Properties

    [DataMember]
    public long DocID { get; set; }

    [DataMember]
    public string Subject { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public IDNameItem From { get; set; }

    [DataMember]
    public List<IDNameItemWithAccessRight> Rights { get; set; }

    [DataMember]
    public List<IDNameItemWithStatus> TO { get; set; }

    [DataMember]
    public List<IDNameItem> CC { get; set; }

    [DataMember]
    public DateTime? CreatedOn { get; set; }

    [DataMember]
    public DateTime? StartDate { get; set; }

    [DataMember]
    public DateTime? DueDate { get; set; }

    [DataMember]
    public int Priority { get; set; }

    [DataMember]
    public int Status { get; set; }

    [DataMember]
    public DateTime? StatusDate { get; set; }

    [DataMember]
    public IDNameItem Template { get; set; }

    [DataMember]
    public int DocType { get; set; }

    [DataMember]
    public string Reference { get; set; }

    [DataMember]
    public DateTime? ReminderAll { get; set; }

    [DataMember]
    public DateTime? ReminderMe { get; set; }

    /// <summary>
    /// Has no DataMember attribute, so it is left out of the data contract.
    /// </summary>
    public string AppearsIn { get; set; }

    [DataMember]
    public List<FieldValue> FieldsValues { get; set; }

    [DataMember]
    public DateTime? OriginalDueDate { get; set; }

    [DataMember]
    public DateTime? ModifiedOn { get; set; }

    [DataMember]
    public DateTime? PublishedDate { get; set; }

    [DataMember]
    public IDNameItem CreatedBy { get; set; }

    [DataMember]
    public IDNameItem Folder { get; set; }

    [DataMember]
    public bool IsDirty { get; set; }

    #endregion

    #region Constructors

    public ExcelItem()
    {
      // Each new item starts at normal priority until a caller sets another.
      Priority = (int)Types.PriorityEnum.Normal;
    }

    #endregion

    #region public methods

    public void ReplaceIllegalCharacters()
    {
      Subject = ReplaceIllegalCharacters(Subject);
      Description = ReplaceIllegalCharacters(Description);
    }

    /// <summary>
    /// Null or empty text comes back unchanged; otherwise quotes become typographic closing quotes
    /// and each CR, LF or tab becomes one space, so "a\r\nb" turns into "a  b" with two spaces.
    /// </summary>
    private string ReplaceIllegalCharacters(string str)
    {
      if (!string.IsNullOrEmpty(str))
      {
        str = str.Replace("\'", "’").Replace("\"", "”").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
      }
      return str;
    }

    /// <summary>
    /// Adds the local offset from UTC to each reminder that has a value; at UTC+2 a 10:00 reminder
    /// becomes 12:00, and a second call shifts it again.
    /// </summary>
    public void ReCalc()
    {
      TimeSpan offset = CurrentUtcOffset;
      if (ReminderAll.HasValue)
        ReminderAll = ReminderAll.Value.Add(offset);
      if (ReminderMe.HasValue)
        ReminderMe = ReminderMe.Value.Add(offset);
    }

    /// <summary>
    /// Description must not be null; "&amp;amp;" is decoded last and in one pass, so
    /// "[[b]]x&amp;amp;y" gives "&lt;b&gt;x&amp;y" while "&amp;amp;lt;" only becomes "&amp;lt;".
    /// </summary>
    public void DecodeHtml()
    {
      Description = Description.Replace("[[", "<");
      Description = Description.Replace("]]", ">");
      Description = Description.Replace("&amp;", "&");
    }

    /// <summary>
    /// A principal counts as sender if it holds a right with AccessRight 1; when none matches, From
    /// is compared and must then be non-null.
    /// </summary>
    public bool IsInFrom(long principalID)
    {
      var isInRights = false;
      if (Rights != null && Rights.Count > 0)
      {
        var fromRights = Rights.Where(x => x.AccessRight == 1).ToList();
        isInRights = fromRights.Find(x => x.ID == principalID) != null;
      }

      if (!isInRights)
        isInRights = From.ID == principalID;

      return isInRights;
    }

    public bool IsInCC(long principalID)
    {
      bool isInCC = false;

      if(CC != null)
        isInCC = CC.Find(x => x.ID == principalID) != null;

      return isInCC;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Recomputed on every read from two separate clock reads and kept out of XML output.
    /// </summary>
    [XmlIgnore]
    public TimeSpan CurrentUtcOffset { get { return DateTime.Now.Subtract(DateTime.UtcNow); } }

    #endregion
  }
}
