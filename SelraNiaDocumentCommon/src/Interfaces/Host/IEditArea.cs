/*
 * An edit area inside a host document, identified by DocGuid and spanning StartPosition to
 * EndPosition. It can be selected, exited, converted to plain text, deleted or queried for its
 * text, cells and shapes.
 */
using System;
using SelraNia.Common.Meeting;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IEditArea : IDisposable
  {
    String DocGuid { get; set; }

    IDocumentExtender ParentDocument { get; }

    Int32 StartPosition { get; }

    Int32 EndPosition { get; }

    void Delete();

    void Select();

    void ConvertToText();

    Boolean IsDeleted();

    void DeleteNIP(Boolean removeScratchpadContent);

    BookmarkType BookmarkType { get; }
    
    void Exit();

    Int32 GetCellCount();

    Int32 GetInlineShapeCount();

    String GetText();
  }
}
