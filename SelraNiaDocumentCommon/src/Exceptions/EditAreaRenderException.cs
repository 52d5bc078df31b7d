/*
 * Error raised while rendering an edit area. Because it subclasses ExpectedException, any handler
 * for that base type also catches it, and its message is passed on unchanged.
 */
using System;

namespace SelraNia.Document.Common.Exceptions
{
  public class EditAreaRenderException : ExpectedException
  {
    public EditAreaRenderException(String localizedMessage, Exception innerException)
      : base(localizedMessage, innerException)
    {
    }

    public EditAreaRenderException(String localizedMessage)
      : base(localizedMessage)
    {
    }

    public EditAreaRenderException()
    {
    }
  }
}
