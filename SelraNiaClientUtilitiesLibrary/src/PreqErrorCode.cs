using System;

namespace SelraNia.Client.Utilities.Library
{
    /// <summary>
    /// The failed parts of a prerequisite check, combined as flags. The second names are the ones
    /// the launcher and the support tool ask for.
    /// </summary>
    [Flags]
    public enum PreqErrorCode
    {
        None = 0,
        OSVersion = 1,
        NetFrameworkVersion = 2,
        Office = 4,
        OperatingSystem = OSVersion,
        NetFramework = NetFrameworkVersion,
        InvalidService = OSVersion,
        Invalid32Framework = NetFrameworkVersion
    }
}
