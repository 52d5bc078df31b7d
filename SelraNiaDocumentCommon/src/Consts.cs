using System;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Document.Common.Enums;

namespace SelraNia.Document.Common
{
  /// <summary>
  /// Holds constants shared across the document add-in.
  /// </summary>
  public class Consts
  {
    public const String SELRANIA_WEBSITE_URL = "http://www.vendor.example/";

    /// <summary>
    /// Holds the name of the main thread. That name is used to check an identify who is refering
    /// to SelraNiaClient.
    /// </summary>
    public static readonly String ApplicationMainThreadName = "SelraNiaDocument";
  }
}
