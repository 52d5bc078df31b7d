/*
 * Document event data with a Cancel flag that starts false and that handlers set to true to ask
 * for the operation to stop; the BeforeClose and BeforeSave document events carry it.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Common.EventArgs
{
  public class DocumentCancelEventArgs : DocumentEventArgs
  {
    #region Fields
    private bool m_cancel;
    #endregion

    #region Properties
    public bool Cancel
    {
      get { return m_cancel; }
      set { m_cancel = value; }
    }
    #endregion

    #region Constructor
    public DocumentCancelEventArgs(IDocumentExtender document)
      : base(document)
    {
    }
    #endregion
  }
}
