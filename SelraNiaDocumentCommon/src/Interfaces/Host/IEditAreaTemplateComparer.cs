using System;
using System.Collections.Generic;

namespace SelraNia.Document.Common.Interfaces.Host
{
  /// <summary>
  /// Implements a comparer for the IEditAreaTemplate interface
  /// </summary>
  public class IEditAreaTemplateComparer : IComparer<IEditAreaTemplate>
  {
    /// <summary>
    /// Compare 2 IEditAreaTemplates
    /// </summary>
    /// <param name="x">Left IEditAreaTemplate</param>
    /// <param name="y">Right IEditAreaTemplate</param>
    /// <returns></returns>
    public int Compare(IEditAreaTemplate x, IEditAreaTemplate y)
    {
      // Orders templates by Path with culture-sensitive string comparison; a null Path sorts
      // first, and a null template throws.
      return String.Compare(x.Path, y.Path);
    }
  }
}
