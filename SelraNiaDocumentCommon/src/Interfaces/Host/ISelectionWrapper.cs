/*
 * Types into the current selection: text, a paragraph break or a backspace.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface ISelectionWrapper
  {
    void TypeParagraph();
    void TypeBackspace();
    void TypeText(String text);
  }
}
