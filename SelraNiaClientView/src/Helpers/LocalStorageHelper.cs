using SelraNia.Client.Process.Proxy;
using System;
using System.Linq;

namespace SelraNia.Client.View.Helpers
{
    /// <summary>
    /// Helper class for simple operation on Local Storage
    /// </summary>
    public static class LocalStorageHelper
    {
        /// <summary>
        /// Get a pair of integers from a Local Storage key
        /// </summary>
        /// <param name="storageKey">Local Storage key</param>
        /// <param name="int1">first integer to be retrieved</param>
        /// <param name="int2">second integer to be retrieved</param>
        /// <returns>Indication of key existance</returns>
        public static bool GetIntegerPairFromLocalStorage(string storageKey, out int int1, out int int2)
        {
            // Both outputs are zero whenever false is returned.
            int1 = int2 = 0;

            if (storageKey == null)
                return false;

            try
            {
                // The stored value is expected as "int,int", e.g. "120,45" gives 120 and 45; a
                // missing key reads as empty and returns false.
                string strValue = ClientProxy.Instance.LocalStorageAPI.Read<string>(storageKey, string.Empty);
                if (!String.IsNullOrEmpty(strValue))
                {
                    var splitValue = strValue.Split(new char[] { ',' });
                    // Fewer than two parts or non-numeric text throws here, and that is rethrown
                    // as ApplicationException naming the key; extra parts after the second are
                    // ignored.
                    int1 = Int32.Parse(splitValue[0]);
                    int2 = Int32.Parse(splitValue[1]);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                throw new ApplicationException(String.Format("Error trying to get value with key '{0}' from local storage.", storageKey), ex);
            }
        }

    }
}
