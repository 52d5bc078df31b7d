using System;
using System.Globalization;

namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// Key/value settings in the Config table of the local database. Values are kept as
    /// invariant text and converted back to the type asked for; enums are kept by name.
    /// </summary>
    public class UserConfig : IUserConfig
    {
        public T Read<T>(string key, T defaultValue)
        {
            object value = LocalSelraNiaDB.Instance.ExecuteScalar("SELECT Value FROM Config WHERE Name = @p0", key);
            if (value == null || value == DBNull.Value)
            {
                return defaultValue;
            }

            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, value.ToString());
            }
            return (T)Convert.ChangeType(value.ToString(), type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces any earlier value of the key; a null value makes Read return its default.
        /// </summary>
        public void Write(string key, object value)
        {
            LocalSelraNiaDB.Instance.ExecuteNonQuery("INSERT OR REPLACE INTO Config (Name, Value) VALUES (@p0, @p1)",
                key, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public void Empty()
        {
            LocalSelraNiaDB.Instance.ExecuteNonQuery("DELETE FROM Config");
        }
    }
}
