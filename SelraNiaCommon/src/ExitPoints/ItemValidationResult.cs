using System.Data;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of ItemValidation exit point module
    /// </summary>
    public class ItemValidationResult : EntityEventResult
    {

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ItemValidationResult(ExitPointStatus status, string reason, DataSet value)
            : base(status, reason, value)
        {

        }

    }
}
