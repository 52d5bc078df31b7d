/*
 * Event data pairing a document with one of its edit areas, used by the document's
 * EditAreaDoubleClick event. Both references are given at construction and can be replaced later.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.EventArgs
{
  public class EditAreaEventArgs : DocumentEventArgs
  {
    #region Properties
    private IEditArea m_editArea;

    public IEditArea EditArea
    {
      get { return m_editArea; }
      set { m_editArea = value; }
    }
    #endregion

    #region Constructor
    public EditAreaEventArgs(IDocumentExtender document, IEditArea editArea) : base(document)
    {
      m_editArea = editArea;
    }
    #endregion
  }
}
