/*
 * Key/value storage contract with a typed read that takes a fallback value and an untyped write.
 */
namespace SelraNia.Client.Process.Interfaces
{
    public interface IStorage
    {
        T Read<T>(string key, T defaultValue);
        void Write(string key, object value);
    }
}
