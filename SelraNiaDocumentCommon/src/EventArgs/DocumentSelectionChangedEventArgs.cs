/*
 * Event data for a selection change, pairing the document with the IEditArea that holds the
 * selection. The constructor sets both, and both stay writable afterwards.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.EventArgs
{
  public class DocumentSelectionChangedEventArgs : DocumentEventArgs
  {
    #region Fields
    private IEditArea m_selection;
    #endregion

    #region Properties
    public IEditArea Selection
    {
      get { return m_selection; }
      set { m_selection = value; }
    }
    #endregion

    #region Constructor
    public DocumentSelectionChangedEventArgs(IDocumentExtender document, IEditArea selection)
      : base(document)
    {
      m_selection = selection;
    }
    #endregion
  }
}
