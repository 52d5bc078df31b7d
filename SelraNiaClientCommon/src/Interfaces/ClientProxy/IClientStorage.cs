/*
 * Key-value storage. Read<T> takes a key and a defaultValue, and Write stores any object.
 */
namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IClientStorage
    {
        T Read<T>(string key, T defaultValue);
        void Write(string key, object value);
    }
}
