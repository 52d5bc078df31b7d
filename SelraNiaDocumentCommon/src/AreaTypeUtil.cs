/*
 * Checks that an AreaType value is one single kind of area, so combinations such as AnyItem (1|2 =
 * 3) are rejected.
 */
using System;

namespace SelraNia.Document.Common
{
  public static class AreaTypeUtil
  {
    public static Boolean IsSpecific(AreaType type)
    {
      return type == AreaType.RegularItem || type == AreaType.NoneFormatItem || type == AreaType.NewItemPlaceholder;
    }

    public static void ThrowIfNotSpecific(AreaType type)
    {
      if (!IsSpecific(type)) throw new Exception("Area type must be specific.");
    }
  }
}
