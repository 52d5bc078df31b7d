using System;
using SelraNia.Common.SoapExtension;

namespace SelraNia.Client.Common.View
{
    /// <summary>
    /// Represents the recurrent tasks grid.
    /// </summary>
    public interface IRecurrentTaskGrid
    {
        /// <summary>
        /// Two overloads, so the method can serve as a handler for both typed and plain events.
        /// </summary>
        void UpdateGridRow(object sender, EventArgs<RecurrentTaskResult> args);
        void UpdateGridRow(object sender, EventArgs e);
    }
}
