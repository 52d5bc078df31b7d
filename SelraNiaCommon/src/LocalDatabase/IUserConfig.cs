/*
 * Typed key/value user settings: Read takes a default value, Write stores any object, Empty
 * clears.
 */
namespace SelraNia.Common.LocalDatabase
{
    public interface IUserConfig
    {
        T Read<T>(string key, T defaultValue);

        void Write(string key, object value);

        void Empty();
    }
}
