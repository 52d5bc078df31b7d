/*
 * Reads a typed setting by key, with an overload that supplies a default.
 */
using SelraNia.Common.Types;

namespace SelraNia.Common.API
{
    public interface ISettingsLogic
    {
        T Read<T>(SettingsKey key);
        T Read<T>(SettingsKey key, T @default);
    }
}
