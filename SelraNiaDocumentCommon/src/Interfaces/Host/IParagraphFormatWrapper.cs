/*
 * Reports whether a paragraph's formatting runs right to left.
 */
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IParagraphFormatWrapper
  {
    bool IsRightToLeft { get; }
  }
}
