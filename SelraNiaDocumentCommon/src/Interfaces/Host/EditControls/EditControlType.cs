/*
 * Kinds of edit control. None is the last member, so the default value is StartDate.
 */
namespace SelraNia.Document.Common.Interfaces.Host.EditControls
{
  public enum EditControlType
  {
    StartDate,
    DueDate,
    Subject,
    Description,
    Absentees,
    Participants,
    Distribution,
    CC,
    To,
    Priority,
    FromUser,
    CustomFieldValue,
    CustomFieldName,
    TypeName,
    None
  }
}
