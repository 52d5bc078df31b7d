using System.Collections.Generic;
using SelraNia.Client.Common.Resolve;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the view of the CDoc basic details.
    /// </summary>
    public interface ICDocBasicDetailsView : ICDocBindable
    {
        /// <summary>
        /// To and Cc hold resolvable recipients, not raw address strings.
        /// </summary>
        List<IResolvable> To { get; set; }
        List<IResolvable> Cc { get; set; }
        string Subject { get; set; }
    }
}
