/*
 * Base for errors the application anticipates, deriving from ApplicationException. Its
 * constructors forward an already localized message and an optional inner exception to the base.
 */
using System;

namespace SelraNia.Document.Common.Exceptions
{
  public class ExpectedException : ApplicationException
  {
    public ExpectedException(String localizedMessage, Exception innerException)
      : base(localizedMessage, innerException)
    {
    }

    public ExpectedException(String localizedMessage)
      : base(localizedMessage)
    {
    }

    public ExpectedException()
    {
    }
  }
}
