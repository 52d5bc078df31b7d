/*
 * Outcome of a publish. It starts as a success with no validation errors, and the two flags are
 * set independently.
 */
namespace SelraNia.Document.Common
{
  public class PublishResult
  {
    private bool _publishedSuccessfully;
    private bool _hasValidationErrors;

    public bool HasValidationErrors
    {
      get { return _hasValidationErrors; }
      set { _hasValidationErrors = value; }
    }

    public bool PublishedSuccessfully
    {
      get { return _publishedSuccessfully; }
      set { _publishedSuccessfully = value; }
    }

    public PublishResult()
    {
      // default to successfull publish
      _publishedSuccessfully = true;
      _hasValidationErrors = false;
    }
  }
}
