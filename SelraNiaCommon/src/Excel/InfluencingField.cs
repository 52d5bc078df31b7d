using System;
using System.Collections.Generic;
using SelraNia.Common.DataSets;

namespace SelraNia.Common.Excel
{
  /// <summary>
  /// Holds influencing values
  /// </summary>
  [Serializable]
  public class InfluencingField
  {
    #region Properties

    /// <summary>
    /// Influence per item list
    /// </summary>
    public List<ItemFields> ItemsFields { get; set; }
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public InfluencingField()
    {
      // The list starts empty, so callers can add to it without a null check.
      ItemsFields = new List<ItemFields>();
    }
    #endregion
  }

  /// <summary>
  /// Holds influencing values
  /// </summary>
  [Serializable]
  public class ItemFields
  {
    #region Properties

    /// <summary>
    /// Influenced Unique Value
    /// </summary>
    public long DocID { get; set; }
    /// <summary>
    /// Template Unique Value
    /// </summary>
    public long TemplateID { get; set; }

    /// <summary>
    /// Id Active Values
    /// </summary>
    public List<FieldValue> Fields { get; set; }

    #endregion
  }
}
