/*
 * Older, string-based shape of the export row: sender, recipients and creator are plain text, with
 * their IDs held as text lists, and extra values go into a CustomFields dictionary. The text, time
 * and membership helpers work like those of ExcelItem but parse the ID strings instead of
 * searching object lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Linq;

namespace SelraNia.Common.Excel
{
  [Serializable]
  [DataContract]
  public class ExcelItemOld
  {
    #region Properties

    [DataMember]
    public long DocID { get; set; }

    [DataMember]
    public string Subject { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public long PrincipalID { get; set; }
    
    [DataMember]
    public string PrincipalName { get; set; }

    [DataMember]
    public string From { get; set; }

    [DataMember]
    public string FromDelegate { get; set; }

    [DataMember]
    public string FromIds { get; set; }

    [DataMember]
    public string TO { get; set; }

    [DataMember]
    public string TOIds { get; set; }

    [DataMember]
    public string CC { get; set; }

    [DataMember]
    public string CCIds { get; set; }

    [DataMember]
    public DateTime? CreatedOn { get; set; }

    [DataMember]
    public DateTime? StartDate { get; set; }

    [DataMember]
    public DateTime? DueDate { get; set; }

    [DataMember]
    public int Priority { get; set; }

    [DataMember]
    public int ItemType { get; set; }

    [DataMember]
    public int Status { get; set; }

    [DataMember]
    public DateTime? StatusDate { get; set; }

    [DataMember]
    public int TemplateID { get; set; }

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
    public Dictionary<string, string> CustomFields { get; set; }

    [DataMember]
    public DateTime? OriginalDueDate { get; set; }

    [DataMember]
    public DateTime? ModifiedOn { get; set; }

    [DataMember]
    public DateTime? PublishedDate { get; set; }

    [DataMember]
    public string CreatedBy { get; set; }

    [DataMember]
    public long FolderID { get; set; }

    [DataMember]
    public bool IsDirty { get; set; }

    #endregion

    #region Constructors

    public ExcelItemOld()
    {
      // CustomFields starts empty so callers can add entries without a null check; Priority starts
      // at normal.
      CustomFields = new Dictionary<string, string>();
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
    /// Keeps the text length: in 'It's "x"' plus a tab, each quote is swapped for a closing quote
    /// and the tab for a space; null or empty text is returned unchanged.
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
    /// Each call adds the current local UTC offset to the reminders again, so calling it twice
    /// doubles the shift.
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
    /// Throws if Description is null; the "[[" and "]]" markers become angle brackets before
    /// "&amp;amp;" is turned into "&amp;".
    /// </summary>
    public void DecodeHtml()
    {
      Description = Description.Replace("[[", "<");
      Description = Description.Replace("]]", ">");
      Description = Description.Replace("&amp;", "&");
    }

    /// <summary>
    /// True when FromIds is null or equals the ID's decimal text exactly; a FromIds holding several
    /// IDs, such as "5|7", matches neither 5 nor 7.
    /// </summary>
    public bool IsInFrom(long principalID)
    {
      return ((principalID.ToString() == FromIds) || (FromIds == null));
    }

    public bool IsInCC(long principalID)
    {
      bool isInCC = false;

      if (CCIds != null)
      {
        // Splitting on "|" and dropping empty entries turns "3||12|" into "3" and "12", so 12
        // matches and 1 does not, since whole entries are compared as strings.
        var ccIDs = CCIds.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        if (ccIDs.Exists(i => i == principalID.ToString()))
        {
          isInCC = true;
        }
      }

      return isInCC;
    }

    #endregion

    #region Properties

    [XmlIgnore]
    public TimeSpan CurrentUtcOffset { get { return DateTime.Now.Subtract(DateTime.UtcNow); } }

    #endregion
  }
}
