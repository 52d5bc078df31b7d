/*
 * Exposes only the name of a bookmark in the host document.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IBookmarkWrapper
  {
    String Name { get; }
  }
}
