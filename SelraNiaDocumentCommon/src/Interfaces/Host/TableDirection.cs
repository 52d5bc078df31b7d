/*
 * Table writing direction. RTL is the first member and so the default.
 */
namespace SelraNia.Document.Common.Interfaces.Host
{
  public enum TableDirection
  {
    RTL,
    LTR
  }
}
