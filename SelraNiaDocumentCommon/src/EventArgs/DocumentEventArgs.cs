/*
 * Base event data that carries the IDocumentExtender an event concerns. The cancel, selection and
 * edit-area argument types extend it, and the document can be replaced after construction.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.EventArgs
{
  public class DocumentEventArgs : System.EventArgs
  {
    #region Fields
    private IDocumentExtender m_document;
    #endregion

    #region Properties
    public IDocumentExtender Document
    {
      get { return m_document; }
      set { m_document = value; }
    }
    #endregion

    #region Constructor
    public DocumentEventArgs(IDocumentExtender document)
    {
      m_document = document;
    }
    #endregion
  }
}
