using System;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.ABSettings.ABSections;

namespace SelraNia.Client.Common
{
    /// <summary>
    /// Delegate for notification when operation was completed (successfully, failed or cancelled)
    /// </summary>
    public delegate void EndOperationHandler(ClientOperation operation);
}
