/*
 * Pairs an ID with a display name; two subclasses add an access-right code or a status to the same
 * pair.
 */
using System.Runtime.Serialization;

namespace SelraNia.Common.Excel
{
  public class IDNameItem
  {
    [DataMember]
    public long ID { get; set; }

    [DataMember]
    public string Name { get; set; }

    public IDNameItem()
    {
    }

    public IDNameItem(long id, string name)
    {
      ID = id;
      Name = name;
    }
  }

  public class IDNameItemWithAccessRight : IDNameItem
  {
    /// <summary>
    /// ExcelItem.IsInFrom treats the value 1 as a sender right.
    /// </summary>
    public int AccessRight { get; set; }

    public IDNameItemWithAccessRight()
    {

    }

    public IDNameItemWithAccessRight(long id, string name, int accessRight)
      :base(id, name)
    {
      AccessRight = accessRight;
    }

  }

  public class IDNameItemWithStatus : IDNameItem
  {
    public int Status { get; set; }

  }
}
