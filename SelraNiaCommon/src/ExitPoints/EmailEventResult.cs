using System.Data;

namespace SelraNia.Common.ExitPoints
{
    /// <summary>
    /// Represents the result of Email exit point module
    /// </summary>
    public class EmailEventResult : EntityEventResult
    {

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public EmailEventResult(ExitPointStatus status, string reason, DataSet value)
            : base(status, reason, value)
        {

        }

    }
}
