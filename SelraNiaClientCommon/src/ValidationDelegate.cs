using SelraNia.Common.Validation;

namespace SelraNia.Client.Common
{
    /// <summary>
    /// The check an edit dialog runs on its data before it saves; it reports a failure by throwing
    /// a ValidationException.
    /// </summary>
    public delegate void ValidationDelegate(ValidationInfo info);
}
