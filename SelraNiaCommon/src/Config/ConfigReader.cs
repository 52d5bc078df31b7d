/*
 * Reads appSettings values by key, with overloads that fall back to a default when the key is
 * missing or, for long and bool, when the text does not parse.
 */
using System;
using System.Configuration;

namespace SelraNia.Common.Config
{
    /// <summary>
    /// Common configs for both client and server
    /// </summary>
    public class ConfigReader
    {
        #region String

        public static string GetValue(string key)
        {
            // Returns null for a missing key, which the overloads below treat as absent.
            return ConfigurationManager.AppSettings[key];
        }

        public static string GetValue(string key, string defValue)
        {
            string res = GetValue(key); if (res == null) return defValue;
            return res;
        }

        #endregion

        #region Long
        public static long GetValue(string key, long defValue)
        {
            long ret;
            string res = GetValue(key);

            if (res != null)
            {
                try
                {
                    // Int64.Parse uses the current culture; a value such as "12x", or one beyond
                    // the long range, throws and yields defValue.
                    ret = Int64.Parse(res);
                }
                catch
                {
                    ret = defValue;
                }
            }
            else
            {
                return defValue;
            }

            return ret;
        }

        #endregion

        #region bool

        public static bool GetValue(string key, bool defValue)
        {
            bool ret;
            string res = GetValue(key);

            if (res != null)
            {
                try
                {
                    // Boolean.Parse accepts only "true" or "false" in any case, so "1" or "yes"
                    // gives defValue.
                    ret = Boolean.Parse(res);
                }
                catch
                {
                    ret = defValue;
                }
            }
            else
            {
                return defValue;
            }

            return ret;
        }

        #endregion
    }
}
