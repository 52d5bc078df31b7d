/*
 * Gives access to the text range of a paragraph.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IParagraphWrapper
  {
    IRangeWrapper Range { get; }
  }
}
