using System.Collections.Generic;

namespace SelraNia.Common.Validation
{
    /// <summary>
    /// Which validator ValidatorFactory builds: Auto picks it from the item, the others ask for a
    /// particular check.
    /// </summary>
    public enum ValidatorType
    {
        Auto,
        CompleteActionMail,
        Runtime,
        WarningsOnly
    }

    /// <summary>
    /// Validates one item. Validate throws ValidationException listing every error and warning
    /// found; TryValidate returns false with the errors instead.
    /// </summary>
    public interface IValidator
    {
        void Validate();

        bool TryValidate(out List<ValidationError> validationErrors, out List<long> invalidCustomFieldIDs, out List<string> invalidCustomFieldNames);
    }
}
