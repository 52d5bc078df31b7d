/*
 * Exposes a single read-only ABSettings instance for clients to read.
 */
using SelraNia.Client.Common.ABSettings;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IClientSettings
    {
        ABSettings.ABSettings Settings { get; }
    }
}
