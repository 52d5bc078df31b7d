/*
 * Document comment: author, initials, tip display, the range it covers, and deletion.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface ICommentWrapper
  {
    String Author { get; set; }
    bool ShowTip { get; set; }

    String Initial { get; set; }

    IRangeWrapper GetRange();

    void Delete();
  }
}
