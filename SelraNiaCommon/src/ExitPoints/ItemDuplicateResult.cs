using System.Data;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of ItemDuplicate exit point module
    /// </summary>
    public class ItemDuplicateResult : EntityEventResult
    {

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ItemDuplicateResult(ExitPointStatus status, string reason, DataSet value)
            : base(status, reason, value)
        {

        }

    }
}
